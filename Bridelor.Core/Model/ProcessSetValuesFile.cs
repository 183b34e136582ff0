namespace Bridelor.Core
{
    /// <summary>A parameter snapshot exported by the HMI: the set values of the PLC variables at one time.</summary>
    public class ProcessSetValuesFile
    {
        public string Name { get; set; }
        public List<ProcessSetValue> ProcessSetValues { get; set; } = new();
    }

    public class ProcessSetValue
    {
        public ItemVariable Variable { get; set; }
    }
}
