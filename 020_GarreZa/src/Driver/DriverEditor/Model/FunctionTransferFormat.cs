namespace GarreZa.Driver.DriverEditor.Model;

/// <summary>
/// Formats which are supported for driver import/export
/// </summary>
internal enum FunctionTransferFormat
{
    /// <summary>
    /// Bridelor Xml Library format
    /// </summary>
    BridelorLibrary=0,

    /// <summary>
    /// PlcOpen Xml format
    /// </summary>
    PlcOpenXML
}
