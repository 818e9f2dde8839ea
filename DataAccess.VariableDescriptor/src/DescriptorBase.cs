using System;

namespace DataAccess.VariableDescriptor {
    /// <summary>
    /// The DescriptorBase class is an abstract class that represents a descriptor for a variable.
    /// </summary>
    public abstract class DescriptorBase {
        /// <summary>
        /// Gets a value indicating whether the descriptor is invalid.
        /// </summary>
        public abstract bool IsFailed { get; }

        /// <summary>
        /// Property to get or set the "Id" of a DescriptorBase object.
        /// </summary>
        public uint Id { get; set; }

        /// <summary>
        /// Gets or sets the value type of the object.
        /// </summary>
        public TypeCode ValueType { get; set; }
    }
}
