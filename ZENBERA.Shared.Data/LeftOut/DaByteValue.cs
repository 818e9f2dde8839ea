/*
 * Wraps a byte in the DAValue base and turns text, boxed values and transport values into timed
 * byte updates. Each setter converts or checks its input, and only on success passes the byte and
 * its time to the typed SetValue. Copy builds a new instance from Source, Time and Value.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    /// <summary>
    /// With OptIn, Json.NET writes only the members marked for it, and this class marks none of its
    /// own.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class DaByteValue : DAValue<byte>
    {
        public DaByteValue() : base() { }
        public DaByteValue(string source, DateTime time, byte value) : base(source, time, value) { }

        public override void SetWithParseValue(DateTime time, string value)
        {
            // This parse uses the current culture, so "256", "-1" or "abc" fail and leave the
            // previous state untouched.
            if (byte.TryParse(value, out byte val))
            {
                this.SetValue(time, val);
            }
        }

        public override bool TryParseValue(string value)
        {
            return byte.TryParse(value, out byte _);
        }

        public override bool TryParseValue(string input, out object output)
        {
            // Unlike the one-argument check above, this one parses with the invariant culture.
            bool parsed = byte.TryParse(input, NumberStyles.Integer, CultureInfo.InvariantCulture, out byte val);
            output = parsed ? (object)val : null;
            return parsed;
        }

        public override void SetValue(DateTime time, IComparable value)
        {
            if (value is byte val)
            {
                this.SetValue(time, val);
            }
        }

        public override void SetValue(SimpleValue requestValue)
        {
            // If ChangeType cannot turn the value into a byte, it throws here instead of the value
            // being skipped.
            if (Convert.ChangeType(requestValue.Value, TypeCode.Byte, CultureInfo.InvariantCulture) is byte val)
            {
                this.SetValue(new DateTime(requestValue.Ticks), val);
            }
        }

        public override DABaseValue Copy()
        {
            return new DaByteValue(this.Source, this.Time, this.Value);
        }
    }
}
