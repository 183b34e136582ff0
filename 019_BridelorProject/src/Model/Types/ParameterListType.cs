/*
 * Direction of a parameter list: Input 1, Output 2, None 0.
 */
namespace Bridelor.Project.Model.Types;

public enum ParameterListType
{
    None = 0,
    Input = 1,
    Output = 2
}
