/*
 * Fixed Guid id for the no-data-available issue, the same across runs.
 */
namespace GarreZa.Hmi.Plugin.Model.WellKnown;

public static class WellknownIssues
{
    public static Guid IssueIdNoDataAvailable { get; } = Guid.Parse("f3d7681c-c729-48b9-808f-b2302993a6e3");
}
