/*
 * Holds two settable integer counts, one for zones and one for steps.
 */
#pragma warning disable 8618

namespace GarreZa.Features.TestValues;

internal record TestConfig
{
	public int CountZones { get; set; }
	public int CountSteps { get; set; }
}
