/*
 * The address space of the OPC DA stand-in: the in-memory "device" behind every stand-in Server in
 * this process. Its items are read from the seed file OpcDaStub.items in the program's folder
 * (AppContext.BaseDirectory) the first time a server is created; without the file it is empty.
 * Each line is "ItemId;Type;InitialValue" (Type a System type name such as Double, Int32,
 * Boolean, String; '#' starts a comment). Dots in an item id make the branches of the browse tree.
 * An item keeps what is written to it and returns it on read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Opc.Da
{
    internal sealed class AddressSpace
    {
        public const string SeedFileName = "OpcDaStub.items";

        internal sealed class Node
        {
            public int Handle;
            public string ItemId;
            public Type Type;
            public object Value;
        }

        private static readonly Lazy<AddressSpace> _instance = new Lazy<AddressSpace>(
            () => Load(Path.Combine(AppContext.BaseDirectory, SeedFileName)));

        public static AddressSpace Instance => _instance.Value;

        private readonly List<Node> _nodes = new List<Node>();
        private readonly object _lock = new object();

        private static AddressSpace Load(string path)
        {
            var space = new AddressSpace();
            if (!File.Exists(path))
                return space;

            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0)
                    continue;

                string[] parts = line.Split(';');
                string typeName = parts.Length > 1 ? parts[1].Trim() : "String";
                Type type = Type.GetType(typeName) ?? Type.GetType("System." + typeName)
                    ?? throw new FormatException($"{SeedFileName}: unknown type '{typeName}' in line '{raw}'");
                string text = parts.Length > 2 ? parts[2].Trim() : string.Empty;
                object value = text.Length == 0 && type != typeof(string)
                    ? Activator.CreateInstance(type)
                    : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

                space._nodes.Add(new Node { Handle = space._nodes.Count + 1, ItemId = parts[0].Trim(), Type = type, Value = value });
            }
            return space;
        }

        public Node Find(string itemId)
        {
            lock (_lock)
                return _nodes.FirstOrDefault(n => n.ItemId == itemId);
        }

        public Node Find(object serverHandle)
        {
            lock (_lock)
                return serverHandle is int handle && handle > 0 && handle <= _nodes.Count ? _nodes[handle - 1] : null;
        }

        public object Read(Node node)
        {
            lock (_lock)
                return node.Value;
        }

        /// <summary>Stores the value converted to the item's type; a value that does not convert throws.</summary>
        public void Write(Node node, object value)
        {
            object converted = Convert.ChangeType(value, node.Type, CultureInfo.InvariantCulture);
            lock (_lock)
                node.Value = converted;
        }

        /// <summary>
        /// The branches or the items directly below a branch (null or empty for the top level),
        /// in the order the seed file first names them.
        /// </summary>
        public BrowseElement[] Browse(string branch, browseFilter filter)
        {
            string prefix = string.IsNullOrEmpty(branch) ? string.Empty : branch + ".";
            var elements = new List<BrowseElement>();
            lock (_lock)
            {
                foreach (Node node in _nodes.Where(n => n.ItemId.StartsWith(prefix, StringComparison.Ordinal)))
                {
                    string rest = node.ItemId.Substring(prefix.Length);
                    int dot = rest.IndexOf('.');
                    bool isItem = dot < 0;
                    if (isItem != (filter == browseFilter.item))
                        continue;

                    string name = isItem ? rest : rest.Substring(0, dot);
                    if (elements.Any(e => e.Name == name))
                        continue;

                    elements.Add(new BrowseElement
                    {
                        Name = name,
                        ItemName = prefix + name,
                        HasChildren = !isItem
                    });
                }
            }
            return elements.ToArray();
        }
    }
}
