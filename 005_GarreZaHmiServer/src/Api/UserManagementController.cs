/*
 * Serves user-account operations over HTTP by handing each request to the injected authentication
 * service. The read endpoints load application users, turn each into UserSettings through Map, and
 * turn each claim into a permission through GetUserPermission. They return that result as a JSON
 * string built with JsonSerializer. The write endpoints pass the request body and the current
 * HttpContext to the service and return its result with status 200. Delete requires the
 * SystemManage policy, logout has no attribute of its own, and the remaining endpoints allow
 * anonymous access.
 */
using System.Security.Claims;
using System.Text.Json;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using GarreZa.Hmi.Plugin.Model.RestApi;
using GarreZa.Hmi.Plugin.Model.User;
using GarreZa.Hmi.Server.Db.Authentication;
using GarreZa.Hmi.Server.Db.Authentication.Service;

namespace GarreZa.Hmi.Server.Api;

/// <summary>
/// The [controller] token resolves to the class name without its Controller suffix, so every route
/// here starts with api/UserManagement.
/// </summary>
[Route("api/[controller]")]
[ApiController]
public class UserManagementController : ControllerBase
{
    /// <summary>
    /// Every endpoint and the claim lookup in Map go through this one service instance, supplied by
    /// dependency injection.
    /// </summary>
    private readonly IBridelorAuthenticationService _bridelorAuthenticationService;

    public UserManagementController(IBridelorAuthenticationService bridelorAuthenticationService)
    {
        _bridelorAuthenticationService = bridelorAuthenticationService;
    }

    #region Public Methods
    [AllowAnonymous]
    [HttpGet("find/{username}")]
    [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(string))]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    public async Task<ActionResult<string>> Find(string username)
    {
        var appUser = await _bridelorAuthenticationService.Find(username);
        // A missing user returns 404 before any mapping or claim lookup is done.
        if (appUser.HasNoValue)
        {
            return NotFound();
        }
        var userSetting = await Map(appUser.Value);

        // The body is JSON text produced here rather than by the framework's output formatter.
        var jsonResult = JsonSerializer.Serialize(userSetting);
        return jsonResult;
    }

    [AllowAnonymous]
    [HttpGet("exists/{username}")]
    [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(string))]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    public async Task<bool> Exists(string username)
    {
        return await _bridelorAuthenticationService.Exists(username);
    }

    [AllowAnonymous]
    [HttpGet("getByName/{username}")]
    [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(string))]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    public async Task<string> GetByName(string username)
    {
        var appUser = await _bridelorAuthenticationService.GetByName(username);
        // Unlike Find, there is no absence check, so whatever the service returns goes straight
        // into Map.
        var userSetting = await Map(appUser);

        var jsonResult = JsonSerializer.Serialize(userSetting);
        return jsonResult;
    }

    [AllowAnonymous]
    [HttpGet("getAll")]
    [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(string))]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    public async Task<string> GetAll()
    {
        var appUsers = await _bridelorAuthenticationService.GetAll();
        var userSettings = new List<UserSettings>();

        // Users are mapped one at a time, each awaiting its own claim lookup, so three users mean
        // three sequential GetClaims calls. The output list keeps the service's order.
        foreach (var appUser in appUsers)
        {
            userSettings.Add(await Map(appUser));
        }

        var jsonResult = JsonSerializer.Serialize(userSettings);
        return jsonResult;
    }

    /// <summary>
    /// Builds the same per-user list as the loop in GetAll, keeping input order.
    /// </summary>
    private async Task<List<UserSettings>> Map(List<ApplicationUser> appUsers)
    {
        var userSettings = new List<UserSettings>();
        foreach (var appUser in appUsers)
        {
            userSettings.Add(await Map(appUser));
        }

        return userSettings;
    }

    private async Task<UserSettings> Map(ApplicationUser appUser)
    {
        var userSetting = new UserSettings();
        userSetting.Username = appUser.UserName;
        // The password is always blanked, so no stored credential leaves the server through these
        // read endpoints.
        userSetting.Password = string.Empty;
        userSetting.Email = appUser.Email;
        userSetting.Permissions = new List<UserPermission>();

        // Each claim becomes exactly one permission. A claim with a value GetUserPermission does
        // not recognise throws and fails the whole request, not just that user.
        var claims = await _bridelorAuthenticationService.GetClaims(appUser);
        foreach (var claim in claims)
        {
            userSetting.Permissions.Add(GetUserPermission(claim));
        }

        return userSetting;
    }

    /// <summary>
    /// Matches on the claim's Value only, ignoring its Type, and returns at the first match. For
    /// example, a claim whose value equals WellKnownPermissionClaims.ReadSettings yields
    /// WellKnownPermissions.ReadSettings. Any value outside the seven pairs throws
    /// NotSupportedException naming that value.
    /// </summary>
    private static UserPermission GetUserPermission(Claim claim)
    {
        if (claim.Value == WellKnownPermissionClaims.SystemManaging)
        {
            return WellKnownPermissions.SystemManage;
        }

        if (claim.Value == WellKnownPermissionClaims.ReadSettings)
        {
            return WellKnownPermissions.ReadSettings;
        }
            
        if (claim.Value == WellKnownPermissionClaims.WriteSettings)
        {
            return WellKnownPermissions.WriteSettings;
        }

        if (claim.Value == WellKnownPermissionClaims.ReadHistoryValue)
        {
            return WellKnownPermissions.ReadHistoryValue;
        }

        if (claim.Value == WellKnownPermissionClaims.WriteHistoryValue)
        {
            return WellKnownPermissions.WriteHistoryValue;
        }

        if (claim.Value == WellKnownPermissionClaims.ReadProcessValue)
        {
            return WellKnownPermissions.ReadProcessValue;
        }

        if (claim.Value == WellKnownPermissionClaims.WriteProcessValue)
        {
            return WellKnownPermissions.WriteProcessValue;
        }

        throw new NotSupportedException("Claim " + claim.Value + " is not supported.");
    }

    [Authorize(Policy = WellKnownPolicies.SystemManage)]
    [HttpDelete("delete/{username}")]
    [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(string))]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    public async Task<IActionResult> Delete(string username)
    {
        var resultIdentityResult = await _bridelorAuthenticationService.Delete(username);
        // When the service reports no value, the request is answered with 400. Otherwise the
        // response is 200 with an empty string body.
        if (resultIdentityResult.HasNoValue)
        {
            return BadRequest();
        }
        return Ok("");
    }

    [AllowAnonymous]
    [HttpPost("login")]
    [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(string))]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    public async Task<IActionResult> Login([FromBody] LoginRequest request)
    {
        // The current HttpContext is passed along with the body, and the service's result is
        // returned with 200 without being inspected.
        var resultUsername = await _bridelorAuthenticationService.Login(request, HttpContext);
        return Ok(resultUsername);
    }

    [AllowAnonymous]
    [HttpPost("register")]
    [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(string))]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    public async Task<IActionResult> Register([FromBody] RegisterRequest request)
    {
        var resultUsername = await _bridelorAuthenticationService.Register(request, HttpContext);
        return Ok(resultUsername);
    }

    [AllowAnonymous]
    [HttpPost("update")]
    [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(string))]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    public async Task<IActionResult> Update([FromBody] UpdateRequest request)
    {
        // Update follows the same pattern as Login and Register: it forwards the body and
        // HttpContext and returns the service's result unchanged.
        var resultUsername = await _bridelorAuthenticationService.Update(request, HttpContext);
        return Ok(resultUsername);
    }

    /// <summary>
    /// The two HttpPost attributes make logout reachable both at the bare controller route and at
    /// its logout subpath.
    /// </summary>
    [HttpPost]
    [HttpPost("logout")]
    [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(string))]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    public async Task<IActionResult> Logout([FromBody] LogoutRequest logoutRequest)
    {
        // The username to log out is taken from the request body, not from the authenticated user
        // on HttpContext.
        var resultUsername = await _bridelorAuthenticationService.Logout(logoutRequest.Username, HttpContext);
        return Ok(resultUsername);
    }
        
    #endregion
}
