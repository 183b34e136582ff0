/*
 * Collects the VAR declarations of a generated sequence program into a VariableListBuilder and
 * returns it to the caller. Array sizes come from the sequence info: the BOOL matrices from
 * CountBits, the push buttons from the zone combinations, and the fault array from a fixed offset
 * plus the CMZs. Some entries depend on a setting or flag, and one timer is added per timer step.
 * Each zone combination then adds its own block of declarations, named with its zone number.
 */
using Calsavex.PlcOpen.Definition;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal static partial class HelperSequence
{
    /// <summary>
    /// The VAR block of the sequence program: the lamp, temp and step matrices, the push buttons,
    /// the CMZ fault array with its error set controllers, the standard begin and end blocks, and per
    /// zone its FB_Zone with operand, interlock, condition and pair check arrays. Every array keeps at
    /// least one element.
    /// </summary>
    private static VariableListBuilder CreateSequencePouLocalVariableDefinitions(CodeGenInfoSequence sequenceInfo, CodeGenSettings settings)
    {
        var variables = VariableListBuilder.New();
        // Clamped to at least 1, so the 1-based step arrays keep a valid range on a sequence
        // without steps; CountSteps 0 gives bounds 1..1.
        int countSteps = Math.Max(1, sequenceInfo.CountSteps);

        variables.AddVariable(VarInfo.ArrayOfBool(sequenceInfo.CountBits).SetName("aMatrix"));
        variables.AddVariable(VarInfo.ArrayOfBool(sequenceInfo.CountBits).SetName("aTemp"));
        variables.AddVariable(VarInfo.ArrayOfBool(sequenceInfo.CountBits).SetName("aStep"));
        variables.AddVariable(VarInfo.ArrayOfBool(sequenceInfo.ZoneCombis.Count).SetName("aPb"));

        // The fault array and its controllers cover CmzArrayOffset leading slots plus one slot per
        // CMZ of the sequence.
        int countCmz = CmzArrayOffset + sequenceInfo.Cmzs.Count;
        variables.AddVariable(VarInfo.ArrayOfBool(countCmz).SetName(HelperCmz.GetPlcOpenNameArrayFaultName(CmzType.Standard)));
        // Adds one FB_ErrorSetCtrl for each index from 0 to countCmz - 1, named by HelperCmz from
        // the CMZ type and that index.
        for (int i = 0; i < countCmz; i++)
        {
            variables.AddVariable(VarInfo.Derived("FB_ErrorSetCtrl").SetName(HelperCmz.GetErrorSetCtrlName(CmzType.Standard, i)));
        }

        // Sized by the number of EOC steps in StepsInOrder, which can be 0.
        variables.AddVariable(VarInfo.ArrayOfInt(sequenceInfo.StepsInOrder.Count(step => step.IsEoc)).SetName("aEocSteps"));
        variables.AddVariable(VarInfo.Derived("FB_CmzFault").SetName("fbCmzFault"));
        variables.AddVariable(VarInfo.Derived("FB_SeqStandardBegin").SetName("fbStandardBegin"));
        variables.AddVariable(VarInfo.Derived("FB_SeqStandardEnd").SetName("fbStandardEnd"));
        // Indexed from 1 to countSteps, unlike the BOOL matrices above.
        variables.AddVariable(VarInfo.ArrayDerived("stStepMonitoringFB", 1, countSteps).SetName("aStepMonitoringFb"));

        // Generated code that reads this flag has to follow the same setting, or it refers to an
        // undeclared variable.
        if (settings.OperandsInitializationOnce)
        {
            variables.AddVariable(VarInfo.Bool().SetName("xOperandsInitializationDone"));
        }

        if (sequenceInfo.InterlockStored)
        {
            variables.AddVariable(VarInfo.Int().SetName("nHmiStoredLoopCounter"));
        }

        // Declares one TON per step of type Timer, named from the step number through
        // HelperZone.GetTimerName.
        foreach (CodeGenInfoStep step in sequenceInfo.Steps.Values.Where(step => step.SpecificInfo.StepType == StepType.Timer))
        {
            variables.AddVariable(VarInfo.Derived("TON").SetName(HelperZone.GetTimerName(step.No)));
        }

        foreach (CodeGenInfoZoneCombi zoneCombi in sequenceInfo.ZoneCombis.Values)
        {
            CodeGenInfoZone zone = zoneCombi.ZoneInfo;
            int zoneNo = sequenceInfo.ZoneNumbers[zone.Id];
            int countCross = HelperZone.GetCrossInterlockAssignment(sequenceInfo.Interlocks.InterlockSetsPerSourceByRow, zone).Count;
            // The number of interlock sets whose source row is this zone; a zone without an entry
            // gives 0.
            int countCond = sequenceInfo.Interlocks.InterlockSetsPerSourceByRow.TryGetValue(zone.Id, out var interlocks) ? interlocks.Values.Count : 0;

            // Each name in this block ends in zoneNo, so two zone combinations with the same zone
            // number would declare the same names twice.
            variables.AddVariable(VarInfo.Derived("FB_Zone").SetName($"fbZone{zoneNo}"));
            // An INT array with countSteps elements and bounds 1..countSteps, declared without an
            // access attribute.
            variables.AddVariable(VarInfo.Array(ItemChoiceType1.INT, countSteps, 1, countSteps, PlcAccessAttribute.None).SetName($"aZ{zoneNo}"));
            variables.AddVariable(VarInfo.ArrayOfBool(countCross).SetName($"aCrossZone{zoneNo}"));
            variables.AddVariable(VarInfo.ArrayOfBool(countCond).SetName($"aCondZone{zoneNo}"));
            variables.AddVariable(VarInfo.ArrayOfBool(HelperZone.GetPairCheckZones(sequenceInfo, zone).Count).SetName($"aPaircheckZone{zoneNo}"));
            variables.AddVariable(VarInfo.Bool().SetName($"xFeedbackStateZone{zoneNo}"));
            variables.AddVariable(VarInfo.Bool().SetName($"{HelperNames.XOutputTempZVariable}{zoneNo}"));
        }

        return variables;
    }
}
