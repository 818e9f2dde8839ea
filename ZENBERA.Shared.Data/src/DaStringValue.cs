/*
 * A text-typed process variable. Any string is a valid value, so the parse methods store their
 * input directly and always report success. The copy constructor takes Low and High from the
 * original; every other constructor sets them to empty strings instead of leaving them null.
 * Values still reach the state only through
 * DAValue<string>.SetValue, which updates Time and Value together and raises ValueChanged.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class DaStringValue : DAValue<string>
    {
        #region Methods

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        public DaStringValue()
        {
            // Empty limits mean the limit getters return "" rather than null on a fresh instance.
            Low = string.Empty;
            High = string.Empty;
        }

        /// <summary>
        /// Конструктор копии
        /// </summary>
        public DaStringValue(DaStringValue origin)
            : base(origin)
        {
            Low = origin.Low;
            High = origin.High;
        }

        /// <summary>
        /// Builds a ready-to-use variable from a source, time and text. The base constructor also
        /// turns on both trend flags, and then the limits are set to empty.
        /// </summary>
        public DaStringValue([CanBeNull] string source, DateTime time, string value)
            : base(source, time, value)
        {
            Low = string.Empty;
            High = string.Empty;
        }

        /// <summary>
        /// NewValueByType calls this through reflection. The metadata comes from origin, and the
        /// value starts as null.
        /// </summary>
        public DaStringValue(DABaseValue origin) : base(origin)
        {
            Low = string.Empty;
            High = string.Empty;
        }

        /// <summary>
        /// Отправляет значение value в представление объекта
        /// </summary>
        /// <param name="time">врямя значения</param>
        /// <param name="value">значение</param>
        public override void SetWithParseValue(DateTime time, string value)
        {
            // No parsing is needed. Any text, including an empty string or null, becomes the
            // value, and ValueChanged fires.
            SetValue(time, value);
        }

        /// <summary>
        /// Отправляет значение Low в представление объекта
        /// </summary>
        /// <param name="low">нижнее значение</param>
        public override void SetWithParseLow(string low)
        {
            // The text is stored as given, including null.
            Low = low;
        }

        /// <summary>
        /// Отправляет значение High в представление объекта
        /// </summary>
        /// <param name="high">верхнее значение</param>
        public override void SetWithParseHigh(string high)
        {
            High = high;
        }

        /// <summary>
        /// Проверяет входную строку на возможность преобразовать в выходной тип
        /// </summary>
        /// <param name="value">Значение.</param>
        public override bool TryParseValue(string value)
        {
            // Every input counts as convertible, including null.
            return true;
        }

        /// <summary>
        /// Парсит строку в выходной тип
        /// </summary>
        /// <param name="input">Входное значение</param>
        /// <param name="output">Выходное значение</param>
        public override bool TryParseValue(string input, out object output)
        {
            // The output is the input string itself.
            output = input;
            return true;
        }

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        public override void SetValue(DateTime time, IComparable value)
        {
            // A null or a non-string IComparable fails the pattern and is ignored.
            if (value is string v)
                SetValue(time, v);
        }

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        public override void SetValue(SimpleValue requestValue)
        {
            // A transport object without a string is skipped, so no value is set and no event is
            // raised.
            if (requestValue.Value != null)
                SetValue(new DateTime(requestValue.Ticks), requestValue.Value);
        }

        /// <summary>
        /// Вернуть строку значения
        /// </summary>
        public override string GetValueStringRepresentation()
        {
            // Returns the value as stored, which is null if null was set.
            return Value;
        }

        /// <summary>
        /// Вернуть строку нижнего значения
        /// </summary>
        public override string GetLowStringRepresentation()
        {
            return Low;
        }

        /// <summary>
        /// Вернуть строку верхнего значения
        /// </summary>
        public override string GetHighStringRepresentation()
        {
            return High;
        }

        /// <summary>
        /// Создание копии
        /// </summary>
        public override DABaseValue Copy()
        {
            // The copy goes through the DaStringValue copy constructor.
            return new DaStringValue(this);
        }

        #endregion Methods
    }
}
