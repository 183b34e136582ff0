/*
 * Contract for an export step: a fixed type plus an editable name and HMI text.
 */
namespace GarreZa.Export;

public interface IExportStep
{
    string Type { get; }

    string Name { get; set; }

    string HmiText { get; set; }
}
