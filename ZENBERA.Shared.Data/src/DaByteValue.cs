/*
 * A byte-typed process variable. It parses text with byte rules, formats with the invariant
 * culture, and sends every accepted value through DAValue<byte>.SetValue, which updates Time and
 * Value together and raises ValueChanged. Text that fails to parse, and boxed values of any other
 * type, are ignored and leave the previous state in place.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class DaByteValue : DAValue<byte>
    {
        #region Methods

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        public DaByteValue()
        {
            // New instances get the range 0..100: Low keeps the default 0 and only High is set.
            High = 100;
        }

        /// <summary>
        /// Конструктор копии
        /// </summary>
        public DaByteValue(DaByteValue origin)
            : base(origin)
        {
            High = origin.High;
        }

        /// <summary>
        /// DABaseValue.NewValueByType calls this through reflection. The base constructor keeps the
        /// source, time and trend flags from any kind of variable, the value and limits start at
        /// zero, and then High becomes 100.
        /// </summary>
        public DaByteValue(DABaseValue origin) : base(origin)
        {
            High = 100;
        }

        /// <summary>
        /// Отправляет значение value в представление объекта
        /// </summary>
        /// <param name="time">врямя значения</param>
        /// <param name="value">значение</param>
        public override void SetWithParseValue(DateTime time, string value)
        {
            // Text that fails byte parsing, such as "256", "-1" or "abc", changes nothing and
            // raises no event. A valid byte goes to the typed DAValue<byte>.SetValue, which stores
            // the time and value and then raises ValueChanged.
            if (byte.TryParse(value, out byte val))
                SetValue(time, val);
        }

        /// <summary>
        /// Отправляет значение Low в представление объекта
        /// </summary>
        /// <param name="low">нижнее значение</param>
        public override void SetWithParseLow(string low)
        {
            // Invalid text keeps the old Low, and changing a limit raises no event.
            if (byte.TryParse(low, out byte val))
                Low = val;
        }

        /// <summary>
        /// Отправляет значение High в представление объекта
        /// </summary>
        /// <param name="high">верхнее значение</param>
        public override void SetWithParseHigh(string high)
        {
            if (byte.TryParse(high, out byte val))
                High = val;
        }

        /// <summary>
        /// Проверяет входную строку на возможность преобразовать в выходной тип
        /// </summary>
        /// <param name="value">Значение.</param>
        public override bool TryParseValue(string value)
        {
            return byte.TryParse(value, out _);
        }

        /// <summary>
        /// Парсит строку в выходной тип
        /// </summary>
        /// <param name="input">Входное значение</param>
        /// <param name="output">Выходное значение</param>
        public override bool TryParseValue(string input, out object output)
        {
            // Converts with the invariant culture, so "200" yields a boxed byte 200 that callers
            // receive as an object.
            bool parsed = byte.TryParse(input, NumberStyles.Integer, CultureInfo.InvariantCulture, out byte val);
            output = parsed ? (object)val : null;
            return parsed;
        }

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        public override void SetValue(DateTime time, IComparable value)
        {
            // Only an exact boxed byte is accepted; a boxed int 5 fails the pattern and is
            // dropped. The call goes to the typed overload in DAValue<byte>, not back to this
            // method.
            if (value is byte v)
                SetValue(time, v);
        }

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        public override void SetValue(SimpleValue requestValue)
        {
            // The transport text was written with the invariant culture, so it is read back the
            // same way. The timestamp is rebuilt from the raw Ticks.
            var value = Convert.ChangeType(requestValue.Value, TypeCode.Byte, CultureInfo.InvariantCulture);
            if (value != null)
                SetValue(new DateTime(requestValue.Ticks), (byte)value);
        }

        /// <summary>
        /// Вернуть строку значения
        /// </summary>
        public override string GetValueStringRepresentation()
        {
            // Invariant formatting produces the same text on every node, which matches how
            // SimpleValue writes values.
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Вернуть строку нижнего значения
        /// </summary>
        public override string GetLowStringRepresentation()
        {
            return Low.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Вернуть строку верхнего значения
        /// </summary>
        public override string GetHighStringRepresentation()
        {
            return High.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Создание копии
        /// </summary>
        public override DABaseValue Copy()
        {
            // The copy goes through the DaByteValue copy constructor.
            return new DaByteValue(this);
        }

        #endregion Methods
    }
}
