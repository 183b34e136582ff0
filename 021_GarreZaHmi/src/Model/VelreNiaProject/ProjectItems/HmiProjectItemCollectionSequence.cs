/*
 * Groups one sequence's info with one each of the Cmz, parameter, step, logic-diagram and zone
 * collection entities, rather than lists. A hardware zone holds these objects in its Sequences
 * list.
 */
using GarreZa.Hmi.Model.VelreNiaProject.Entities;

namespace GarreZa.Hmi.Model.VelreNiaProject.ProjectItems
{
  public class HmiProjectItemCollectionSequence
  {
    public HmiSequenceInfoEntity SequenceInfo { get; set; }
    public HmiCmzCollectionEntity CmzCollection { get; set; }
    public HmiParameterCollectionEntity ParameterCollection { get; set; }
    public HmiStepCollectionEntity StepCollection { get; set; }
    public HmiLogicDiagramEntity LogicDiagram { get; set; }
    public ZoneCollectionEntity ZoneCollection { get; set; }
  }
}
