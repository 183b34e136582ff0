using System.Collections.Generic;
using System.ComponentModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Driver.DriverEditor.Model;

/// <summary>
/// One row of the function template tables: the template's data, the number of points of each kind
/// and the readable details that FunctionMapper fills.
/// </summary>
internal class DriverTemplateTableEntry
{
    [Browsable(false)]
    public FunctionTemplateId Id { get; set; }

    public string Name { get; set; }

    public string Version { get; set; }

    public string FriendlyName { get; set; }

    [Browsable(false)]
    public string File { get; set; }

    [Browsable(false)]
    public string Filename { get; set; }

    [Browsable(false)]
    public string PouType { get; set; }

    [Browsable(false)]
    public string SourceCode { get; set; }

    public int CountOfInputs { get; set; }

    public int CountOfOutputs { get; set; }

    public int CountOfInOuts { get; set; }

    public int CountOfParameters { get; set; }

    public int CountOfCMZs { get; set; }

    public bool BridelorCertified { get; set; }

    public FunctionType Type { get; set; }

    [Browsable(false)]
    public List<FunctionConnectionPointDefinitionDto> ConnectionPoints { get; set; } = new();

    [Browsable(false)]
    public DriverDetails Details { get; set; } = new();
}

/// <summary>
/// The readable description of a template: one text per kind of connection point.
/// </summary>
internal class DriverDetails
{
    public string Name { get; set; }

    public string Description { get; set; }

    public string Inputs { get; set; }

    public string Outputs { get; set; }

    public string InOutputs { get; set; }

    public string Parameters { get; set; }

    public string HardwareIOs { get; set; }

    public string CMZ { get; set; }
}
