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
}
