/*
 * Wraps an ArrowItem for display and editing, running viewer setup, editor setup or both according
 * to the UsedInViewer and UsedInEditor flags.
 */
namespace Trainer.Model.Item.Library.Arrow.ViewModel
{
	public sealed class ArrowViewModel : Item.ViewModel.FormDiscreteStateItemViewModel
	{
		public ArrowViewModel(ModelFormDiscreteStateItem modelDiscreteStateItem) : base(modelDiscreteStateItem)
		{
			// The two checks are independent, so when both flags are true, InitView runs first and
			// InitEdit runs second.
			if (UsedInViewer)
			{
				InitView();
			}

			if (UsedInEditor)
			{
				InitEdit();
			}
		}
		public override Item.ViewModel.BaseFormItemViewModel Copy()
		{
			// Clones the model item and wraps the clone in a new view model, which runs the
			// constructor setup again.
			return new ArrowViewModel(_modelDiscreteStateItem.Copy() as ModelFormDiscreteStateItem);
		}
		public override ModelFormItem NewItem(string formFileName, string itemName)
		{
			// Only the directory of formFileName is passed on, so a form at forms\main.xml gives
			// the directory forms.
			return ModelFormItem.New<ArrowItem>(System.IO.Path.GetDirectoryName(formFileName), itemName);
		}
		public override string ToString()
		{
			return _modelDiscreteStateItem.ItemName;
		}
	}
}
