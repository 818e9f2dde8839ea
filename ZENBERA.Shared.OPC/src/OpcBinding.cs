/*
 * Holds one tag binding: the source item name and .NET type name that are saved to JSON, plus the
 * latest polled value and an event raised when a value arrives. A reader stores each polled value
 * with SetValueWithoutEventValueReadedInvoke and then calls ForceValueReadedInvoke, so the event
 * fires once per stored value. Setting Value directly stores the value and fires the event at
 * once. TypeValue, filled by SetOpcType from the server's item-type property, drives ValuesEquals
 * and ConvertToRequiredType, which both compare against type full names from GetAllDataTypes. One
 * lock serialises every store and event raise.
 */
using ZENBERA.Shared.CustomEventArgs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBERA.Shared.OPC
{
    /// <summary>
    /// With opt-in serialization only Source and TypeValue are written to JSON; the value, event
    /// handlers and WriteServer are runtime state.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class OpcBinding
    {
        private object _value;
        /// <summary>
        /// Set whenever a value has been stored without raising ValueReaded, and cleared once the
        /// event is raised, so ForceValueReadedInvoke fires at most once per stored value.
        /// </summary>
        private volatile bool _forceValueReadedInvokeEnabled;

        /// <summary>
        /// A null or empty Source counts as not set, and the constructor starts every binding in
        /// this state.
        /// </summary>
        public bool IsNotSet
            => string.IsNullOrEmpty(Source);

        public bool IsSet
            => !string.IsNullOrEmpty(Source);

        [JsonProperty]
        public string Source { get; set; }

        [JsonProperty]
        public string TypeValue { get; set; }

        public object Value
        {
            get
            {
                return _value;
            }
            // Handlers run while _lockObject is held. The flag is cleared afterwards so that a
            // pending ForceValueReadedInvoke does not raise the same value a second time.
            set
            {
                lock (_lockObject)
                {
                    _value = value;
                    OnValueReaded(_value);
                    _forceValueReadedInvokeEnabled = false;
                }
            }
        }

        public event EventHandler<ValueReadedEventArgs> ValueReaded;

        /// <summary>
        /// Assigned by OpcServer.Start for each write binding it registers.
        /// </summary>
        public OpcServer WriteServer { get; set; }

        private object _lockObject = new object();

        public OpcBinding()
        {
            Source = string.Empty;
            TypeValue = string.Empty;
        }

        private void OnValueReaded(object value)
        {
            // The timestamp is local time in ticks, taken when the event is raised rather than
            // when the server produced the value.
            ValueReaded?.Invoke(this, new ValueReadedEventArgs(value, DateTime.Now.Ticks));
        }

        public OpcBinding Copy()
        {
            OpcBinding dest = new OpcBinding();
            CopyTo(dest);
            return dest;
        }

        /// <summary>
        /// Copies only the configuration; the value, event subscribers and WriteServer stay with
        /// the source binding.
        /// </summary>
        public void CopyTo(OpcBinding destination)
        {
            destination.Source = Source;
            destination.TypeValue = TypeValue;
        }

        /// <summary>
        /// Both values are converted to the type named by TypeValue before comparing, so for
        /// System.Int32 with a stored 3, a new value of 2.6 rounds to 3 and counts as equal.
        /// Returns false when nothing is stored, when TypeValue is empty or not in the list, or
        /// when either conversion throws.
        /// </summary>
        public bool ValuesEquals(object newValue)
        {
            if (_value is null)
                return false;

            if (string.IsNullOrEmpty(TypeValue))
                return false;

            try
            {
                if (TypeValue == typeof(int).FullName)
                    return Convert.ToInt32(newValue) == Convert.ToInt32(_value);

                if (TypeValue == typeof(double).FullName)
                    return Convert.ToDouble(newValue) == Convert.ToDouble(_value);

                if (TypeValue == typeof(bool).FullName)
                    return Convert.ToBoolean(newValue) == Convert.ToBoolean(_value);

                if (TypeValue == typeof(byte).FullName)
                    return Convert.ToByte(newValue) == Convert.ToByte(_value);

                if (TypeValue == typeof(short).FullName)
                    return Convert.ToInt16(newValue) == Convert.ToInt16(_value);

                if (TypeValue == typeof(long).FullName)
                    return Convert.ToInt64(newValue) == Convert.ToInt64(_value);

                if (TypeValue == typeof(sbyte).FullName)
                    return Convert.ToSByte(newValue) == Convert.ToSByte(_value);

                if (TypeValue == typeof(ushort).FullName)
                    return Convert.ToUInt16(newValue) == Convert.ToUInt16(_value);

                if (TypeValue == typeof(uint).FullName)
                    return Convert.ToUInt32(newValue) == Convert.ToUInt32(_value);

                if (TypeValue == typeof(ulong).FullName)
                    return Convert.ToUInt64(newValue) == Convert.ToUInt64(_value);

                if (TypeValue == typeof(float).FullName)
                    return Convert.ToSingle(newValue) == Convert.ToSingle(_value);

                if (TypeValue == typeof(decimal).FullName)
                    return Convert.ToDecimal(newValue) == Convert.ToDecimal(_value);
            }
            catch (Exception)
            {
                //значения не конвертируются одним способом
            }

            return false;
        }

        public void ResetValue()
        {
            lock (_lockObject)
            {
                // Stores a boxed int zero whatever TypeValue is and arms the flag, so the next
                // ForceValueReadedInvoke raises ValueReaded with 0.
                _value = 0;
                _forceValueReadedInvokeEnabled = true;
            }
        }

        /// <summary>
        /// First half of the reader's per-poll update; OpcReader calls ForceValueReadedInvoke right
        /// after it.
        /// </summary>
        public void SetValueWithoutEventValueReadedInvoke(object value)
        {
            lock (_lockObject)
            {
                _value = value;
                _forceValueReadedInvokeEnabled = true;
            }
        }

        public void ForceValueReadedInvoke()
        {
            lock (_lockObject)
            {
                if (_forceValueReadedInvokeEnabled)
                {
                    OnValueReaded(_value);
                    _forceValueReadedInvokeEnabled = false;
                }
            }
        }

        /// <summary>
        /// Returns the value converted to the TypeValue type. Returns null when the input is null,
        /// when TypeValue is empty or unlisted, or when the conversion throws. For System.Boolean,
        /// the string "true" gives true and "abc" gives null.
        /// </summary>
        public object ConvertToRequiredType(object value)
        {
            if (value is null || string.IsNullOrEmpty(TypeValue))
                return null;

            try
            {
                if (TypeValue == typeof(int).FullName)
                    return Convert.ToInt32(value);

                if (TypeValue == typeof(double).FullName)
                    return Convert.ToDouble(value);

                if (TypeValue == typeof(bool).FullName)
                    return Convert.ToBoolean(value);

                if (TypeValue == typeof(byte).FullName)
                    return Convert.ToByte(value);

                if (TypeValue == typeof(short).FullName)
                    return Convert.ToInt16(value);

                if (TypeValue == typeof(long).FullName)
                    return Convert.ToInt64(value);

                if (TypeValue == typeof(sbyte).FullName)
                    return Convert.ToSByte(value);

                if (TypeValue == typeof(ushort).FullName)
                    return Convert.ToUInt16(value);

                if (TypeValue == typeof(uint).FullName)
                    return Convert.ToUInt32(value);

                if (TypeValue == typeof(ulong).FullName)
                    return Convert.ToUInt64(value);

                if (TypeValue == typeof(float).FullName)
                    return Convert.ToSingle(value);

                if (TypeValue == typeof(decimal).FullName)
                    return Convert.ToDecimal(value);
            }
            catch (Exception)
            {
                //значения не конвертируются одним способом
            }

            return null;
        }

        public List<Type> GetValidDataTypes()
        {
            //валидные типы в текущей версии приложения равны всем возможным типам, потому что
            //любой тип может быть в свойстве value.
            return GetAllDataTypes();
        }

        public List<Type> GetAllDataTypes()
        {
            return new List<Type>()
            {
                typeof(double),
                typeof(int),
                typeof(byte),
                typeof(short),
                typeof(long),
                typeof(sbyte),
                typeof(ushort),
                typeof(uint),
                typeof(ulong),
                typeof(float),
                typeof(decimal),
                typeof(bool)
            };
        }

        /// <summary>
        /// Produces type full names such as System.Double, the same strings TypeValue is compared
        /// with. The empty-list fallback applies only if GetValidDataTypes returns no types.
        /// </summary>
        public List<string> GetValidOPCTypeValues()
        {
            List<Type> dataTypes = GetValidDataTypes();

            if (dataTypes.Count == 0)
                dataTypes = GetAllDataTypes();

            return dataTypes.Where(t => !string.IsNullOrEmpty(t.FullName))
                    .Select(t => t.FullName)
                    .ToList();
        }

        /// <summary>
        /// Expects the properties from OpcBrowser.GetProperties. If no property with that code
        /// exists or its value is not a Type, TypeValue becomes empty, which makes ValuesEquals
        /// return false and ConvertToRequiredType return null.
        /// </summary>
        public void SetOpcType(IEnumerable<Opc.Da.ItemProperty> properties)
        {
            Opc.Da.ItemProperty property = properties.FirstOrDefault(t => t.ID.Code == 1); //property id=1 is opc item type id

            if (property != null)
                if (property.Value is Type type)
                    TypeValue = type.FullName;
                else
                    TypeValue = string.Empty;
            else
                TypeValue = string.Empty;
        }
    }
}
