/*
 * Exposes the chosen connection type and builds the matching settings object.
 */
using Calsavex.Connectivity.Common;

namespace Calsavex.Connectivity.Plc
{
    public interface IConnectionSettingBuilder
    {
        ConnectionType ConnectionType { get; }

        IConnectionSettings Build();
    }
}
