using System;
using System.Windows;
using System.Windows.Media;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.ViewModel;
using Trainer.Model.Item.Library.Compressor002.ViewModel;
using System.Xml.Serialization;

namespace Trainer.Model.Item.Library.Compressor002
{
   /// <summary>
   /// Класс элемента модели Compressor002Item
   /// </summary>
   /// <remarks>Конструктор по умлочанию для сериализации</remarks>
   /// <seealso cref="ModelFormDiscreteStateItem" />
   [Serializable]
   public sealed class Compressor002Item : ModelFormDiscreteStateItem
   {
      #region Constructor
      /// <summary>
      /// Initializes a new instance of the <see cref="Compressor002Item" /> class.
      /// </summary>
      public Compressor002Item()
      {
         ItemSize = new Size(50, 50);

         // backgrounds and borders
         Color1 = Colors.Green;
         Color2 = Colors.White;
         Color3 = Colors.BlueViolet;
         Color4 = Colors.Transparent;
         Color5 = Colors.Transparent;

         Name = ItemName;
         CustomCommandType = CustomCommand.Invertor;
      }
      #endregion Constructor

      /// <summary>
      /// Возвращает представление, связанное с этим объектом.
      /// </summary>
      [XmlIgnore]
      public override IFormItemViewModel ViewModel
      {
         get
         {
            return _viewModel ?? (_viewModel = new Compressor002ViewModel(this));
         }
         set
         {
            _viewModel = value;
         }
      }

      /// <summary>
      /// Получает название статического элемента
      /// </summary>
      [XmlIgnore]
      public override string ItemName { get; } = "Compressor 002";

      /// <summary>
      /// Создать копию The discrete state  item
      /// </summary>
      /// <returns>Копия the discrete state  item</returns>
      public override ModelFormItem Copy()
      {
         var newInstance = new Compressor002Item();
         CopyTo(newInstance);
         return newInstance;
      }

      #region Fields
      [XmlIgnore]
      private IFormItemViewModel _viewModel;
      #endregion Fields
   }
}
