using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using Shared.FontOptions;
using Trainer.Model.Item.ViewModel;
using Trainer.Model.ViewModel;
using FontStyle = System.Windows.FontStyle;
using FontWeight = System.Windows.FontWeight;

namespace Trainer.Model.Item.Library.Button.ViewModel
{
   /// <summary>
   /// Класс View модели элемента ButtonItem
   /// </summary>
   /// <seealso cref="FormItemViewModel" />
   /// <seealso cref="ButtonViewModel"/>
   /// <seealso cref="ButtonViewModelDesign"/>
   /// <seealso cref="ButtonItem"/>     
   public sealed class ButtonViewModel : FormItemViewModel
   {
      #region Constructor
      /// <summary>
      /// Initializes a new instance of the <see cref="ButtonViewModel"/> class.
      /// </summary>
      /// <remarks>Конструктор для сериализации</remarks>
      public ButtonViewModel(ButtonItem buttonItem) : base(buttonItem)
      {
         _buttonItem = buttonItem ?? throw new ArgumentNullException("ButtonViewModel argument buttonItem is null.");
      }
      #endregion Constructor

      #region BaseItemViewModel<Button>
      /// <summary>
      /// Создать копию ViewModel
      /// </summary>
      /// <returns>Копия ViewModel</returns>
      public override BaseFormItemViewModel Copy()
      {
         return new ButtonViewModel(_buttonItem.Copy() as ButtonItem);
      }

      /// <summary>
      /// Создать новый ViewModel
      /// </summary>
      /// <param name="formFileName">Имя формы, содержащей элемент</param>
      /// <param name="itemName">Имя элемента</param>
      /// <returns>Новый ViewModel элемента</returns>
      public override ModelFormItem NewItem(string formFileName, string itemName)
      {
         return New<ButtonItem>(Path.GetDirectoryName(formFileName), itemName);
      }

      /// <summary>
      /// Вернуть строку, представляющую текущий объект.
      /// </summary>
      /// <returns>Строка, представляющая текущий объект.</returns>
      public override string ToString()
      {
         return _buttonItem.ItemName;
      }
      #endregion BaseItemViewModel<Button>

      #region Properties
      /// <summary>
      /// Возвращает или задает режим клика по элементу
      /// </summary>
      public ClickMode ButtonClickMode
      {
         get => _buttonItem.ButtonClickMode;
         set
         {
            _buttonItem.ButtonClickMode = value;
            OnPropertyChanged(nameof(ButtonClickMode));
         }
      }
      /// <summary>
      /// Gets or sets the color of the background.
      /// </summary>
      /// <remarks>Цвет фона кнопки</remarks>
      /// <value>The color of the background.</value>
      public override Color ItemColor
      {
         get => _buttonItem.BackgroundColor;
         set
         {
            _buttonItem.BackgroundColor = value;
            OnPropertyChanged(nameof(ItemColor));
         }
      }
      /// <summary>
      /// Gets or sets the color of the border.
      /// </summary>
      /// <remarks>Цвет границ кнопки</remarks>
      /// <value>The color of the border.</value>
      public Color BorderColor
      {
         get => _buttonItem.BorderColor;
         set
         {
            _buttonItem.BorderColor = value;
            OnPropertyChanged(nameof(BorderColor));
         }
      }
      /// <summary>
      /// Gets or sets the border thickness.
      /// </summary>
      /// <value>The border thickness.</value>
      public double BorderThickness
      {
         get => _buttonItem.BorderThickness;
         set
         {
            _buttonItem.BorderThickness = value;
            OnPropertyChanged(nameof(BorderThickness));
         }
      }
      /// <summary>
      /// Gets or sets the text.
      /// </summary>
      /// <value>The text.</value>
      public string Text
      {
         get => _buttonItem.Text;
         set
         {
            _buttonItem.Text = value;
            OnPropertyChanged(nameof(Text));
         }
      }
      /// <summary>
      /// Gets or sets the color of the text.
      /// </summary>
      /// <value>The color of the text.</value>
      public Color TextColor
      {
         get => _buttonItem.TextColor;
         set
         {
            _buttonItem.TextColor = value;
            OnPropertyChanged(nameof(TextColor));
         }
      }

      /// <summary>
      /// Возвращает или задает название шрифта
      /// </summary>
      public System.Windows.Media.FontFamily FontFamilyName
      {
         get => new System.Windows.Media.FontFamily(_buttonItem.FontFamilyName);
         set
         {
            _buttonItem.FontFamilyName = value.ToString();
            OnPropertyChanged(nameof(FontFamilyName));
         }
      }

      /// <summary>
      /// Возвращает или задает размер шрифта
      /// </summary>
      public double FontSize
      {
         get => _buttonItem.FontSize;
         set
         {
            _buttonItem.FontSize = value;
            OnPropertyChanged(nameof(FontSize));
         }
      }

      /// <summary>
      /// Возвращает или задает начертание шрифта
      /// </summary>
      public System.Windows.FontWeight TextFontWeight
      {
         get => FontHelper.GetFontWeight(_buttonItem.TextFontWeight);
         set
         {
            _buttonItem.TextFontWeight = value.ToString();
            OnPropertyChanged(nameof(TextFontWeight));
         }
      }

      /// <summary>
      /// Возвращает или задает начертание шрифта
      /// </summary>
      public System.Windows.FontStyle TextFontStyle
      {
         get => FontHelper.GetFontStyle(_buttonItem.TextFontStyle);
         set
         {
            _buttonItem.TextFontStyle = value.ToString();
            OnPropertyChanged(nameof(TextFontStyle));
         }
      }
      #endregion Properties

      #region Fields
      private readonly ButtonItem _buttonItem;
      #endregion Fields
   }
}
