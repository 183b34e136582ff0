/*
 * Posts a message to a fixed license server endpoint as JSON and returns the response body text,
 * whatever the HTTP status. Any exception is logged and yields an empty string instead.
 */
using System.Net.Http.Json;
using Calsavex.Logging;

namespace GarreZa.Licensing;

internal class LicenseServer
{
    private const string ThirdPartyMachine = "https://licensedb.example:8544/api/ThirdPartyLicense/sendinfo";

    private static readonly ILog _log = Log.Create(typeof(LicenseServer));

    public static async Task<string> SendThirdPartyMessageToLicenseServer(string message)
    {
        using var client = new HttpClient();

        try
        {
            // The string is sent as a JSON string value, quoted and escaped.
            var response = await client.PostAsJsonAsync(ThirdPartyMachine, message);
            var result = await response.Content.ReadAsStringAsync();
            return result;
        }
        catch (Exception ex)
        {
            _log.Error($"Error in {nameof(SendThirdPartyMessageToLicenseServer)}", ex);
        }

        return "";
    }
}
