using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.CustomAttributes;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.Inputs.ViewModel;

namespace Trainer.Model.Item.Library.Inputs
{
	/// <summary>
	/// Класс элемента типа "Поля ввода с клавиатуры".
	/// </summary>
	[Serializable]
	public sealed class InputsItem : ModelFormSwitchItem
	{
		#region Private fields

		/// <summary>
		/// Модель представления элемента.
		/// </summary>
		[XmlIgnore]
		private IFormItemViewModel _viewModel;

		#endregion

		#region Item properties

		/// <summary>
		/// Получает или задает флаг инвертирования значений команд переключения фигуры.
		/// </summary>
		[XLSheetColumn(16, Header = "Инвертировать значение ИСТИНА")]
		public bool InvertTrue
		{
			get;
			set;
		}
		
		[XmlIgnore]
		public override string ItemName
		{
			get;
		} = nameof(Inputs);

		/// <summary>
		/// Возвращает или задает модель представления элемента.
		/// </summary>
		[XmlIgnore]
		[ExcludeFromCodeCoverage]
		public override IFormItemViewModel ViewModel
		{
			get => _viewModel ?? (_viewModel = new InputsViewModel(this));

			set => _viewModel = value;
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="InputsItem"/>.
		/// </summary>
		public InputsItem()
		{
			ItemSize = new Size(50, 50);
			Name = "Inputs";
			OffColor = Colors.Gray;
			OnColor = Colors.Red;
		}
		#endregion //Constructors
		#region Methods
		/// <summary>
		/// Возвращает копию этой модели.
		/// </summary>
		/// <returns>Копия этой модели</returns>
		public override ModelFormItem Copy()
		{
			var item = new InputsItem
						{
							InvertTrue = InvertTrue
						};

			CopyTo(item);

			return item;
		}
		#endregion
	}
}
