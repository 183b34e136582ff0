using Bridelor.CodeGeneration.Common;

namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// Code pieces the global and hardware zone programs share: the FOR loops that fold a BOOL matrix
/// into one flag, and the global lamp test.
/// </summary>
internal static class HelperCommon
{
    /// <summary>
    /// The upper index of an array holding count entries, e.g. 3 gives 2; no entries still give 0,
    /// in step with the ARRAY[0..0] declared for them.
    /// </summary>
    internal static int GetUpperIndexArray(int count) => Math.Max(0, count - 1);

    /// <summary>
    /// Returns a sub part of parent, indented by countIndent steps, or a new builder without a parent.
    /// </summary>
    internal static CodeBuilder Connect(CodeBuilder? parent, int countIndent) =>
        parent == null ? CodeBuilder.New() : parent.AddSubCodePart(countIndent);

    /// <summary>
    /// assignedVar becomes TRUE as soon as one entry up to upperIndex is TRUE, FALSE otherwise.
    /// </summary>
    internal static string[] ForLoopSetVarTrueIfAnyArrayItemIsTrue(string arrayName, string assignedVar, int upperIndex, string indentStep) =>
    [
        $"FOR iIndex := 0 TO {upperIndex} BY 1 DO",
        $"{indentStep}IF {arrayName}[iIndex] THEN",
        $"{indentStep}{indentStep}{assignedVar} := TRUE;",
        $"{indentStep}{indentStep}EXIT;",
        $"{indentStep}ELSE",
        $"{indentStep}{indentStep}{assignedVar} := FALSE;",
        $"{indentStep}END_IF",
        "END_FOR;"
    ];

    /// <summary>
    /// assignedVar starts TRUE and becomes FALSE at the first TRUE entry; with invertItems at the
    /// first FALSE entry instead.
    /// </summary>
    internal static string[] ForLoopSetVarFalseIfAnyArrayItemIsTrue(string arrayName, string assignedVar, int upperIndex, string indentStep, int lowerIndex = 0, bool invertItems = false) =>
    [
        $"{assignedVar} := TRUE;",
        $"FOR iIndex := {lowerIndex} TO {upperIndex} BY 1 DO",
        $"{indentStep}IF {(invertItems ? "NOT " : "")}{arrayName}[iIndex] THEN",
        $"{indentStep}{indentStep}{assignedVar} := FALSE;",
        $"{indentStep}{indentStep}EXIT;",
        $"{indentStep}END_IF",
        "END_FOR;"
    ];

    internal static string[] ForLoopSetVarFalseIfAnyArrayItemIsFalse(string arrayName, string assignedVar, int upperIndex, string indentStep) =>
        ForLoopSetVarFalseIfAnyArrayItemIsTrue(arrayName, assignedVar, upperIndex, indentStep, 0, true);

    /// <summary>
    /// The global lamp test follows the HMI lamp test button only; each hardware zone adds its own
    /// buttons to the global flag in its control program.
    /// </summary>
    internal static CodeBuilder ConnectGlobalCallLampTest(List<string> hwZonePlcNames, CodeBuilder parent)
    {
        CodeBuilder innerIndentContent = Connect(parent, 1);
        innerIndentContent.AppendLines(PlcCodeHelper.CreateRegion("Description Lamp Test",
            "The lamp test function is implemented via a pushbutton on the HMI or a hardware Button.",
            "Pressing this button activates the Lamp Test output in any sequence.",
            "This output is then used to test the lamp outputs wherever necessary."));
        innerIndentContent.AppendLine("aLampTestMatrix[0] := GVL_Global_HMI.stHmiIf.xHmiLampTest;");
        innerIndentContent.AppendLine();
        innerIndentContent.AppendLines(ForLoopSetVarTrueIfAnyArrayItemIsTrue("aLampTestMatrix", "GVL_Global.stGlobalIf.xLampTest", 0, innerIndentContent.IndentStep));

        return innerIndentContent;
    }
}
