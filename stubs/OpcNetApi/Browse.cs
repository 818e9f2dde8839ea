/*
 * Stand-in for the OPC DA browse and property types (namespace Opc.Da): only the members the
 * callers use. Written from the callers, not from the maker's library.
 */
using System.Collections.Generic;

namespace Opc.Da
{
    public sealed class BrowseElement
    {
        /// <summary>The last segment of the item id, shown in a tree.</summary>
        public string Name { get; set; }
        /// <summary>The full item id of the branch or item.</summary>
        public string ItemName { get; set; }
        public string ItemPath { get; set; }
        public bool HasChildren { get; set; }
    }

    public enum browseFilter
    {
        branch,
        item
    }

    public sealed class BrowseFilters
    {
        public browseFilter BrowseFilter { get; set; }
    }

    /// <summary>Continuation point of a browse; the stand-in returns every element at once, so none is given.</summary>
    public sealed class BrowsePosition
    {
    }

    public readonly struct PropertyID
    {
        public int Code { get; }

        public PropertyID(int code)
        {
            Code = code;
        }
    }

    public sealed class ItemProperty
    {
        public PropertyID ID { get; set; }
        public object Value { get; set; }
    }

    /// <summary>The properties found for one item; empty when the item is unknown.</summary>
    public sealed class ItemPropertyCollection : List<ItemProperty>
    {
    }
}
