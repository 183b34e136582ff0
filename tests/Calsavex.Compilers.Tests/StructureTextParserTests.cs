/*
 * Tests the Structured Text parser that CompilerFactory hands out. The tests cover four jobs:
 * parsing whole function blocks, checking a statement list against variables taken from a
 * separately parsed interface, building types, structs and initialisations, and typing literal
 * expressions. Results are checked through their errors, warnings and messages, their source
 * positions and the values and types they carry. Positions count lines from 1 and columns from 0,
 * and an End lies just past the last character.
 */
using Calsavex.Compilers;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Tests;

/// <summary>
/// The three jobs of the compiler, each through the parser the studio gets from the factory.
/// </summary>
public class StructureTextParserTests
{
    /// <summary>
    /// A test that calls several parse methods in sequence keeps the returned parser in a local,
    /// because the statement test needs the variables passed to Add to still be known when
    /// ParseStatementList runs.
    /// </summary>
    private static IStructureTextParser Parser() => CompilerFactory.GetStructureTextParser();

    /// <summary>
    /// Joins all three lists so that one Assert.Empty fails on a warning or informational message
    /// as well as on an error.
    /// </summary>
    private static IEnumerable<IParseError> AllMessages(IParseResult result)
        => result.Errors.Concat(result.Warnings).Concat(result.Messages);

    [Fact]
    public void FunctionBlockWithInterfaceAndBodyParsesWithoutErrors()
    {
        // The array initialiser [1, 2, 8(0)] uses a repeat group: 2 values plus 8 zeros give 10
        // elements, which matches the 0..9 bounds.
        var result = Parser().ParseFunctionBlock("""
            FUNCTION_BLOCK FB_Motor
            VAR_INPUT
                bStart : BOOL;
                nSpeed : INT := 5;
            END_VAR
            VAR_OUTPUT
                bRunning : BOOL;
            END_VAR
            VAR
                nCount : DINT;
                aValues : ARRAY[0..9] OF INT := [1, 2, 8(0)];
            END_VAR
            IF bStart AND nSpeed > 0 THEN
                bRunning := TRUE;
                nCount := nCount + 1;
            ELSE
                bRunning := FALSE;
            END_IF;
            FOR nCount := 0 TO 9 DO
                aValues[nCount] := nSpeed * 2;
            END_FOR;
            END_FUNCTION_BLOCK
            """);

        Assert.Empty(AllMessages(result));
        // The block name comes back upper-cased (FB_Motor becomes FB_MOTOR), while variable names
        // keep their source case, as the next checks show.
        Assert.Equal("FB_MOTOR", result.Value.Name);
        var blocks = result.Value.VariableDefinitions.ToArray();
        // Blocks keep source order, and VAR_INPUT, VAR_OUTPUT and VAR map to Input, Output and
        // Local.
        Assert.Equal(new[] { DefinitionType.Input, DefinitionType.Output, DefinitionType.Local }, blocks.Select(b => b.Type));
        Assert.Equal(new[] { "bStart", "nSpeed" }, blocks[0].Definitions.Select(d => d.Name));
        // The integer constant is held as a long, so 5L is expected even though nSpeed is declared
        // INT.
        Assert.Equal(5L, blocks[0].Definitions.Last().InitialValue!.Expression.Value);
        // blocks[2] is the VAR block, and its first entry is nCount, declared DINT.
        Assert.Equal(PLCopenTypeSystem.Dint, blocks[2].Definitions.First().Type);
    }

    [Fact]
    public void StatementsReportTypeMismatchAndUnknownVariableWithPositionAndSeverity()
    {
        // The studio's order: the interface first, its variables added, then the body.
        var parser = Parser();
        // Only the interface is parsed here, with no body and no END_FUNCTION_BLOCK. Its variables
        // are then added one by one, so bStart is known before the statements are checked.
        var fbInterface = parser.ParseFunctionBlockInterface("FUNCTION_BLOCK FB_T\nVAR_INPUT\nbStart : BOOL;\nEND_VAR\n");
        foreach (var variable in fbInterface.Value!.VariableDefinitions.SelectMany(b => b.Definitions))
            parser.Add(variable);

        var result = parser.ParseStatementList("bStart := 5;\nbStart := nMissing;");

        Assert.Collection(result.Errors,
            mismatch =>
            {
                Assert.Equal(ErrorSeverity.Error, mismatch.Severity);
                // In "bStart := 5;" the literal 5 is the eleventh character, which is column 10
                // when counting from 0.
                Assert.Equal(new CodePosition(1, 10), mismatch.Start);
                Assert.Contains("can not convert type 'INT' to type 'BOOL'", mismatch.Message);
            },
            unknown =>
            {
                Assert.Equal(ErrorSeverity.Error, unknown.Severity);
                Assert.Equal(new CodePosition(2, 10), unknown.Start);
                // nMissing starts at column 10 and has 8 characters, so the exclusive End is
                // column 18.
                Assert.Equal(new CodePosition(2, 18), unknown.End);
                Assert.Contains("nMissing", unknown.Message);
            });
    }

    [Fact]
    public void TypesStructsAndInitialisationsAreBuiltAndASyntaxErrorIsReported()
    {
        var parser = Parser();

        // The bounds 1..3 and 0..1 give 3 × 2 = 6 elements, and the element type keeps its STRING
        // length of 20.
        var type = parser.ParseType("ARRAY[1..3, 0..1] OF STRING(20)");
        var arrayType = Assert.IsAssignableFrom<IArrayType>(type.Value);
        Assert.Equal(6UL, arrayType.Capacity);
        Assert.Equal(20, Assert.IsAssignableFrom<IStringType>(arrayType.ElementType).Size);

        // "x, y : INT" declares two members in one declaration, and they come back in order ahead
        // of valid.
        var @struct = parser.ParseStruct("TYPE ST_Point : STRUCT x, y : INT; valid : BOOL := TRUE; END_STRUCT END_TYPE");
        Assert.Empty(@struct.Errors);
        Assert.Equal(new[] { "x", "y", "valid" }, @struct.Value.StructMembers.Select(m => m.Name));
        Assert.Equal(true, @struct.Value.StructMembers.Last().InitialValue!.Expression.Value);

        // The initialisation is checked against the struct just parsed and may leave out members
        // such as y. AsPlainText writes the boolean as False, .NET's spelling, not the source's
        // FALSE.
        var initialisation = parser.ParseInitialization("(x := 1, valid := FALSE)", @struct.Value);
        Assert.Empty(initialisation.Errors);
        Assert.Equal("(x := 1, valid := False)", initialisation.Value.AsPlainText);

        // Input that ends after an operator gives one error at column 3, just past "+", and a null
        // value.
        var syntaxError = parser.ParseExpression("1 +");
        var error = Assert.Single(syntaxError.Errors);
        Assert.Equal(ErrorSeverity.Error, error.Severity);
        Assert.Equal(new CodePosition(1, 3), error.Start);
        Assert.Null(syntaxError.Value);
    }

    /// <summary>
    /// Each row holds the source text, a prefix of the expected type name (checked with StartsWith)
    /// and the invariant-culture text of the value. '$$' is an escaped dollar, so '$$41' reads
    /// "$41", and '$24N' gives the same "$N" as '$$N'. Dates come back without leading zeros on
    /// month and day, and DT/LDT gain seconds (12:00 becomes 12:00:00).
    /// </summary>
    [Theory]
    [InlineData("16#FF", "INT", "255")]
    [InlineData("UDINT#70000", "UDINT", "70000")]
    [InlineData("1.5E3", "REAL", "1500")]
    [InlineData("TRUE", "BOOL", "True")]
    [InlineData("'motor'", "STRING", "motor")]
    [InlineData("\"wide\"", "WSTRING", "wide")]
    [InlineData("'$$41'", "STRING", "$41")]
    [InlineData("'$24N'", "STRING", "$N")]
    [InlineData("'$$N'", "STRING", "$N")]
    [InlineData("T#1h30m", "TIME", "1h30m")]
    [InlineData("LTIME#1d2h", "LTIME", "1d2h")]
    [InlineData("D#2020-01-31", "DATE", "2020-1-31")]
    [InlineData("LDATE#2020-01-31", "LDATE", "2020-1-31")]
    [InlineData("TOD#12:30:15.5", "TIME_OF_DAY", "12:30:15.5")]
    [InlineData("LTOD#1:02:03", "LTIME_OF_DAY", "1:02:03")]
    [InlineData("DT#2020-01-01-12:00", "DATE_AND_TIME", "2020-1-1-12:00:00")]
    [InlineData("LDT#2020-01-01-12:00", "LDATE_AND_TIME", "2020-1-1-12:00:00")]
    public void LiteralsOfEachKindGetTheirTypeAndValue(string literal, string typeName, string value)
    {
        var result = Parser().ParseExpression(literal);

        Assert.Empty(result.Errors);
        Assert.True(result.Value.IsConstant);
        Assert.StartsWith(typeName, result.Value.Type.Name);
        // Converting with InvariantCulture keeps values such as "1500" and "12:30:15.5" the same
        // on any machine.
        Assert.Equal(value, Convert.ToString(result.Value.Value, System.Globalization.CultureInfo.InvariantCulture));
    }

    [Fact]
    public void TimeOfDayWithAnExtraColonAfterTheSecondsIsAnError()
    {
        // The second colon after the seconds makes the literal invalid, and the single error names
        // the type in lower case.
        var result = Parser().ParseExpression("TOD#12:30:15::");

        Assert.Contains("is not of type 'time_of_day'", Assert.Single(result.Errors).Message);
    }

    [Fact]
    public void TimeFractionIsReadAlikeInEveryCulture()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, so a parse that followed the current
        // culture could read "1.5" differently. The expected "1s500ms" shows the fraction read as
        // half a second.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            Assert.Equal("1s500ms", Parser().ParseExpression("T#1.5s").Value.Value!.ToString());
        }
        finally
        {
            // Restoring the culture in finally keeps a failed assertion from leaving this thread
            // under de-DE for later tests.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }
}
