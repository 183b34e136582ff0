/*
 * Groups step transitions under the number of the step they left, with that step's name.
 */
namespace Bridelor.DataRecord.Data.BridelorData.Processing;

public class ReportInfoStep
{
    public int StepNo { get; set; }
    public string StepName { get; set; }

    public List<ReportInfoStepChange> StepChanges { get; set; }
}
