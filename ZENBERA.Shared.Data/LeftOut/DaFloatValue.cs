/*
 * Holds a float in the DAValue base and takes updates as text, boxed values or transport values.
 * Each path converts or checks its input and hands a float, with its time, to the typed SetValue
 * only when that succeeds. Copy builds a new instance from Source, Time and Value.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
   public sealed class DaFloatValue : DAValue<float>
    {
        public DaFloatValue() : base() { }
        public DaFloatValue(string source, DateTime time, float value) : base(source, time, value) { }

        public override void SetWithParseValue(DateTime time, string value)
        {
            // The invariant attempt reads "2.5" the same way on every machine, and the current
            // culture is tried only if that attempt fails.
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float val) || float.TryParse(value, out val))
            {
                this.SetValue(time, val);
            }
        }

        public override bool TryParseValue(string value)
        {
            return float.TryParse(value, out float _);
        }


        public override bool TryParseValue(string input, out object output)
        {
            bool ok = float.TryParse(input, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float val);
            output = ok ? (object)val : null;
            return ok;
        }

        public override void SetValue(DateTime time, IComparable value)
        {
            // A boxed double 2.5 is not a boxed float, so it is ignored rather than narrowed.
            if (value is float val)
            {
                this.SetValue(time, val);
            }
        }

        public override void SetValue(SimpleValue requestValue)
        {
            // If ChangeType cannot turn the value into a Single, it throws here instead of the
            // value being skipped.
            if (Convert.ChangeType(requestValue.Value, TypeCode.Single, CultureInfo.InvariantCulture) is float val)
            {
                this.SetValue(new DateTime(requestValue.Ticks), val);
            }
        }

        public override DABaseValue Copy()
        {
            return new DaFloatValue(this.Source, this.Time, this.Value);
        }
    }
}
