/*
 * Wraps a discrete-state item as the switch PID view model, offering BinarySwitch and ToggleSwitch
 * as commands and enabling the border attention property. The constructor calls InitView when the
 * item is used in the viewer and InitEdit when it is used in the editor. Copy clones the
 * underlying item and wraps the clone in a new view model.
 */
using System.Collections.ObjectModel;
using System.IO;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.Store;

namespace Trainer.Model.Item.Library.SwitchPID.ViewModel
{
    public sealed class SwitchPIDViewModel : FormDiscreteStateItemViewModel
    {
        public override ObservableCollection<CustomCommand> AvailableCommands =>
            new ObservableCollection<CustomCommand>()
            {
                CustomCommand.BinarySwitch,
                CustomCommand.ToggleSwitch
            };
        
        public override bool BorderAttentionPropertyAvailable => true;

        public SwitchPIDViewModel(ModelFormDiscreteStateItem modelDiscreteStateItem) : base(modelDiscreteStateItem)
        {
            if (UsedInViewer)
                InitView();
            if (UsedInEditor)
                InitEdit();
        }

        public override BaseFormItemViewModel Copy()
        {
            return new SwitchPIDViewModel(_modelDiscreteStateItem.Copy() as ModelFormDiscreteStateItem);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // The new item is placed in the directory that holds the form file, not at the form
            // file path itself.
            return ModelFormItem.New<SwitchPIDItem>(Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString()
        {
            return _modelDiscreteStateItem.ItemName;
        }

       
    }
}
