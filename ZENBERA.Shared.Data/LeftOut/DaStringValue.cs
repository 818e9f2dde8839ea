/*
 * String form of DAValue in which parsing never fails: each parse method accepts its input
 * unchanged. The untyped setters pass on to the typed SetValue only when they are given a string.
 */
using System;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class DaStringValue : DAValue<string>
    {
        public DaStringValue() : base() { }
        public DaStringValue(string source, DateTime time, string value) : base(source, time, value) { }

        public override void SetWithParseValue(DateTime time, string value)
        {
            this.SetValue(time, value);
        }

        public override bool TryParseValue(string value)
        {
            return true;
        }

        public override bool TryParseValue(string input, out object output)
        {
            output = input;
            return true;
        }

        /// <summary>
        /// A value that is not a string, including null, fails the pattern match and is ignored,
        /// leaving Time and Value as they were.
        /// </summary>
        public override void SetValue(DateTime time, IComparable value)
        {
            if (value is string val)
            {
                this.SetValue(time, val);
            }
        }

        /// <summary>
        /// A null Value is skipped. Otherwise Ticks is rebuilt into the new Time; for example,
        /// Ticks 0 gives DateTime.MinValue.
        /// </summary>
        public override void SetValue(SimpleValue requestValue)
        {
            if (requestValue.Value != null)
            {
                this.SetValue(new DateTime(requestValue.Ticks), requestValue.Value);
            }
        }

        /// <summary>
        /// The new instance takes the same Source, Time and Value. Strings are immutable, so
        /// sharing Value keeps the two independent.
        /// </summary>
        public override DABaseValue Copy()
        {
            return new DaStringValue(this.Source, this.Time, this.Value);
        }
    }
}
