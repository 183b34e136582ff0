/*
 * Holds a server name that is set once in the constructor and is read-only outside the class.
 */
using GarreZa.Hmi.Plugin.Model;

namespace GarreZa.Hmi.Plugin.Model.RestApi;
public class RestApiEndpointInformation
{
    public RestApiEndpointInformation(string serverName)
    {
        this.ServerName = serverName;
    }

    public string ServerName { get; private set; }
}
