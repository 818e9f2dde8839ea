/*
 * Displays an item whose state comes from four separate tags: On and Off give the switch state,
 * and SwitchOn and SwitchOff give a change state. In the viewer, each configured binding is
 * registered for reading and triggers SwitchStateReadedHandler. That handler re-reads all four
 * bindings rather than using the value carried by the event. Both state setters write ItemColor,
 * and the handler sets the switch state before the change state, so the last assignment decides
 * the color.
 */
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using System;
using System.Windows.Media;

namespace Trainer.Model.Item.ViewModel
{
    public class FormSwitchStateItemViewModel : FormItemViewModel
    {
        protected readonly ModelFormSwitchStateItem _modelSwitchStateItem;
        protected SwitchState _itemSwitchState;
        /// <summary>
        /// Backing fields that ResetState writes directly; both state setters share the single
        /// ItemColor.
        /// </summary>
        protected SwitchChangeState _itemSwitchChangeState;

        public Color ColorOn
        {
            get { return _modelSwitchStateItem.ColorOn; }
            set
            {
                _modelSwitchStateItem.ColorOn = value;
                OnPropertyChanged("ColorOn");
            }
        }

        public Color ColorOff
        {
            get { return _modelSwitchStateItem.ColorOff; }
            set
            {
                _modelSwitchStateItem.ColorOff = value;
                OnPropertyChanged("ColorOff");
            }
        }

        /// <summary>
        /// Colors shown while ItemSwitchChangeState is On or Off. They override ColorOn and
        /// ColorOff because the change state is set later in the same handler call.
        /// </summary>
        public Color ColorSwitchOn
        {
            get { return _modelSwitchStateItem.ColorSwitchOn; }
            set
            {
                _modelSwitchStateItem.ColorSwitchOn = value;
                OnPropertyChanged("ColorSwitchOn");
            }
        }

        public Color ColorSwitchOff
        {
            get { return _modelSwitchStateItem.ColorSwitchOff; }
            set
            {
                _modelSwitchStateItem.ColorSwitchOff = value;
                OnPropertyChanged("ColorSwitchOff");
            }
        }

        public TagBindingViewModel BindingOn { get; set; }

        public TagBindingViewModel BindingOff { get; set; }

        public TagBindingViewModel BindingSwitchOn { get; set; }

        public TagBindingViewModel BindingSwitchOff { get; set; }

        /// <summary>
        /// Source strings persist each binding's tag in the model; the bindings' Subscribe
        /// callbacks write changed sources back here.
        /// </summary>
        public string SourceOn
        {
            get { return _modelSwitchStateItem.SourceOn; }
            set
            {
                _modelSwitchStateItem.SourceOn = value;
                OnPropertyChanged("SourceOn");
            }
        }

        public string SourceOff
        {
            get { return _modelSwitchStateItem.SourceOff; }
            set
            {
                _modelSwitchStateItem.SourceOff = value;
                OnPropertyChanged("SourceOff");
            }
        }

        public string SourceSwitchOn
        {
            get { return _modelSwitchStateItem.SourceSwitchOn; }
            set
            {
                _modelSwitchStateItem.SourceSwitchOn = value;
                OnPropertyChanged("SourceSwitchOn");
            }
        }

        public string SourceSwitchOff
        {
            get { return _modelSwitchStateItem.SourceSwitchOff; }
            set
            {
                _modelSwitchStateItem.SourceSwitchOff = value;
                OnPropertyChanged("SourceSwitchOff");
            }
        }

        public virtual SwitchState ItemSwitchState
        {
            get { return _itemSwitchState; }
            set
            {
                SetValue(ref _itemSwitchState, value);
                switch (_itemSwitchState)
                {
                    case SwitchState.Off: ItemColor = ColorOff; break;
                    case SwitchState.On: ItemColor = ColorOn; break;
                    default: ItemColor = DefaultColors.DefaultColor; break;
                }
            }
        }

        /// <summary>
        /// Only On and Off set a color. None leaves ItemColor as the last setter left it, which is
        /// the switch-state color when that was assigned in the same handler call.
        /// </summary>
        public virtual SwitchChangeState ItemSwitchChangeState
        {
            get => _itemSwitchChangeState;
            set
            {
                SetValue(ref _itemSwitchChangeState, value);
                switch (_itemSwitchChangeState)
                {
                    case SwitchChangeState.Off: ItemColor = ColorSwitchOff; break;
                    case SwitchChangeState.On: ItemColor = ColorSwitchOn; break;
                }
            }
        }

        public FormSwitchStateItemViewModel(ModelFormSwitchStateItem modelSwitchStateItem) : base(modelSwitchStateItem)
        {
            _modelSwitchStateItem = modelSwitchStateItem ?? throw new ArgumentNullException("FormSwitchStateItemViewModel argument modelSwitchStateItem is null.");
            // All four bindings are created before the viewer block, which checks IsNotSet on
            // each.
            BindingOn = new TagBindingViewModel(SourceOn).Subscribe(source => SourceOn = source);
            BindingOff = new TagBindingViewModel(SourceOff).Subscribe(source => SourceOff = source);
            BindingSwitchOn = new TagBindingViewModel(SourceSwitchOn).Subscribe(source => SourceSwitchOn = source);
            BindingSwitchOff = new TagBindingViewModel(SourceSwitchOff).Subscribe(source => SourceSwitchOff = source);
            if (UsedInViewer)
            {
                // Every set binding shares the one handler, so a change on any of the four tags
                // re-evaluates the whole state.
                if (!BindingOn.IsNotSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(BindingOn.CurrentBinding);
                    BindingOn.ValueReaded += SwitchStateReadedHandler;
                }
                if (!BindingOff.IsNotSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(BindingOff.CurrentBinding);
                    BindingOff.ValueReaded += SwitchStateReadedHandler;
                }
                if (!BindingSwitchOn.IsNotSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(BindingSwitchOn.CurrentBinding);
                    BindingSwitchOn.ValueReaded += SwitchStateReadedHandler;
                }
                if (!BindingSwitchOff.IsNotSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(BindingSwitchOff.CurrentBinding);
                    BindingSwitchOff.ValueReaded += SwitchStateReadedHandler;
                }
            }
        }

        /// <summary>
        /// Fields are set directly, so no notification is raised and the color is reset to the
        /// default rather than to ColorOff.
        /// </summary>
        public override void ResetState()
        {
            _itemSwitchState = SwitchState.Off;
            _itemSwitchChangeState = SwitchChangeState.None;
            ItemColor = DefaultColors.DefaultColor;
        }

        /// <summary>
        /// sender and args are ignored; the decision uses all four binding values at once.
        /// </summary>
        protected virtual void SwitchStateReadedHandler(object sender, CustomEventArgs.ValueReadedEventArgs args)
        {
            int switchOn = BindingOn.ToInt();
            int switchOff = BindingOff.ToInt();
            int switchSwitchOn = BindingSwitchOn.ToInt();
            int switchSwitchOff = BindingSwitchOff.ToInt();
            // Conflicting or absent position signals keep the previous state: On=1 with Off=1, or
            // neither equal to 1, changes nothing.
            if (switchOn == 1 && switchOff != 1)
            {
                ItemSwitchState = SwitchState.On;
            }
            else if (switchOn != 1 && switchOff == 1)
            {
                ItemSwitchState = SwitchState.Off;
            }
            // Unlike the position pair, the change pair resets to None when neither signal is 1,
            // while both being 1 keeps the previous change state. Example: On=1, Off=0,
            // SwitchOn=1, SwitchOff=0 shows ColorSwitchOn. The same with SwitchOn=0 gives None and
            // leaves ColorOn.
            if (switchSwitchOn == 1 && switchSwitchOff != 1)
            {
                ItemSwitchChangeState = SwitchChangeState.On;
            }
            else if (switchSwitchOn != 1 && switchSwitchOff == 1)
            {
                ItemSwitchChangeState = SwitchChangeState.Off;
            }
            else if (switchSwitchOn != 1 && switchSwitchOff != 1)
            {
                ItemSwitchChangeState = SwitchChangeState.None;
            }
        }
    }
}
