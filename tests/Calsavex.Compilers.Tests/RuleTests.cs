/*
 * Checks parse and type rules of the Structured Text parser that CompilerFactory returns. Most
 * tests build a parser through ParserWith, which parses a function block interface and adds its
 * variables so that statements can refer to them. Other tests add enum, struct, union or function
 * block types directly. Each test then parses a statement, expression, type or interface and
 * checks either the error messages or the folded constant's value and type.
 */
using Calsavex.Compilers;
using Calsavex.Compilers.PLCopen;

namespace Calsavex.Compilers.Tests;

/// <summary>
/// Rules the jobs rest on: the grammar's entry rules and tokens, the type rules of the parser and
/// the value types behind TIME and date literals.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Parses the interface, requires it to have no errors and adds every variable from all of its
    /// VAR blocks to the parser. Passing in a parser lets types added to it earlier be used in the
    /// interface.
    /// </summary>
    private static IStructureTextParser ParserWith(string fbInterface, IStructureTextParser? parser = null)
    {
        // A new parser is created only when none is passed in.
        parser ??= CompilerFactory.GetStructureTextParser();
        var definition = parser.ParseFunctionBlockInterface(fbInterface);
        Assert.Empty(definition.Errors);
        foreach (var variable in definition.Value.VariableDefinitions.SelectMany(b => b.Definitions))
            parser.Add(variable);
        return parser;
    }

    [Fact]
    public void SingleStatementEntryRuleReturnsTheStatementsDiagnostics()
    {
        var parser = ParserWith("FUNCTION_BLOCK FB_T VAR i : INT; END_VAR");

        // EXIT outside a loop must give exactly one error naming EXIT, while the same statement
        // inside a FOR loop is accepted.
        var outsideLoop = parser.ParseStatement("EXIT;");
        var insideLoop = parser.ParseStatement("FOR i := 0 TO 3 DO EXIT; END_FOR;");

        Assert.Contains("EXIT", Assert.Single(outsideLoop.Errors).Message);
        Assert.Empty(insideLoop.Errors);
    }

    [Fact]
    public void KeywordsIgnoreCaseAndCommentsAreSkipped()
    {
        // The interface is written in lower case too, so keyword case is tested there as well as
        // in the statements.
        var parser = ParserWith("function_block FB_T var_input b : bool; end_var var n : int; end_var");

        // Keywords appear in lower and upper case, together with a block comment and a line
        // comment.
        var result = parser.ParseStatementList("""
            (* block comment *)
            if b then n := 1; // line comment
            elsif NOT b then n := 2;
            end_if;
            """);

        Assert.Empty(result.Errors);
    }

    [Fact]
    public void DigitsAfterADotAreABitAccessButAfterTwoDotsARangeBound()
    {
        var parser = ParserWith("FUNCTION_BLOCK FB_T VAR w : WORD; a : ARRAY[0..15] OF BOOL; END_VAR");

        // After one dot, w.3 reads bit 3 of the WORD and assigns it to an array element.
        Assert.Empty(parser.ParseStatement("a[3] := w.3;").Errors);
        // A WORD has bits 0 to 15, so bit 16 gives exactly one error.
        Assert.Contains("can only access 16 bits", Assert.Single(parser.ParseExpression("w.16").Errors).Message);
        // In a range the digits follow two dots and form a bound: 0..15 gives 16 elements.
        Assert.Equal(16UL, ((Calsavex.Compilers.PLCopen.Types.IArrayType)parser.ParseType("ARRAY[0..15] OF BOOL").Value).Capacity);
    }

    [Fact]
    public void ElementaryTypesCannotBeAddedButEnumsCanAndResolveToTheirValue()
    {
        var parser = CompilerFactory.GetStructureTextParser();

        // Adding an elementary type throws ArgumentException.
        Assert.Throws<ArgumentException>(() => parser.Add(PLCopenTypeSystem.Int));
        // Red gets no explicit value, and Green is set to 5.
        parser.Add(PLCopenTypeSystem.CreateEnum("E_Color").AddMember("Red").AddMember("Green", 5).Build());

        var green = parser.ParseExpression("E_Color.Green");
        Assert.Equal(5L, green.Value.Value);
        // An enum constant is folded to its value, and the value's type is INT.
        Assert.Equal(PLCopenTypeSystem.Int, green.Value.Type);
    }

    [Fact]
    public void StructSizeIncludesAlignmentPadding()
    {
        var parser = CompilerFactory.GetStructureTextParser();
        // BYTE followed by DINT: three padding bytes put b at offset 4, so 1 + 3 + 4 = 8.
        parser.Add(PLCopenTypeSystem.CreateStruct("ST_A").AddMember("a", PLCopenTypeSystem.Byte).AddMember("b", PLCopenTypeSystem.Dint).Build());
        // A union is as large as its largest member, here the 4-byte DINT.
        parser.Add(PLCopenTypeSystem.CreateUnion("U_A").AddMember("a", PLCopenTypeSystem.Byte).AddMember("b", PLCopenTypeSystem.Dint).Build());

        Assert.Equal(8L, parser.ParseExpression("SIZEOF(ST_A)").Value.Value);
        Assert.Equal(4L, parser.ParseExpression("SIZEOF(U_A)").Value.Value);
    }

    [Fact]
    public void NotOfAnUnsignedConstantKeepsToTheWidthOfItsType()
    {
        // BYTE#1 is 00000001; NOT flips only its eight bits to 11111110, which is 254.
        var result = CompilerFactory.GetStructureTextParser().ParseExpression("NOT BYTE#1");

        Assert.Empty(result.Errors);
        Assert.Equal(254UL, result.Value.Value);
    }

    /// <summary>
    /// TOD results wrap at midnight: 23:00 + 2h gives 1:00 and 1:00 - 2h gives 23:00. 1.5 s × 3
    /// gives 4.5 s. A DT difference yields a TIME of one day six hours, and LDT plus LTIME crosses
    /// into the next day.
    /// </summary>
    [Theory]
    [InlineData("TOD#23:00:00 + T#2h", "1:00:00")]
    [InlineData("TOD#01:00:00 - T#2h", "23:00:00")]
    [InlineData("T#1s500ms * 3", "4s500ms")]
    [InlineData("DT#2020-01-02-06:00 - DT#2020-01-01-00:00", "1d6h")]
    [InlineData("LDT#2020-01-01-23:00 + LTIME#2h", "2020-1-2-1:00:00")]
    public void TimeArithmeticFoldsAndWrapsAtMidnight(string expression, string value)
    {
        var result = CompilerFactory.GetStructureTextParser().ParseExpression(expression);

        Assert.Empty(result.Errors);
        Assert.Equal(value, result.Value.Value!.ToString());
    }

    /// <summary>
    /// The first difference spans two months, too long for TIME; the second is negative.
    /// </summary>
    [Theory]
    [InlineData("D#2020-03-01 - D#2020-01-01")]
    [InlineData("DT#2020-01-01-00:00 - DT#2020-01-02-00:00")]
    public void DateDifferenceOutsideTheRangeOfTimeIsAnError(string expression)
    {
        var result = CompilerFactory.GetStructureTextParser().ParseExpression(expression);

        Assert.Contains("out of range of type TIME", Assert.Single(result.Errors).Message);
    }

    [Fact]
    public void IntegerConstantThatDoesNotFitTheTargetIsAnError()
    {
        var parser = ParserWith("FUNCTION_BLOCK FB_T VAR x : SINT; END_VAR");

        // 300 is outside SINT's range of -128 to 127, so the constant is typed INT and cannot be
        // converted.
        Assert.Contains("can not convert type 'INT' to type 'SINT'", Assert.Single(parser.ParseStatement("x := 300;").Errors).Message);
    }

    [Fact]
    public void VariableAssignedToAnEnumIsConvertedWithoutAValue()
    {
        var parser = CompilerFactory.GetStructureTextParser();
        parser.Add(PLCopenTypeSystem.CreateEnum("E_Color").AddMember("Red").AddMember("Green", 5).Build());
        ParserWith("FUNCTION_BLOCK FB_T VAR e : E_Color; n : INT; END_VAR", parser);

        // An INT variable assigned to an enum variable is accepted, since there is no constant
        // value to check.
        Assert.Empty(parser.ParseStatement("e := n;").Errors);
    }

    [Fact]
    public void ArrayIndexedByAVariableIsNoBoundsError()
    {
        var parser = ParserWith("FUNCTION_BLOCK FB_T VAR n, i : INT; a : ARRAY[0..9] OF INT; END_VAR");

        // The index is a variable, so no bound can be checked when parsing.
        Assert.Empty(parser.ParseStatement("n := a[i];").Errors);
    }

    [Fact]
    public void FunctionBlockHoldingAnEmptyFunctionBlockHasASize()
    {
        var parser = CompilerFactory.GetStructureTextParser();
        parser.Add(PLCopenTypeSystem.CreateFunctionBlock("FB_Empty").Build());
        parser.Add(parser.ParseFunctionBlock("FUNCTION_BLOCK FB_O VAR inner : FB_Empty; x : INT; END_VAR END_FUNCTION_BLOCK").Value);

        // FB_O holds an FB with no members plus an INT, and its expected size is 24, so the empty
        // block still takes space.
        Assert.Equal(24L, parser.ParseExpression("SIZEOF(FB_O)").Value.Value);
    }

    [Fact]
    public void StringSizeGivenByAVariableIsAnError()
    {
        var parser = ParserWith("FUNCTION_BLOCK FB_T VAR n : INT; END_VAR");

        var result = parser.ParseFunctionBlockInterface("FUNCTION_BLOCK FB_U VAR s : STRING(n); END_VAR");

        // A STRING length must be an integer constant, so a variable gives exactly one error.
        Assert.Contains("integer const expression expected", Assert.Single(result.Errors).Message);
    }

    [Fact]
    public void TypeAddedAfterAVariableOfThatTypeReplacesIt()
    {
        var parser = CompilerFactory.GetStructureTextParser();
        var point = PLCopenTypeSystem.CreateStruct("ST_Point").AddMember("x", PLCopenTypeSystem.Int).Build();
        // A variable p of the struct is added before the struct type itself.
        parser.Add(PLCopenTypeSystem.CreateVariable("p", point).Build());

        // Adding the type afterwards replaces what p refers to, so the member access p.x resolves.
        parser.Add(point);

        Assert.Empty(parser.ParseExpression("p.x").Errors);
    }
}
