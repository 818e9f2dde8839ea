/*
 * Design-time sample data for the signaling device: 150 by 150, default fill, border Color5, first
 * value 1, the others 0, stroke 1. It holds plain auto-properties with no change notification.
 */
using System.Windows.Media;
using Trainer.Model.Item.ViewModel;

namespace Trainer.Model.Item.Library.SignalingDevice01.ViewModel.Design
{
    public sealed class SignalingDevice01ViewModelDesign : BaseFormDiscreteStateItemViewModel
    {
        #region Design

        /// <summary>
        /// Цвет обводки 
        /// </summary>
        public Color BorderColor { get; set; }

        /// <summary>
        /// Толщина обводки
        /// </summary>
        public double StrokeThickness { get; set; }

        public SignalingDevice01ViewModelDesign()
        {
            ItemWidth = 150;
            ItemHeight = 150;
      
            ItemColor = DefaultColors.DefaultColor;
            BorderColor = Color5;

            ItemValue1 = 1;
            ItemValue2 = 0;
            ItemValue3 = 0;
            ItemValue4 = 0;
            ItemValue5 = 0;

            StrokeThickness = 1;
        }

        #endregion

        public override string ToString()
        {
            return "Signaling Device 01";
        }
    }
}
