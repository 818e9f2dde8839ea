using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;
using FontStyle = System.Windows.FontStyle;
using FontWeight = System.Windows.FontWeight;

namespace Trainer.Model.Item.Library.Button.ViewModel.Design
{
   /// <summary>
   /// Класс View модели элемента ButtonItem
   /// </summary>
   /// <seealso cref="BaseFormItemViewModel" />
   /// <seealso cref="ButtonViewModel"/>
   /// <seealso cref="ButtonViewModelDesign"/>
   /// <seealso cref="ButtonItem"/>      
   public sealed class ButtonViewModelDesign : BaseFormItemViewModel
   {
      #region Constructor
      /// <summary>
      /// Initializes a new instance of the <see cref="ButtonViewModelDesign" /> class.
      /// </summary>
      /// <remarks>Здесь переменные для дизайнера</remarks>
      public ButtonViewModelDesign()
      {
         ItemWidth = 75;
         ItemHeight = 25;
         ItemColor = Colors.Fuchsia;
         Text = "Button";
         TextColor = Colors.Black;
         FontFamilyName = new System.Windows.Media.FontFamily("Segoe UI");
         FontSize = 12;
         TextFontWeight = FontWeights.Normal;
         TextFontStyle = FontStyles.Normal;
         ButtonClickMode = System.Windows.Controls.ClickMode.Press;
         BorderColor = Colors.Black;
         BorderThickness = 1;
      }
      #endregion Constructor

      /// <summary>
      /// Вернуть строку, представляющую текущий объект.
      /// </summary>
      /// <returns>Строка, представляющая текущий объект.</returns>
      public override string ToString()
      {
         return "Button";
      }

      #region Properties
      /// <summary>
      /// Возвращает или задает режим клика по элементу
      /// </summary>
      public ClickMode ButtonClickMode { get; set; }
      /// <summary>
      /// Gets or sets the color of the border.
      /// </summary>
      public Color BorderColor { get; set; }
      /// <summary>
      /// Gets or sets the border thickness.
      /// </summary>
      public double BorderThickness { get; set; }
      /// <summary>
      /// Gets or sets the text.
      /// </summary>
      public string Text { get; set; }
      /// <summary>
      /// Gets or sets the color of the text.
      /// </summary>
      public Color TextColor { get; set; }
      /// <summary>
      /// Возвращает или задает название шрифта
      /// </summary>
      public System.Windows.Media.FontFamily FontFamilyName { get; set; }

      /// <summary>
      /// Возвращает или задает размер шрифта
      /// </summary>
      public double FontSize { get; set; }

      /// <summary>
      /// Возвращает или задает начертание шрифта
      /// </summary>
      public System.Windows.FontWeight TextFontWeight { get; set; }

      /// <summary>
      /// Возвращает или задает начертание шрифта
      /// </summary>
      public System.Windows.FontStyle TextFontStyle { get; set; }
      #endregion Properties
   }
}
