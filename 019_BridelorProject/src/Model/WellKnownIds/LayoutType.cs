/*
 * Layout kinds: Default at 0, Fixed at 1_000 and Grid at 2_000.
 */
namespace Bridelor.Project.Model.WellKnownIds;

public enum LayoutType
{
    Default = 0,
    Fixed = 1_000,
    Grid = 2_000
}
