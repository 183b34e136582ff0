namespace GarreZa.Export
{
    /// <summary>
    /// Read-only Type plus settable Name and NamePlc, the fields shared by both hardware-zone
    /// classes.
    /// </summary>
    public interface IExportHwZone
    {
        public string Type { get; }

        public string Name { get; set; }

        public string NamePlc { get; set; }
    }
}
