/*
 * A float-typed process variable. It parses text with single-precision rules, formats with the
 * invariant culture, and sends every accepted value through DAValue<float>.SetValue, which updates
 * Time and Value together and raises ValueChanged. Text that fails to parse, and boxed values of
 * any other type, are ignored, so the previous value, time and event state stay as they were.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class DaFloatValue : DAValue<float>
    {
        #region Methods

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        public DaFloatValue()
        {
            // New instances get the range 0..100: Low keeps the default 0 and only High is set.
            High = 100;
        }

        /// <summary>
        /// Конструктор копии
        /// </summary>
        public DaFloatValue(DaFloatValue origin)
            : base(origin)
        {
            High = origin.High;
        }

        /// <summary>
        /// DABaseValue.NewValueByType calls this through reflection. The base constructor keeps the
        /// source, time and trend flags from any kind of variable, the value and limits start at
        /// zero, and then High becomes 100.
        /// </summary>
        public DaFloatValue(DABaseValue origin) : base(origin)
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
            // The invariant culture, like the string getters, is tried first, then the current
            // culture. A parsed value is rounded to single precision, so "0.1" is stored as the
            // nearest float. Unparsable text changes nothing.
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float val) || float.TryParse(value, out val))
                SetValue(time, val);
        }

        /// <summary>
        /// Отправляет значение Low в представление объекта
        /// </summary>
        /// <param name="low">нижнее значение</param>
        public override void SetWithParseLow(string low)
        {
            // Invalid text keeps the old Low, and changing a limit raises no event.
            if (float.TryParse(low, NumberStyles.Float, CultureInfo.InvariantCulture, out float val) || float.TryParse(low, out val))
                Low = val;
        }

        /// <summary>
        /// Отправляет значение High в представление объекта
        /// </summary>
        /// <param name="high">верхнее значение</param>
        public override void SetWithParseHigh(string high)
        {
            if (float.TryParse(high, NumberStyles.Float, CultureInfo.InvariantCulture, out float val) || float.TryParse(high, out val))
                High = val;
        }

        /// <summary>
        /// Проверяет входную строку на возможность преобразовать в выходной тип
        /// </summary>
        /// <param name="value">Значение.</param>
        public override bool TryParseValue(string value)
        {
            return float.TryParse(value, out _);
        }

        /// <summary>
        /// Парсит строку в выходной тип
        /// </summary>
        /// <param name="input">Входное значение</param>
        /// <param name="output">Выходное значение</param>
        public override bool TryParseValue(string input, out object output)
        {
            // Converts with the invariant culture, so "2.5" yields a boxed float 2.5 whatever the
            // current culture is.
            bool parsed = float.TryParse(input, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float val);
            output = parsed ? (object)val : null;
            return output != null;
        }

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        public override void SetValue(DateTime time, IComparable value)
        {
            // Only an exact boxed float is accepted; a boxed double 2.5 fails the pattern and is
            // dropped rather than narrowed. The call goes to the typed overload in DAValue<float>.
            if (value is float v)
                SetValue(time, v);
        }

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        public override void SetValue(SimpleValue requestValue)
        {
            // The transport text was written with the invariant culture, so it is read back the
            // same way, and the timestamp is rebuilt from Ticks.
            var value = Convert.ChangeType(requestValue.Value, TypeCode.Single, CultureInfo.InvariantCulture);
            if (value != null)
                SetValue(new DateTime(requestValue.Ticks), (float)value);
        }

        /// <summary>
        /// Вернуть строку значения
        /// </summary>
        public override string GetValueStringRepresentation()
        {
            // Invariant formatting always uses '.' as the decimal separator, which matches how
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
            // The copy goes through the DaFloatValue copy constructor.
            return new DaFloatValue(this);
        }

        #endregion Methods
    }
}
