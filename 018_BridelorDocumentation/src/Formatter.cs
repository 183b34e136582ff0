/*
 * Turns step, zone and operand DTOs into one-line readable labels for documentation text. Operand
 * labels come from two lookup tables keyed by the integer operand value, and values missing from
 * the tables fall back to "Operand Unknown".
 */
using System.Text;
using Bridelor.Project.Model.Dto;

namespace Bridelor.Documentation;
internal static class Formatter
{
    /// <summary>
    /// For StepType X, Name "Fill" and an empty description this gives "Step 'X'(Fill)". A
    /// description is added after a comma only when it is non-empty.
    /// </summary>
    internal static string GetFullStepInfo(StepDto step)
    {
        var stepInfo = new StringBuilder();
        stepInfo.Append($"Step '{step.StepType}'(").Append(step.Name);
        if (!string.IsNullOrEmpty(step.Description))
        {
            stepInfo.Append(", ").Append(step.Description);
        }
        
        stepInfo.Append(")");

        return stepInfo.ToString();
    } 
    /// <summary>
    /// The description and the HMI display text are each added after a comma only when non-empty,
    /// so a zone with both empty gives "Zone 'T' (Name)".
    /// </summary>
    internal static string GetFullZoneInfo(ZoneDto zone)
    {
        var zoneInfo = new StringBuilder();
        zoneInfo.Append($"Zone '{zone.ZoneType}'").Append(" (").Append(zone.Name);
        if (!string.IsNullOrEmpty(zone.Description))
        {
            zoneInfo.Append(", ").Append(zone.Description);
        }

        if (!string.IsNullOrEmpty(zone.HmiDisplayText))
        {
            zoneInfo.Append(", ").Append(zone.HmiDisplayText);
        }
        zoneInfo.Append(")");

        return zoneInfo.ToString();
    } 

    /// <summary>
    /// Builds only a prefix from the button text and the zone name. The result ends in "locked
    /// with" and adds nothing after it.
    /// </summary>
    internal static string GetFullButtonZoneInfo(ZoneDto zone)
    {
        var zoneInfo = new StringBuilder();
        zoneInfo.Append($"Button '{zone.HmiButtonText}'").Append(" for 'Zone ").Append(zone.Name).Append(" locked with");
       
        return zoneInfo.ToString();
    } 
    
    /// <summary>
    /// The keys are not contiguous (1–3 and 11–14), so any other value, such as 5, counts as
    /// unknown.
    /// </summary>
    private static Dictionary<int, string> operandValueText = new Dictionary<int, string>()
    {
        {1 , "Interlock" },
        { 2, "Sequence Check" },
        { 3, "Memory" },
        { 11, "D1" },
        { 12, "D2" },
        { 13, "Jump" },
        { 14, "Cancel" },
    };

    /// <summary>
    /// For OperandValue 13 this returns "Operand Jump", and for 5 it returns "Operand Unknown".
    /// </summary>
    internal static object FormatOperand(ZoneOperandDto op)
    {
        if (!operandValueText.ContainsKey(op.OperandValue))
        {
            return "Operand Unknown";
        }
       
        return "Operand " + operandValueText[op.OperandValue];
    }
    
    
    private static Dictionary<int, string> operandValueTextShort = new Dictionary<int, string>()
    {
        {1 , "I" },
        { 2, "S" },
        { 3, "M" },
        { 11, "D1" },
        { 12, "D2" },
        { 13, "J" },
        { 14, "Cl" },
    };
    /// <summary>
    /// The key check uses the long table, so both tables must keep the same keys; otherwise the
    /// lookup below throws. For 14 it returns "Operand (Cl)".
    /// </summary>
    internal static object FormatOperandShort(ZoneOperandDto op)
    {
        if (!operandValueText.ContainsKey(op.OperandValue))
        {
            return "Operand Unknown";
        }
        return "Operand (" + operandValueTextShort[op.OperandValue] + ")";
    }
}
