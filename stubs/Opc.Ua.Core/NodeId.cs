/*
 * Stand-in for the OPC UA node identifiers of the core library: a node id is a namespace index
 * with a string or numeric identifier; an expanded node id may also name another server. The
 * standard nodes that the callers name (the root folder, the reference types) are numeric ids in
 * namespace 0 of the in-memory server (InMemoryServer); the numbers are this stand-in's own.
 */
using System;
using System.Collections.Generic;

namespace Opc.Ua
{
    public sealed class NodeId : IEquatable<NodeId>
    {
        public NodeId(string identifier, ushort namespaceIndex)
        {
            Identifier = identifier;
            NamespaceIndex = namespaceIndex;
        }

        public NodeId(uint identifier, ushort namespaceIndex = 0)
        {
            Identifier = identifier;
            NamespaceIndex = namespaceIndex;
        }

        public object Identifier { get; }

        public ushort NamespaceIndex { get; }

        public bool Equals(NodeId other) =>
            other is not null && NamespaceIndex == other.NamespaceIndex && Equals(Identifier, other.Identifier);

        public override bool Equals(object obj) => Equals(obj as NodeId);

        public override int GetHashCode() => HashCode.Combine(NamespaceIndex, Identifier);

        public static bool operator ==(NodeId a, NodeId b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(NodeId a, NodeId b) => !(a == b);

        public static implicit operator ExpandedNodeId(NodeId nodeId) => nodeId == null ? null : new ExpandedNodeId(nodeId, 0);

        // Explicit, as the callers cast it (the OPC UA fetcher and tag view).
        public static explicit operator NodeId(ExpandedNodeId nodeId) => nodeId?.Local;
    }

    public sealed class ExpandedNodeId
    {
        public ExpandedNodeId(NodeId local, uint serverIndex)
        {
            Local = local;
            ServerIndex = serverIndex;
        }

        internal NodeId Local { get; }

        public uint ServerIndex { get; }

        public object Identifier => Local.Identifier;

        /// <summary>True when the node lives on another server than the one browsed.</summary>
        public bool IsAbsolute => ServerIndex != 0;
    }

    public static class ObjectIds
    {
        public static readonly NodeId RootFolder = new NodeId(1000u);
    }

    public static class ReferenceTypeIds
    {
        public static readonly NodeId Organizes = new NodeId(1001u);
        public static readonly NodeId Aggregates = new NodeId(1002u);
        public static readonly NodeId HasComponent = new NodeId(1003u);
        public static readonly NodeId HasProperty = new NodeId(1004u);

        /// <summary>The reference types whose subtypes a browse may include: subtype to its supertype.</summary>
        internal static readonly Dictionary<NodeId, NodeId> SuperTypes = new Dictionary<NodeId, NodeId>
        {
            { HasComponent, Aggregates },
            { HasProperty, Aggregates }
        };

        internal static bool IsTypeOf(NodeId referenceType, NodeId wanted, bool includeSubtypes)
        {
            return referenceType == wanted ||
                   includeSubtypes && SuperTypes.TryGetValue(referenceType, out NodeId superType) && superType == wanted;
        }
    }

    public static class Attributes
    {
        public const uint Value = 1;
        public const uint DataType = 2;
    }

    /// <summary>The namespace URIs of a server; the index of a URI is the NamespaceIndex of its node ids.</summary>
    public sealed class NamespaceTable : List<string>
    {
        public NamespaceTable(IEnumerable<string> uris) : base(uris)
        {
        }
    }
}
