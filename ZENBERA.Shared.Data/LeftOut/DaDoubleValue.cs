/*
 * Wraps a double in the DAValue base and accepts updates as text, boxed values or transport
 * values. Only input that converts to double reaches the typed SetValue with its time, and
 * anything else leaves the state as it was. Copy passes Source, Time and Value to a new instance.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
   public sealed class DaDoubleValue : DAValue<double>
    {
        public DaDoubleValue() : base() { }
        public DaDoubleValue(string source, DateTime time, double value) : base(source, time, value) { }

        public override void SetWithParseValue(DateTime time, string value)
        {
            // NumberStyles.Float has no thousands separator, so the invariant attempt rejects
            // "1,5" and the code falls back to the current culture, where a comma-decimal culture
            // reads it as 1.5.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double val) || double.TryParse(value, out val))
            {
                this.SetValue(time, val);
            }
        }

        public override bool TryParseValue(string value)
        {
            return double.TryParse(value, out double _);
        }

        public override bool TryParseValue(string input, out object output)
        {
            // AllowThousands lets "1,000.5" parse to 1000.5 here, while the invariant attempt in
            // SetWithParseValue rejects the comma.
            if (double.TryParse(input, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double val))
            {
                output = val;
                return true;
            }

            output = null;
            return false;
        }

        public override void SetValue(DateTime time, IComparable value)
        {
            // A boxed float or int fails this exact-type test and is dropped.
            if (value is double val)
            {
                this.SetValue(time, val);
            }
        }

        public override void SetValue(SimpleValue requestValue)
        {
            if (Convert.ChangeType(requestValue.Value, TypeCode.Double, CultureInfo.InvariantCulture) is double val)
            {
                this.SetValue(new DateTime(requestValue.Ticks), val);
            }
        }

        public override DABaseValue Copy()
        {
            return new DaDoubleValue(this.Source, this.Time, this.Value);
        }
    }
}
