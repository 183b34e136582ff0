/*
 * Holds one editable row of a CMZ table as a mutable object; the GridFormat attributes name the
 * grid templates used to pick the parameter and the window minimum and maximum.
 */
using Calsavex.PlcOpen.Types;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Controls.Grid;
using GarreZa.Features.ParameterLists.Model;

namespace GarreZa.Features.CMZ.Model;

public class CmzTableEntry
{
    /// <summary>
    /// Settable because copy and paste give a row a fresh id, while CmzType and SpecialCmzType are
    /// init-only and fixed once the row is built.
    /// </summary>
    public CmzId Id { get; set; }
    public CmzType CmzType { get; init; }

    public string Name { get; set; }
    public string Description { get; set; }
    public string VariableName { get; set; }
    public PlcOpenSimpleDataTypes PlcOpenType { get; set; }
    public SpecialCmzType SpecialCmzType { get; init; }
    public string Title { get; set; }
    public string HmiText { get; set; }
    public string Section { get; set; }
    public bool Inverted { get; set; }
    public bool DeclarationAsHardwareInput { get; set; }

    [GridFormat(TemplateName = "SelectParameter")]
    public ParameterSelection Parameter { get; set; }

    public ParameterMode ParameterMode { get; set; }

    [GridFormat(TemplateName = "SelectParameterMin")]
    public ParameterSelection ParameterWindowMin { get; set; }

    [GridFormat(TemplateName = "SelectParameterMax")]
    public ParameterSelection ParameterWindowMax { get; set; }

    public int ErrorDelay { get; set; }
    public bool AutoReset { get; set; }

    public GroupInfoId Group { get; set; }
}
