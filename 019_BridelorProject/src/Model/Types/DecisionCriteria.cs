namespace Bridelor.Project.Model.Types;

/// <summary>
/// Values step by 1000, leaving room for new criteria between existing ones.
/// </summary>
public enum DecisionCriteria
{
    None = 0,
    Zone = 1_000,
    Parameter = 2_000,
    Variable = 3_000,
    /// <summary>The criterion a new zone starts with (see DefaultValues).</summary>
    ErrorCode = 4_000,
    /// <summary>No criterion chosen, the same as None: a decision path with it is not connected.</summary>
    Undefined = None,
}
