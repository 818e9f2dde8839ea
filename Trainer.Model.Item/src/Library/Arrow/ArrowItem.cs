/*
 * Defines the arrow element stored in a form, with five default colours set in the constructor and
 * an ArrowViewModel created on first read of ViewModel and then cached.
 */
using System.Xml.Serialization;
using System.Windows.Media;

namespace Trainer.Model.Item.Library.Arrow
{
	[System.Serializable]
	public sealed class ArrowItem : ModelFormDiscreteStateItem
	{
		[XmlIgnore]
		public override string ItemName { get; } = "Arrow";

		[XmlIgnore]
		private Interfaces.IFormItemViewModel _viewModel;

		[XmlIgnore]
		public override Interfaces.IFormItemViewModel ViewModel
		{
			// The setter can replace the cached view model; after a null is assigned, the next get
			// builds a new one.
			get { return _viewModel ?? (_viewModel = new ViewModel.ArrowViewModel(this)); }
			set { _viewModel = value; }
		}

		public ArrowItem() : base()
		{
			Color1 = Colors.Green;
			Color2 = Colors.Yellow;
			Color3 = Colors.White;
			Color4 = Colors.BlueViolet;
			Color5 = Colors.Transparent;

			Name = ItemName;
		}

		public override ModelFormItem Copy()
		{
			// The clone starts with constructor defaults, and CopyTo is then applied to it.
			var copy = new ArrowItem();
			CopyTo(copy);
			return copy;
		}
	}
}
