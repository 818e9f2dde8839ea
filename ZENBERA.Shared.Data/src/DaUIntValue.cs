/*
 * A uint-typed process variable. It parses text with UInt32 rules, formats with the invariant
 * culture, and sends every accepted value through DAValue<uint>.SetValue, which updates Time and
 * Value together and raises ValueChanged. Text that fails to parse, and boxed values of any other
 * type, are ignored and leave the previous value, time and event state untouched.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class DaUIntValue : DAValue<uint>
    {
        #region Methods

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        public DaUIntValue() 
        {
            // New instances get the range 0..100: Low keeps the default 0 and only High is set.
            High = 100;
        }

        /// <summary>
        /// Конструктор копии
        /// </summary>
        public DaUIntValue(DaUIntValue origin)
            : base(origin)
        {
            High = origin.High;
        }

        /// <summary>
        /// DABaseValue.NewValueByType calls this through reflection. The base constructor keeps the
        /// source, time and trend flags from any kind of variable, the value and limits start at
        /// zero, and then High becomes 100.
        /// </summary>
        public DaUIntValue(DABaseValue origin) : base(origin)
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
            // Negative text such as "-1", and anything above "4294967295", fails the unsigned
            // parse, and nothing changes. A valid uint goes to the typed DAValue<uint>.SetValue.
            if (uint.TryParse(value, out uint val))
                SetValue(time, val);
        }

        /// <summary>
        /// Отправляет значение Low в представление объекта
        /// </summary>
        /// <param name="low">нижнее значение</param>
        public override void SetWithParseLow(string low)
        {
            // Invalid text keeps the old Low, and changing a limit raises no event.
            if (uint.TryParse(low, out uint val))
                Low = val;
        }

        /// <summary>
        /// Отправляет значение High в представление объекта
        /// </summary>
        /// <param name="high">верхнее значение</param>
        public override void SetWithParseHigh(string high)
        {
            if (uint.TryParse(high, out uint val))
                High = val;
        }

        /// <summary>
        /// Проверяет входную строку на возможность преобразовать в выходной тип
        /// </summary>
        /// <param name="value">Значение.</param>
        public override bool TryParseValue(string value)
        {
            return uint.TryParse(value, out _);
        }

        /// <summary>
        /// Парсит строку в выходной тип
        /// </summary>
        /// <param name="input">Входное значение</param>
        /// <param name="output">Выходное значение</param>
        public override bool TryParseValue(string input, out object output)
        {
            // Converts with the invariant culture, so "4294967295" yields a boxed uint at its
            // maximum.
            bool ok = uint.TryParse(input, NumberStyles.Integer, CultureInfo.InvariantCulture, out uint parsed);
            output = ok ? (object)parsed : null;
            return ok;
        }

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        public override void SetValue(DateTime time, IComparable value)
        {
            // Only an exact boxed uint is accepted; a boxed int 5 fails the pattern and is
            // dropped. The call goes to the typed overload in DAValue<uint>.
            if (value is uint v)
                SetValue(time, v);
        }

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        public override void SetValue(SimpleValue requestValue)
        {
            // The transport text was written with the invariant culture, so it is read back the
            // same way, and the timestamp is rebuilt from Ticks.
            var value = Convert.ChangeType(requestValue.Value, TypeCode.UInt32, CultureInfo.InvariantCulture);
            if (value != null)
                SetValue(new DateTime(requestValue.Ticks), (uint)value);
        }

        /// <summary>
        /// Вернуть строку значения
        /// </summary>
        public override string GetValueStringRepresentation()
        {
            // Invariant formatting produces the same digits on every node.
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
            // The copy goes through the DaUIntValue copy constructor.
            return new DaUIntValue(this);
        }

        #endregion Methods
    }
}
