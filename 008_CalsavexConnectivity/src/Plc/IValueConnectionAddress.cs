using Calsavex.Connectivity.Common;

namespace Calsavex.Connectivity.Plc;

/// <summary>
///     Used to identifly a process value (variable) unique on a plc. This way OPC UA and ADS can be used in the same way.
/// </summary>
public interface IValueConnectionAddress {
    /// <summary>
    /// Together with FullPath, this identifies the value across several controllers.
    /// </summary>
    DeviceId DeviceId { get; }
    /// <summary>
    ///     This value is the base identifier:<br />
    ///     OPC UA example: "nsu=http://www.w3.org/2001/XMLSchema-instance;s=1:PROGRAM:C.NX.INPUT_PROCESS.CONNECTION_0001.
    /// </summary>
    string BasePath { get; }
    /// <summary>
    ///     Name of the remote (TC) or local variable.<br />
    ///     OPC UA exmaple: "NM2[0]"<br />
    /// </summary>
    string Symbol { get; }
    /// <summary>
    ///     Synthetic (combination of <see cref="BasePath"/> and <see cref="Symbol"/>) unique id.<br/>
    ///     OPC UA "nsu=http://www.w3.org/2001/XMLSchema-instance;s=1:PROGRAM:C.NX.INPUT_PROCESS.CONNECTION_0001.NM2[0]
    /// </summary>
    string FullPath { get; }
    /// <summary>
    /// Must match the connection of the device it is registered on.
    /// </summary>
    ConnectionType ConnectionType { get; }
}
