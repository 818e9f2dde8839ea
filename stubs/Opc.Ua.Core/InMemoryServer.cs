/*
 * Stand-in for an OPC UA server, the device side that can't be had here: an address space in this
 * process that the sessions of the Opc.Ua.Client stand-in reach by the server's URL, with no
 * network. The program that hosts the client (here: the tests) creates it with its URL and its
 * namespace URI and adds variables by dotted path, e.g. "Plant.Unit1.TI100". Each part of a path
 * before the last is a folder (an Object that its parent, or the root folder, organizes), the last
 * a Variable that is a component of its folder, with the data type of its initial value. All are
 * string node ids in the server's namespace, index 1. Browse follows references by type (with
 * subtypes) and node class, Read returns a variable's Value or DataType, Write stores a value of
 * the variable's type. Stop takes the server away: sessions fail and their keep-alive turns bad.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Opc.Ua
{
    public sealed class InMemoryServer
    {
        private static readonly ConcurrentDictionary<string, InMemoryServer> _running =
            new ConcurrentDictionary<string, InMemoryServer>();

        private readonly object _lock = new object();
        private readonly Dictionary<NodeId, Node> _nodes = new Dictionary<NodeId, Node>();

        private sealed class Node
        {
            public NodeId Id;
            public string Name;
            public NodeClass NodeClass;
            public object Value;
            public NodeId DataType;
            public DateTime SourceTimestamp;
            public readonly List<(NodeId ReferenceType, Node Target)> References = new List<(NodeId, Node)>();
        }

        public InMemoryServer(string url, string namespaceUri)
        {
            Url = url;
            NamespaceUris = new NamespaceTable(new[] { "http://opcfoundation.org/UA/", namespaceUri });
            _nodes.Add(ObjectIds.RootFolder, new Node { Id = ObjectIds.RootFolder, Name = "Root", NodeClass = NodeClass.Object });
            _running[url] = this;
        }

        public string Url { get; }

        public NamespaceTable NamespaceUris { get; }

        public bool IsRunning => Find(Url) == this;

        /// <summary>The running server at the URL, or null.</summary>
        public static InMemoryServer Find(string url) =>
            url != null && _running.TryGetValue(url, out InMemoryServer server) ? server : null;

        internal static ICollection<InMemoryServer> Running => _running.Values;

        public void Stop() => _running.TryRemove(new KeyValuePair<string, InMemoryServer>(Url, this));

        public NodeId AddVariable(string path, object value)
        {
            string[] names = path.Split('.');
            lock (_lock)
            {
                Node parent = _nodes[ObjectIds.RootFolder];
                for (int i = 0; i < names.Length - 1; i++)
                {
                    var folderId = new NodeId(string.Join(".", names, 0, i + 1), 1);
                    if (!_nodes.TryGetValue(folderId, out Node folder))
                    {
                        folder = new Node { Id = folderId, Name = names[i], NodeClass = NodeClass.Object };
                        Add(parent, ReferenceTypeIds.Organizes, folder);
                    }

                    parent = folder;
                }

                var variable = new Node
                {
                    Id = new NodeId(path, 1),
                    Name = names[names.Length - 1],
                    NodeClass = NodeClass.Variable,
                    Value = value,
                    DataType = TypeInfo.GetDataTypeId(value.GetType()),
                    SourceTimestamp = DateTime.UtcNow
                };
                Add(parent, ReferenceTypeIds.HasComponent, variable);
                return variable.Id;
            }
        }

        private void Add(Node parent, NodeId referenceType, Node node)
        {
            _nodes.Add(node.Id, node);
            parent.References.Add((referenceType, node));
        }

        private Node Find(NodeId nodeId) => nodeId != null && _nodes.TryGetValue(nodeId, out Node node) ? node : null;

        public BrowseResult Browse(BrowseDescription description)
        {
            lock (_lock)
            {
                Node node = Find(description.NodeId);
                if (node == null)
                {
                    return new BrowseResult { StatusCode = StatusCodes.BadNodeIdUnknown };
                }

                if (description.BrowseDirection != BrowseDirection.Forward)
                {
                    return new BrowseResult { StatusCode = StatusCodes.BadBrowseDirectionInvalid };
                }

                var result = new BrowseResult();
                foreach ((NodeId referenceType, Node target) in node.References)
                {
                    if (ReferenceTypeIds.IsTypeOf(referenceType, description.ReferenceTypeId, description.IncludeSubtypes) &&
                        (description.NodeClassMask == 0 || (description.NodeClassMask & (uint)target.NodeClass) != 0))
                    {
                        result.References.Add(new ReferenceDescription { NodeId = target.Id, DisplayName = new LocalizedText(target.Name) });
                    }
                }

                return result;
            }
        }

        public DataValue Read(ReadValueId nodeToRead)
        {
            lock (_lock)
            {
                Node node = Find(nodeToRead.NodeId);
                if (node == null)
                {
                    return new DataValue(StatusCodes.BadNodeIdUnknown);
                }

                if (node.NodeClass != NodeClass.Variable ||
                    nodeToRead.AttributeId != Attributes.Value && nodeToRead.AttributeId != Attributes.DataType)
                {
                    return new DataValue(StatusCodes.BadAttributeIdInvalid);
                }

                bool isValue = nodeToRead.AttributeId == Attributes.Value;
                return new DataValue
                {
                    Value = isValue ? node.Value : node.DataType,
                    SourceTimestamp = isValue ? node.SourceTimestamp : DateTime.MinValue,
                    ServerTimestamp = DateTime.UtcNow
                };
            }
        }

        public StatusCode Write(WriteValue nodeToWrite)
        {
            lock (_lock)
            {
                Node node = Find(nodeToWrite.NodeId);
                if (node == null)
                {
                    return StatusCodes.BadNodeIdUnknown;
                }

                if (node.NodeClass != NodeClass.Variable || nodeToWrite.AttributeId != Attributes.Value)
                {
                    return StatusCodes.BadAttributeIdInvalid;
                }

                if (TypeInfo.Construct(nodeToWrite.Value.Value).BuiltInType != TypeInfo.GetBuiltInType(node.DataType))
                {
                    return StatusCodes.BadTypeMismatch;
                }

                node.Value = nodeToWrite.Value.Value;
                node.SourceTimestamp = nodeToWrite.Value.SourceTimestamp == DateTime.MinValue
                    ? DateTime.UtcNow
                    : nodeToWrite.Value.SourceTimestamp;
                return StatusCodes.Good;
            }
        }
    }
}
