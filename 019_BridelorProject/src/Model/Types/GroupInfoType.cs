/*
 * Group kinds with the values 100, 300, 500 and 700, None being 0.
 */
namespace Bridelor.Project.Model.Types;

public enum GroupInfoType
{
    None = 0,
    Step = 100,
    Zone = 300,
    Parameter = 500,
    Cmz = 700
}
