namespace GarreZa.Export
{
    /// <summary>
    /// Read-only Type with settable Name and NamePlc, the fields shared by both sequence classes.
    /// </summary>
    public interface IExportSequence
    {
        public string Type { get; }

        public string Name { get; set; }

        public string NamePlc { get; set; }
    }
}
