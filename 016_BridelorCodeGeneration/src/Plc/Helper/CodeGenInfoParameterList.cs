/*
 * Holds only the hierarchy parent of a parameter list.
 */
using Bridelor.CodeGeneration.Common;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal class CodeGenInfoParameterList  
{
    internal  CodeGenHierarchyInfo ParentInfo { get; init; } = null!;
}
