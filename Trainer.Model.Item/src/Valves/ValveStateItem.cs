using System;
using System.Windows.Media;
using System.Xml.Serialization;

using Trainer.CustomAttributes;

namespace Trainer.Model.Item.Valves
{
    /// <summary>
    /// аннотация статуса клапана. Базовый класс для клапанов.
    /// </summary>
    [Serializable]
    [OrderAttribute(9, "Клапаны")]
    public abstract class ValveStateItem : ModelFormItem
    {
        /// <summary>
        /// цвет закрытого клапана.
        /// </summary>
        [XLSheetColumn(14, Header = "Цвет в состоянии Закрыт")]
        public Color ClosedColor { get; set; }

        /// <summary>
        /// цвет состояния клапана между открыто и закрыто.
        /// </summary>
        [XLSheetColumn(15, Header = "Цвет в состоянии Промежуточное")]
        public Color IntermediateColor { get; set; }

        /// <summary>
        /// цвет открытого клапана.
        /// </summary>
        [XLSheetColumn(16, Header = "Цвет в состоянии Открыт")]
        public Color OpenedColor { get; set; }

        /// <summary>
        /// процент открытия клапана после которого считается что он закрыт.
        /// </summary>
        [XLSheetColumn(17, Header = "Порог закрытия клапана")]
        public double CloseLimit { get; set; }

        /// <summary>
        /// процент открытия клапана после которого считается что он открыт.
        /// </summary>
        [XLSheetColumn(18, Header = "Порог открытия клапана")]
        public double OpenLimit { get; set; }

        [XLSheetColumn(19, Header = "Включить порог закрытия клапана")]
        public bool IsEnabledCloseLimit { get; set; }

        [XLSheetColumn(20, Header = "Включить порог открытия клапана")]
        public bool IsEnabledOpenLimit { get; set; }

        /// <summary>
        /// конструктор по умолчанию.
        /// </summary>
        protected ValveStateItem()
        {
            ClosedColor = Colors.Black;
            IntermediateColor = Colors.Yellow;
            OpenedColor = Colors.Green;
            CloseLimit = 4.9;
            OpenLimit = 94.9;
            IsEnabledCloseLimit = true;
            IsEnabledOpenLimit = true;
        }

        public override void CopyTo(ModelFormItem item)
        {
            //исходим из того что спереди стоит условие
            //что именно с таким типом запученна эта функция
            if (item is ValveStateItem valveState)
            {
                valveState.ClosedColor = ClosedColor;
                valveState.IntermediateColor = IntermediateColor;
                valveState.OpenedColor = OpenedColor;
                valveState.CloseLimit = CloseLimit;
                valveState.OpenLimit = OpenLimit;
                valveState.IsEnabledCloseLimit = IsEnabledCloseLimit;
                valveState.IsEnabledOpenLimit = IsEnabledOpenLimit;
            }

            base.CopyTo(item);
        }
    }
}
