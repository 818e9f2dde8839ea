/*
 * A generic layer that stores the typed value and its lower and upper limits for each concrete
 * variable. All value changes go through SetValue(DateTime, T), which stores Time and Value
 * together and then raises ValueChanged; limits change without any event. It also implements the
 * boxed getters that DABaseValue declares, so callers can work with any variable without knowing
 * T.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class DAValue<T> : DABaseValue where T : IComparable
    {
        #region Properties

        /// <summary>
        /// Only the constructors and SetValue write the value. Unlike Low and High, it is not
        /// marked for JSON.
        /// </summary>
        public T Value { get; private set; }

        [JsonProperty]
        public T Low { get; set; }

        [JsonProperty]
        public T High { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        public DAValue()
        {
        }

        /// <summary>
        /// Конструктор для десериализации
        /// </summary>
        public DAValue([CanBeNull] string source, DateTime time, T value)
            : base(source, time)
        {
            Value = value;
            // Limits start at default(T), which is 0 for numbers and null for string, and the
            // subclass constructors then assign their own defaults.
            Low = default;
            High = default;
        }

        /// <summary>
        /// Конструктор для десериализации
        /// </summary>
        public DAValue([NotNull] DABaseValue origin)
            : base(origin)
        {
            // Only the metadata comes over from a variable of another type; the value and limits
            // reset to default(T).
            Value = default(T);
            Low = default(T);
            High = default(T);
        }

        /// <summary>
        /// Конструктор копии
        /// </summary>
        public DAValue(DAValue<T> origin)
            : base(origin)
        {
            // The value and both limits are copied from a variable of the same T.
            Value = origin.Value;
            Low = origin.Low;
            High = origin.High;
        }

        /// <summary>
        /// Установить значение и время
        /// </summary>
        /// <param name="time">Время</param>
        /// <param name="value">Значение</param>
        public void SetValue(DateTime time, T value)
        {
            // Time and Value are stored before the event, so handlers that call GetValue see the
            // new state. The event fires even when the new value equals the old one.
            Time = time;
            Value = value;
            OnValueChanged();
        }

        /// <summary>
        /// Установить пределы
        /// </summary>
        /// <param name="low"></param>
        /// <param name="high"></param>
        public void SetRange(T low, T high)
        {
            // Stores both limits as given and does not raise ValueChanged.
            Low = low;
            High = high;
        }

        /// <summary>
        /// Boxes the typed value; for example, int 7 comes back as an object that callers compare
        /// through IComparable.
        /// </summary>
        public override IComparable GetValue() => Value;
        public override IComparable GetLow() => Low;
        public override IComparable GetHigh() => High;
        #endregion Methods
    }
}
