using System.Windows.Media;
using DataAccess.CommonBinding;

namespace Trainer.Pcs7Trends.ViewModel
{
	/// <summary>
	/// A tag to draw as a trend: its binding, a description and the colour of its series.
	/// </summary>
	public class Pcs7Trend
	{
		public TagBinding Binding { get; }

		public string Description { get; }

		public Color SeriesColor { get; }

		public Pcs7Trend(TagBinding binding, string description, Color seriesColor)
		{
			Binding = binding;
			Description = description;
			SeriesColor = seriesColor;
		}
	}
}
