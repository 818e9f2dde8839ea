/*
 * Compact serialized form of a timestamped value, kept under one-letter JSON keys. It holds an id,
 * the time as ticks and the value as invariant-culture text, and ToComparable turns that text back
 * into a typed value.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public class SimpleValue
    {
        [JsonProperty("i")]
        public uint Id { get; set; }

        [JsonProperty("t")]
        public long Ticks { get; set; }

        [JsonProperty("s")]
        public string Value { get; set; }

        public SimpleValue() { }

        /// <summary>
        /// Invariant culture keeps the text independent of the machine's locale, for example 1.5
        /// becomes "1.5" rather than "1,5", so ToComparable can read it back.
        /// </summary>
        public SimpleValue(uint id, DateTime time, IComparable value)
        {
            var newId = id;
            var newTicks = time.Ticks;
            var newValue = Convert.ToString(value, CultureInfo.InvariantCulture);

            this.Id = newId;
            this.Ticks = newTicks;
            this.Value = newValue;
        }

        public SimpleValue(uint id, DABaseValue value)
        {
            var newId = id;
            var newTicks = value.Time.Ticks;
            var newValue = Convert.ToString(value.GetValue(), CultureInfo.InvariantCulture);

            this.Id = newId;
            this.Ticks = newTicks;
            this.Value = newValue;
        }

        /// <summary>
        /// ChangeType parses the text into the requested type, for example "42" with TypeCode.Int32
        /// gives 42. Text that does not parse throws, and a result that is not IComparable becomes
        /// null.
        /// </summary>
        public IComparable ToComparable(TypeCode valueType)
        {
            return Convert.ChangeType(this.Value, valueType, CultureInfo.InvariantCulture) as IComparable;
        }
    }
}
