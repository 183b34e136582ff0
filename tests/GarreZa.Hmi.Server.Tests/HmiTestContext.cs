using System.Runtime.CompilerServices;
using Bunit;
using GarreZa.Hmi.Server;
using Microsoft.AspNetCore.Components.Server.ProtectedBrowserStorage;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;

namespace GarreZa.Hmi.Server.Tests;

/// <summary>
/// Renders the HMI's components with the services the program registers and starts (AddHmiServer,
/// StartHmi), on the shipped ProjectData and with a temporary data folder.
/// </summary>
public class HmiTestContext : BunitContext
{
    public static readonly string ServerFolder = FindServerFolder();

    /// <summary>The folder of the simulated connection's value file (under the test's base directory).</summary>
    public static readonly string SimulationFolder = Path.Combine(AppContext.BaseDirectory, "Simulation");

    /// <summary>%AppData% of the test process points into a temporary folder, for logs and data alike.</summary>
    [ModuleInitializer]
    internal static void UseTemporaryAppData()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("hmi-tests").FullName);
    }

    public HmiTestContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        // Radzen's charts and gauges measure themselves in the browser.
        JSInterop.Setup<Radzen.Blazor.Rendering.Rect>("Radzen.createChart", _ => true).SetResult(new Radzen.Blazor.Rendering.Rect { Width = 600, Height = 300 });
        JSInterop.Setup<Radzen.Blazor.Rendering.Rect>("Radzen.createGauge", _ => true).SetResult(new Radzen.Blazor.Rendering.Rect { Width = 250, Height = 250 });
        AddAuthorization();
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["DataFolder"] = Directory.CreateTempSubdirectory("hmi-data").FullName })
            .Build();
        Services.AddDataProtection();
        Services.AddScoped<ProtectedLocalStorage>();
        Services.AddSingleton<IWebHostEnvironment>(new TestEnvironment(ServerFolder));
        Services.AddHmiServer(configuration, ServerFolder);
        Services.StartHmi();
    }

    private static string FindServerFolder()
    {
        var folder = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(folder!.FullName, "005_GarreZaHmiServer")))
        {
            folder = folder.Parent;
        }
        return Path.Combine(folder.FullName, "005_GarreZaHmiServer");
    }

    /// <summary>Puts a file where the simulation keeps its folder, so the connection fails until disposed.</summary>
    public static IDisposable BreakSimulatedConnection()
    {
        var moved = SimulationFolder + ".off";
        if (Directory.Exists(moved)) Directory.Delete(moved, true);
        Directory.Move(SimulationFolder, moved);
        File.WriteAllText(SimulationFolder, "blocked");
        return new Restore(() =>
        {
            File.Delete(SimulationFolder);
            Directory.Move(moved, SimulationFolder);
        });
    }

    private sealed class Restore(Action restore) : IDisposable
    {
        public void Dispose() => restore();
    }

    private sealed class TestEnvironment(string contentRoot) : IWebHostEnvironment
    {
        public string ApplicationName { get; set; } = "GarreZa.Hmi.Server";
        public IFileProvider ContentRootFileProvider { get; set; } = new PhysicalFileProvider(contentRoot);
        public string ContentRootPath { get; set; } = contentRoot;
        public string EnvironmentName { get; set; } = "Test";
        public IFileProvider WebRootFileProvider { get; set; } = new NullFileProvider();
        public string WebRootPath { get; set; } = contentRoot;
    }
}
