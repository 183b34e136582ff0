/*
 * Runs the whole program in the ASP.NET Core test host and talks to it over HTTP. It covers the
 * user-management API, the permission checks on a test endpoint, the JSON shape of a process-value
 * set request and the prerendered pages. Through IClassFixture, one HmiServerFactory serves every
 * test of the class, so users registered in one test remain for the others. Each client made by
 * Client keeps its own cookies, so a login holds only for requests on that client.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using GarreZa.Hmi.Plugin.Model.RestApi;
using GarreZa.Hmi.Plugin.Model.User;
using Microsoft.AspNetCore.Mvc.Testing;

namespace GarreZa.Hmi.Server.Tests;

/// <summary>The program as it starts, in the ASP.NET Core test host, with a temporary data folder.</summary>
public sealed class HmiServerFactory : WebApplicationFactory<Program>
{
    /// <summary>
    /// Sets the host's DataFolder to a fresh temporary folder, so each factory keeps its data apart
    /// from any other run.
    /// </summary>
    protected override void ConfigureWebHost(Microsoft.AspNetCore.Hosting.IWebHostBuilder builder) =>
        builder.UseSetting("DataFolder", Directory.CreateTempSubdirectory("hmi-server").FullName);
}

public class ApiAndRouteTests(HmiServerFactory factory) : IClassFixture<HmiServerFactory>
{
    private const string Api = "api/UserManagement/";

    private HttpClient Client() => factory.CreateClient(new WebApplicationFactoryClientOptions { HandleCookies = true });

    /// <summary>
    /// Every test user gets the same password and an address built from its name; the logins below
    /// use that password.
    /// </summary>
    private static RegisterRequest User(string name, params UserPermission[] permissions) =>
        new() { Username = name, Password = "Secret#123", Email = $"{name}@example.org", Permissions = permissions.ToList() };

    [Fact]
    public async Task UsersAreRegisteredFoundUpdatedAndDeleted()
    {
        var client = Client();
        // Registering answers with the new user's name as plain text.
        Assert.Equal("ann", await (await client.PostAsJsonAsync(Api + "register", User("ann", WellKnownPermissions.ReadSettings))).Content.ReadAsStringAsync());

        Assert.True(await client.GetFromJsonAsync<bool>(Api + "exists/ann"));
        Assert.False(await client.GetFromJsonAsync<bool>(Api + "exists/nobody"));
        var found = JsonSerializer.Deserialize<UserSettings>(await client.GetStringAsync(Api + "find/ann"))!;
        // The find result carries an empty password, and its single permission comes back by its
        // policy key.
        Assert.Equal(("ann@example.org", "", "ReadSettings"), (found.Email, found.Password, found.Permissions.Single().PolicyKey));
        Assert.Equal("ann", JsonSerializer.Deserialize<UserSettings>(await client.GetStringAsync(Api + "getByName/ann"))!.Username);
        Assert.Contains(JsonSerializer.Deserialize<List<UserSettings>>(await client.GetStringAsync(Api + "getAll"))!, u => u.Username == "ann");

        // Renames the user and replaces its password and permissions; afterwards the old name no
        // longer exists, and login works with the new password.
        var update = new UpdateRequest { OldUsername = "ann", NewUsername = "anna", Email = "anna@example.org", Password = "Other#456", Permissions = [WellKnownPermissions.SystemManage] };
        Assert.Equal("anna", await (await client.PostAsJsonAsync(Api + "update", update)).Content.ReadAsStringAsync());
        Assert.False(await client.GetFromJsonAsync<bool>(Api + "exists/ann"));
        Assert.Equal("SystemManage", JsonSerializer.Deserialize<UserSettings>(await client.GetStringAsync(Api + "getByName/anna"))!.Permissions.Single().PolicyKey);
        Assert.Equal("anna", await (await client.PostAsJsonAsync(Api + "login", new LoginRequest { Username = "anna", Password = "Other#456" })).Content.ReadAsStringAsync());

        Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync(Api + "delete/anna")).StatusCode);
        Assert.False(await client.GetFromJsonAsync<bool>(Api + "exists/anna"));
        // Before logout, deleting an unknown user answers BadRequest; after logout, the same call
        // answers Unauthorized, so the endpoint requires the session before it looks at the name.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.DeleteAsync(Api + "delete/nobody")).StatusCode);
        Assert.Equal("anna", await (await client.PostAsJsonAsync(Api + "logout", new LogoutRequest { Username = "anna" })).Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.DeleteAsync(Api + "delete/nobody")).StatusCode);
    }

    [Fact]
    public async Task FindingAnUnknownUserAnswersNotFound() =>
        Assert.Equal(HttpStatusCode.NotFound, (await Client().GetAsync(Api + "find/nobody")).StatusCode);

    [Fact]
    public async Task WrongPasswordIsRefusedAndTheTestPostNeedsItsPermission()
    {
        var client = Client();
        await client.PostAsJsonAsync(Api + "register", User("reader", WellKnownPermissions.ReadHistoryValue));
        await client.PostAsJsonAsync(Api + "register", User("writer", WellKnownPermissions.WriteHistoryValue));
        // Local function, so each check sends a new request on the same client and with the same
        // cookies.
        Task<HttpResponseMessage> TestPost() => client.PostAsJsonAsync("api/TestUserManagement/testpost1", "hello");

        // A failed login answers an empty string and leaves the client without a session, so the
        // test endpoint answers Unauthorized.
        Assert.Equal("", await (await client.PostAsJsonAsync(Api + "login", new LoginRequest { Username = "reader", Password = "wrong" })).Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.Unauthorized, (await TestPost()).StatusCode);

        // The client is logged in, but with only WriteHistoryValue, so the endpoint answers
        // Forbidden.
        await client.PostAsJsonAsync(Api + "login", new LoginRequest { Username = "writer", Password = "Secret#123" });
        Assert.Equal(HttpStatusCode.Forbidden, (await TestPost()).StatusCode);

        // Logging in as the reader on the same client replaces the session, and the post now goes
        // through.
        await client.PostAsJsonAsync(Api + "login", new LoginRequest { Username = "reader", Password = "Secret#123" });
        Assert.Equal("Received hello", await (await TestPost()).Content.ReadAsStringAsync());
    }

    private sealed record ValueToSet(Calsavex.Connectivity.Common.ProcessValueId Id, float Value, string PlcEndPoint, string PlcAdress,
        GarreZa.Hmi.Plugin.Model.PlcConnectionType ConnectionType) : GarreZa.Hmi.Plugin.Model.IProcessValue;

    [Fact]
    public void ProcessValuesSetRequestCarriesItsValuesInTheBody()
    {
        var id = Guid.NewGuid();
        var request = new ProcessValuesSetRequest([new ValueToSet(new(id), 1.5f, "opc.tcp://plc:4840", "Plant.Speed", GarreZa.Hmi.Plugin.Model.PlcConnectionType.OpcUa)]);

        var value = JsonDocument.Parse(JsonSerializer.Serialize(request)).RootElement.GetProperty("ApiProcessValues").EnumerateArray().Single();

        // The ProcessValueId is written as a bare GUID, and PlcAdress keeps that spelling as the
        // JSON property name.
        Assert.Equal((id, 1.5f, "Plant.Speed"), (value.GetProperty("Id").GetGuid(), value.GetProperty("Value").GetSingle(), value.GetProperty("PlcAdress").GetString()));
    }

    [Theory]
    [InlineData("/", "id=\"7bde1ddb-7bd3-4da9-8f39-eef5eff51eb3\"")]
    [InlineData("/NotAuthorisedView", "Not authorized")]
    [InlineData("/Test123", "TestComponent")]
    [InlineData("/StringA", "not checkBox")]
    [InlineData("/Page_9FB5AA0F", "The iframe element")]
    [InlineData("/bridelorDashboard", "Plant.Speed")]
    public async Task PagesArePrerenderedInTheLayout(string route, string text)
    {
        // GetStringAsync throws on a status that isn't a success, so each route must also answer
        // successfully.
        var html = await Client().GetStringAsync(route);

        Assert.Contains("GarreZa HMI", html);
        Assert.Contains(text, html);
    }
}
