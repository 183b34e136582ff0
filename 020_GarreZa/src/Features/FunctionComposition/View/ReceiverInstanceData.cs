using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.FunctionComposition.View;

/// <summary>
/// What a receiver of a composition instance is set to: the function instances it uses.
/// </summary>
public sealed record ReceiverInstanceData(FunctionCompositionReceiverId Id, IReadOnlyList<FunctionInstanceId> UsedFunctions);
