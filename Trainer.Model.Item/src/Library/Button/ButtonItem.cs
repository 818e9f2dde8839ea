using System.Windows;
using System.Windows.Media;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.ViewModel;
using Trainer.Model.Item.Library.Button.ViewModel;
using Trainer.CustomAttributes;
using System.Xml.Serialization;

namespace Trainer.Model.Item.Library.Button
{
   /// <summary>
   /// Класс элемента модели ButtonItem
   /// </summary>
   /// <seealso cref="ModelFormItem" />
   [System.Serializable]
   public sealed class ButtonItem : ModelFormItem
   {
      #region Constructors
      /// <summary>
      /// Initializes a new instance of the <see cref="ButtonItem" /> class.
      /// </summary>
      public ButtonItem()
      {
         Name = ItemName;
         Text = ItemName;
         TextColor = Colors.Black;
         FontFamilyName = "Segoe UI";
         FontSize = 12d;
         TextFontWeight = FontWeights.Normal.ToString();
         TextFontStyle = FontStyles.Normal.ToString();
         ButtonClickMode = System.Windows.Controls.ClickMode.Press;
         BackgroundColor = Colors.Gray;
         BorderColor = Colors.Black;
         BorderThickness = 1D;
      }
      #endregion Constructors

      #region Properties
      /// <summary>
      /// Возвращает или задает режим клика по элементу
      /// </summary>
      [XLSheetColumn(14, Header = "Режим генерации события Click")]
      public System.Windows.Controls.ClickMode ButtonClickMode { get; set; }

      /// <summary>
      /// Gets or sets the color of the background.
      /// </summary>
      /// <remarks>Цвет фона кнопки</remarks>
      [XLSheetColumn(15, Header = "Цвет фона кнопки")]
      public Color BackgroundColor { get; set; }
      /// <summary>
      /// Gets or sets the color of the border.
      /// </summary>
      /// <remarks>Цвет рамки кнопки</remarks>
      [XLSheetColumn(16, Header = "Цвет рамки кнопки")]
      public Color BorderColor { get; set; }

      /// <summary>
      /// Gets or sets the border thickness.
      /// </summary>
      public double BorderThickness { get; set; }

      /// <summary>
      /// Gets or sets the text.
      /// </summary>
      [XLSheetColumn(17, Header = "Текст")]
      public string Text { get; set; }
      /// <summary>
      /// Gets or sets the color of the text.
      /// </summary>
      [XLSheetColumn(18, Header = "Цвет текста")]
      public Color TextColor { get; set; }
      /// <summary>
      /// Возвращает или задает имя шрифта
      /// </summary>
      public string FontFamilyName { get; set; }

      /// <summary>
      /// Возвращает или задает размер шрифта
      /// </summary>
      public double FontSize { get; set; }

      /// <summary>
      /// Возвращает или задает начертание шрифта <see cref="FontWeight.ToString()"/>
      /// </summary>
      public string TextFontWeight { get; set; }

      /// <summary>
      /// Возвращает или задает начертание шрифта <see cref="FontStyle.ToString()"/>
      /// </summary>
      public string TextFontStyle { get; set; }
      #endregion Properties

      #region ModelFormItem Implementing
      /// <summary>
      /// Gets or sets the view model.
      /// </summary>
      [XmlIgnore]
      public override IFormItemViewModel ViewModel
      {
         get
         {
            return _viewModel ?? (_viewModel = new ButtonViewModel(this));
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
      public override string ItemName { get; } = "Button";

      /// <summary>
      /// Создать копию The button item
      /// </summary>
      /// <returns>Копия the button item</returns>
      public override ModelFormItem Copy()
      {
         var newInstance = new ButtonItem()
         {
            Text = Text,
            TextColor = TextColor,
            FontFamilyName = FontFamilyName,
            FontSize = FontSize,
            TextFontWeight = TextFontWeight,
            TextFontStyle = TextFontStyle,
            ButtonClickMode = ButtonClickMode,
            BackgroundColor = BackgroundColor,
            BorderColor = BorderColor,
            BorderThickness = BorderThickness
         };
         CopyTo(newInstance);
         return newInstance;
      }
      #endregion ModelFormItem Implementing

      #region Fields
      [XmlIgnore]
      private IFormItemViewModel _viewModel;
      #endregion Fields
   }
}
