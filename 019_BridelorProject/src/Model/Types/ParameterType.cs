/*
 * Uses the same numbers as ParameterListType, but as a separate type, so a cast is needed between
 * them.
 */
namespace Bridelor.Project.Model.Types;

public enum ParameterType
{
    None = 0,
    Input = 1,
    Output = 2
}
