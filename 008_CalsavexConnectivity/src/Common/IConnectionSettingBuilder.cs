/*
 * Contract for builders that report their connection type and produce settings.
 */
using Calsavex.Connectivity.Plc;

namespace Calsavex.Connectivity.Common;

public interface IConnectionSettingBuilder {
    ConnectionType ConnectionType { get; }

    IConnectionSettings Build();
}
