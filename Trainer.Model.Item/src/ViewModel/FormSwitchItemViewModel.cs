/*
 * Shows a two-state item: integer readings of the main binding map 1 to On and 0 to Off.
 * CurrentSwitchState then colors the item with OnColor, OffColor or the default. Any other value,
 * or a value that fails to convert, leaves the state as it was.
 */
using System;
using System.Windows.Media;

namespace Trainer.Model.Item.ViewModel
{
    public class FormSwitchItemViewModel : FormItemViewModel
    {
        protected readonly ModelFormSwitchItem _modelSwitchItem;
        protected SwitchState _itemSwitchState;

        public Color OnColor
        {
            get { return _modelSwitchItem.OnColor; }
            set
            {
                _modelSwitchItem.OnColor = value;
                OnPropertyChanged("OnColor");
            }
        }

        public Color OffColor
        {
            get { return _modelSwitchItem.OffColor; }
            set
            {
                _modelSwitchItem.OffColor = value;
                OnPropertyChanged("OffColor");
            }
        }

        /// <summary>
        /// The color is picked from the field after SetValue; editing OnColor or OffColor alone
        /// does not recolor the item until the state is assigned again.
        /// </summary>
        public virtual SwitchState CurrentSwitchState
        {
            get { return _itemSwitchState; }
            set
            {
                SetValue(ref _itemSwitchState, value);
                switch (_itemSwitchState)
                {
                    case SwitchState.Off: ItemColor = OffColor; break;
                    case SwitchState.On: ItemColor = OnColor; break;
                    default: ItemColor = DefaultColors.DefaultColor; break;
                }
            }
        }

        public FormSwitchItemViewModel(ModelFormSwitchItem modelSwitchItem) : base(modelSwitchItem)
        {
            _modelSwitchItem = modelSwitchItem ?? throw new ArgumentNullException("FormSwitchItemViewModel argument modelSwitchItem is null.");
        }

        /// <summary>
        /// Applies the binding's current value when a source is set. A conversion exception is
        /// swallowed and the state is left unchanged.
        /// </summary>
        protected virtual void Init()
        {
            if (MainBinding.IsSet)
            {
                SwitchState? switchState = null;
                try
                {
                    int switchValue = MainBinding.ToInt();
                    switchState = GetSwitchState(switchValue);
                }
                catch { }
                if (switchState.HasValue) CurrentSwitchState = switchState.Value;
            }
        }

        /// <summary>
        /// Override point for other encodings; returning null means the value is ignored. Example:
        /// 2 yields null, so a reading of 2 keeps the previous state.
        /// </summary>
        protected virtual SwitchState? GetSwitchState(int switchValue)
        {
            if (switchValue == 1) return SwitchState.On;
            if (switchValue == 0) return SwitchState.Off;
            return null;
        }

        /// <summary>
        /// Sets Off through the field, bypassing the setter, so the item shows the default color
        /// rather than OffColor and no notification is raised.
        /// </summary>
        public override void ResetState()
        {
            _itemSwitchState = SwitchState.Off;
            ItemColor = DefaultColors.DefaultColor;
        }

        /// <summary>
        /// Same mapping as Init, applied to each new reading; exceptions from ToInt are swallowed.
        /// </summary>
        protected override void MainBindingReadedHandler(object sender, CustomEventArgs.ValueReadedEventArgs args)
        {
            SwitchState? switchState = null;
            try
            {
                int switchValue = args.ToInt();
                switchState = GetSwitchState(switchValue);
            }
            catch (Exception) { }
            if (switchState.HasValue) CurrentSwitchState = switchState.Value;
        }
    }
}
