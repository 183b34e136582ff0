/*
 * Exposes the project build entry point: Build hands the project to ProjectDissolveHelper.Dissolve
 * and returns that result directly. BridelorProjectBuildResult only wraps a dissolved project and
 * can be created only inside this assembly.
 */
using Bridelor.Project.Build.Dissolve;
using Bridelor.Project.Model.ProjectItems;

namespace Bridelor.Project.Build
{
    public class BridelorProjectBuildResult
    {
        public BridelorProject DissolvedProject { get; internal set; }
        internal BridelorProjectBuildResult(BridelorProject dissolvedProject)
        {
            DissolvedProject = dissolvedProject;
        }
    }
    public class BridelorProjectCompiler
    {
        public static BridelorProjectDissolveResult<BridelorProject> Build(BridelorProject originalProject)
        {
            return ProjectDissolveHelper.Dissolve(originalProject);
            
        }


    }
}
