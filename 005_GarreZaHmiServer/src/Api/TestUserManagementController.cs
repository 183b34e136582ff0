/*
 * Test endpoint: POST api/TestUserManagement/testpost1 takes a JSON string body and returns it
 * prefixed with "Received ", after the caller passes an authorization policy.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace GarreZa.Hmi.Server.Api;

// WARNING: This class is for testing purposes only and should not be used in production!
[Route("api/[controller]")]
[ApiController]
public class TestUserManagementController : Controller
{
    /// <summary>
    /// Callers that do not meet the ReadHistoryValue policy are refused by the authorization layer
    /// before the action body runs.
    /// </summary>
    [Authorize(Policy = "ReadHistoryValue")]
    [HttpPost("testpost1")]
    [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(string))]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    public async Task<IActionResult> TestPost1([FromBody] string request)
    {
        var claimsPrincipal = User;
        var claims = claimsPrincipal.Claims;
            
        return Ok("Received " + request);
    }
}
