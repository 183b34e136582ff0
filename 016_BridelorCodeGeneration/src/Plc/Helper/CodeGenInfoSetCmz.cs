/*
 * Maps each CmzType to its CMZ code-generation entries under one parent hierarchy node.
 */
using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model.Types;

using System.Collections.Generic;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal class CodeGenInfoSetCmz
{
    /// <summary>
    /// Stays null unless an object initializer sets it, so set it when creating the object.
    /// </summary>
    internal CodeGenHierarchyInfo ParentInfo { get; init; } = null!;
    internal Dictionary<CmzType, CodeGenInfoCmz[]> CmzInfos { get; init; } = [];
}
