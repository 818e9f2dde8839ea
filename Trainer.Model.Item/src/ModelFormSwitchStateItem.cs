/*
 * Base for switch items with intermediate states. It pairs four colors with four tag-bound
 * sources: On, Off, Switch On and Switch Off. The constructor sets only the colors, leaving the
 * sources null, and CopyTo copies all eight to a target of the same family before the base copy.
 */
using System;
using System.Windows.Media;
using Trainer.CustomAttributes;

namespace Trainer.Model.Item
{
    [Serializable]
    [Order(4, "Переключатель (Промежуточные состояния)")]
    public abstract class ModelFormSwitchStateItem : ModelFormItem
    {
        [XLSheetColumn(14, Header = "Цвет On")]
        public Color ColorOn { get; set; }
        
        [XLSheetColumn(15, Header = "Цвет Off")]
        public Color ColorOff { get; set; }
        
        [XLSheetColumn(16, Header = "Цвет Switch On")]
        public Color ColorSwitchOn { get; set; }
        
        [XLSheetColumn(17, Header = "Цвет Switch Off")]
        public Color ColorSwitchOff { get; set; }
        
        [XLSheetColumn(18, Header = "Привязка On")]
        [Tag]
        public string SourceOn { get; set; }
        
        [XLSheetColumn(19, Header = "Привязка Off")]
        [Tag]
        public string SourceOff { get; set; }
        
        [XLSheetColumn(20, Header = "Привязка Switch On")]
        [Tag]
        public string SourceSwitchOn { get; set; }
        
        [XLSheetColumn(21, Header = "Привязка Switch Off")]
        [Tag]
        public string SourceSwitchOff { get; set; }
        
        /// <summary>
        /// Both transition states start yellow, so they look the same until one is changed; On is
        /// green and Off is black.
        /// </summary>
        protected ModelFormSwitchStateItem()
        {
            ColorOn = Colors.Green;
            ColorOff = Colors.Black;
            ColorSwitchOn = Colors.Yellow;
            ColorSwitchOff = Colors.Yellow;
        }

        /// <summary>
        /// All eight values are colors or strings, so the copy shares no mutable state with this
        /// item. A target outside this family gets only the base properties.
        /// </summary>
        public override void CopyTo(ModelFormItem item)
        {
            if (item is ModelFormSwitchStateItem switchItem)
            {
                switchItem.ColorOn = ColorOn;
                switchItem.ColorOff = ColorOff;
                switchItem.ColorSwitchOn = ColorSwitchOn;
                switchItem.ColorSwitchOff = ColorSwitchOff;
                
                switchItem.SourceOn = SourceOn;
                switchItem.SourceOff = SourceOff;
                switchItem.SourceSwitchOn = SourceSwitchOn;
                switchItem.SourceSwitchOff = SourceSwitchOff;
            }
            
            base.CopyTo(item);
        }
    }
}
