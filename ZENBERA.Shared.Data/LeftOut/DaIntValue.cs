/*
 * Holds an int in the DAValue base and turns text, boxed values and transport values into timed
 * updates. Input that fails conversion or the type check is ignored, and valid input goes with its
 * time to the typed SetValue. Copy builds a new instance from Source, Time and Value.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class DaIntValue : DAValue<int>
    {
        public DaIntValue() : base() { }
        public DaIntValue(string source, DateTime time, int value) : base(source, time, value) { }

        public override void SetWithParseValue(DateTime time, string value)
        {
            // This parse uses the current culture, so "2147483648" overflows int and is rejected,
            // and so is "2.5".
            if (int.TryParse(value, out int val))
            {
                this.SetValue(time, val);
            }
        }

        public override bool TryParseValue(string value)
        {
            return int.TryParse(value, out int _);
        }

        public override bool TryParseValue(string input, out object output)
        {
            bool parsed = int.TryParse(input, NumberStyles.Integer, CultureInfo.InvariantCulture, out int val);
            output = parsed ? (object)val : null;
            return parsed;
        }

        public override void SetValue(DateTime time, IComparable value)
        {
            // A boxed long or byte is not a boxed int, so it is ignored.
            if (value is int val)
            {
                this.SetValue(time, val);
            }
        }

        public override void SetValue(SimpleValue requestValue)
        {
            // If ChangeType cannot produce an Int32, it throws here instead of the value being
            // skipped.
            if (Convert.ChangeType(requestValue.Value, TypeCode.Int32, CultureInfo.InvariantCulture) is int val)
            {
                this.SetValue(new DateTime(requestValue.Ticks), val);
            }
        }

        public override DABaseValue Copy()
        {
            return new DaIntValue(this.Source, this.Time, this.Value);
        }
    }
}
