/*
 * Reads a batch of OPC UA node values in one Read service call and returns only the value of each
 * result, in request order. Handlers that are not OpcUaProcessDataHandler get an empty list.
 */
using Calsavex.Connectivity.Common;
using Opc.Ua;

namespace Calsavex.Connectivity.Plc.Opc;

public class OpcUaReadWriteAdapter
{
    public List<object> ReadValues(IProcessDataHandler handler, List<string> addressPaths)
    {
        if(handler is not OpcUaProcessDataHandler session)
        {
            return new List<object>();
        }

        // Die Lesen-Anfrage vorbereiten
        ReadValueIdCollection nodesToRead = new ReadValueIdCollection();
        foreach (string path in addressPaths)
        {
            nodesToRead.Add(new ReadValueId
            {
                NodeId = NodeId.Parse(path),
                AttributeId = Attributes.Value
            });
        }

        // Die Daten vom OPC UA-Server lesen
        session.Session.Read(
            null, // RequestHeader auf null setzen
            0, // maxAge auf 0 setzen
            TimestampsToReturn.Both,
            nodesToRead,
            out var results,
            out var diagnosticInfo);

        // Die gelesenen Datenwerte verarbeiten
        var valuesReturn = new List<object>();
        // Only Value is kept. Status codes, timestamps and diagnostic info are dropped, so callers
        // cannot see per-node errors.
        foreach (var dataValue in results)
        {
            valuesReturn.Add(dataValue.Value);
        }

        return valuesReturn;
    }
}
