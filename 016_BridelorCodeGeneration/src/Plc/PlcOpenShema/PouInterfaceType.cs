/*
 * Lists the POU interface sections, numbered in thousands, with None as the zero default.
 */
namespace Bridelor.CodeGeneration.Plc.PlcOpenShema
{
    public enum PouInterfaceType
    {
        None = 0,
        Local = 1000,
        LocalConstant = 1100,
        Input = 2000,
        Output = 3000,
        InOutput = 4000,
    }
}
