using System;

namespace Trainer.Model
{
    /// <summary>
    /// Класс на основе которого будут строиться все датчики. Принесет единообразие в логику выставления значения. Принимает минимальное и максимальное значение вывода. Возвращает значение в заданном диапазоне.
    /// </summary>
    public sealed class RandomValue
    {
        /// <summary> Хранит генератор случайных цифр </summary>
        private static readonly Random _random = new();

        /// <summary> Максимальное значение.Уже должно быть сконвертировано. </summary>
        public static double Maximum { get; set; } = 100;
  
        /// <summary> Минимальное значение.Уже должно быть сконвертировано. </summary>
        public static double Minimum { get; set; } = 0;

        /// <summary>
        /// Возвращает случайное число в диапазоне.
        /// </summary>
        /// <returns>Сконвертированное случайное число</returns>
        public static double GetValue()
        {
            return (Maximum - Minimum) * _random.NextDouble() + Minimum;
        }

        /// <summary>
        /// Возвращает случайное число в диапазоне.
        /// </summary>
        /// <param name="minimum">Минимальное значение.Уже должно быть сконвертировано.</param>
        /// <param name="maximum">Максимальное значение.Уже должно быть сконвертировано.</param>
        /// <returns>Сконвертированное случайное число</returns>
        public static double GetValue (double minimum, double maximum)
        {
            return (maximum - minimum) * _random.NextDouble() + minimum;
        }
    }
}
