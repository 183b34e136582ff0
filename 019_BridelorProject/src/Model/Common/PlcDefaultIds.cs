using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Common;

/// <summary>
/// The ids a new zone or step starts with where it refers to a parameter, parameter list or step:
/// the empty Guid, which the validators and the code generation read as "nothing chosen".
/// </summary>
internal static class PlcDefaultIds
{
    internal static readonly ParameterId InputAnalogSetpointParameterId = new(Guid.Empty);
    internal static readonly ParameterId InputParameterId = new(Guid.Empty);
    internal static readonly ParameterId WindowParameterUpperLimitId = new(Guid.Empty);
    internal static readonly ParameterId WindowParameterLowerLimitId = new(Guid.Empty);
    internal static readonly ParameterListId InputParameterListId = new(Guid.Empty);
    internal static readonly ParameterId OutputDistributionDefaultId = new(Guid.Empty);
    internal static readonly Guid OutputAnalogSetpointParameterId = Guid.Empty;
    internal static readonly ParameterId OutputParameterId = new(Guid.Empty);
    internal static readonly ParameterListId OutputParameterListId = new(Guid.Empty);
    internal static readonly StepId JumpDestinationStepId = new(Guid.Empty);
    internal static readonly StepId JumpConditionalMainStepId = new(Guid.Empty);
    internal static readonly StepId MappedStepId = new(Guid.Empty);
    internal static readonly StepId CrossSequenceConnectedReceiverId = new(Guid.Empty);
    internal static readonly ParameterId TimeoutParameterId = new(Guid.Empty);
    internal static readonly ParameterId DecisionPathParameterId = new(Guid.Empty);
}
