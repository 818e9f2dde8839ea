/*
 * Wraps a ModelFormDiscreteStateItem for the Valve 002 element. It offers the same two commands as
 * the Valve view model, copies through the model item, and creates new Valve002Item instances
 * beside the form file.
 */
using System.Collections.ObjectModel;
using System.IO;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.Valve002.ViewModel
{
    public sealed class Valve002ViewModel : FormDiscreteStateItemViewModel
    {
        public override ObservableCollection<CustomCommand> AvailableCommands =>
            new ObservableCollection<CustomCommand>
            {
                CustomCommand.ValveFullControl,
                CustomCommand.BorderColorAndAttentionControl
            };

        public override bool BorderAttentionPropertyAvailable => true;


        #region Constructors

        public Valve002ViewModel(ModelFormDiscreteStateItem modelDiscreteStateItem) : base(modelDiscreteStateItem)
        {
            // The two checks are independent, so a view model flagged for both viewer and editor
            // runs InitView and then InitEdit.
            if (UsedInViewer)
                InitView();

            if (UsedInEditor)
                InitEdit();
        }

        #endregion


        public override BaseFormItemViewModel Copy()
        {
            return new Valve002ViewModel(_modelDiscreteStateItem.Copy() as ModelFormDiscreteStateItem);
        }

        public override ModelFormItem NewItem(string formFileName, string itemName)
        {
            // Path.GetDirectoryName strips the file name, leaving the folder that holds the form.
            return ModelFormItem.New<Valve002Item>(Path.GetDirectoryName(formFileName), itemName);
        }

        public override string ToString() => _modelDiscreteStateItem.ItemName;
    }
}
