/*
 * Keeps the login tokens and claims for one Blazor circuit. The JWT and refresh token go to
 * protected local storage, and the last token and principal are also kept in memory.
 * GetClaimsAsync answers from the principal first, then the in-memory token, then the stored
 * token. Each storage call goes through Browser, which swallows the failures of prerendering or a
 * lost connection, so those calls end quietly.
 */
using System.Text;
using System.Text.Json;
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Server.ProtectedBrowserStorage;
using Microsoft.JSInterop;
using GarreZa.Hmi.Plugin.Services;

namespace GarreZa.Hmi.Server.Service;

/// <summary>
/// Keeps values in the browser's local storage, protected by the server's data protection. While
/// the page is prerendered there is no browser to ask: reads answer the default and writes are
/// dropped.
/// </summary>
public class CachingService : ICachingService
{
    private const string TokenKey = "hmi_token";
    private const string RefreshTokenKey = "hmi_refresh_token";

    private readonly ProtectedLocalStorage _storage;

    public CachingService(ProtectedLocalStorage storage)
    {
        _storage = storage;
    }

    public string? LastToken { get; set; }

    public ClaimsPrincipal? LastClaimsPrincipal { get; private set; }

    public void SetLastClaimsPrincipal(ClaimsPrincipal lastClaimsPrincipal) => LastClaimsPrincipal = lastClaimsPrincipal;

    public async Task StoreTokenInBrowserCache(string jwtToken, string refreshToken)
    {
        // Set before the browser writes, so claims can still be read from memory when those writes
        // are dropped.
        LastToken = jwtToken;
        await SetAsync(TokenKey, jwtToken);
        await SetAsync(RefreshTokenKey, refreshToken);
    }

    public async Task CleanupTokenInBrowserCache()
    {
        LastToken = null;
        await Browser(() => _storage.DeleteAsync(TokenKey).AsTask());
        await Browser(() => _storage.DeleteAsync(RefreshTokenKey).AsTask());
    }

    /// <summary>The claims of the last principal, else those carried by the stored token.</summary>
    public async Task<List<Claim>> GetClaimsAsync()
    {
        if (LastClaimsPrincipal is not null)
        {
            return LastClaimsPrincipal.Claims.ToList();
        }

        // A token that is absent or cannot be read from storage yields the null default, and then
        // an empty list.
        var token = LastToken ?? await GetAsync<string?>(TokenKey, null);
        return string.IsNullOrEmpty(token) ? [] : ReadClaims(token);
    }

    /// <summary>The claims of a JWT are the members of its middle, base64url-coded JSON part.</summary>
    private static List<Claim> ReadClaims(string token)
    {
        // A JWT is header.payload.signature; mapping '-' to '+' and '_' to '/' turns base64url
        // into plain base64.
        var payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
        // Pads to a multiple of four: a 10-character payload gets (4 - 2) % 4 = 2 '=' signs, and
        // an 8-character one gets none.
        var json = Encoding.UTF8.GetString(Convert.FromBase64String(payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=')));
        using var document = JsonDocument.Parse(json);
        // Each top-level member becomes a claim, and an array gives one claim per element under
        // the same name. Strings give their text and other values their raw JSON, so 42 becomes
        // "42".
        return document.RootElement.EnumerateObject()
            .SelectMany(member => member.Value.ValueKind == JsonValueKind.Array ? member.Value.EnumerateArray().Select(v => (member.Name, v)) : [(member.Name, member.Value)])
            .Select(c => new Claim(c.Name, c.Item2.ValueKind == JsonValueKind.String ? c.Item2.GetString()! : c.Item2.GetRawText()))
            .ToList();
    }

    public async Task<TValue> GetAsync<TValue>(string key, TValue defaultValue)
    {
        // The default result has Success false, so a swallowed failure returns defaultValue.
        var result = default(ProtectedBrowserStorageResult<TValue>);
        await Browser(async () => result = await _storage.GetAsync<TValue>(key));
        return result.Success ? result.Value! : defaultValue;
    }

    public Task SetAsync(string key, object value) => Browser(() => _storage.SetAsync(key, value).AsTask());

    private static async Task Browser(Func<Task> call)
    {
        try
        {
            await call();
        }
        catch (Exception exception) when (exception is InvalidOperationException or JSException or JSDisconnectedException or TaskCanceledException)
        {
        }
    }
}
