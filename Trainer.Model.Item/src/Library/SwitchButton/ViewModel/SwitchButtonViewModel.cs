/*
 * Exposes a SwitchButtonItem to the form UI and, in the viewer, flips a bound tag between 0 and 1.
 * The constructor wraps SwitchButtonSource in a TagBindingViewModel whose callback writes a chosen
 * source back to the item. In the viewer, a set binding is also registered for reading and
 * writing. ExecuteCustomCommand either selects the item or calls BinarySwitch to write the
 * opposite value.
 */
using System.Collections.ObjectModel;
using System.IO;
using DataAccess.CommonBinding.ViewModel;
using DataAccess.Service;
using Trainer.Model.Item.Library.ClassicButton.ViewModel;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.Store;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.SwitchButton.ViewModel
{
    public sealed class SwitchButtonViewModel : ClassicButtonViewModel
    {
        private readonly SwitchButtonItem _switchButtonItem;

        #region Binding

        public TagBindingViewModel SwitchButtonBinding { get; set; }

        #endregion

        #region Text

        public string SwitchButtonSource
        {
            get => _switchButtonItem.SwitchButtonSource;
            set
            {
                _switchButtonItem.SwitchButtonSource = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Behavior

        /// <summary>
        /// Builds a new collection on each read, offering OpenOrCloseSwitch as the only command.
        /// </summary>
        public override ObservableCollection<CustomCommand> AvailableCommands => new ObservableCollection<CustomCommand>()
        {
            CustomCommand.OpenOrCloseSwitch
        };

        public override bool CommandSettingsAvailable => false;

        #endregion

        public SwitchButtonViewModel(SwitchButtonItem switchButtonItem) : base(switchButtonItem)
        {
            _switchButtonItem = switchButtonItem ?? throw new System.ArgumentNullException("SwitchButtonViewModel argument switchButtonItem is null.");

            // A source picked in the binding editor goes through the SwitchButtonSource setter, so
            // the item is updated and PropertyChanged is raised.
            SwitchButtonBinding = new TagBindingViewModel(SwitchButtonSource).Subscribe(source =>
            {
                SwitchButtonSource = source;
            });

            // Both registrations are used, because BinarySwitch reads the current value and writes
            // the new one through the same binding.
            if (UsedInViewer && !SwitchButtonBinding.IsNotSet)
            {
                ServiceContext.DataAccessProvider.AddReadBinding(SwitchButtonBinding.CurrentBinding);
                ServiceContext.DataAccessProvider.AddWriteBinding(SwitchButtonBinding.CurrentBinding);
            }
        }

        private void BinarySwitch()
        {
            // Only 1 and 0 lead to a write: 1 writes 0 and 0 writes 1. Any other value, such as 2,
            // leaves the tag unchanged.
            var currentValue = SwitchButtonBinding.ToInt();

            if (currentValue == 1)
            {
                ServiceContext.DataAccessProvider.Write(SwitchButtonBinding.CurrentBinding, 0);
                return;
            }

            if (currentValue == 0)
            {
                ServiceContext.DataAccessProvider.Write(SwitchButtonBinding.CurrentBinding, 1);
            }
        }

        public override BaseFormItemViewModel Copy()
        {
            return new SwitchButtonViewModel(_switchButtonItem.Copy() as SwitchButtonItem);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            return ModelFormItem.New<SwitchButtonItem>(Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString()
        {
            return _switchButtonItem.ItemName;
        }

        #region Commands

        public override void ExecuteCustomCommand(object parameter)
        {
            if (!UsedInViewer)
                return;

            // When the selection border is shown, the first click on an unselected item only
            // selects it and clears the other selections through Parent. A later click toggles the
            // tag.
            if (!SelectedView && ShowSelectedBorder)
            {
                Parent?.UnselectItems();
                SelectedView = true;
            }
            else
            {
                if (CustomCommandType == CustomCommand.OpenOrCloseSwitch)
                    BinarySwitch();
            }
        }

        #endregion
    }
}
