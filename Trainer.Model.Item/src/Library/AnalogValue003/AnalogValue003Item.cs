/*
 * Holds the saved settings of an analog value display element. These are a fixed value and colours
 * whose column headers are labelled as applying without a binding, text alignment, number format
 * and font, a border switched between On and Off looks by a tag source, background and text
 * colours for each alarm state, and two tag sources for imitation. Each setting carries a
 * spreadsheet column index and header. The constructor fills in defaults, Copy clones the element,
 * and the view model is built from this instance the first time ViewModel is read.
 */
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

namespace Trainer.Model.Item.Library.AnalogValue003
{
	/// <summary>
	/// Аналоговое значение 003, помимо возможности изменения значений в зависимости от состояний
	/// обрамлено условиями, которые позволяют долбиться в новые свойства и получать возможность биндинга
	/// у аналоговых значений свойств рамки, имитации режимов, цвета и шрифтов
	/// </summary>
	[System.Serializable]
	public sealed class AnalogValue003Item : ModelFormItem
	{
		/// <summary>
		/// ItemName always returns DESCRIPTION and is kept out of XML, so a saved form cannot
		/// change it.
		/// </summary>
		[XmlIgnore]
		public override string ItemName { get; } = DESCRIPTION;
		[XmlIgnore]
		private Interfaces.IFormItemViewModel _viewModel;
		[XmlIgnore]
		public override Interfaces.IFormItemViewModel ViewModel
		{
			// The first get builds an AnalogValue003ViewModel around this item and caches it in
			// _viewModel; assigning null through the setter makes the next get build a fresh one.
			get { return _viewModel ?? (_viewModel = new ViewModel.AnalogValue003ViewModel(this)); }
			set { _viewModel = value; }
		}
		#region NOT FUNCTION PROPERTY's -----------------------------------------------------------------
		/// <summary>
		/// Column indices in this region run from 14 to 41 without gaps, one per property, in
		/// declaration order.
		/// </summary>
		[CustomAttributes.XLSheetColumn(14, Header = "Значение без привязки")]
		public double ClampValue { get; set; }
		[CustomAttributes.XLSheetColumn(15, Header = "Цвет текста без привязки")]
		public Color ClampForegroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(16, Header = "Цвет фона без привязки")]
		public Color ClampBackgroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(17, Header = "Выравнивание текста")]
		public TextAlignment TextLabelAlignment { get; set; }
		[CustomAttributes.XLSheetColumn(18, Header = "Формат вывода величины")]
		public string Format { get; set; }
		[CustomAttributes.XLSheetColumn(19, Header = "Шрифт")]
		public string FontFamilyName { get; set; }
		[CustomAttributes.XLSheetColumn(20, Header = "Размер шрифта")]
		public double FontSize { get; set; }
		[CustomAttributes.XLSheetColumn(21, Header = "Плотность шрифта")]
		public string TextFontWeight { get; set; }
		[CustomAttributes.XLSheetColumn(22, Header = "Стиль шрифта")]
		public string TextFontStyle { get; set; }
		/// <summary>
		/// StrokeControlSource, ImitationSource and PVImitationSource are the three Tag-marked
		/// properties, and the constructor gives them no value, so on a new item they are null.
		/// </summary>
		[CustomAttributes.XLSheetColumn(23, Header = "Привязка управления рамки")]
		[CustomAttributes.Tag]
		public string StrokeControlSource { get; set; }
		[CustomAttributes.XLSheetColumn(24, Header = "Цвет рамки в состоянии On")]
		public Color StrokeColorOn { get; set; }
		[CustomAttributes.XLSheetColumn(25, Header = "Цвет рамки в состоянии Off")]
		public Color StrokeColorOff { get; set; }
		[CustomAttributes.XLSheetColumn(26, Header = "Толщина рамки в состоянии On")]
		public double StrokeThicknessOn { get; set; }
		[CustomAttributes.XLSheetColumn(27, Header = "Толщина рамки в состоянии Off")]
		public double StrokeThicknessOff { get; set; }
		/// <summary>
		/// Background and foreground colours come in pairs per state. By default HiHi and LoLo are
		/// red with white text, Hi and Lo are yellow with black text, Fail is magenta with white
		/// text, and the normal state is white with black text.
		/// </summary>
		[CustomAttributes.XLSheetColumn(28, Header = "Цвет фона в НОРМА")]
		public Color NRBackgroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(29, Header = "Цвет фона в HiHi")]
		public Color HiHiBackgroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(30, Header = "Цвет фона в Hi")]
		public Color HiBackgroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(31, Header = "Цвет фона в Lo")]
		public Color LoBackgroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(32, Header = "Цвет фона в LoLo")]
		public Color LoLoBackgroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(33, Header = "Цвет фона в Fail")]
		public Color FailBackgroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(34, Header = "Цвет текста в НОРМА")]
		public Color NRForegroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(35, Header = "Цвет текста в HiHi")]
		public Color HiHiForegroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(36, Header = "Цвет текста в Hi")]
		public Color HiForegroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(37, Header = "Цвет текста в Lo")]
		public Color LoForegroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(38, Header = "Цвет текста в LoLo")]
		public Color LoLoForegroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(39, Header = "Цвет текста в Fail")]
		public Color FailForegroundColor { get; set; }
		[CustomAttributes.XLSheetColumn(40, Header = "Привязка режима имитации (ВКЛ/ВЫКЛ)")]
		[CustomAttributes.Tag]
		public string ImitationSource { get; set; }
		[CustomAttributes.XLSheetColumn(41, Header = "Привязка PVImitation")]
		[CustomAttributes.Tag]
		public string PVImitationSource { get; set; }
		#endregion --------------------------------------------------------------------------------------
		/// <summary>
		/// A const, so the ItemName initializer can use it.
		/// </summary>
		public const string DESCRIPTION = "Analog Value 003";
		public AnalogValue003Item() : base()
		{
			// System.Windows.Size takes width first, so the default element is 66 wide and 23
			// high.
			ItemSize = new Size(66, 23);
			// Name starts as "Analog Value 003" because the ItemName initializer has already run
			// by the time the constructor body does.
			Name = ItemName;
			ClampValue = 0.0d;
			ClampForegroundColor = Colors.Black;
			ClampBackgroundColor = Colors.Orange;
			TextLabelAlignment = TextAlignment.Center;
			// F1 is the standard fixed-point format with one decimal place, so 12.345 is shown as
			// 12.3 with the current culture's separator.
			Format = @"F1";
			FontFamilyName = @"Times New Roman";
			FontSize = 15.0d;
			// Weight and style are kept as strings, not WPF structs; ToString() turns
			// FontWeights.Normal into "Normal", and the same holds for FontStyles.Normal.
			TextFontWeight = FontWeights.Normal.ToString();
			TextFontStyle = FontStyles.Normal.ToString();
			// With the On state the border is yellow and 2.0 thick; with the Off state it is black
			// and 1.0 thick.
			StrokeColorOn = Colors.Yellow;
			StrokeColorOff = Colors.Black;
			StrokeThicknessOn = 2.0d;
			StrokeThicknessOff = 1.0d;
			NRBackgroundColor = Colors.White;
			HiHiBackgroundColor = Colors.Red;
			HiBackgroundColor = Colors.Yellow;
			LoBackgroundColor = Colors.Yellow;
			LoLoBackgroundColor = Colors.Red;
			FailBackgroundColor = Colors.Magenta;
			NRForegroundColor = Colors.Black;
			HiHiForegroundColor = Colors.White;
			HiForegroundColor = Colors.Black;
			LoForegroundColor = Colors.Black;
			LoLoForegroundColor = Colors.White;
			FailForegroundColor = Colors.White;
		}
		public override ModelFormItem Copy()
		{
			// The object initializer runs after the parameterless constructor, so each listed
			// value replaces the default that the constructor just set. ItemSize and Name are not
			// in this list.
			var copy = new AnalogValue003Item()
			{
				ClampValue = ClampValue,
				ClampForegroundColor = ClampForegroundColor,
				ClampBackgroundColor = ClampBackgroundColor,
				TextLabelAlignment = TextLabelAlignment,
				Format = Format,
				FontFamilyName = FontFamilyName,
				FontSize = FontSize,
				TextFontWeight = TextFontWeight,
				TextFontStyle = TextFontStyle,
				StrokeControlSource = StrokeControlSource,
				StrokeColorOn = StrokeColorOn,
				StrokeColorOff = StrokeColorOff,
				StrokeThicknessOn = StrokeThicknessOn,
				StrokeThicknessOff = StrokeThicknessOff,
				NRBackgroundColor = NRBackgroundColor,
				HiHiBackgroundColor = HiHiBackgroundColor,
				HiBackgroundColor = HiBackgroundColor,
				LoBackgroundColor = LoBackgroundColor,
				LoLoBackgroundColor = LoLoBackgroundColor,
				FailBackgroundColor = FailBackgroundColor,
				NRForegroundColor = NRForegroundColor,
				HiHiForegroundColor = HiHiForegroundColor,
				HiForegroundColor = HiForegroundColor,
				LoForegroundColor = LoForegroundColor,
				LoLoForegroundColor = LoLoForegroundColor,
				FailForegroundColor = FailForegroundColor,
				ImitationSource = ImitationSource,
				PVImitationSource = PVImitationSource,
			};
			// CopyTo is applied to the clone after its own properties are filled in.
			CopyTo(copy);
			return copy;
		}
	}
}
