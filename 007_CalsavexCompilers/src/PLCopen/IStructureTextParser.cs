/*
 * Each parse method takes source text and returns an IParseResult. Statement parses carry Nothing
 * because they yield no value. Types and variables must be registered with Add before any text
 * that uses them is parsed.
 */
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Shared.Types.Nothing;

namespace Calsavex.Compilers.PLCopen;

/// <summary>
/// Parses and checks Structured Text against the types and variables added to it.
/// </summary>
public interface IStructureTextParser
{
    IParseResult<IFunctionBlockType> ParseFunctionBlock(string fb);

    IParseResult<IFunctionBlockDefinition> ParseFunctionBlockInterface(string fbInterface);

    IParseResult<IStructType> ParseStruct(string @struct);

    IParseResult<Nothing> ParseStatementList(string statementList);

    IParseResult<Nothing> ParseStatement(string statement);

    IParseResult<IExpression> ParseExpression(string expression, IType? expectedType = null);

    IParseResult<IType> ParseType(string type);

    /// <summary>
    /// Without expectedType the initialisation has no known target type; UndefinedType stands for
    /// that case.
    /// </summary>
    IParseResult<IInitialization> ParseInitialization(string initialization, IType? expectedType = null);

    void Add(IType type);

    void Add(IVariableDefinition variable);

    void ClearVariables();

    IEnumerable<IType> UnresolvableTypeReferences();
}
