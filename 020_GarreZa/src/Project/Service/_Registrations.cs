/*
 * Lists the project service layer's interface-to-implementation pairs as ServiceRegistration
 * entries for the IRegistation contract from Calsavex.AppFactory. Each entry is built with
 * ServiceRegistration.Create and pairs one interface type with one class type.
 */
using Calsavex.AppFactory;

using GarreZa.Driver.Services;
using Bridelor.Project.Model.Service;
using GarreZa.Project.Service;
using GarreZa.Project.Storage.Repository.FileRepositories;

namespace GarreZa.Project.Service
{
    public class _Registrations : IRegistation
    {
        /// <summary>
        /// The args parameter is not read, so every call returns the same sixteen pairs in a new
        /// list and in the same order.
        /// </summary>
        public IEnumerable<ServiceRegistration> GetServiceRegistrations(ServiceRegistrationArgs args)
        {
            return new List<ServiceRegistration>
            {
                ServiceRegistration.Create(typeof(ICurrentProjectServiceOld), typeof(CurrentProjectService)),
                ServiceRegistration.Create(typeof(ICurrentProjectService), typeof(CurrentProjectServiceForwarder)),
                ServiceRegistration.Create(typeof(IProjectRepositoryAdapter), typeof(ProjectRepositoryAdapter)),
                ServiceRegistration.Create(typeof(IProjectFileWatcher), typeof(ProjectFileWatcher)),
                ServiceRegistration.Create(typeof(IProjectConfigurationService), typeof(ProjectConfigurationService)),
                ServiceRegistration.Create(typeof(ISolutionService), typeof(SolutionService)),
                ServiceRegistration.Create(typeof(ISolutionConfigurationService), typeof(SolutionConfigurationService)),
                ServiceRegistration.Create(typeof(IProjectDataProvider), typeof(ProjectDataProvider)),
                ServiceRegistration.Create(typeof(ITargetSystemInfoService), typeof(TargetSystemInfoService)),
                ServiceRegistration.Create(typeof(IGenerationsSettingsService), typeof(GenerationSettingsService)),
                ServiceRegistration.Create(typeof(IHardwareZoneInfoService), typeof(HardwareZoneInfoService)),
                ServiceRegistration.Create(typeof(IProjectItemAddHelperService), typeof(ProjectItemAddHelperService)),
                ServiceRegistration.Create(typeof(IProjectItemRemoveHelperService), typeof(ProjectItemRemoveHelperService)),
                ServiceRegistration.Create(typeof(IFunctionUpdateController), typeof(FunctionUpdateController)),
                ServiceRegistration.Create(typeof(IProjectReferenceService), typeof(ProjectReferenceService)),
                ServiceRegistration.Create(typeof(IProjectVariableService), typeof(ProjectVariableService)),
            };
        }
    }
}
