/*
 * Base for level items that add one real-valued Value, in spreadsheet column 14, to the common
 * settings; CopyTo passes it on only to another level item before copying the base properties.
 */
using System;
using Trainer.CustomAttributes;

namespace Trainer.Model.Item
{
    [Serializable]
    [Order(6, "Уровень (Прогресс)")]
    public abstract class ModelFormProgressItem : ModelFormItem
    {
        [XLSheetColumn(14, Header = "Величина")]
        public double Value { get; set; }
        
        protected ModelFormProgressItem()
            : base()
        {
            
        }
        
        public override void CopyTo(ModelFormItem item)
        {
            if (item is ModelFormProgressItem levelItem)
            {
                levelItem.Value = Value;
            }

            base.CopyTo(item);
        }
    }
}
