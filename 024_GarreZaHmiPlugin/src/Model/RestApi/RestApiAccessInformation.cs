/*
 * Bundles the server name and token that a REST call needs; the constructor is private, so
 * instances come only from Create, and no shown member changes either value afterwards.
 */
namespace GarreZa.Hmi.Plugin.Model.RestApi;
public class RestApiAccessInformation
{
    public RestApiEndpointInformation EndPointInformation { get; private set; }

    public string Token { get; private set; }

    private RestApiAccessInformation(string serverName, string token)
    {
        this.EndPointInformation = new RestApiEndpointInformation(serverName);

        this.Token = token;
    }

    public static RestApiAccessInformation Create(string serverName, string token)
    {
        return new RestApiAccessInformation(serverName, token);
    }
}
