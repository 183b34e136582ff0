/*
 * Pairs a CLR type with a variable's full PLC path. Instances come only from Create, which passes
 * both values to the private constructor unchanged, though both properties stay settable
 * afterward.
 */
namespace Bridelor.CodeGeneration.CodeGeneration.GenerationResult;

/// <summary>
/// SCL Code Prozesswert
/// </summary>
public class CodeGenerationVariable
{
    public Type VariableType { get; set; }
    
    public string VariableFullPlcName { get; set; }

    private  CodeGenerationVariable(Type variableType, string variableFullPlcName)
    {
        this.VariableType = variableType;
        this.VariableFullPlcName = variableFullPlcName;
    }

    public  static CodeGenerationVariable Create(Type variableType, string variableFullPlcName)
    {
        return new CodeGenerationVariable(variableType, variableFullPlcName);
    }
}
