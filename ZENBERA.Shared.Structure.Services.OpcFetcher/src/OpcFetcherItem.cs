/*
 * Wraps one browsed tag: it keeps the browse element, builds the identifier used to query the
 * tag's type, and prepares an OpcItem whose binding source is the tag's item name.
 */
using ZENBERA.Shared.OPC;

using Opc;
using Opc.Da;

namespace ZENBERA.Shared.Structure.Services.OpcFetcher
{
    public sealed class OpcFetcherItem : OpcFetcherBaseItem {
        private OpcItem _variable;
        private BrowseElement _opcElement;
        private ItemIdentifier _itemId;

        public OpcItem Variable { get { return _variable; } }
        public BrowseElement OpcElement { get { return _opcElement; } }
        public ItemIdentifier ItemId { get { return _itemId; } }

        public OpcFetcherItem(BrowseElement opcElement, OpcFetcherGroup owner, OpcFetcherStructure fetcherStructure) : base(opcElement.Name, owner, fetcherStructure) {
            _opcElement = opcElement;
            _itemId = new ItemIdentifier(_opcElement.ItemPath, _opcElement.ItemName);
            _variable = new OpcItem() { Name = opcElement.Name };
            // The binding's TypeValue and the item's typed Value are filled in later by
            // OpcFetcherStructure.Fetch.
            _variable.SetBinding(new OpcBinding() { Source = opcElement.ItemName });
        }
    }
}
