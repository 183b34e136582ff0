/*
 * Mutable address of a value. FullPath is recomputed on every read by joining BasePath and Symbol
 * with no separator, so "a." plus "b" gives "a.b".
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;

namespace GarreZa.Features.TargetSystem.Model;

class ValueConnectionAddress : IValueConnectionAddress {
    public string RelativePath { get; set; }
    public string FullPath => BasePath + Symbol;
    public ConnectionType ConnectionType { get; set; }
    public DeviceId DeviceId { get; set; }
    public string BasePath { get; set; }
    public string Symbol { get; set; }
}
