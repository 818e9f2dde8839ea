using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using Trainer.CustomGeometry;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.LineAnalogState.ViewModel.Design
{
	/// <summary>
	/// Класс модели представления в дизайнере линейных фигур типа "Линия".
	/// </summary>
	public sealed class LineAnalogStateViewModelDesign : BaseFormStateItemViewModel
	{
		/// <summary>
		/// Получает или задает основной цвет фигуры.
		/// </summary>
		public Color StrokeColor
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает радиус скругления углов фигуры по оси X.
		/// </summary>
		public double RadiusX
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает радиус скругления углов фигуры по оси Y.
		/// </summary>
		public double RadiusY
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает длину пунктирной линии.
		/// </summary>
		public double StrokeLength
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает длину пробела пунктирной линии.
		/// </summary>
		public double SpaceLength
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает тип окончания пунктирной линии.
		/// </summary>
		public PenLineCap StrokeDashCap
		{
			get;
			set;
		}

		/// <summary>
		/// Получает или задает толщину фигуры.
		/// </summary>
		public double StrokeThickness
		{
			get;
			set;
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="LineAnalogStateViewModelDesign"/> для использования в
		/// дизайнере.
		/// </summary>
		public LineAnalogStateViewModelDesign()
		{
			StrokeColor = Colors.Black;
			StrokeLength = 1;
			SpaceLength = 1;
			StrokeThickness = 1;
			NormalColor = Colors.White;
			AlarmColor = Colors.Yellow;
			DangerColor = Colors.Green;
			FailureColor = DefaultColors.FailureColor;
			InvalidColor = DefaultColors.InvalidColor;
			ItemWidth = 42;
			ItemHeight = 53;
			ItemColor = DefaultColors.DefaultColor;
			ItemState = State.Normal;
		}

		/// <summary>
		/// Возвращает строку, представляющую текущий объект.
		/// </summary>
		/// <returns>Строка, представляющая текущий объект.</returns>
		[ExcludeFromCodeCoverage]
		public override string ToString() => "Line";
	}
}
