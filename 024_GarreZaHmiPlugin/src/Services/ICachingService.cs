/*
 * Contract for client-side session caching: it keeps the last token and claims principal, stores
 * or clears JWT and refresh tokens in browser storage, and reads and writes keyed values with a
 * default.
 */
using System.Security.Claims;

namespace GarreZa.Hmi.Plugin.Services;

public interface ICachingService
{
    public string? LastToken { get; set; }

    public ClaimsPrincipal? LastClaimsPrincipal { get; }

    void SetLastClaimsPrincipal(ClaimsPrincipal lastClaimsPrincipal);

    Task StoreTokenInBrowserCache(string jwtToken, string refreshToken);

    Task CleanupTokenInBrowserCache();

    Task<List<Claim>> GetClaimsAsync();

    Task<TValue> GetAsync<TValue>(string key, TValue defaultValue);

    Task SetAsync(string key, object value);
}
