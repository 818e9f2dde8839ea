/*
 * Designer view model for the second electro valve. It sets fill colours for the closed,
 * intermediate and opened states, a text colour for each state including detached, closed and open
 * limits of 2 and 98, a 75 by 85 size, and Variant 1 with the first entry of its variant list
 * selected. CurrentStateTextColor is fixed once to the intermediate text colour.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Trainer.Model.Item.Valves.ViewModel.Design;

namespace Trainer.Model.Item.Library.ElectroValve02.ViewModel.Design
{
    /// <summary>Модель представления для конструктора форм.</summary>
    public sealed class ElectroValve02ViewModelDesign : ValveCmdStateItemViewModelDesign
    {
        #region Свойства

        #region Цвет текста

        /// <summary>Закрыт</summary>
        public Color ClosedTextColor { get; set; }

        /// <summary>Промежуточное состояние</summary>
        public Color IntermediateTextColor { get; set; }

        /// <summary>Открыт</summary>
        public Color OpenedTextColor { get; set; }

        /// <summary>Detached</summary>
        public Color DetachedTextColor { get; set; }

        #endregion

        /// <summary>Вариант исполнения для конструктора форм</summary>
        public int Variant { get; set; }

        public List<ElectroValve02VariantViewModel> Variants { get; private set; }

        public ElectroValve02VariantViewModel SelectedVariant { get; set; }

        /// <summary>Цвет текста текущего состояния</summary>
        public Color CurrentStateTextColor { get; private set; }

        #endregion

        #region Конструкторы

        public ElectroValve02ViewModelDesign()
            : base()
        {
            // Each fill colour is paired with a readable text colour: black fill with yellow text
            // when closed, and yellow or lime fill with black text otherwise.
            ClosedColor = Colors.Black;
            IntermediateColor = Colors.Yellow;
            OpenedColor = Colors.Lime;

            ClosedTextColor = Colors.Yellow;
            IntermediateTextColor = Colors.Black;
            OpenedTextColor = Colors.Black;
            DetachedTextColor = Colors.Black;

            // минимальное положение
            CloseLimit = 2;
            // максимальное положение
            OpenLimit = 98;

            ItemWidth = 75;

            ItemHeight = 85;

            Variant = 1;
            Variants = ElectroValve02VariantViewModel.GetVariants();
            // FirstOrDefault gives null if the variant list is empty; Variant stays 1 either way.
            SelectedVariant = Variants.FirstOrDefault();

            // The setter is private and this is the only assignment, so the designer always
            // previews the intermediate text colour.
            CurrentStateTextColor = IntermediateTextColor;
        }

        #endregion

        public override string ToString()
        {
            // A literal name is used here, unlike the other designer view models, which return
            // their item's DESCRIPTION constant.
            return "Electro Valve 02";
        }
    }
}
