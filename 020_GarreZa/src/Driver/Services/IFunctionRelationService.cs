using System.Threading.Tasks;
using Bridelor.Core;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Driver.Services;

internal interface IFunctionRelationService :  Calsavex.AppFactory.ISharedService
{
    #region Reference Description
    /// <summary>
    /// Overloads narrow the cleanup to references left by one function instance or composition
    /// instance.
    /// </summary>
    internal Task CleanupReferencedCollections(SequenceInfoDto sequenceInfo, FunctionInstanceId instanceId);
    internal Task CleanupReferencedCollections(SequenceInfoDto sequenceInfo, FunctionCompositionInstanceId instanceId);

    /// <summary>
    /// Cleans up the reference informations inside the collection referenced by the sequence
    /// </summary>
    /// <returns></returns>
    internal Task CleanupReferencedCollections(SequenceInfoDto sequenceInfo);

    #endregion
}
