using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;
using FontStyle = System.Windows.FontStyle;
using FontWeight = System.Windows.FontWeight;

namespace Trainer.Model.Item.Library.ClassicButton.ViewModel.Design
{
   /// <summary>
   /// Класс View модели элемента ClassicButtonItem
   /// </summary>
   /// <seealso cref="BaseFormItemViewModel" />
   /// <seealso cref="ClassicButtonViewModel"/>
   /// <seealso cref="ClassicButtonViewModelDesign"/>
   /// <seealso cref="ClassicButtonItem"/>      
   public class ClassicButtonViewModelDesign : BaseFormItemViewModel
   {
      #region Constructor
      /// <summary>
      /// Initializes a new instance of the <see cref="ClassicButtonViewModelDesign" /> class.
      /// </summary>
      /// <remarks>Здесь переменные для дизайнера</remarks>
      public ClassicButtonViewModelDesign()
      {
         ItemWidth = 105;
         ItemHeight = 25;
         Text = "ClassicButton";
         ItemColor = (Color)ColorConverter.ConvertFromString("#d4d0c8");
         FontFamilyName = new System.Windows.Media.FontFamily("Microsoft YaHei UI");
         FontSize = 13;
         TextFontWeight = FontWeights.ExtraBold;
         TextFontStyle = FontStyles.Normal;
         ButtonClickMode = ClickMode.Press;
      }
      #endregion Constructor

      /// <summary>
      /// Вернуть строку, представляющую текущий объект.
      /// </summary>
      /// <returns>Строка, представляющая текущий объект.</returns>
      public override string ToString()
      {
         return "ClassicButton";
      }

      #region Properties
      /// <summary>
      /// Возвращает или задает режим клика по элементу
      /// </summary>
      public ClickMode ButtonClickMode { get; set; }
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
