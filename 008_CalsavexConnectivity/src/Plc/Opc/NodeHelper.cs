/*
 * Builds an OPC UA string NodeId in the given namespace, turning a null path into an empty
 * identifier.
 */
using Opc.Ua;

namespace Calsavex.Connectivity.Plc.Opc
{
    internal static class NodeHelper
    {
        internal static NodeId CreateNodeId(string valueAddressPath, ushort namespaceIndex)
        {
            return new NodeId(valueAddressPath ?? "", namespaceIndex);
        }
    }
}
