using System.Collections.Generic;

namespace Bridelor.CodeGeneration.Plc.Code;

/// <summary>
/// Hilft beim Bauen von Code den For-Loops.
/// Initial Value := 0;
/// TO := endIndex.
/// Inkrement Wert := 1.
/// Kann geändert werden über From(code), To(code), Step(code). 
/// </summary>
internal class CodePartFor : ICodePart
{
    private string _indexVariable = "iIndex";
    private int _startIndex;
    private int _incrementCount = 1;
    private string _endCondition = "1";
    private string _indent;

    public List<string> ContentLines { get; }

    private CodePartFor(int startIndex, string indent)
    {
        _startIndex = startIndex;
        _indent = indent;
        ContentLines = new List<string>();
    }

    private CodePartFor(string indexVariable, int startIndex, string indent)
    {
        _indexVariable = indexVariable;
        _startIndex = startIndex;
        _indent = indent;
        ContentLines = new List<string>();
    }

    public static CodePartFor For(string indexVariable, int startIndex, string indent = "    ")
    {
        return new CodePartFor(indexVariable, startIndex, indent);
    }

    /// <summary>
    /// Erstellt ein neues FOR.
    /// </summary>
    /// <param name="startIndex">Start Wert.</param>
    /// <param name="indent">Indentation für CodeLines im Loop (Default = 4 Leertasten).</param>
    public static CodePartFor For(int startIndex, string indent = "    ")
    {
        return new CodePartFor(startIndex, indent);
    }

    /// <summary>
    /// Erstellt ein neues FOR mit Standardeinstellungen:
    /// - startIndex = 0
    /// - indent = 4 Leertasten
    /// </summary>
    public static CodePartFor For()
    {
        return new CodePartFor(0, "    ");
    }

    /// <summary>
    /// Setzt den Startindex (ganze Zahl).
    /// </summary>
    /// <param name="startIndex">Startindex.</param>
    public CodePartFor From(int startIndex)
    {
        _startIndex = startIndex;
        return this;
    }

    /// <summary>
    /// Setzt den Endindex (ganze Zahl).
    /// </summary>
    /// <param name="endIndex">Endindex.</param>
    public CodePartFor To(int endIndex)
    {
        // Uses the current culture; a negative bound gives e.g. -5.
        _endCondition = endIndex.ToString();
        return this;
    }

    /// <summary>
    /// Setzt die Endbedingung (Variable).
    /// </summary>
    /// <param name="endCondition">Endbedingung.</param>
    public CodePartFor To(string endCondition)
    {
        _endCondition = endCondition;
        return this;
    }

    /// <summary>
    /// Setzt die Schrittweite um welche immer erhöht wird.
    /// </summary>
    /// <param name="incrementCount">Schrittweite.</param>
    public CodePartFor By(int incrementCount)
    {
        _incrementCount = incrementCount;
        return this;
    }

    public CodePartFor AddContent(params string[] contentLines)
    {
        foreach (var line in contentLines)
        {
            // Content is indented at add time, so a later indent change would not affect lines
            // already added.
            ContentLines.Add(_indent + line);
        }
        return this;
    }

    public string[] Build()
    {
        // The step is always written, e.g. FOR iIndex := 0 TO 9 BY 1 DO; a zero step gives BY 0.
        List<string> finalCode = new List<string>
        {
            $"FOR {_indexVariable} := {_startIndex} TO {_endCondition} BY {_incrementCount} DO"
        };
        finalCode.AddRange(ContentLines);
        finalCode.Add("END_FOR;");
        return finalCode.ToArray();
    }

    ICodePart ICodePart.AddContent(params string[] contentLines)
    {
        return AddContent(contentLines);
    }
}
