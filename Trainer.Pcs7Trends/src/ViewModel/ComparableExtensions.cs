using System;
using DataAccess.CommonBinding;

namespace Trainer.Pcs7Trends.ViewModel
{
	internal static class ComparableExtensions
	{
		public static double ToDouble(this IComparable value)
		{
			return TagBinding.ToDouble(value);
		}
	}
}
