using Calsavex.Connectivity.Plc;
using System;

namespace Calsavex.Connectivity.Common;

/// <summary>
/// Shared by ADS and OPC UA settings; ConnectionSettingsBuilder chooses the concrete type from
/// ConnectionType.
/// </summary>
public interface IConnectionSettings {
    /// <summary>
    ///     A delimiter that is be used to combine <see cref="BasePath" /> and symbol to new string, used when accessing a
    ///     process value. The default is "." <br />
    /// EXAMPLE:<br />
    /// OPC UA BasePath: "nsu=http://www.w3.org/2001/XMLSchema-instance;s=1:PROGRAM:C.NX.INPUT_PROCESS.CONNECTION_0001.NM2<br />
    /// FULL ID: "nsu=http://www.w3.org/2001/XMLSchema-instance;s=1:PROGRAM:C.NX.INPUT_PROCESS.CONNECTION_0001.NM2[0]"<br />
    /// BasePath: "nsu=http://www.w3.org/2001/XMLSchema-instance;s=1:PROGRAM:C.NX.INPUT_PROCESS.CONNECTION_0001."<br />
    /// Symbol: "NM2[0]"
    /// </summary>
    string BasePath { get; }

    /// <summary>
    ///     Specifies the base update rate of the client. The default is 1000 ms (1 second). And the required minimal rate is
    ///     100 ms (http://www.milo.eclipse.org/users-guide.html#_configuration)
    /// </summary>
    int UpdateRate { get; }

    /// <summary>
    ///     Unique id
    /// </summary>
    DeviceId DeviceId { get; }

    /// <summary>
    ///     Enum
    /// </summary>
    ConnectionType ConnectionType { get; }
}
