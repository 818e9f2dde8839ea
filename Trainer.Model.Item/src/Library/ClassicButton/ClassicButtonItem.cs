using System.Windows;
using System.Windows.Media;
using Trainer.Model.Item.Interfaces;
using Trainer.Model.ViewModel;
using Trainer.Model.Item.Library.ClassicButton.ViewModel;
using Trainer.CustomAttributes;
using System.Xml.Serialization;

namespace Trainer.Model.Item.Library.ClassicButton
{
    /// <summary>
    /// Класс элемента модели ClassicButtonItem
    /// </summary>
    /// <seealso cref="ModelFormItem" />
    [System.Serializable]
    public class ClassicButtonItem : ModelFormItem
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassicButtonItem" /> class.
        /// </summary>
        public ClassicButtonItem()
        {
            Name = ItemName;
            ItemSize = new Size(105, 25);
            Text = ItemName;
            TextColor = Colors.Black;
            FontFamilyName = "Microsoft YaHei UI";
            FontSize = 13d;
            TextFontWeight = FontWeights.ExtraBold.ToString();
            TextFontStyle = FontStyles.Normal.ToString();
            ButtonClickMode = System.Windows.Controls.ClickMode.Press;
            BackgroundColor = (Color)ColorConverter.ConvertFromString("#d4d0c8");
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
        [XLSheetColumn(15, Header = "Цвет кнопки")]
        public Color BackgroundColor { get; set; }
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [XLSheetColumn(16, Header = "Текст")]
        public string Text { get; set; }
        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        [XLSheetColumn(17, Header = "Цвет текста")]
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
                return _viewModel ?? (_viewModel = new ClassicButtonViewModel(this));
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
        public override string ItemName { get; } = "ClassicButton";

        /// <summary>
        /// Создать копию The classic button item
        /// </summary>
        /// <returns>Копия the classic button item</returns>
        public override ModelFormItem Copy()
        {
            var newInstance = new ClassicButtonItem()
            {
                Text = Text,
                TextColor = TextColor,
                FontFamilyName = FontFamilyName,
                FontSize = FontSize,
                TextFontWeight = TextFontWeight,
                TextFontStyle = TextFontStyle,
                ButtonClickMode = ButtonClickMode,
                BackgroundColor = BackgroundColor
            };
            base.CopyTo(newInstance);
            return newInstance;
        }

        /// <summary>
        /// Скопировать All Properties элемента into input элемент
        /// </summary>
        /// <param name="item">Элемент, в который будут скопированы свойства</param>
        public override void CopyTo(ModelFormItem item)
        {
            if (item is ClassicButtonItem newInstance)
            {
                newInstance.Text = Text;
                newInstance.TextColor = TextColor;
                newInstance.FontFamilyName = FontFamilyName;
                newInstance.FontSize = FontSize;
                newInstance.TextFontWeight = TextFontWeight;
                newInstance.TextFontStyle = TextFontStyle;
                newInstance.ButtonClickMode = ButtonClickMode;
                newInstance.BackgroundColor = BackgroundColor;
            }
            base.CopyTo(item);
        }
        #endregion ModelFormItem Implementing

        #region Fields
        [XmlIgnore]
        protected IFormItemViewModel _viewModel;
        #endregion Fields
    }
}
