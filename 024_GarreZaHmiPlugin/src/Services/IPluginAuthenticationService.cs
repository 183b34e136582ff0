/*
 * User-account operations: find, register, log in and out, list, check existence, fetch by name,
 * delete and update. Each public operation takes the HttpClient to call with. Each also has an
 * internal twin with the same other parameters and result type but no HttpClient.
 */
using GarreZa.Hmi.Plugin.Model.RestApi;
using GarreZa.Hmi.Plugin.Model.User;

namespace GarreZa.Hmi.Plugin.Services;

public interface IPluginAuthenticationService
{
    Task<UserSettings> Find(HttpClient httpClient, string username);

    /// <summary>
    /// Internal members can be called through the interface only from inside this assembly.
    /// </summary>
    internal Task<UserSettings> InternalFind(string username);

    Task<string> Register(HttpClient httpClient, RegisterRequest request);

    internal Task<string> InternalRegister(RegisterRequest request);

    Task<string> Login(HttpClient httpClient, LoginRequest request);

    internal Task<string> InternalLogin(LoginRequest request);

    Task<string> Logout(HttpClient httpClient, LogoutRequest request);

    internal Task<string> InternalLogout(LogoutRequest request);

    Task<List<UserSettings>> GetAll(HttpClient httpClient);

    internal Task<List<UserSettings>> InternalGetAll();

    Task<bool> Exists(HttpClient httpClient, string username);

    internal Task<bool> InternalExists(string username);

    Task<UserSettings> GetByName(HttpClient httpClient, string username);

    internal Task<UserSettings> InternalGetByName(string username);

    Task<bool> Delete(HttpClient httpClient, string username);

    internal Task<bool> InternalDelete(string username);

    Task<string> Update(HttpClient httpClient, UpdateRequest request);

    internal Task<string> InternalUpdate(UpdateRequest request);
}
