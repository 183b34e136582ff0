using Calsavex.Connectivity.Plc;

namespace Calsavex.Connectivity.Common.Internal;

/// <summary>
///     <inheritdoc cref="IValueConnectionAddress" path="/summary" /><br />
///     EXAMPLE:
///     AMS net id: x.x.x.x.1.1 and path: "M[0]" <br />
///     AMS net id: x.x.x.x.1.1 and path: "DB1[2]" results in <br />
///     BasePath: "SA.x.x.x.x.1.1.DBX" <br />
///     Symbol: "1" <br />
///     <br />
///     OPC UA BasePath: "nsu=http://www.w3.org/2001/XMLSchema-instance;s=1:PROGRAM:C.NX.INPUT_PROCESS.CONNECTION_0001.NM2
///     = ns=http://www.w3.org/2001/XMLSchema-instance;s=1:PROGRAM:C.NX.INPUT_PROCESS.CONNECTION_0001.NM2[0]<br />
///     BasePath: "nsu=http://www.w3.org/2001/XMLSchema-instance;s=1:PROGRAM:C.NX.INPUT_PROCESS.CONNECTION_0001."
///     Symbol: "NM2[0]"
/// </summary>
internal class InternalValueConnectionAddress : IValueConnectionAddress {
    public string BasePath { get; set; }
    /// <summary>
    ///     The name of the remote (TC) or local variable.<br />
    ///     OPC UA "NM2[0]"<br />
    /// </summary>
    public string Symbol { get; set; }
    /// <summary>
    /// Plain concatenation with no divider, so BasePath must end with its own separator, e.g. "A."
    /// + "B[0]" gives "A.B[0]".
    /// </summary>
    public string FullPath { get { return BasePath + Symbol; } }
    public DeviceId DeviceId { get; set; }
    /// <summary>
    /// Defaults to OpcUa if never assigned.
    /// </summary>
    public ConnectionType ConnectionType { get; set; } = ConnectionType.OpcUa;
}
