/*
 * Contract for the six string properties that AutonomaCmz carries; AutonomaCmz itself does not
 * declare it.
 */
namespace GarreZa.Export
{
    public interface IExportCmz
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string NamePlc { get; set; }

        public string NamePlcFq { get; set; }

        public string HmiText { get; set; }

        public string DataType { get; set; }
    }
}
