using System;

namespace DataAccess.VariableDescriptor {
    /// <summary>
    /// Represents a descriptor for OPC data.
    /// </summary>
    public sealed class OpcDescriptor : DescriptorBase {
        /// <summary>
        /// Represents the OPC ID.
        /// </summary>
        public object OpcId { get; set; }

        /// <summary>
        /// Gets a value indicating whether the descriptor has no OPC id.
        /// </summary>
        public override bool IsFailed => OpcId == null;

        /// <summary>
        /// Represents a class that describes a OPC Variable object.
        /// This object is derived from a DescriptorBase base class.
        /// </summary>
        /// <param name="opcId">The identifier of the OPC variable.</param>
        /// <param name="reqType">The requested value type of the variable.</param>
        public OpcDescriptor(object opcId, Type reqType) {
            try {
                Id = Convert.ToUInt32(opcId);
            } catch { /*ignored*/ }
            ValueType = Type.GetTypeCode(reqType);
            OpcId = opcId;
        }
    }
}
