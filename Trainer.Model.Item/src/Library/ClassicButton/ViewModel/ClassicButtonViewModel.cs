using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using Shared.FontOptions;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;
using FontStyle = System.Windows.FontStyle;
using FontWeight = System.Windows.FontWeight;

namespace Trainer.Model.Item.Library.ClassicButton.ViewModel
{
   /// <summary>
   /// Класс View модели элемента ClassicButtonItem
   /// </summary>
   /// <seealso cref="FormItemViewModel" />
   /// <seealso cref="ClassicButtonViewModel"/>
   /// <seealso cref="ClassicButtonViewModelDesign"/>
   /// <seealso cref="ClassicButtonItem"/>     
   public class ClassicButtonViewModel : FormItemViewModel
   {
      #region Constructor
      /// <summary>
      /// Initializes a new instance of the <see cref="ClassicButtonViewModel"/> class.
      /// </summary>
      /// <remarks>Конструктор для сериализации</remarks>
      public ClassicButtonViewModel(ClassicButtonItem classicButtonItem) : base(classicButtonItem)
      {
         _classicButtonItem = classicButtonItem ?? throw new ArgumentNullException("ClassicButtonViewModel argument classicButtonItem is null.");
      }
      #endregion Constructor

      #region BaseItemViewModel<Button>
      /// <summary>
      /// Создать копию ViewModel
      /// </summary>
      /// <returns>Копия ViewModel</returns>
      public override BaseFormItemViewModel Copy()
      {
         return new ClassicButtonViewModel(_classicButtonItem.Copy() as ClassicButtonItem);
      }

      /// <summary>
      /// Создать новый ViewModel
      /// </summary>
      /// <param name="formFileName">Имя формы, содержащей элемент</param>
      /// <param name="itemName">Имя элемента</param>
      /// <returns>Новый ViewModel элемента</returns>
      public override ModelFormItem NewItem(string formFileName, string itemName)
      {
          return New<ClassicButtonItem>(Path.GetDirectoryName(formFileName), itemName);
      }

      /// <summary>
      /// Вернуть строку, представляющую текущий объект.
      /// </summary>
      /// <returns>Строка, представляющая текущий объект.</returns>
      public override string ToString()
      {
         return _classicButtonItem.ItemName;
      }
      #endregion BaseItemViewModel<Button>

      #region Properties
      /// <summary>
      /// Возвращает или задает режим клика по элементу
      /// </summary>
      public ClickMode ButtonClickMode
      {
         get => _classicButtonItem.ButtonClickMode;
         set
         {
            _classicButtonItem.ButtonClickMode = value;
            OnPropertyChanged(nameof(ButtonClickMode));
         }
      }

      /// <summary>
      /// Gets or sets the color of the background.
      /// </summary>
      /// <value>The color of the background.</value>
      public override Color ItemColor
      {
         get => _classicButtonItem.BackgroundColor;
         set
         {
            _classicButtonItem.BackgroundColor = value;
            OnPropertyChanged(nameof(ItemColor));
         }
      }
      /// <summary>
      /// Gets or sets the text.
      /// </summary>
      /// <value>The text.</value>
      public string Text
      {
         get => _classicButtonItem.Text;
         set
         {
            _classicButtonItem.Text = value;
            OnPropertyChanged(nameof(Text));
         }
      }
      /// <summary>
      /// Gets or sets the color of the text.
      /// </summary>
      /// <value>The color of the text.</value>
      public Color TextColor
      {
         get => _classicButtonItem.TextColor;
         set
         {
            _classicButtonItem.TextColor = value;
            OnPropertyChanged(nameof(TextColor));
         }
      }

      /// <summary>
      /// Возвращает или задает название шрифта
      /// </summary>
      public System.Windows.Media.FontFamily FontFamilyName
      {
         get => new System.Windows.Media.FontFamily(_classicButtonItem.FontFamilyName);
         set
         {
            _classicButtonItem.FontFamilyName = value.ToString();
            OnPropertyChanged(nameof(FontFamilyName));
         }
      }

      /// <summary>
      /// Возвращает или задает размер шрифта
      /// </summary>
      public double FontSize
      {
         get => _classicButtonItem.FontSize;
         set
         {
            _classicButtonItem.FontSize = value;
            OnPropertyChanged(nameof(FontSize));
         }
      }

      /// <summary>
      /// Возвращает или задает начертание шрифта
      /// </summary>
      public System.Windows.FontWeight TextFontWeight
      {
         get => FontHelper.GetFontWeight(_classicButtonItem.TextFontWeight);
         set
         {
            _classicButtonItem.TextFontWeight = value.ToString();
            OnPropertyChanged(nameof(TextFontWeight));
         }
      }

      /// <summary>
      /// Возвращает или задает начертание шрифта
      /// </summary>
      public System.Windows.FontStyle TextFontStyle
      {
         get => FontHelper.GetFontStyle(_classicButtonItem.TextFontStyle);
         set
         {
            _classicButtonItem.TextFontStyle = value.ToString();
            OnPropertyChanged(nameof(TextFontStyle));
         }
      }
      #endregion Properties

      #region Fields
      private readonly ClassicButtonItem _classicButtonItem;
      #endregion Fields
   }
}
