using System.Collections.Generic;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Driver.DriverEditor.Model;

/// <summary>
/// One function library in the editor: its data and its templates as table rows.
/// </summary>
internal class DriverLibraryTableEntry
{
    public FunctionLibraryId Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public string Author { get; set; }

    public string DriverVersion { get; set; }

    public string Hash { get; set; }

    public List<DriverTemplateTableEntry> Templates { get; set; } = new();
}
