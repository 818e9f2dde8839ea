/*
 * An int-typed process variable. It parses text with Int32 rules, formats with the invariant
 * culture, and sends every accepted value through DAValue<int>.SetValue, which updates Time and
 * Value together and raises ValueChanged. Text that fails to parse, and boxed values of any other
 * type, are ignored and leave the previous state and event subscribers untouched.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class DaIntValue : DAValue<int>
    {
        #region Methods

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        public DaIntValue()
        {
            // New instances get the range 0..100: Low keeps the default 0 and only High is set.
            High = 100;
        }

        /// <summary>
        /// Конструктор копии
        /// </summary>
        public DaIntValue(DaIntValue origin)
            : base(origin)
        {
            High = origin.High;
        }

        /// <summary>
        /// DABaseValue.NewValueByType calls this through reflection. The base constructor keeps the
        /// source, time and trend flags from any kind of variable, the value and limits start at
        /// zero, and then High becomes 100.
        /// </summary>
        public DaIntValue(DABaseValue origin) : base(origin)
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
            // Text outside the Int32 range, such as "2147483648", fails like non-numeric text
            // does, and then Value, Time and ValueChanged stay untouched. A valid int goes to the
            // typed DAValue<int>.SetValue.
            if (int.TryParse(value, out int val))
                SetValue(time, val);
        }

        /// <summary>
        /// Отправляет значение Low в представление объекта
        /// </summary>
        /// <param name="low">нижнее значение</param>
        public override void SetWithParseLow(string low)
        {
            // Invalid text keeps the old Low, and changing a limit raises no event.
            if (int.TryParse(low, out int val))
                Low = val;
        }

        /// <summary>
        /// Отправляет значение High в представление объекта
        /// </summary>
        /// <param name="high">верхнее значение</param>
        public override void SetWithParseHigh(string high)
        {
            if (int.TryParse(high, out int val))
                High = val;
        }

        /// <summary>
        /// Проверяет входную строку на возможность преобразовать в выходной тип
        /// </summary>
        /// <param name="value">Значение.</param>
        public override bool TryParseValue(string value)
        {
            return int.TryParse(value, out _);
        }

        /// <summary>
        /// Парсит строку в выходной тип
        /// </summary>
        /// <param name="input">Входное значение</param>
        /// <param name="output">Выходное значение</param>
        public override bool TryParseValue(string input, out object output)
        {
            // Converts with the invariant culture, so "-42" yields a boxed int -42.
            bool parsed = int.TryParse(input, NumberStyles.Integer, CultureInfo.InvariantCulture, out int val);
            output = parsed ? (object)val : null;
            return parsed;
        }

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        public override void SetValue(DateTime time, IComparable value)
        {
            // Only an exact boxed int is accepted; a boxed long 5L or byte 5 fails the pattern and
            // is dropped. The call goes to the typed overload in DAValue<int>.
            if (value is int v)
                SetValue(time, v);
        }

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        public override void SetValue(SimpleValue requestValue)
        {
            // The transport text was written with the invariant culture, so it is read back the
            // same way, and the timestamp is rebuilt from Ticks.
            var value = Convert.ChangeType(requestValue.Value, TypeCode.Int32, CultureInfo.InvariantCulture);
            if (value != null)
                SetValue(new DateTime(requestValue.Ticks), (int)value);
        }

        /// <summary>
        /// Вернуть строку значения
        /// </summary>
        public override string GetValueStringRepresentation()
        {
            // Invariant formatting produces the same digits and minus sign on every node.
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
            // The copy goes through the DaIntValue copy constructor.
            return new DaIntValue(this);
        }

        #endregion Methods
    }
}
