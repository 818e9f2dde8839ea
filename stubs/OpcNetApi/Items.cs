/*
 * Stand-in for the OPC DA item types (namespace Opc.Da): identifiers, items, values and results as
 * the callers use them. Written from the callers, not from the maker's library.
 */
using System;

namespace Opc.Da
{
    public class ItemIdentifier
    {
        public string ItemName { get; set; }
        public string ItemPath { get; set; }
        /// <summary>The handle the server gave the item when it was added to a subscription.</summary>
        public object ServerHandle { get; set; }
        public object ClientHandle { get; set; }

        public ItemIdentifier(string itemName) : this(null, itemName)
        {
        }

        public ItemIdentifier(string itemPath, string itemName)
        {
            ItemPath = itemPath;
            ItemName = itemName;
        }

        public ItemIdentifier(ItemIdentifier other) : this(other?.ItemPath, other?.ItemName)
        {
            if (other != null)
            {
                ServerHandle = other.ServerHandle;
                ClientHandle = other.ClientHandle;
            }
        }
    }

    public class Item : ItemIdentifier
    {
        public int SamplingRate { get; set; }
        /// <summary>The type the client wants values in; null means the item's own type.</summary>
        public Type ReqType { get; set; }

        public Item(ItemIdentifier itemId) : base(itemId)
        {
            if (itemId is Item item)
            {
                SamplingRate = item.SamplingRate;
                ReqType = item.ReqType;
            }
        }
    }

    /// <summary>The result of adding an item: its server handle (null on failure) and result code.</summary>
    public sealed class ItemResult : Item
    {
        public ResultID ResultID { get; set; }

        public ItemResult(ItemIdentifier itemId) : base(itemId)
        {
        }
    }

    public class ItemValue : ItemIdentifier
    {
        public object Value { get; set; }

        public ItemValue(ItemIdentifier itemId) : base(itemId)
        {
        }
    }

    public sealed class ItemValueResult : ItemValue
    {
        public ResultID ResultID { get; set; }

        public ItemValueResult(ItemIdentifier itemId) : base(itemId)
        {
        }
    }

    /// <summary>An OPC result code: a failure carries its name, success carries none.</summary>
    public readonly struct ResultID
    {
        public static readonly ResultID S_OK = new ResultID(null);
        public static readonly ResultID E_UNKNOWN_ITEM_NAME = new ResultID("E_UNKNOWN_ITEM_NAME");
        public static readonly ResultID E_INVALIDHANDLE = new ResultID("E_INVALIDHANDLE");

        public string Name { get; }

        private ResultID(string name)
        {
            Name = name;
        }

        public bool Succeeded() => Name == null;

        public bool Failed() => Name != null;

        public override string ToString() => Name ?? "S_OK";
    }
}
