/*
 * Base for two-state switch items: it adds an on color and an off color, defaulting to light green
 * and light gray, and CopyTo passes both to another switch item before copying the base
 * properties.
 */
using System;
using System.Windows.Media;
using Trainer.CustomAttributes;

namespace Trainer.Model.Item
{
    [Serializable]
    [Order(3, "Переключатель (Конечные состояния)")]
    public abstract class ModelFormSwitchItem : ModelFormItem
    {
        [XLSheetColumn(14, Header = "Цвет включен")]
        public Color OnColor { get; set; }
        
        [XLSheetColumn(15, Header = "Цвет выключен")]
        public Color OffColor { get; set; }
        
        protected ModelFormSwitchItem()
        {
            OnColor = Colors.LightGreen;
            OffColor = Colors.LightGray;
        }

        public override void CopyTo(ModelFormItem item)
        {
            if (item is ModelFormSwitchItem switchItem)
            {
                switchItem.OnColor = OnColor;
                switchItem.OffColor = OffColor;
            }
            
            base.CopyTo(item);
        }
    }
}
