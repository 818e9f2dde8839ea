/*
 * Base for items that show the state of a real-valued variable. They add five status colors, which
 * default from DefaultColors, six tag-bound limit sources (HiHi, Hi, Lo, LoLo, minimum, maximum)
 * and a LimitsMessages object. CopyTo adds these to the base copy when the target is of the same
 * family.
 */
using System;
using System.Windows.Media;
using Trainer.CustomAttributes;
using Trainer.Faceplates.MessageInfo;

namespace Trainer.Model.Item
{
    [Serializable]
    [Order(1, "Состояние (Вещественная переменная)")]
    public abstract class ModelFormStateItem : ModelFormItem
    {
        [XLSheetColumn(14, Header = "Цвет в норме")]
        public Color NormalColor { get; set; }
        
        [XLSheetColumn(15, Header = "Цвет тревоги высокого приоритета")]
        public Color AlarmColor { get; set; }
        
        [XLSheetColumn(16, Header = "Цвет тревоги критического приоритета")]
        public Color DangerColor { get; set; }
        
        [XLSheetColumn(17, Header = "Цвет неисправности")]
        public Color FailureColor { get; set; }

        [XLSheetColumn(18, Header = "Цвет состояния недействительно")]
        public Color InvalidColor { get; set; }
        
        [XLSheetColumn(19, Header = "HiHiSource")]
        [Tag]
        public string HiHiSource { get; set; }
        
        [XLSheetColumn(20, Header = "HiSource")]
        [Tag]
        public string HiSource { get; set; }
        
        [XLSheetColumn(21, Header = "LoSource")]
        [Tag]
        public string LoSource { get; set; }
        
        [XLSheetColumn(22, Header = "LoLoSource")]
        [Tag]
        public string LoLoSource { get; set; }
        
        [XLSheetColumn(23, Header = "MinimumSource")]
        [Tag]
        public string MinimumSource { get; set; }
        
        [XLSheetColumn(24, Header = "MaximumSource")]
        [Tag]
        public string MaximumSource { get; set; }

        /// <summary>
        /// The only reference-type setting in this family; CopyTo duplicates it rather than sharing
        /// it.
        /// </summary>
        public LimitsMessages LimitsMessages { get; set; }


        /// <summary>
        /// Colors come from the shared DefaultColors values, and the limit sources start null. Each
        /// item gets its own empty LimitsMessages.
        /// </summary>
        protected ModelFormStateItem()
            : base()
        {
            NormalColor = DefaultColors.NormalColor;
            AlarmColor = DefaultColors.AlarmColor;
            DangerColor = DefaultColors.DangerColor;
            FailureColor = DefaultColors.FailureColor;
            InvalidColor = DefaultColors.InvalidColor;
            LimitsMessages = new();
        }
        
        /// <summary>
        /// Colors and source strings are assigned directly. LimitsMessages goes through its Copy
        /// method, so a null stays null and the two items do not share one instance. A target from
        /// another family gets only the base properties.
        /// </summary>
        public override void CopyTo(ModelFormItem item)
        {
            if (item is ModelFormStateItem normalItem)
            {
                normalItem.NormalColor = NormalColor;
                normalItem.AlarmColor = AlarmColor;
                normalItem.DangerColor = DangerColor;
                normalItem.FailureColor = FailureColor;
                normalItem.InvalidColor = InvalidColor;
                normalItem.HiHiSource = HiHiSource;
                normalItem.HiSource = HiSource;
                normalItem.LoSource = LoSource;
                normalItem.LoLoSource = LoLoSource;
                
                normalItem.MinimumSource = MinimumSource;
                normalItem.MaximumSource = MaximumSource;
                
                normalItem.LimitsMessages = LimitsMessages?.Copy();
            }
            
            base.CopyTo(item);
        }
    }
}
