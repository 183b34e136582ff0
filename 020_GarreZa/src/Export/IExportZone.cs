/*
 * Describes one zone for export: its name, HMI text, type and system-zone flag, and the PLC names,
 * data types and inversion flag of its input and output signals.
 */
namespace GarreZa.Export
{
    public interface IExportZone
    {
        string Name { get; set; }

        string HmiText { get; set; }

        string Type { get; set; }

        bool IsSystemZone { get; set; }

        // Input
        string InputNamePlc { get; set; }

        string InputNamePlcFq { get; set; }

        bool InputInverted { get; set; }

        string InputDataType { get; set; }

        // Output
        string OutputNamePlc { get; set; }

        string OutputNamePlcFq { get; set; }

        string OutputDataType { get; set; }
    }
}
