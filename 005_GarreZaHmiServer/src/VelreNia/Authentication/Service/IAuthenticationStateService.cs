/*
 * Declares async authentication state: callers check IsAuthenticatedAsync or fetch the
 * ClaimsPrincipal, and AuthenticationStateChanged handlers return tasks.
 */
using System.Security.Claims;

namespace GarreZa.Hmi.Server.VelreNia.Authentication.Service;

public interface IAuthenticationStateService
{
    event Func<Task> AuthenticationStateChanged;

    Task NotifyAuthenticationStateChangedAsync();

    Task<bool> IsAuthenticatedAsync();

    Task<ClaimsPrincipal> GetCurrentUserAsync();
}
