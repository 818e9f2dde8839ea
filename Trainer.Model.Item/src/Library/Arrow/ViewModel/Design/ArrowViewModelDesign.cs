/*
 * Gives the arrow a design-time look without a model item, using the same five colours as the
 * ArrowItem constructor and a 150 by 150 size.
 */
using Trainer.Model.Item.ViewModel;
using System.Windows.Media;

namespace Trainer.Model.Item.Library.Arrow.ViewModel.Design
{
	public sealed class ArrowViewModelDesign : BaseFormDiscreteStateItemViewModel
	{
		public ArrowViewModelDesign() : base()
		{
			Color1 = Colors.Green;
			Color2 = Colors.Yellow;
			Color3 = Colors.White;
			Color4 = Colors.BlueViolet;
			Color5 = Colors.Transparent;
			ItemWidth = 150d;
			ItemHeight = 150d;
			ItemColor = DefaultColors.DefaultColor;
			// Only the first of the five values is set to 1; the rest are 0.
			ItemValue1 = 1;
			ItemValue2 = 0;
			ItemValue3 = 0;
			ItemValue4 = 0;
			ItemValue5 = 0;
		}
		public override string ToString()
		{
			return "Arrow";
		}
	}
}
