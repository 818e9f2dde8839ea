/*
 * A compact transport form of a variable: an id, a raw tick timestamp and the value as
 * invariant-culture text, with one-letter JSON names. The subclass also carries the value's
 * TypeCode, so a receiver can turn the text back into a typed value without knowing the variable.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    /// <summary>
    /// Представление переменной для передачи её значений на другой узел
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SimpleValue
    {
        /// <summary>
        /// One-letter names keep each serialized message small.
        /// </summary>
        [JsonProperty("i")]
        public uint Id { get; set; }

        [JsonProperty("t")]
        public long Ticks { get; set; }

        [JsonProperty("s")]
        public string Value { get; set; }

        public SimpleValue()
        { }

        public SimpleValue(uint id, DateTime time, IComparable value)
        {
            Id = id;
            // Only the ticks travel. Rebuilding the time with new DateTime(Ticks) gives a
            // DateTimeKind of Unspecified.
            Ticks = time.Ticks;
            // Invariant culture means 2.5 always travels as "2.5".
            Value = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public SimpleValue(uint id, DABaseValue value)
        {
            Id = id;
            Ticks = value.Time.Ticks;
            Value = Convert.ToString(value.GetValue(), CultureInfo.InvariantCulture);
        }

        public IComparable ToComparable(TypeCode valueType)
        {
            // For example, Value "42" with TypeCode.Int32 becomes a boxed int 42.
            return Convert.ChangeType(Value, valueType, CultureInfo.InvariantCulture) as IComparable;
        }
    }

    #region Map

    /// <summary>
    /// Опции
    /// </summary>
    [Flags]
    public enum VariableValueOptions
    {
        /// <summary>
        /// Each option uses its own bit, so both combined give 3.
        /// </summary>
        None = 0x0,
        CurrentTrends = 0x1,
        ArchiveTrends = 0x2
    }

    /// <summary>
    /// SimpleValueWithTypeCode
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class SimpleValueWithTypeCode : SimpleValue
    {
        /// <summary>
        /// ValueType
        /// </summary>
        [JsonProperty("c")]
        public int ValueType { get; set; }

        /// <summary>
        /// JSON carries the TypeCode as a plain int; for example, 14 means Double.
        /// </summary>
        public TypeCode ValueTypeCode => (TypeCode)ValueType;

        public SimpleValueWithTypeCode() { }

        public SimpleValueWithTypeCode(uint id, DABaseValue value) : base(id, value)
        {
            // Taken from the runtime type of the current value, so a DaIntValue sends 9 (Int32).
            ValueType = (int)value.GetTypeCode();
        }

        public IComparable ToComparable() => ToComparable(ValueTypeCode);
    }

    #endregion Map
}
