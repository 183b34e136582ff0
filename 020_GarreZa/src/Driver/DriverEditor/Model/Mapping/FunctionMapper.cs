/*
 * Converts function template and library DTOs to driver table entries and back. A DTO template
 * becomes an entry by sorting its connection points by type id to count each kind;
 * SetDriverDetails then fills the entry's Details with text for each kind, built by FormatDetails.
 * Library conversions copy their header fields and pass the Templates collection to the list
 * overloads, so each template in a library is converted too. Going back to a DTO, only the
 * description is read from Details; the counts and the formatted text are not carried over.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GarreZa.Driver.DriverEditor.Model.Mapping;

internal static class FunctionMapper
{
    public static DriverTemplateTableEntry Map(FunctionTemplateDto from)
    {
        // Each Filter call spreads ConnectionPoints into a new collection, so the lists built here
        // are separate from the DTO's own collection.
        var inputs = Filter([.. from.ConnectionPoints], WellKnownFunctionConnectionPointTypeId.In);
        var outputs = Filter([.. from.ConnectionPoints], WellKnownFunctionConnectionPointTypeId.Out);
        var inOuts = Filter([.. from.ConnectionPoints], WellKnownFunctionConnectionPointTypeId.InOut);
        var parameters = Filter([.. from.ConnectionPoints], WellKnownFunctionConnectionPointTypeId.Parameter);
        var cmz = Filter([.. from.ConnectionPoints], WellKnownFunctionConnectionPointTypeId.Cmz);
        var externalIo = Filter([.. from.ConnectionPoints], WellKnownFunctionConnectionPointTypeId.ExternalIo);

        // FriendlyName repeats Name, while File, Filename and PouType are empty strings.
        // ConnectionPoints is spread into a new collection rather than taking the DTO's instance.
        var driver = new DriverTemplateTableEntry()
        {
            Id = from.Id,
            Name = from.Name,
            Version = from.Version,
            FriendlyName = from.Name,
            File = "",
            Filename = "",
            PouType = "",
            SourceCode = from.SourceCode,
            CountOfInputs = inputs.Count,
            CountOfOutputs = outputs.Count,
            CountOfInOuts = inOuts.Count,
            CountOfParameters = parameters.Count,
            CountOfCMZs = cmz.Count,
            BridelorCertified = from.BridelorCertified,
            Type = from.Type,
            ConnectionPoints = [.. from.ConnectionPoints],
        };

        // This runs the same type filters again over the template's points to fill the Details
        // text. The counts above and the text written here therefore come from the same points.
        SetDriverDetails(driver, from);

        return driver;
    }


    public static FunctionTemplateDto Map(DriverTemplateTableEntry from)
    {
        // Description comes from Details rather than from a top-level field, so it returns
        // whatever SetDriverDetails or a later edit stored there. ConnectionPoints is assigned
        // directly from the entry rather than spread.
        return new FunctionTemplateDto(from.Name)
        {
            Id = from.Id,
            Version = from.Version,
            Description = from.Details.Description,
            BridelorCertified = from.BridelorCertified,
            Type = from.Type,
            ConnectionPoints = from.ConnectionPoints,
            SourceCode = from.SourceCode,
        };
    }

    public static List<FunctionTemplateDto> Map(IEnumerable<DriverTemplateTableEntry> from)
    {

        var templates = new List<FunctionTemplateDto>();

        foreach (var template in from)
        {
            templates.Add(Map(template));
        }

        return templates;
    }

    public static List<DriverTemplateTableEntry> Map(IEnumerable<FunctionTemplateDto> from)
    {
        var templates = new List<DriverTemplateTableEntry>();

        foreach (var template in from)
        {
            // Map already calls SetDriverDetails, and the next line calls it again with the same
            // template. It only assigns fields from the template, so the second call writes the
            // same values.
            var driver = Map(template);
            SetDriverDetails(driver, template);
            templates.Add(driver);
        }

        return templates;
    }

    public static List<FunctionLibraryDto> Map(IEnumerable<DriverLibraryTableEntry> from)
    {
        var libraries = new List<FunctionLibraryDto>();

        foreach (var library in from)
        {
            libraries.Add(Map(library));
        }

        return libraries;
    }

    /// <summary>
    /// Templates is converted through the entry-list overload, and DriverVersion becomes
    /// LibraryVersion.
    /// </summary>
    public static FunctionLibraryDto Map(DriverLibraryTableEntry from)
    {
        return new FunctionLibraryDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            Author = from.Author,
            LibraryVersion = from.DriverVersion,
            Hash = from.Hash,
            Templates = Map(from.Templates)
        };
    }

    public static List<DriverLibraryTableEntry> Map(IEnumerable<FunctionLibraryDto> from)
    {
        var libraries = new List<DriverLibraryTableEntry>();

        foreach (var library in from)
        {
            libraries.Add(Map(library));
        }

        return libraries;
    }

    /// <summary>
    /// This is the reverse of the overload above: LibraryVersion goes into DriverVersion, and each
    /// template goes through the DTO-list overload.
    /// </summary>
    public static DriverLibraryTableEntry Map(FunctionLibraryDto from)
    {
        return new DriverLibraryTableEntry()
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            Author = from.Author,
            DriverVersion = from.LibraryVersion,
            Hash = from.Hash,
            Templates = Map(from.Templates)
        };
    }

    private static void SetDriverDetails(DriverTemplateTableEntry driver, FunctionTemplateDto template)
    {
        var inputs = Filter(template.ConnectionPoints, WellKnownFunctionConnectionPointTypeId.In);
        var outputs = Filter(template.ConnectionPoints, WellKnownFunctionConnectionPointTypeId.Out);
        var inOuts = Filter(template.ConnectionPoints, WellKnownFunctionConnectionPointTypeId.InOut);
        var parameters = Filter(template.ConnectionPoints, WellKnownFunctionConnectionPointTypeId.Parameter);
        var cmz = Filter(template.ConnectionPoints, WellKnownFunctionConnectionPointTypeId.Cmz);
        var externalIo = Filter(template.ConnectionPoints, WellKnownFunctionConnectionPointTypeId.ExternalIo);

        driver.Details.Name = template.Name;
        driver.Details.Description = template.Description;
        driver.Details.Inputs = FormatDetails(inputs);
        driver.Details.HardwareIOs = FormatDetails(externalIo);
        driver.Details.Outputs = FormatDetails(outputs);
        driver.Details.InOutputs = FormatDetails(inOuts);
        driver.Details.Parameters = FormatDetails(parameters);
        driver.Details.CMZ = FormatDetails(cmz);
    }

    /// <summary>
    /// A match depends on FunctionConnectionPointTypeId.Equals. A point whose type matches none of
    /// the six ids ends up in no list, and the result is a new list, which is empty when nothing
    /// matches.
    /// </summary>
    private static List<FunctionConnectionPointDefinitionDto> Filter(IEnumerable<FunctionConnectionPointDefinitionDto> points, FunctionConnectionPointTypeId filterId)
    {
        return points.Where(cp => cp.Type.Equals(filterId)).ToList();
    }

    /// <summary>
    /// Each point becomes one line of the form name [data type] (description). For example, an
    /// input named Start with data type BOOL and description run gives "Start [BOOL] (run)" plus a
    /// line break, and the text ends with a line break after the last point.
    /// </summary>
    private static string FormatDetails(List<FunctionConnectionPointDefinitionDto> cps)
    {
        var details = new StringBuilder();

        if (cps.Count > 0)
        {
            foreach (var cp in cps)
            {
                details.Append(cp.Name);
                details.Append($" [{cp.DataType}]");
                details.Append($" ({cp.Description})");
                details.AppendLine();
            }
            return details.ToString();
        }

        // An empty list gives the word "none" rather than an empty string, so a kind with no
        // points is still shown.
        return "none";
    }
}
