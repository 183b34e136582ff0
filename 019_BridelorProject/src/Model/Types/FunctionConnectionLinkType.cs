/*
 * Link kinds of a function connection; Parameter is the only one besides None.
 */
namespace Bridelor.Project.Model.Types;

public enum FunctionConnectionLinkType
{
    None = 0,
    Parameter = 10
}
