/*
 * Builds one process-wide Microsoft.Extensions.DependencyInjection container from the
 * registrations AssemblyHelper discovers, then resolves or constructs objects from it.
 * RegisterServices must run first: it stores the entries and builds the provider, which is null
 * until then and is read by GetService and Create. Each entry is added as a singleton only after
 * its interface type passes the same marker-interface check that Create later applies to
 * constructor parameters.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text;

using Microsoft.Extensions.DependencyInjection;

namespace Calsavex.AppFactory
{
  public static class AppServices
  {
    /// <summary>
    /// Non-public is included so CreateInstance can reach the same private or internal constructors
    /// that GetServiceConstructorInfo accepts.
    /// </summary>
    private const BindingFlags SupportedBindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    private static ServiceProvider _serviceProvider;

    /// <summary>
    /// Starts as an empty list so RegistrationEntries is not null before RegisterServices runs.
    /// </summary>
    private static IReadOnlyList<ServiceRegistration> _registrationEntries = new List<ServiceRegistration>();

    public static IServiceProvider ServiceProvider
    {
      get
      {
        return _serviceProvider;
      }
    }
    public static IReadOnlyList<ServiceRegistration> RegistrationEntries
    {
      get
      {
        return _registrationEntries;
      }
    }

    /// <summary>
    /// Each call rescans, then replaces both the stored entries and the provider.
    /// </summary>
    public static void RegisterServices(ServiceRegistrationArgs args, params string[] filterPrefixes)
    {
      _registrationEntries = AssemblyHelper.GetRegisteredServicesFromAppDomain(args, filterPrefixes);
      ConfigureServices(_registrationEntries);
    }

    private static void ConfigureServices(IEnumerable<ServiceRegistration> registrationEntries)
    {
      ServiceCollection services = new ServiceCollection();
      foreach (var item in registrationEntries)
      {
        AddService(services, item);
      }
      // Singletons registered by type are built by the provider on first request, so constructor
      // failures show up at resolution rather than here.
      _serviceProvider = services.BuildServiceProvider();
    }

    private static void AddService(IServiceCollection services, ServiceRegistration item)
    {
      AssertService(item.ServiceInterface, "Service Registration");
      services.AddSingleton(item.ServiceInterface, item.ServiceInstance);
    }

    public static TService GetService<TService>()
    {
      // For an unregistered service the provider returns default, which is null for reference
      // types; the null-forgiving operator only silences the warning.
      return _serviceProvider.GetService<TService>()!;
    }
    
    /// <summary>
    /// TInstance itself need not be registered, but every constructor parameter must be, because
    /// GetRequiredService throws for a missing service.
    /// </summary>
    public static TInstance Create<TInstance>()
    {
      var info = GetServiceConstructorInfo<TInstance>();
      List<object> args = new List<object>();
      foreach (var type in info.Params)
      {
        object arg = _serviceProvider.GetRequiredService(type)!;
        args.Add(arg);
      }
      return (TInstance)CreateInstance(typeof(TInstance), args.ToArray());
    }
    
    private static (ConstructorInfo Constructor, List<Type> Params) GetServiceConstructorInfo<T>()
    {
      return GetServiceConstructorInfo(typeof(T));
    }

    private static (ConstructorInfo Constructor, List<Type> Params) GetServiceConstructorInfo(Type type)
    {
      // Exactly one constructor is required, public or not; a class with both a public and a
      // private constructor counts two and is rejected.
      var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      if (constructors.Length != 1)
      {
        throw new ArgumentException($"Cannot inject service {type.FullName}!! " +
          $"Injection only works with a single constructor which only has services as parameter." +
          $"Make sure that constructor parameter is a registered service." +
          $"|| constructors : {constructors.Length}");
      }
      var singleConstructor = constructors[0];
      var parameters = singleConstructor.GetParameters();
      List<Type> supportedTypes = new List<Type>();
      foreach (var info in parameters)
      {
        var nextType = info.ParameterType;
        // Every parameter must pass AssertService, so a string or int parameter fails here before
        // anything is resolved.
        AssertService(nextType, "Parameter validation");
        supportedTypes.Add(nextType);
      }
      return (singleConstructor!, supportedTypes);
    }

    /// <summary>
    /// The inner test checks whether the type itself is assignable to a listed type, so the outer
    /// loop only repeats it once per implemented interface. A type implementing no interfaces
    /// yields false. Example: IConfigurationService lists ISharedService among its interfaces, so
    /// the loop runs and ISharedService.IsAssignableFrom(IConfigurationService) returns true.
    /// </summary>
    private static bool IsFromInterface(Type type, params Type[] interfaceTypes)
    {
      Type[] interfaces = type.GetInterfaces();
      foreach (var iface in interfaces)
      {
        foreach (var it in interfaceTypes)
        {
          if (it.IsAssignableFrom(type))
            return true;
        }
      }
      return false;
    }

    public static object CreateInstance([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicConstructors)] Type type, params object[] args)
    {
      // The arguments are passed in constructor-parameter order, as collected by Create, and the
      // default binder picks the constructor whose parameter types match them.
      var instance = Activator.CreateInstance(type, SupportedBindingFlags, binder: null, args, culture: null);
      VerifyNotNull(instance);
      return instance!;
    }
    
    private static void AssertService(Type type, string additionalInfo = "")
    {
      // A type is accepted only if it can be assigned to one of these three marker types.
      Type[] supported = new Type[] { typeof(ISharedService), typeof(ICoreService), typeof(IUIController) };
      var isSupported = IsFromInterface(type, supported);
      if (!isSupported)
      {
        // With the three types above this yields
        // "{::ISharedService::ICoreService::IUIController::}" inside the exception message.
        var formatted = Format(supported);
        var name = type.FullName;
        throw new ArgumentException($"Type \"{name}\" " +
          $"must be one of the following types: {formatted} " +
          $"to can be successfully injected. >> {additionalInfo}");
      }
    }

    private static string Format(Type[] types)
    {
      StringBuilder builder = new StringBuilder();
      builder.Append("{::");
      foreach (var type in types)
      {
        builder.Append(type.Name);
        builder.Append("::");
      }
      builder.Append("}");
      return builder.ToString();
    }

    private static void VerifyNotNull(object obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException(nameof(obj), "value cannot be null");
      }
    }
  }
}
