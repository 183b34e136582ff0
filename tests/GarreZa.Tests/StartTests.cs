using System.Reflection;
using Calsavex.AppFactory;
using Microsoft.Extensions.DependencyInjection;

namespace GarreZa.Tests;

/// <summary>
/// The studio's start registers the services of its assemblies (App: AppServices.RegisterServices with
/// the prefixes "Bridelor." and "GarreZa"); each must then be constructible from the others.
/// </summary>
public class StartTests
{
    private static readonly string[] Prefixes = ["Calsavex.", "Bridelor.", "GarreZa"];

    private static readonly Type[] Markers = [typeof(ISharedService), typeof(ICoreService), typeof(IUIController)];

    /// <summary>
    /// WPF does not run here: types that need it do not load and are left out, the registrations
    /// themselves need none.
    /// </summary>
    private static IEnumerable<Type> LoadableTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException exception)
        {
            return exception.Types.OfType<Type>();
        }
    }

    private static List<ServiceRegistration> Registrations() => Directory.GetFiles(AppContext.BaseDirectory, "*.dll")
        .Where(file => Prefixes.Any(Path.GetFileName(file).StartsWith))
        .Select(Assembly.LoadFrom)
        .SelectMany(LoadableTypes)
        .Where(type => type.Name.StartsWith('_') && typeof(IRegistation).IsAssignableFrom(type))
        .SelectMany(type => ((IRegistation)Activator.CreateInstance(type, nonPublic: true)!).GetServiceRegistrations(new ServiceRegistrationArgs()))
        .ToList();

    /// <summary>
    /// The studio's services as its start registers them, for the tests of its jobs.
    /// </summary>
    internal static ServiceProvider Services()
    {
        var services = new ServiceCollection();
        Registrations().ForEach(registration => services.AddSingleton(registration.ServiceInterface, registration.ServiceInstance));
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// The studio's services with a new solution created and loaded in a temporary folder.
    /// </summary>
    internal static async Task<(ServiceProvider Services, GarreZa.Project.Service.ISolutionService Solutions)> NewSolution()
    {
        var services = Services();
        var solutions = services.GetRequiredService<GarreZa.Project.Service.ISolutionService>();
        await solutions.CreateNewSolution(Path.Combine(Directory.CreateTempSubdirectory("garreza").FullName, "Line1"));
        return (services, solutions);
    }

    [Fact]
    public void EveryRegisteredServiceIsBuiltFromTheOtherRegisteredServices()
    {
        var registrations = Registrations();

        var services = new ServiceCollection();
        foreach (var registration in registrations)
        {
            Assert.Contains(Markers, marker => marker.IsAssignableFrom(registration.ServiceInterface));
            services.AddSingleton(registration.ServiceInterface, registration.ServiceInstance);
        }

        Assert.Contains(registrations, registration => registration.ServiceInterface.Name == "ISolutionService");
        using var provider = services.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true });
    }
}
