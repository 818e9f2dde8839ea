/*
 * Holds a long in the DAValue base and turns text, boxed values and transport values into timed
 * updates. Input that fails conversion or the exact-type check changes nothing, and valid input
 * goes with its time to the typed SetValue. Copy builds a new instance from Source, Time and
 * Value.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class DaLongValue : DAValue<long>
    {
        public DaLongValue() : base() { }
        public DaLongValue(string source, DateTime time, long value) : base(source, time, value) { }

        public override void SetWithParseValue(DateTime time, string value)
        {
            // Text with a fraction or outside the long range fails, and the previous state stays.
            if (long.TryParse(value, out long val))
            {
                this.SetValue(time, val);
            }
        }

        public override bool TryParseValue(string value)
        {
            return long.TryParse(value, out long _);
        }

        public override bool TryParseValue(string input, out object output)
        {
            bool parsed = long.TryParse(input, NumberStyles.Integer, CultureInfo.InvariantCulture, out long val);
            output = parsed ? (object)val : null;
            return parsed;
        }

        public override void SetValue(DateTime time, IComparable value)
        {
            if (value is long val)
            {
                this.SetValue(time, val);
            }
        }

        public override void SetValue(SimpleValue requestValue)
        {
            // A value that ChangeType cannot convert throws before the new DateTime(Ticks) is
            // built, and that timestamp has an unspecified Kind.
            if (Convert.ChangeType(requestValue.Value, TypeCode.Int64, CultureInfo.InvariantCulture) is long val)
            {
                this.SetValue(new DateTime(requestValue.Ticks), val);
            }
        }

        public override DABaseValue Copy()
        {
            return new DaLongValue(this.Source, this.Time, this.Value);
        }
    }
}
