/*
 * Abstract base for a typed process variable. It holds the source, timestamp and
 * trend-registration flags, and subclasses supply the value, limits, parsing and formatting
 * through the abstract members. Subclasses pass every value change through the protected
 * OnValueChanged, so ValueChanged subscribers see the new state. A static constructor fills the
 * shared list of allowed value types and one binder that every instance exposes for JSON known
 * types. NewValueByType uses reflection over the DABaseValue subclasses to build a variable of
 * another value type that keeps this one's metadata.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZENBERA.Shared.CustomAttributes;
using ZENBERA.Shared.KnownTypesBinder;
using ZENBERA.Shared.ReflectionHelpers;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    /// <summary>
    /// Базовый класс для описания переменной
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class DABaseValue : IDaSerializationBinder
    {
        #region Properties

        /// <summary>
        /// Отправитель
        /// </summary>
        [JsonProperty]
        public string Source { get; protected set; }

        /// <summary>
        /// Время значения тренда
        /// </summary>
        public DateTime Time { get; protected set; }

        /// <summary>
        /// Поддержка регистрации текущих трендов
        /// </summary>
        [JsonProperty]
        public bool IsEnabledRegistrationOfCurrentTrend { get; set; }

        /// <summary>
        /// Поддержка регистрации архивных трендов
        /// </summary>
        [JsonProperty]
        public bool IsEnabledRegistrationOfArchiveTrend { get; set; }

        /// <summary>
        /// Опции
        /// </summary>
        public VariableValueOptions Options
        {
            get
            {
                // Combines the two booleans into a bit set: both enabled gives CurrentTrends |
                // ArchiveTrends = 3, only archive gives 2, and neither gives None. The property is
                // computed on every read and is not serialized; the two booleans are.
                var options = VariableValueOptions.None;
                if (IsEnabledRegistrationOfCurrentTrend)
                    options |= VariableValueOptions.CurrentTrends;
                if (IsEnabledRegistrationOfArchiveTrend)
                    options |= VariableValueOptions.ArchiveTrends;
                return options;
            }
        }

        /// <summary>
        /// Value types a variable may carry, one for each concrete subclass shown: byte, int, uint,
        /// long, float, double and string. The static constructor fills the list once.
        /// </summary>
        public static List<Type> AllowedTypes { get; private set; }

        /// <summary>
        /// A single binder shared by every instance, configured once in the static constructor
        /// before any instance can exist.
        /// </summary>
        public static JsonKnownTypesBinder SharedKnownTypes { get; }

        /// <summary>
        /// Every instance returns the same static binder, so all variables hand serialization one
        /// shared object.
        /// </summary>
        public JsonKnownTypesBinder KnownTypes => SharedKnownTypes;

        #endregion Properties

        #region Events

        /// <summary>
        /// Raised only through OnValueChanged, after a subclass has stored a new value and time.
        /// Changing Low, High, Source or the trend flags never raises it.
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion Events

        #region Methods

        static DABaseValue()
        {
            AllowedTypes = new List<Type>
            {
                typeof (byte),
                typeof (int),
                typeof (uint),
                typeof (long),
                typeof (float),
                typeof (double),
                typeof (string)
            };
            SharedKnownTypes = new JsonKnownTypesBinder();
            // Registers DABaseValue with the name "DaData" on the shared binder. The runtime runs
            // the static constructor before the type is first used, so the binder is set up before
            // any value is serialized.
            SharedKnownTypes.SettingKnownTypes(typeof(DABaseValue), "DaData");
        }

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        public DABaseValue() { }

        /// <summary>
        /// Конструктор для десериализации
        /// </summary>
        /// <param name="source"></param>
        /// <param name="time"></param>
        public DABaseValue(string source, DateTime time)
        {
            Source = source;
            Time = time;
            // A variable built with a source and time starts with both trend flags on. The
            // parameterless constructor leaves both false.
            IsEnabledRegistrationOfCurrentTrend = true;
            IsEnabledRegistrationOfArchiveTrend = true;
        }

        /// <summary>
        /// Конструктор копии
        /// </summary>
        public DABaseValue(DABaseValue origin)
        {
            // Copies only the base metadata. The DAValue<T> constructors copy or reset the value
            // and limits.
            Source = origin.Source;
            Time = origin.Time;

            IsEnabledRegistrationOfCurrentTrend = origin.IsEnabledRegistrationOfCurrentTrend;
            IsEnabledRegistrationOfArchiveTrend = origin.IsEnabledRegistrationOfArchiveTrend;
        }

        /// <summary>
        /// Обработчик события
        /// </summary>
        protected void OnValueChanged()
        {
            // The null-conditional call does nothing when there are no subscribers. Handlers run
            // synchronously on the caller's thread.
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Отправляет значение в представление объекта
        /// </summary>
        /// <param name="time">время значения</param>
        /// <param name="value">Значение</param>
        public abstract void SetWithParseValue(DateTime time, string value);

        /// <summary>
        /// Отправляет значение low в представление объекта
        /// </summary>
        /// <param name="low">нижнее значение</param>
        public abstract void SetWithParseLow(string low);

        /// <summary>
        /// Отправляет значение high в представление объекта
        /// </summary>
        /// <param name="high">верхнее значение</param>
        public abstract void SetWithParseHigh(string high);

        /// <summary>
        /// Проверяет входную строку на возможность преобразовать в выходной тип
        /// </summary>
        /// <param name="value">Значение</param>
        public abstract bool TryParseValue(string value);

        /// <summary>
        /// Парсит строку в выходной тип
        /// </summary>
        /// <param name="value">Входное значение</param>
        /// <param name="parsedValue">Выходное значение</param>
        public abstract bool TryParseValue(string value, out object parsedValue);

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        public abstract void SetValue(DateTime time, IComparable value);

        /// <summary>
        /// Установить значение без преобразований
        /// </summary>
        /// <param name="requestValue"></param>
        public abstract void SetValue(SimpleValue requestValue);

        /// <summary>
        /// Вернуть само значение
        /// </summary>
        public abstract IComparable GetValue();

        /// <summary>
        /// Вернуть нижнее значение
        /// </summary>
        public abstract IComparable GetLow();

        /// <summary>
        /// Вернуть верхнее значение
        /// </summary>
        public abstract IComparable GetHigh();

        /// <summary>
        /// Вернуть строку значения
        /// </summary>
        public abstract string GetValueStringRepresentation();

        /// <summary>
        /// Вернуть строку нижнего значения
        /// </summary>
        public abstract string GetLowStringRepresentation();

        /// <summary>
        /// Вернуть строку верхнего значения
        /// </summary>
        public abstract string GetHighStringRepresentation();

        /// <summary>
        /// Создание копии
        /// </summary>
        public abstract DABaseValue Copy();

        /// <summary>
        /// Вернуть TypeCode значения
        /// </summary>
        /// <returns></returns>
        public TypeCode GetTypeCode()
        {
            // Reads the runtime type of the current boxed value. For example, a DaIntValue gives
            // TypeCode.Int32 and a DaDoubleValue gives TypeCode.Double.
            var value = GetValue();
            if (value != null)
                return Type.GetTypeCode(value.GetType());
            var valuePropInfo = GetType().GetProperty("Value", BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
            return Type.GetTypeCode(valuePropInfo?.PropertyType);
        }

        /// <summary>
        /// Установить источник
        /// </summary>
        /// <param name="source"></param>
        public void SetSource(string source)
        {
            // Source has a protected setter, so this is how code outside the subclasses changes
            // the sender.
            Source = source;
        }

        /// <summary>
        /// создает новый экземпляр значения исходя из типа заданного в параметре(при наличии поддержки)
        /// </summary>
        /// <param name="valueType">тип</param>
        /// <returns>экземпляр значения или null</returns>
        public DABaseValue NewValueByType(Type valueType)
        {
            // A null type returns null instead of throwing.
            if (valueType == null)
                return null;

            // Ищем потомков DABaseValue
            foreach (var type in TypesHelper.GetAllSubclassOf(typeof(DABaseValue)))
            {
                // у которых есть свойство Value
                var valuePropInfo = type.GetProperty("Value", BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
                // The property type must match exactly: typeof(int) selects DaIntValue, while
                // typeof(short) matches nothing. The first match that has a public constructor
                // taking DABaseValue is built from this instance. For example, calling this on a
                // DaDoubleValue with typeof(string) gives a DaStringValue with the same Source,
                // Time and trend flags, a null value and empty limits.
                if (valuePropInfo != null && valuePropInfo.PropertyType == valueType)
                {
                    // со свойством Value нужного типа
                    // и копирующим конструктором
                    var ctor = type.GetConstructor(new Type[] { typeof(DABaseValue) });
                    // и который можно создать
                    if ((ctor?.Invoke(new object[] { this })) is DABaseValue result)
                        return result;
                }
            }
            // Reached when no subclass has a Value of exactly this type, or when no matching
            // subclass has the constructor.
            return null;
        }

        #endregion Methods
    }
}
