/*
 * Mutable holder for where a process value sits on a connection. FullPath concatenates BasePath
 * and Symbol without putting any separator between them.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;

namespace GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;

internal class InternalValueConnectionAddress : IValueConnectionAddress
{
    public string RelativePath { get; set; }
    public ConnectionType ConnectionType { get; set; }
    public DeviceId DeviceId { get; set; }
    public string BasePath { get; set; }
    public string Symbol { get; set; }
    public string FullPath => BasePath + Symbol;
}
