using System.Windows.Media;

namespace Trainer.Model
{
    /// <summary>
    /// Класс цветов по умолчанию для состояний разных показаний
    /// </summary>
    public static class DefaultColors
    {
        /// <summary> Цвет норма </summary>
        public static readonly Color NormalColor = Colors.LightGreen;

        /// <summary> Цвет тревоги </summary>
        public static readonly Color AlarmColor = Colors.DarkOrange;

        /// <summary> Цвет опасности </summary>
        public static readonly Color DangerColor = Colors.Red;

        /// <summary> Цвет недостоверности </summary>
        public static readonly Color InvalidColor = Colors.BlueViolet;

        /// <summary> Цвет неисправности </summary>
        public static readonly Color FailureColor = Colors.Blue;

        /// <summary> Цвет по умолчанию для неизвестного состояния </summary>
        public static readonly Color DefaultColor = Colors.Gray;
    }
}
