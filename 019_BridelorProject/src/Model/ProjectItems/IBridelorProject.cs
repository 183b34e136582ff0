/*
 * Minimal project contract that exposes only a read-only name.
 */
namespace Bridelor.Project.Model.ProjectItems;

public interface IBridelorProject {
    string Name { get; }
}
