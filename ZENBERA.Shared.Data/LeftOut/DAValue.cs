/*
 * Generic base for a timestamped value of comparable type T, holding it beside the source and time
 * kept by DABaseValue and handing it out untyped through GetValue.
 */
using System;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class DAValue<T> : DABaseValue where T : IComparable
    {
        public T Value { get; private set; }

        public DAValue() : base() { }
        public DAValue(string source, DateTime time, T value) : base(source, time)
        {
            this.Value = value;
        }

        /// <summary>
        /// Time and Value are both assigned before OnValueChanged runs, so anything reacting to the
        /// change sees the new pair.
        /// </summary>
        public void SetValue(DateTime time, T value)
        {
            this.Time = time;
            this.Value = value;
            this.OnValueChanged();
        }

        public override IComparable GetValue()
        {
            return this.Value;
        }
    }
}
