/*
 * Thin browsing helpers over a connected OPC DA server: two list the branches or leaf items under
 * an element, and two read the item-type property for one element or for several. Each returns
 * null when the server is not connected.
 */
using Opc;
using Opc.Da;
using System;
using System.Linq;

namespace ZENBERA.Shared.OPC
{
    public static class OpcBrowser
    {
        public static BrowseElement[] GetGroups(Server server, BrowseElement browseElement)
        {
            BrowseElement[] browseElements = null;

            if (server.IsConnected)
            {
                try
                {
                    ItemIdentifier item = null;

                    // A null browseElement gives a null identifier, so the browse starts at the
                    // server's top level.
                    if (browseElement != null)
                        item = new ItemIdentifier(browseElement.ItemPath, browseElement.ItemName);

                    BrowsePosition browsePosition;
                    // The continuation position is discarded, so only the elements returned by
                    // this single call are given back. Failures are logged and yield null.
                    browseElements = server.Browse(item, new BrowseFilters() { BrowseFilter = browseFilter.branch }, out browsePosition);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error("OPCBrowser.GetGroups() {@Exception}", ex);
                }
            }

            return browseElements;
        }

        public static BrowseElement[] GetVariables(Server server, BrowseElement browseElement)
        {
            BrowseElement[] browseElements = null;

            if (server.IsConnected)
            {
                try
                {
                    ItemIdentifier item = null;

                    if (browseElement != null)
                        item = new ItemIdentifier(browseElement.ItemPath, browseElement.ItemName);

                    BrowsePosition browsePosition;
                    browseElements = server.Browse(item, new BrowseFilters() { BrowseFilter = browseFilter.item }, out browsePosition);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error("OPCBrowser.GetVariables() {@Exception}", ex);
                }
            }

            return browseElements;
        }

        /// <summary>
        /// Unlike the browse methods this has no catch, so server errors reach the caller; index 0
        /// is the result for the single requested item.
        /// </summary>
        public static ItemProperty[] GetProperties(Server server, BrowseElement browseElement)
        {
            if (server.IsConnected)
            {
                ItemIdentifier item = new ItemIdentifier(browseElement.ItemPath, browseElement.ItemName);

                return server.GetProperties(new[] { item }, new PropertyID[] { new PropertyID(1) }, true)[0]
                    .OfType<ItemProperty>()
                    .ToArray();
            }

            return null;
        }

        public static Type[] GetItemTypes(Server server, ItemIdentifier[] items)
        {
            if (server.IsConnected)
            {
                // Items with no returned properties and values that are not a Type are dropped, so
                // the result can be shorter than items and its positions need not match theirs.
                return server.GetProperties(items, new PropertyID[] { new PropertyID(1) }, true) //property id=1 is opc item type id
                    .Where(t => t.Count > 0)
                    .Select(t => t[0].Value)
                    .OfType<Type>()
                    .ToArray();
            }

            return null;
        }
    }
}
