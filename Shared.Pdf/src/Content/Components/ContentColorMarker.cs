using MigraDoc.DocumentObjectModel.Tables;
using System.Windows.Media;
using Trainer.Helpers;
using MigraDocColor = MigraDoc.DocumentObjectModel.Color;

namespace Shared.Pdf.Content.Components
{
	/// <summary>
	/// Маркер цвета.
	/// </summary>
	/// <remarks>Не является элементом, добавляемым в коллекцию контента. Служит для декорирования других элементов.</remarks>
	public sealed class ContentColorMarker : ContentItemBase
	{
		private readonly byte _r;
		private readonly byte _g;
		private readonly byte _b;

		/// <summary>
		/// Получает значение цветового канала R (Red - красный).
		/// </summary>
		/// <value>Значение цветового канала R.</value>
		public byte R => _r;

		/// <summary>
		/// Получает значение цветового канала G (Green - зелёный).
		/// </summary>
		/// <value>Значение цветового канала G.</value>
		public byte G => _g;

		/// <summary>
		/// Получает значение цветового канала B (Blue - синий).
		/// </summary>
		/// <value>Значение цветового канала B.</value>
		public byte B => _b;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="r">Цветовой канал r (красный).</param>
		/// <param name="g">Цветовой канал g (зелёный).</param>
		/// <param name="b">Цветовой канал b (синий).</param>
		public ContentColorMarker(byte r, byte g, byte b)
		{
			_r = r;
			_g = g;
			_b = b;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="color">Цвет.</param>
		public ContentColorMarker(System.Drawing.Color color)
		{
			_r = color.R;
			_g = color.G;
			_b = color.B;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="argbColor">Цвет (в ARGB-формате).</param>
		public ContentColorMarker(int argbColor)
		{
			System.Drawing.Color color = System.Drawing.Color.FromArgb(argbColor);

			_r = color.R;
			_g = color.G;
			_b = color.B;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="colorString">Цвет (в HEX-формате, например, "#16161b").</param>
		public ContentColorMarker(string colorString)
		{
			Color color = ColorHelpers.ToColor(colorString);

			_r = color.R;
			_g = color.G;
			_b = color.B;
		}

		public override int GetInnerItemsCount() => 0;

		/// <summary>
		/// Получает внутренний тип цвета, используемого в MigraDoc.
		/// </summary>
		/// <returns>Цвет.</returns>
		public MigraDocColor GetRenderColor() => new MigraDocColor(R, G, B);

		public override void Build(Cell cell)
		{
			cell.Shading.Color = GetRenderColor();
		}

		public override void Build(MigraDoc.DocumentObjectModel.Section section)
		{
		}
	}
}
