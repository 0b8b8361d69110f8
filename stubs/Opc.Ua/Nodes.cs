// Stand-in for the OPC UA stack (Opc.Ua): node ids, names, values and the browse/read results the
// OPC UA window shows.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Opc.Ua
{
    /// <summary>A node id in its text form: "i=85", "ns=2;i=5" or "ns=2;s=Device/AI0".</summary>
    public class NodeId : IEquatable<NodeId>
    {
        public NodeId(uint value)
            : this(value, 0)
        {
        }

        public NodeId(uint value, ushort namespaceIndex)
        {
            Identifier = value;
            NamespaceIndex = namespaceIndex;
        }

        public NodeId(string value, ushort namespaceIndex)
        {
            Identifier = value;
            NamespaceIndex = namespaceIndex;
        }

        public ushort NamespaceIndex { get; }

        /// <summary>A uint for numeric ids, a string for string ids.</summary>
        public object Identifier { get; }

        /// <summary>
        /// Accepts only the i= and s= forms, whereas the library also parses Guid (g=) and opaque
        /// (b=) ids. The library gives a null node id for null or empty text, where this stub
        /// throws.
        /// </summary>
        public static NodeId Parse(string text)
        {
            if (text == null)
            {
                throw new ServiceResultException(StatusCodes.BadNodeIdInvalid, "Node id is null.");
            }
            ushort ns = 0;
            string rest = text;
            if (rest.StartsWith("ns="))
            {
                int semicolon = rest.IndexOf(';');
                if (semicolon < 0 || !ushort.TryParse(rest.Substring(3, semicolon - 3), NumberStyles.None, CultureInfo.InvariantCulture, out ns))
                {
                    throw new ServiceResultException(StatusCodes.BadNodeIdInvalid, "Invalid node id: " + text);
                }
                rest = rest.Substring(semicolon + 1);
            }
            if (rest.StartsWith("i="))
            {
                uint id;
                if (uint.TryParse(rest.Substring(2), NumberStyles.None, CultureInfo.InvariantCulture, out id))
                {
                    return new NodeId(id, ns);
                }
            }
            else if (rest.StartsWith("s="))
            {
                return new NodeId(rest.Substring(2), ns);
            }
            throw new ServiceResultException(StatusCodes.BadNodeIdInvalid, "Invalid node id: " + text);
        }

        /// <summary>
        /// Value equality comes only through Equals in this stub: == and != are not overloaded, so
        /// they compare references, unlike the library's NodeId.
        /// </summary>
        public bool Equals(NodeId other)
        {
            return other != null && NamespaceIndex == other.NamespaceIndex && Equals(Identifier, other.Identifier);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as NodeId);
        }

        public override int GetHashCode()
        {
            return NamespaceIndex.GetHashCode() ^ Identifier.GetHashCode();
        }

        public override string ToString()
        {
            string id = (Identifier is uint ? "i=" : "s=") + Convert.ToString(Identifier, CultureInfo.InvariantCulture);
            return NamespaceIndex == 0 ? id : "ns=" + NamespaceIndex + ";" + id;
        }
    }

    /// <summary>A node id as a reference returns it (no server index or namespace URI here).</summary>
    public class ExpandedNodeId
    {
        private readonly NodeId m_nodeId;

        public ExpandedNodeId(NodeId nodeId)
        {
            m_nodeId = nodeId;
        }

        public static explicit operator NodeId(ExpandedNodeId value)
        {
            return value == null ? null : value.m_nodeId;
        }

        public override string ToString()
        {
            return m_nodeId.ToString();
        }
    }

    public static class ObjectIds
    {
        public static readonly NodeId ObjectsFolder = new NodeId(85u);
    }

    /// <summary>A browse name: "Name" in namespace 0, "2:Name" in namespace 2.</summary>
    public class QualifiedName
    {
        public QualifiedName(string name, ushort namespaceIndex)
        {
            Name = name;
            NamespaceIndex = namespaceIndex;
        }

        public string Name { get; }

        public ushort NamespaceIndex { get; }

        public static QualifiedName Parse(string text)
        {
            int colon = text.IndexOf(':');
            ushort ns;
            if (colon > 0 && ushort.TryParse(text.Substring(0, colon), NumberStyles.None, CultureInfo.InvariantCulture, out ns))
            {
                return new QualifiedName(text.Substring(colon + 1), ns);
            }
            return new QualifiedName(text, 0);
        }

        public override string ToString()
        {
            return NamespaceIndex == 0 ? Name : NamespaceIndex + ":" + Name;
        }
    }

    public class LocalizedText
    {
        public LocalizedText(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public override string ToString()
        {
            return Text;
        }
    }

    public class DataValue
    {
        public object Value { get; set; }

        public StatusCode StatusCode { get; set; }

        public DateTime SourceTimestamp { get; set; }

        public DateTime ServerTimestamp { get; set; }
    }

    public class ReferenceDescription
    {
        public ExpandedNodeId NodeId { get; set; }

        public QualifiedName BrowseName { get; set; }

        public LocalizedText DisplayName { get; set; }

        public NodeClass NodeClass { get; set; }
    }

    public class ReferenceDescriptionCollection : List<ReferenceDescription>
    {
    }

    public class Node
    {
        public NodeId NodeId { get; set; }

        public NodeClass NodeClass { get; set; }

        public QualifiedName BrowseName { get; set; }

        public LocalizedText DisplayName { get; set; }

        public LocalizedText Description { get; set; }
    }

    /// <summary>The value of one monitored item as a publish returns it.</summary>
    public class MonitoredItemNotification
    {
        public uint ClientHandle { get; set; }

        public DataValue Value { get; set; }
    }
}
