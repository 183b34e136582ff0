/*
 * Root contract; unlike AutonomaImportFormat, Verison has a public setter, and Plant is typed as
 * IExportPlant.
 */
namespace GarreZa.Export
{
    using System;

    public interface IExportFormat
    {
        public DateTime Timestamp { get; set; }

        public Version Verison { get; set; }

        public Version VersionGarreZa { get; set; }

        public IExportPlant Plant { get; set; }
    }
}
