/*
 * Shared service that looks up code generation variables for the process value connections of one
 * collection, given the global generation result and target system info.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using Bridelor.CodeGeneration.CodeGeneration.GenerationResult;

using Bridelor.Project.Model.Ids;


namespace GarreZa.Generation;

internal interface IHmiProcessValueProvider : ISharedService
{
    /// <summary>
    /// Each entry pairs a connection id with a Maybe, so an entry may hold no variable.
    /// </summary>
    internal Task<Dictionary<ProcessValueConnectionId, Maybe<CodeGenerationVariable>>>
        GetVariables(ProcessValueConnectionCollectionId collectionId, CodeGenerationObjectsGlobal result,
            Bridelor.Project.Model.Dto.TargetSystemInfoDto targetSystemInfo)
        ;
}
