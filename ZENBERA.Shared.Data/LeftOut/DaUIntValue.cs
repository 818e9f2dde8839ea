/*
 * Holds a uint in the DAValue base and turns text, boxed values and transport values into timed
 * updates. Each path converts or checks its input, and only on success passes the uint and its
 * time to the typed SetValue. Copy builds a new instance from Source, Time and Value.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class DaUIntValue : DAValue<uint>
    {
        public DaUIntValue() : base() { }
        public DaUIntValue(string source, DateTime time, uint value) : base(source, time, value) { }

        public override void SetWithParseValue(DateTime time, string value)
        {
            // Unsigned parsing rejects "-1" and anything above 4294967295, so the state is left
            // unchanged.
            if (uint.TryParse(value, out uint val))
            {
                this.SetValue(time, val);
            }
        }

        public override bool TryParseValue(string value)
        {
            return uint.TryParse(value, out uint _);
        }

        public override bool TryParseValue(string input, out object output)
        {
            bool ok = uint.TryParse(input, NumberStyles.Integer, CultureInfo.InvariantCulture, out uint val);
            output = ok ? (object)val : null;
            return ok;
        }

        public override void SetValue(DateTime time, IComparable value)
        {
            // A boxed int 5 is not a boxed uint, so it is dropped.
            if (value is uint val)
            {
                this.SetValue(time, val);
            }
        }

        public override void SetValue(SimpleValue requestValue)
        {
            if (Convert.ChangeType(requestValue.Value, TypeCode.UInt32, CultureInfo.InvariantCulture) is uint val)
            {
                this.SetValue(new DateTime(requestValue.Ticks), val);
            }
        }

        public override DABaseValue Copy()
        {
            // Only Source, Time and Value are passed to the new instance.
            return new DaUIntValue(this.Source, this.Time, this.Value);
        }
    }
}
