/*
 * Wraps a discrete-state valve model item for the editor and the viewer. The constructor passes
 * the item to the base class, then runs InitView, InitEdit or both, according to base-class flags.
 * Copy builds a new view model around a cloned model item. NewItem creates a fresh item of the
 * matching type in the folder that holds the given form file.
 */
using System.Collections.ObjectModel;
using Trainer.Helpers;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.Settings;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.ProtectValveM90.ViewModel
{
    public sealed class ProtectValveM90ViewModel
        : FormDiscreteStateItemViewModel
    {
        #region Public Properties

        /// <summary>
        /// A new collection is returned on every read, so edits to one returned instance are not
        /// seen by later reads.
        /// </summary>
        public override ObservableCollection<CustomCommand> AvailableCommands => new ObservableCollection<CustomCommand>
        {
            CustomCommand.DisplayFormCommandView, CustomCommand.Pcs7TrendCommand,
        };

        public override bool BorderAttentionPropertyAvailable => true;

        #endregion

        #region .ctor

        public ProtectValveM90ViewModel(ModelFormDiscreteStateItem modelDiscreteStateItem)
                : base(modelDiscreteStateItem)
        {
            if (UsedInViewer)
            {
                InitView();
            }

            if (UsedInEditor)
            {
                InitEdit();
            }
        }

        #endregion .ctor

        #region Implemented Abstract Members

        /// <summary>
        /// The model item is cloned through its own Copy first, so the new view model does not
        /// share it with this one.
        /// </summary>
        public override BaseFormItemViewModel Copy() => 
            new ProtectValveM90ViewModel(_modelDiscreteStateItem.Copy() as ModelFormDiscreteStateItem);

        public override ModelFormItem NewItem(string formFileName, string itemName) =>
            ModelFormItem.New<ProtectValveM90Item>(System.IO.Path.GetDirectoryName(formFileName), itemName);

        public override string ToString() => _modelDiscreteStateItem.ItemName;

        #endregion
    }
}
