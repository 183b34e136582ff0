/*
 * Finds service registrations by scanning the application's base directory for DLLs whose file
 * names start with "Calsavex." or an extra prefix, and loading them from their paths. The loaded
 * assemblies are filtered again by full name, and in each match every type whose name begins with
 * an underscore and that implements IRegistation is created and asked for its entries. Entries
 * keep discovery order and are not de-duplicated, so the same entry can appear more than once.
 */
using Calsavex.Logging;
using System.Diagnostics;
using System.Reflection;

namespace Calsavex.AppFactory
{
  internal static class AssemblyHelper
  {
    private static ILog _log = Log.Create(typeof(AssemblyHelper));

    /// <summary>
    /// "Calsavex." is always in the filter; extra prefixes are added after it and a null array is
    /// ignored.
    /// </summary>
    internal static List<ServiceRegistration> GetRegisteredServicesFromAppDomain(ServiceRegistrationArgs args, params string[] filterPrefixes)
    {
      List<string> filter = new List<string>();
      filter.Add("Calsavex.");
      if (filterPrefixes != null)
      {
        filter.AddRange(filterPrefixes);
      }

      List<ServiceRegistration> result = new List<ServiceRegistration>();
      List<Assembly> assemblies = new List<Assembly>();

      // Base folder of the current application (bin/Debug/... etc)
      var baseDir = AppContext.BaseDirectory;
      var dir = new DirectoryInfo(baseDir);

      if (dir.Exists)
      {
        // read only "own" assemblies (project related assemblies)
        var dlls = dir.GetFiles("*.dll");
        if (dlls != null)
        {
          foreach (var file in dlls)
          {
            foreach (var filterItem in filter)
            {
              // Each prefix is tested separately, so a file such as "Calsavex.Foo.dll" with an
              // extra prefix "Calsavex.F" matches twice and its assembly is added to the list
              // twice.
              if (file.Name.StartsWith(filterItem))
              {
                // load from file path instead of reflection-only
                var asm = Assembly.LoadFrom(file.FullName);
                assemblies.Add(asm);
              }
            }
          }
        }
      }

      // The prefixes are checked again against assembly full names, so an assembly whose file name
      // matched but whose full name does not is dropped.
      result.AddRange(GetRegisteredServicesFromAssemblies(args, assemblies.ToArray(), filter.ToArray()));

      return result;
    }

    internal static List<ServiceRegistration> GetRegisteredServicesFromAssemblies(ServiceRegistrationArgs args, Assembly[] assemblies, params string[] filterPrefixes)
    {
      List<ServiceRegistration> result = new List<ServiceRegistration>();
      foreach (var asm in assemblies)
      {
        _log.Debug("Check assembly " + asm.FullName);
        foreach (var filterPrefix in filterPrefixes)
        {
          // An assembly matching two prefixes contributes its registrations once per prefix.
          if (asm.FullName.StartsWith(filterPrefix))
          {
            // This list only supplies the logged count; the call below creates the registration
            // objects again, and those are the entries added.
            var services = GetRegisteredServicesFromAssembly(args, asm);
            _log.Debug($"Register Services from assembly {asm.FullName}; " +
                       $"Count found services = {services.Count}; filter prefix={filterPrefix}");
            result.AddRange(GetRegisteredServicesFromAssembly(args, asm));
          }
        }
      }
      return result;
    }

    internal static List<ServiceRegistration> GetRegisteredServicesFromAssembly(ServiceRegistrationArgs args, Assembly assembly)
    {
      List<ServiceRegistration> result = new List<ServiceRegistration>();
      var definedTypes = assembly.DefinedTypes;
      foreach (var type in definedTypes)
      {
        // any type with name "_{Seletected name}" will be used as service register type
        if (type.Name.StartsWith("_") == true)
        {
          var registrationType = type.AsType();
          if (typeof(IRegistation).IsAssignableFrom(registrationType))
          {
            // Requires a parameterless constructor, which may be non-public;
            // ServiceRegistrationArgs is handed unchanged to each registration class.
            var reg = Activator.CreateInstance(registrationType, nonPublic: true) as IRegistation;
            result.AddRange(reg.GetServiceRegistrations(args));
          }
        }
      }
      return result;
    }
  }
}
