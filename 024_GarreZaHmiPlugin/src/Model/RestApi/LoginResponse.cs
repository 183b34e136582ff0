/*
 * Result of a login call: a token that starts empty and an HTTP response that starts as 401
 * Unauthorized.
 */
using System.Net;

namespace GarreZa.Hmi.Plugin.Model.RestApi;
public class LoginResponse
{
    public LoginResponse()
    {
        this.Token = string.Empty;
        this.responseMsg = new HttpResponseMessage()
        {
            StatusCode = HttpStatusCode.Unauthorized,
        };
    }

    public string Token { get; set; }
    public HttpResponseMessage responseMsg { get; set; }
}
