using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;

namespace GarreZa.Hmi.Server.VelreNia.Authentication.Service;

/// <summary>The signed-in user of the connection, as the authentication state provider knows it.</summary>
public class AuthenticationStateService : IAuthenticationStateService
{
    private readonly AuthenticationStateProvider _authenticationStateProvider;

    public AuthenticationStateService(AuthenticationStateProvider authenticationStateProvider)
    {
        _authenticationStateProvider = authenticationStateProvider;
    }

    public event Func<Task>? AuthenticationStateChanged;

    /// <summary>Every handler is awaited, not only the last one.</summary>
    public async Task NotifyAuthenticationStateChangedAsync()
    {
        foreach (var handler in AuthenticationStateChanged?.GetInvocationList().Cast<Func<Task>>() ?? [])
        {
            await handler();
        }
    }

    public async Task<bool> IsAuthenticatedAsync() => (await GetCurrentUserAsync()).Identity?.IsAuthenticated == true;

    public async Task<ClaimsPrincipal> GetCurrentUserAsync() => (await _authenticationStateProvider.GetAuthenticationStateAsync()).User;
}
