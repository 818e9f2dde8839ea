/*
 * A variable fed by an OpcBinding: reads from the binding update the value with the read's
 * timestamp, and write requests go to the binding's write server. The read handler is attached
 * only by SetBinding or ActivateBinding. A binding set from JSON or by CopyTo stays unsubscribed
 * until ActivateBinding is called.
 */
using ZENBERA.Shared.CustomEventArgs;
using ZENBERA.Shared.OPC;
using Newtonsoft.Json;
using System;
using ZENBERA.Shared.Data;

namespace ZENBERA.Shared.Structure
{
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class OpcItem : DAItem
    {
        #region Properties
        [JsonProperty]
        public OpcBinding Binding
        {
            get;
            private set;
        }
        #endregion

        #region Static Members
        /// <summary>
        /// Adds the binding type to the shared binder once, before OpcItem is first used.
        /// </summary>
        static OpcItem()
        {
            SharedKnownTypes.AddType(typeof(OpcBinding));
        }
        #endregion

        #region Constructors 
        public OpcItem()
        {
        }
        #endregion

        #region Public Methods         
        public override DAItem Copy()
        {
            var copy = new OpcItem();
            CopyTo(copy);
            return copy;
        }
        public override void CopyTo(DAItem other)
        {
            base.CopyTo(other);
            if (other is OpcItem otherOpc)
            {
                otherOpc.Binding = Binding?.Copy();
            }
        }
        public void SetBinding(OpcBinding binding)
        {
            DeactivateBinding();
            this.Binding = binding;
            ActivateBinding();
        }

        public void DeactivateBinding()
        {
            if (this.Binding != null)
                this.Binding.ValueReaded -= Binding_ValueReaded;
        }
        public void ActivateBinding()
        {
            if (this.Binding != null)
            {
                // Removing the handler first keeps repeated calls from attaching it twice.
                this.Binding.ValueReaded -= Binding_ValueReaded;
                this.Binding.ValueReaded += Binding_ValueReaded;
            }
        }
        public override void SetValueRequest(SimpleValue requestValue)
        {
            // The request is dropped silently when there is no write server or when the text does
            // not parse to the value's type.
            if (Binding?.WriteServer != null )
                if (Value.TryParseValue(requestValue.Value, out var typedValue))
                    Binding.WriteServer.Writer.WriteAsync(Binding, typedValue);
        }
        #endregion 

        #region Binding Callbacks
        private void Binding_ValueReaded(object sender, ValueReadedEventArgs e)
        {
            // A read whose value is not IComparable, null included, leaves the value unchanged;
            // Ticks become the value's timestamp.
            if (e.Value is IComparable comparable)
            {
                Value.SetValue(new DateTime(e.Ticks), comparable); 
            }
        }
        #endregion
    }
}
