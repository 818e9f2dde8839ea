/*
 * Builds the item list for the trend on/off dialog, one copied item per trend with its list index,
 * and preselects the item matching the given trend.
 */
using System.Collections.Generic;
using System.Linq;

namespace Trainer.Pcs7Trends.ViewModel
{
	public class TrendOnOffDialogViewModel
	{
		public List<TrendOnOffItemViewModel> Items { get; set; }

		public TrendOnOffItemViewModel SelectedItem { get; set; }

		public TrendOnOffDialogViewModel(IList<TrendViewModel> trendViewModels, TrendViewModel selectedItem = null)
		{
			Items = trendViewModels.Select(item => new TrendOnOffItemViewModel(trendViewModels.IndexOf(item), item))
				.ToList();
			if (selectedItem != null)
			{
				// A trend not in the list gets index -1, so no item matches and SelectedItem stays
				// null.
				SelectedItem = Items.FirstOrDefault(item => item.Index == trendViewModels.IndexOf(selectedItem));
			}
		}
	}
}
