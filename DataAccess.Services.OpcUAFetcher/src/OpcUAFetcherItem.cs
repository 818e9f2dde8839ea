/*
 * Leaf entry that wraps the OPC UA reference of a variable node and takes its display name as the
 * item's Name.
 */
using Opc.Ua;

namespace DataAccess.Services.OpcUAFetcher
{
    public sealed class OpcUAFetcherItem : OpcUAFetcherBaseItem
    {
        private ReferenceDescription _itemReference;
        /// <summary>
        /// Read-only. GetBindings reads the NodeId from this reference.
        /// </summary>
        public ReferenceDescription ItemReference { get { return _itemReference; } }
        public OpcUAFetcherItem(ReferenceDescription itemReference, OpcUAFetcherGroup owner, OpcUAFetcherContainer fetcherStructure) : base(itemReference.DisplayName.Text, owner, fetcherStructure)
        {
            _itemReference = itemReference;
        }
    }
}
