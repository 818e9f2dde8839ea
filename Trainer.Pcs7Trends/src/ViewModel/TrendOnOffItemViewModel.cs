/*
 * Copies one trend's display id and plot visibility, together with its list index, so the dialog
 * can edit visibility without changing the trend.
 */
namespace Trainer.Pcs7Trends.ViewModel
{
	public class TrendOnOffItemViewModel
	{
		public string HdaIdToDisplay { get; private set; }

		public bool IsDisplayedOnPlot { get; set; }

		public int Index { get; private set; }

		public TrendOnOffItemViewModel(int index, TrendViewModel source)
		{
			HdaIdToDisplay = source.HdaIdToDisplay;
			Index = index;
			IsDisplayedOnPlot = source.IsDisplayedOnPlot;
		}
	}
}
