/*
 * Holds a source name and timestamp for a value whose parsing, setting, reading and copying are
 * left to subclasses, which raise ValueChanged through OnValueChanged. All instances share one
 * known-types binder, which the static constructor builds once before first use.
 */
using ZENBERA.Shared.KnownTypesBinder;
using Newtonsoft.Json;
using System;
namespace ZENBERA.Shared.Data
{
    /// <summary>
    /// Opt-in serialization writes only members marked JsonProperty, so Time, which carries no
    /// mark, is left out of the JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class DABaseValue : IDaSerializationBinder
    {
        #region IDaSerializationBinder
        public static JsonKnownTypesBinder SharedKnownTypes { get; }
        /// <summary>
        /// Every instance returns the same static binder, so a registration on it affects all
        /// values.
        /// </summary>
        public JsonKnownTypesBinder KnownTypes => SharedKnownTypes;
        #endregion IDaSerializationBinder

        [JsonProperty]
        public string Source { get; protected set; }
        public DateTime Time { get; protected set; }
        public abstract void SetWithParseValue(DateTime time, string value);
        public abstract bool TryParseValue(string value);
        public abstract bool TryParseValue(string value, out object parsedValue);
        public abstract void SetValue(DateTime time, IComparable value);
        public abstract void SetValue(SimpleValue requestValue);
        public abstract IComparable GetValue();
        public abstract DABaseValue Copy();
        public event EventHandler ValueChanged;

        static DABaseValue()
        {
            SharedKnownTypes = new JsonKnownTypesBinder();
            SharedKnownTypes.SettingKnownTypes(typeof(DABaseValue), "DaData");
        }
        public DABaseValue() { }
        public DABaseValue(string source, DateTime time)
        {
            Source = source;
            Time = time;
        }
        public void SetSource(string source) => Source = source;
        /// <summary>
        /// With no subscribers, the null-conditional call does nothing.
        /// </summary>
        protected void OnValueChanged() => ValueChanged?.Invoke(this, EventArgs.Empty);
    }
}
