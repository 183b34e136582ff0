/*
 * Implements IProcessValueInfo as a plain mutable holder for one process value's id, name, data
 * type, initial value and connection address, and adds a summary for the debugger.
 */
using System.Diagnostics;
using System.Text;
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;

namespace GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
internal class InternalProcessValueInfo : IProcessValueInfo
{
    public ProcessValueId Id { get; set; }
    
    public string Name { get; set; }
    
    public string Display { get; set; }
    
    public Type DataType { get; set; }
    
    public object? InitValue { get; set; }
    
    public IValueConnectionAddress Address { get; set; }
    
    /// <summary>
    /// Shows the id's Guid and the address's full path in the debugger. It reads Address.FullPath,
    /// so it needs Address to be set.
    /// </summary>
    private string DebuggerDisplay
    {
        get
        {
            var display = new StringBuilder();
            display.Append($"Id {Id.Guid} ");
            display.Append($"ProcessValue {Address.FullPath} ");
            return display.ToString();
        }
    }
}
