/*
 * Names one PLC variable by id, value type and full PLC name. Every constructor sets HasValue to
 * true, and the parameterless one and Empty default the type to bool.
 */
namespace GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;

public class VariableDefinition
{
    public Guid VariableId { get; set; }
    
    public Type VariableType { get; set; }
    
    public string VariableFullPlcName { get; set; }

    public bool HasValue { get; set; }
    
    public VariableDefinition()
    {
        VariableId = Guid.NewGuid();
        HasValue = true;
        VariableFullPlcName = string.Empty;
        VariableType = typeof(bool);
    }

    /// <summary>
    /// Unlike the public constructor, this one leaves VariableId unassigned. Instances from Create
    /// and Empty therefore share the default Guid until VariableId is set.
    /// </summary>
    private VariableDefinition(Type variableType, string variableFullPlcName)
    {
        VariableType = variableType;
        VariableFullPlcName = variableFullPlcName;
        HasValue = true;
    }
    
    public static VariableDefinition Create(Type variableType, string variableFullPlcName)
    {
        return new VariableDefinition(variableType, variableFullPlcName);
    }
    
    public static VariableDefinition Empty()
    {
        return new VariableDefinition(typeof(bool), string.Empty);
    }
}
