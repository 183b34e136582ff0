/*
 * Maps the driver's function-related service interfaces to their implementation classes for the
 * application factory, with eight interface-to-class pairs listed in a single method. Only these
 * pairs are declared here; this class does not construct any of the services itself.
 */
using Calsavex.AppFactory;
using GarreZa.Pages.Drivers.Service;
using Bridelor.Project.Model.Service;

namespace GarreZa.Driver.Services;

public class _Registrations : IRegistation
{
    /// <summary>
    /// Builds a new list on each call and does not read args.
    /// </summary>
    public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args) =>
        new List<ServiceRegistration>
        {
            ServiceRegistration.Create(typeof(IFunctionUIInformationService), typeof(FunctionUIInformationService)),
            ServiceRegistration.Create(typeof(IFunctionLibraryInfoService), typeof(FunctionLibraryInfoService)),
            ServiceRegistration.Create(typeof(IFunctionLibraryTemplateService), typeof(FunctionLibraryTemplateService)),
            ServiceRegistration.Create(typeof(IFunctionInstanceService), typeof(FunctionInstanceService)),
            ServiceRegistration.Create(typeof(IFunctionCompositionInstanceService), typeof(FunctionCompositionInstanceService)),
            ServiceRegistration.Create(typeof(IDriverConnectionPointMappingService), typeof(DriverConnectionPointMappingService)),
            ServiceRegistration.Create(typeof(IFunctionReferenceProjectService), typeof(FunctionReferenceProjectService)),
            ServiceRegistration.Create(typeof(IFunctionRelationService), typeof(FunctionRelationService)),
        };



}
