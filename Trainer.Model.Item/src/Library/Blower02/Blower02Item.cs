using System;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.Item.Library.Blower02.ViewModel;

namespace Trainer.Model.Item.Library.Blower02
{
	/// <summary>
	/// Представление элемента Blower 02
	/// </summary>
	[Serializable]
    public sealed class Blower02Item : ModelFormDiscreteStateItem
    {
		#region - View model and item name -

		/// <summary>
		/// Модель представления элемента Blower 02.
		/// </summary>
		[XmlIgnore]
		private IFormItemViewModel _viewModel;

		[XmlIgnore]
		public override IFormItemViewModel ViewModel
		{
			get { return _viewModel ?? (_viewModel = new Blower02ViewModel(this)); }
			set { _viewModel = value; }
		}

		/// <summary>
		/// Имя элемента.
		/// </summary>
		[XmlIgnore]
		public override string ItemName { get; } = "Blower 02";

		#endregion

		/// <summary>
		/// Конструктор модели элемента.
		/// </summary>
		public Blower02Item()
        {
			ItemSize = new Size(54, 46);

			Color1 = Colors.Green;
			Color2 = Colors.White;
			Color3 = Colors.BlueViolet;
			Color4 = Colors.Transparent;
			Color5 = Colors.Transparent;

			Name = ItemName;
            CustomCommandType = CustomCommand.CmdAVOReset;
        }
        
		/// <summary>
		/// Копия элемента Blower 02
		/// </summary>
		/// <returns>Копия элемента Blower 02</returns>
		public override ModelFormItem Copy()
        {
			var copy = new Blower02Item();

			CopyTo(copy);
            return copy;
        }
    }
}
