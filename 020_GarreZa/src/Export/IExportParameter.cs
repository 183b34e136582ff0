namespace GarreZa.Export
{
    /// <summary>
    /// Ten string properties matching AutonomaParameter one for one; the limits are strings, so
    /// implementers decide whether and how LowerLimit and UpperLimit are parsed.
    /// </summary>
    public interface IExportParameter
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string NamePlc { get; set; }

        public string NamePlcFq { get; set; }

        public string HmiText { get; set; }

        public string DataType { get; set; }

        public string Unit { get; set; }

        public string LowerLimit { get; set; }

        public string UpperLimit { get; set; }

        public string Section { get; set; }
    }
}
