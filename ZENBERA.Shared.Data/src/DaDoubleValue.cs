/*
 * A double-typed process variable. It parses text with double rules, formats with the invariant
 * culture, and sends every accepted value through DAValue<double>.SetValue, which updates Time and
 * Value together and raises ValueChanged. Text that fails to parse, and boxed values of any other
 * type, are ignored, so the previous value, time and event state stay as they were.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class DaDoubleValue : DAValue<double>
    {
        #region Methods

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        public DaDoubleValue()
        {
            // New instances get the range 0..100: Low keeps the default 0.0 and only High is set.
            High = 100;
        }

        /// <summary>
        /// Конструктор копии
        /// </summary>
        public DaDoubleValue(DaDoubleValue origin)
            : base(origin)
        {
            High = origin.High;
        }

        /// <summary>
        /// DABaseValue.NewValueByType calls this through reflection. The base constructor keeps the
        /// source, time and trend flags from any kind of variable, the value and limits start at
        /// zero, and then High becomes 100.
        /// </summary>
        public DaDoubleValue(DABaseValue origin) : base(origin)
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
            // The invariant culture, like the string getters below, is tried first, then the
            // current culture the editors show the value in. Text such as "1e3" parses to 1000.
            // Unparsable text changes nothing and raises no event.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double val) || double.TryParse(value, out val))
                SetValue(time, val);
        }

        /// <summary>
        /// Отправляет значение Low в представление объекта
        /// </summary>
        /// <param name="low">нижнее значение</param>
        public override void SetWithParseLow(string low)
        {
            // Invalid text keeps the old Low, and changing a limit raises no event.
            if (double.TryParse(low, NumberStyles.Float, CultureInfo.InvariantCulture, out double val) || double.TryParse(low, out val))
                Low = val;
        }

        /// <summary>
        /// Отправляет значение High в представление объекта
        /// </summary>
        /// <param name="high">верхнее значение</param>
        public override void SetWithParseHigh(string high)
        {
            if (double.TryParse(high, NumberStyles.Float, CultureInfo.InvariantCulture, out double val) || double.TryParse(high, out val))
                High = val;
        }

        /// <summary>
        /// Проверяет входную строку на возможность преобразовать в выходной тип
        /// </summary>
        /// <param name="value">Значение.</param>
        public override bool TryParseValue(string value)
        {
            return double.TryParse(value, out _);
        }

        /// <summary>
        /// Парсит строку в выходной тип
        /// </summary>
        /// <param name="input">Входное значение</param>
        /// <param name="output">Выходное значение</param>
        public override bool TryParseValue(string input, out object output)
        {
            // Converts with the invariant culture, so "2.5" yields a boxed double 2.5 whatever the
            // current culture is.
            bool ok = double.TryParse(input, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double val);
            output = ok ? (object)val : null;
            return ok;
        }

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        public override void SetValue(DateTime time, IComparable value)
        {
            // Only an exact boxed double is accepted; a boxed float 2.5f or int 3 fails the
            // pattern and is dropped. The call goes to the typed overload in DAValue<double>.
            if (value is double v)
                SetValue(time, v);
        }

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        public override void SetValue(SimpleValue requestValue)
        {
            // The transport text was written with the invariant culture, so it is read back the
            // same way, and the timestamp is rebuilt from Ticks. For example, "2.5" becomes 2.5.
            var value = Convert.ChangeType(requestValue.Value, TypeCode.Double, CultureInfo.InvariantCulture);
            if (value != null)
                SetValue(new DateTime(requestValue.Ticks), (double)value);
        }

        /// <summary>
        /// Вернуть строку значения
        /// </summary>
        public override string GetValueStringRepresentation()
        {
            // Invariant formatting always uses '.' as the decimal separator, so 2.5 is written as
            // "2.5".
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
            // The copy goes through the DaDoubleValue copy constructor.
            return new DaDoubleValue(this);
        }

        #endregion Methods
    }
}
