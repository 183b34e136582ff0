using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Common;

/// <summary>
/// Collects steps, zones and event receiver data of all sequences across hardware zones into one
/// lookup for the plant.
/// </summary>
public static class CrossSequencePlantCodeInfoHelper
{
    public static CrossSequencePlantCodeInfos GetPlantCodeInfo(List<ProjectItemCollectionHwInfo> hardwareZones)
    {
        var allPlantSteps = new Dictionary<StepId, StepDto>();
        var receiverSequenceNames = new Dictionary<StepId, string>();
        var receiverSequenceVariables = new Dictionary<StepId, ProjectVariableDescription>();
        var allPlantZones = new Dictionary<ZoneId, ZoneDto>();

        foreach (ProjectItemCollectionHwInfo hardwareZone in hardwareZones)
        {
            foreach (ProjectItemCollectionSequence sequence in hardwareZone.Sequences)
            {
                foreach (StepDto step in sequence.StepCollection.Steps)
                {
                    if (step.StepType == StepType.CrossSequenceReceiverSetter)
                    {
                        // The first sequence containing an InEvent step id wins; later occurrences
                        // of the same id keep the first name and variable.
                        if (receiverSequenceNames.ContainsKey(step.Id))
                        {
                            // nix mehr
                            continue;
                        }

                        string sequenceName = sequence.SequenceInfo.Name;
                        receiverSequenceNames[step.Id] = sequenceName;

                        // Receiver
                        // Setze einen Eingangsstep als Event Empfänger fest
                        // In der INEvent-Sequenz wird dieser step als abbildung genutzt in der mappings
                        // und send schritte der OutEvent Sequenzen dann hinein mappen
                        string variableNameOfInEvent = "x" + sequenceName + "_" + step.Name;
                        var projektVariableDescr = new ProjectVariableDescription()
                        {
                            DisplayText = sequenceName + "." + step.Name,
                            VariableName = variableNameOfInEvent,
                            Source = VariableSource.CrossSequenceReceiverSetter,
                            SourceId = step.Id.Guid
                        };
                        receiverSequenceVariables[step.Id] = projektVariableDescr;
                    }

                    // Setze alle Steps in den Plant
                    if (!allPlantSteps.ContainsKey(step.Id))
                    {
                        allPlantSteps[step.Id] = step;
                    }
                }

                // Setze alle Zonen im Plant
                foreach (ZoneDto zone in sequence.ZoneCollection.Zones)
                {
                    // Zones are also deduplicated by id, first occurrence kept.
                    if (!allPlantZones.ContainsKey(zone.Id))
                    {
                        allPlantZones[zone.Id] = zone;
                    }
                }
            }
        }

        return new CrossSequencePlantCodeInfos()
        {
            AllPlantSteps = allPlantSteps,
            AllPlantZones = allPlantZones,
            ReceiverSequenceNames = receiverSequenceNames,
            ReceiverSequenceVariables = receiverSequenceVariables
        };
    }
}

/// <summary>
/// Stellt den Plant kontext bereit, welche Objekte insgesamt im plant enthalten sind
/// Wird von anderen Sequenzen genutzt
/// 
/// z.B. umbauten zu allen GuiTasks oder Out-Ziel InEvents bzw. deren zielVariablen
/// 
/// Es handelt sich hierbei um sogenannte mehrfachzuweisungen
/// Z.b. holt sich der OutEvent source von allen InEvent Positionen die targets
///      InEvents holen sich die sourceVariablen von allen OutEventmethoden
///      
/// </summary>
public class CrossSequencePlantCodeInfos
{
    public Dictionary<StepId, StepDto> AllPlantSteps { get; internal init; }
    public Dictionary<ZoneId, ZoneDto> AllPlantZones { get; internal init; }

    /// <summary>
    /// StepId => "SequenceName"   
    /// </summary>
    public Dictionary<StepId, string> ReceiverSequenceNames { get; internal init; }

    /// <summary>
    /// Steps die von Eingangssequenzen empfangen werden können
    /// 
    /// StepId => VariableName
    /// Variablenname check: INEvent
    /// 
    /// "x" + sequenceName + "_" + stepName
    /// </summary>
    public Dictionary<StepId, ProjectVariableDescription> ReceiverSequenceVariables { get; internal init; }
}
