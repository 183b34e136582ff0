/*
 * Static access to the loaded project's settings: SetProjectService stores the service, and
 * LoadedProject reads from it, so the setter must run first.
 */
using Bridelor.Core;
using GarreZa.Project.Service;

namespace GarreZa
{
    public static class ProjectHandler
    {
        private static ICurrentProjectServiceOld _currentProjectService;

        internal static void SetProjectService(ICurrentProjectServiceOld currentProjectService)
        {
            _currentProjectService = currentProjectService;
        }

        public static BridelorCreatorProjectSettings LoadedProject { get => _currentProjectService.CurrentProjectSettings; }
    }
}
