namespace Bridelor.CodeGeneration.Plc.PlcOpenShema
{
    /// <summary>
    /// One dimension of an array declaration with its bounds kept as text, so constants or
    /// expressions can stand in for numbers.
    /// </summary>
    internal class ArrayLevel
    {
        /// <summary>
        /// The Level . Direction from outer to inner . For ARRAY[0..1,0..2] "ARRAY[0..1]" would be Level 1, "[0..2]" would be Level 0
        /// </summary>
        public int Level { get; internal set; }
        public string LowerLimit { get; internal set; } = "0";
        public string UpperLimit { get; internal set; } = "0";
    }
}
