/*
 * Wraps a Pump001Item for the editor and the viewer and adds a variable-frequency-drive indicator.
 * The allowed color and the binding source are read from and written to the model item, while the
 * current indicator color is held only in this view model. In the viewer, a set binding is
 * registered for reading. Each value read then switches the indicator between the allowed color
 * and white. In the editor, the switch is shown as disabled.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;
using DataAccess.Service;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Interfaces;
using Trainer.CustomEventArgs;
using DataAccess.CommonBinding.Interfaces;

namespace Trainer.Model.Item.Library.Pump001.ViewModel
{
    public sealed class Pump001ViewModel : FormSwitchItemViewModel
    {
        #region Field Data
        /// <summary>
        /// Kept typed as Pump001Item, unlike the base reference, so the drive-specific properties
        /// can be reached.
        /// </summary>
        private readonly Pump001Item _pump001Item;
        #endregion

        #region Public Properties
        /// <summary>
        /// Starts white, the same color the read handler uses for the value 0.
        /// </summary>
        private Color _variableFrequencyDriveColor = Colors.White;

        public Color VariableFrequencyDriveColor
        {
            get => _variableFrequencyDriveColor;
            set
            {
                _variableFrequencyDriveColor = value;
                OnPropertyChanged(nameof(VariableFrequencyDriveColor));
            }
        }

        /// <summary>
        /// Stored on the model item, so the chosen color travels with the item when it is saved or
        /// copied.
        /// </summary>
        public Color VariableFrequencyDriveAllowedColor
        {
            get => _pump001Item.VariableFrequencyDriveAllowedColor;
            set
            {
                _pump001Item.VariableFrequencyDriveAllowedColor = value;
                OnPropertyChanged(nameof(VariableFrequencyDriveAllowedColor));
            }
        }

        public TagBindingViewModel VariableFrequencyDriveAllowedBinding { get; set; }

        /// <summary>
        /// Writes go to the model item. The binding's Subscribe callback in the constructor also
        /// sets this property whenever the bound source changes.
        /// </summary>
        public string VariableFrequencyDriveAllowedSource
        {
            get => _pump001Item.VariableFrequencyDriveAllowedSource;
            set
            {
                _pump001Item.VariableFrequencyDriveAllowedSource = value;
                OnPropertyChanged(nameof(VariableFrequencyDriveAllowedSource));
            }
        }

        /// <summary>
        /// A new collection is built on every read.
        /// </summary>
        public override ObservableCollection<CustomCommand> AvailableCommands => 
            new ObservableCollection<CustomCommand> { CustomCommand.DisplayFormCommandView, CustomCommand.Pcs7TrendCommand, };

        public override bool BorderAttentionPropertyAvailable => true;
        
        #endregion

        #region Constructors

        public Pump001ViewModel(Pump001Item pump001Item)
            : base(pump001Item)
        {
            // A null item is rejected before _pump001Item is used in the property getters called
            // just below.
            _pump001Item = pump001Item ?? throw new ArgumentNullException($"{nameof(Pump001ViewModel)} argument {nameof(pump001Item)} is null.");
            // The binding starts from the source already stored on the model, and the callback
            // writes any new source back to it through the property, which also raises change
            // notification.
            VariableFrequencyDriveAllowedBinding = new TagBindingViewModel(VariableFrequencyDriveAllowedSource).Subscribe(source =>
            {
                VariableFrequencyDriveAllowedSource = source;
            });
            if (UsedInViewer)
            {
                Init();

                // An unset binding is never registered or handled, so the indicator then stays at
                // its initial white.
                if (!VariableFrequencyDriveAllowedBinding.IsNotSet)
                {
                    ServiceContext.DataAccessProvider.AddReadBinding(VariableFrequencyDriveAllowedBinding.CurrentBinding);
                    VariableFrequencyDriveAllowedBinding.ValueReaded += VariableFrequencyDriveAllowedBindingReadedHandler;
                }
            }

            // In the editor the switch is forced to the disabled state instead of running Init.
            if (UsedInEditor)
                CurrentSwitchState = SwitchState.Disable;
        }

        #endregion

        #region Implemented Abstract Members

        #region Public Methods

        /// <summary>
        /// The model item is cloned first, and the cast relies on Pump001Item.Copy returning a
        /// Pump001Item; a null result would make the constructor throw.
        /// </summary>
        public override BaseFormItemViewModel Copy() =>
            new Pump001ViewModel(_pump001Item.Copy() as Pump001Item);

        public override ModelFormItem NewItem(string formFileName, string itemName) =>
            ModelFormItem.New<Pump001Item>(System.IO.Path.GetDirectoryName(formFileName), itemName);

        public override string ToString() => _pump001Item.ItemName;

        #endregion

        #endregion

        /// <summary>
        /// Values other than 1 and 0 leave the color unchanged; for example, a read of 2 keeps
        /// whatever color was last set. A failed conversion is traced and swallowed, so the
        /// exception does not reach whatever raised the event.
        /// </summary>
        private void VariableFrequencyDriveAllowedBindingReadedHandler(object sender, ValueReadedEventArgs args)
        {
            try
            {
                int value = args.ToInt();

                if (value == 1)
                {
                    VariableFrequencyDriveColor = VariableFrequencyDriveAllowedColor;
                }
                else if (value == 0)
                {
                    VariableFrequencyDriveColor = Colors.White;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError($"{nameof(Pump001ViewModel)} failed to read {nameof(VariableFrequencyDriveAllowedSource)}: {ex}");
            }
        }
    }
}
