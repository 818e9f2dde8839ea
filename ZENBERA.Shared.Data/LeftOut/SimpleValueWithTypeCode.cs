/*
 * Adds the value's TypeCode to the serialized form, stored as an int under key "c". This lets a
 * receiver restore the typed value with no outside type information.
 */
using System;
using Newtonsoft.Json;

namespace ZENBERA.Shared.Data
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class SimpleValueWithTypeCode : SimpleValue
    {
        [JsonProperty("c")]
        public int ValueType { get; set; }

        public TypeCode ValueTypeCode => (TypeCode)this.ValueType;

        public SimpleValueWithTypeCode() { }

        public SimpleValueWithTypeCode(uint id, DABaseValue value) : base(id, value)
        {
            // Takes the runtime type of GetValue's result, so that result must be non-null; an int
            // value, for example, stores TypeCode.Int32.
            this.ValueType = (int)Type.GetTypeCode(value.GetValue().GetType());
        }

        public IComparable ToComparable()
        {
            return this.ToComparable(this.ValueTypeCode);
        }
    }
}
