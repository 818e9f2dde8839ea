using System;

namespace DataAccess.VariableDescriptor {
    /// <summary>
    /// Represents a descriptor for MsgQueue data.
    /// </summary>
    public sealed class MqDescriptor : DescriptorBase {
        /// <summary>
        /// Gets a value indicating whether the descriptor has no id or no value type.
        /// </summary>
        public override bool IsFailed => Id == 0 || ValueType == TypeCode.Empty;

        /// <summary>
        /// Represents a class that describes a Message ID Variable object.
        /// This object is derived from a DescriptorBase base class.
        /// </summary>
        /// <param name="mqId">The id of the message queue variable.</param>
        /// <param name="valueType">The expected value type of the variable.</param>
        public MqDescriptor(UInt32 mqId, TypeCode valueType) {
            Id = mqId;
            ValueType = valueType;
        }
    }
}
