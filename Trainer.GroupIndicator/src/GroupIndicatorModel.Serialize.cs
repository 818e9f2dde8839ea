/*
 * Holds the persisted settings of a group indicator: font name, size, weight and style, plus two
 * display flags. The constructor sets the defaults, and GroupIndicatorViewModel reads and writes
 * these values directly through its own properties.
 */
using System;
using System.Windows;

namespace Trainer.GroupIndicator
{
	/// <summary>
	/// The font weight and style are kept as text. GroupIndicatorViewModel turns them back into WPF
	/// values with FontHelper on every read.
	/// </summary>
	[Serializable]
	public sealed class GroupIndicatorModel
	{
		#region Properties
		public bool IsProcessIndicator { get; set; }

		public string FontFamilyName { get; set; }
		public double FontSize { get; set; }
		public string TextFontWeight { get; set; }
		public string TextFontStyle { get; set; }

		public bool IsPidIndicator { get; set; }
		#endregion


		#region Constructors
		public GroupIndicatorModel()
		{
			FontFamilyName = "Segoe UI";
			FontSize = 12;
			TextFontWeight = FontWeights.SemiBold.ToString();
			TextFontStyle = FontStyles.Normal.ToString();

			IsProcessIndicator = false;

			IsPidIndicator = false;
		}
		#endregion


		#region Functions public

		/// <summary>
		/// Copies member by member. Every member is a bool, double or immutable string, so the copy
		/// and the original can be edited independently.
		/// </summary>
		public GroupIndicatorModel Copy()
		{
			return new GroupIndicatorModel()
			{
				IsProcessIndicator = IsProcessIndicator,

				FontFamilyName = FontFamilyName,
				FontSize = FontSize,
				TextFontWeight = TextFontWeight,
				TextFontStyle = TextFontStyle,

				IsPidIndicator = IsPidIndicator
			};
		}
		#endregion
	}
}
