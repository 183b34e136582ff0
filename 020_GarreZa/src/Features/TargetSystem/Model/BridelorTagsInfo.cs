/*
 * Plain holder of nine string properties named as counts of zones, tags, steps and parameters;
 * nothing here parses, checks or computes them, so each value is exactly what was last set.
 */
namespace GarreZa.Features.TargetSystem.Model;

class BridelorTagsInfo {
    public string NumberOfAllZones { get; set; }
    public string NumberOfSystemZones { get; set; }
    public string NumberOfUserZones { get; set; }
    public string NumberOfCmzs { get; set; }
    public string NumberOfTags { get; set; }
    public string NumberOfMinimumTags { get; set; }
    public string NumberOfSteps { get; set; }
    public string NumberOfParameters { get; set; }
    public string NumberOfStepsAndUserZones { get; set; }
}
