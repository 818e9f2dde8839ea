using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using Trainer.CustomEventArgs;
using Trainer.CustomGeometry;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;

namespace Trainer.Model.Item.Library.LineAnalogState.ViewModel
{
	/// <summary>
	/// Класс модели представления линейных деформирующихся фигур типа "Линия".
	/// </summary>
	public sealed class LineAnalogStateViewModel : FormStateItemViewModel
	{
		#region Private fields

		/// <summary>
		/// Линейные деформирующиеся фигуры типа "Линия".
		/// </summary>
		private readonly LineAnalogStateItem _lineAnalogStateItem;

		#endregion

		#region ViewModel properties

		/// <summary>
		/// Получает или задает толщину фигуры.
		/// </summary>
		public double StrokeThickness
		{
			get => _lineAnalogStateItem.StrokeThickness;

			set
			{
				_lineAnalogStateItem.StrokeThickness = value;
				OnPropertyChanged(nameof(StrokeThickness));
			}
		}

		/// <summary>
		/// Получает или задает тип окончания пунктирной линии.
		/// </summary>
		public PenLineCap StrokeDashCap
		{
			get => _lineAnalogStateItem.StrokeDashCap;

			set
			{
				_lineAnalogStateItem.StrokeDashCap = value;
				OnPropertyChanged(nameof(StrokeDashCap));
			}
		}

		/// <summary>
		/// Получает или задает длину пробела пунктирной линии.
		/// </summary>
		public double SpaceLength
		{
			get => _lineAnalogStateItem.SpaceLength;

			set
			{
				_lineAnalogStateItem.SpaceLength = value;
				OnPropertyChanged(nameof(SpaceLength));
				OnPropertyChanged(nameof(StrokeDashArray));
			}
		}

		/// <summary>
		/// Получает или задает длину пунктирной линии.
		/// </summary>
		public double StrokeLength
		{
			get => _lineAnalogStateItem.StrokeLength;

			set
			{
				_lineAnalogStateItem.StrokeLength = value;
				OnPropertyChanged(nameof(StrokeLength));
				OnPropertyChanged(nameof(StrokeDashArray));
			}
		}

		/// <summary>
		/// Получает или задает радиус скругления углов фигуры по оси Y.
		/// </summary>
		public double RadiusY
		{
			get => _lineAnalogStateItem.RadiusY;

			set
			{
				_lineAnalogStateItem.RadiusY = value;
				OnPropertyChanged(nameof(RadiusY));
			}
		}

		/// <summary>
		/// Получает или задает радиус скругления углов фигуры по оси X.
		/// </summary>
		public double RadiusX
		{
			get => _lineAnalogStateItem.RadiusX;

			set
			{
				_lineAnalogStateItem.RadiusX = value;
				OnPropertyChanged(nameof(RadiusX));
			}
		}

		/// <summary>
		/// Получает или задает основной цвет фигуры.
		/// </summary>
		public Color StrokeColor
		{
			get => _lineAnalogStateItem.StrokeColor;

			set
			{
				_lineAnalogStateItem.StrokeColor = value;
				OnPropertyChanged(nameof(StrokeColor));
			}
		}

		/// <summary>
		/// Получает массив длин штриха и пробела.
		/// </summary>
		public DoubleCollection StrokeDashArray => GetStrokeDashArray();

		/// <summary>
		/// Получает или задает состояние фигуры.
		/// </summary>
		public override State ItemState
		{
			get => _itemState;

			set
			{
				SetValue(ref _itemState, value);

				switch (_itemState)
				{
					case State.Normal:
						{
							ItemColor = NormalColor;
							break;
						}

					case State.Lo:
					case State.Hi:
						{
							ItemColor = AlarmColor;
							break;
						}

					case State.LoLo:
					case State.HiHi:
						{
							ItemColor = DangerColor;
							break;
						}

					case State.Failure:
						{
							ItemColor = FailureColor;
							break;
						}

					case State.Invalid:
						{
							ItemColor = InvalidColor;
							break;
						}

					default:
						{
							ItemColor = Colors.Gray;
							break;
						}
				}
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="LineAnalogStateViewModel"/>.
		/// </summary>
		/// <param name="lineAnalogStateItem">Линейный деформирующийся элемент.</param>
		/// <exception cref="ArgumentNullException">Если параметр <paramref name="lineAnalogStateItem"/> имеет null
		/// значение.</exception>
		[ExcludeFromCodeCoverage]
		public LineAnalogStateViewModel(LineAnalogStateItem lineAnalogStateItem) : base(lineAnalogStateItem) =>
			_lineAnalogStateItem = lineAnalogStateItem ??
				throw new ArgumentNullException(
					$"{nameof(LineAnalogStateViewModel)} argument {nameof(lineAnalogStateItem)} is null.");

		#endregion

		#region Methods

		/// <summary>
		/// Возвращает копию этой модели представления.
		/// </summary>
		/// <returns>Копия этой модели представления.</returns>
		public override BaseFormItemViewModel Copy() =>
			new LineAnalogStateViewModel(_lineAnalogStateItem.Copy() as LineAnalogStateItem);

		[ExcludeFromCodeCoverage]
		public override ModelFormItem NewItem(string formFileName, string itemName) =>
			ModelFormItem.New<LineAnalogStateItem>(Path.GetDirectoryName(formFileName), itemName);

		/// <summary>
		/// Возвращает строку, представляющую текущий объект.
		/// </summary>
		/// <returns>Строка, представляющую текущий объект.</returns>
		public override string ToString() => _lineAnalogStateItem.ItemName;

		#endregion

		#region Event handling methods
				/// <summary>
		/// Метод для обработки события прочтения значения из привязки данных, который указывается вместе с подпиской на
		/// событие прочтения значения привязки данных <see cref="ItemViewModel{TItem}.MainBinding"/>.
		/// </summary>
		/// <param name="sender">Объект, порождающий событие прочтения значения привязки данных.</param>
		/// <param name="args">Данные события, порожденного объектом привязки данных после прочтения значения.</param>
		protected override void MainBindingReadedHandler(object sender, ValueReadedEventArgs args)
		{
			ItemState = Processing(args.ToDouble());
		}
		
		/// <summary>
		/// Возвращает массив длин штриха и пробела.
		/// </summary>
		/// <returns>Массив длин штриха и пробела.</returns>
		public DoubleCollection GetStrokeDashArray() => [StrokeLength, SpaceLength];

		#endregion // Event handling methods
	}
}
