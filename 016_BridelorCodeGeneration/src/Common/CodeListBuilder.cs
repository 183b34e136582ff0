/*
 * Collects generated code as a list of separate lines instead of one text block. Append,
 * AppendFormat and Indent add text to a pending line buffer. Each AppendLine variant adds its text
 * to that buffer, stores the result as a finished line and starts a new empty buffer. Build
 * returns the lines, with a header, an optional description region and blank lines around them
 * when a header is set, and throws when a description is set without a header. Appending another
 * CodeListBuilder copies both its built lines and its NeededVariables.
 */
using System.Text;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;

namespace Bridelor.CodeGeneration.Common;

public class CodeListBuilder
{
    public const int IndentStepOne = 1;

    /// <summary>
    /// Reading this adds any pending text to _lines and returns the list itself, so changes the
    /// caller makes affect the builder.
    /// </summary>
    public List<string> Lines => GetAllLines();
    public string IndentStep { get; private set; } = "    ";
    /// <summary>
    /// Holds the line being assembled; it is replaced after every finished line.
    /// </summary>
    private StringBuilder _codeConcat;
    public List<string> _lines = new List<string>();
    /// <summary>
    /// VarInfo entries collected by callers and merged from appended builders; this class adds none
    /// on its own.
    /// </summary>
    public List<VarInfo> NeededVariables { get; } = new();
    /// <summary>
    /// Stays at the enum's default value for builders made without a header type, including
    /// FromCapacity with a header.
    /// </summary>
    private CodeHeaderType _headerType;
    private string[]? _description;
    private string _header = string.Empty;

    private CodeListBuilder(int capacity)
    {
        _codeConcat = new StringBuilder(capacity);
    }

    private CodeListBuilder()
    {
        _codeConcat = new StringBuilder();
    }

    public static CodeListBuilder New()
    {
        return new CodeListBuilder();
    }

    public static CodeListBuilder New(string header)
    {
        // The header level defaults to H1.
        return New(header, CodeHeaderType.H1);
    }

    public static CodeListBuilder New(string header, CodeHeaderType codeHeaderType)
    {
        CodeListBuilder builder = New();
        builder._header = header;
        builder._headerType = codeHeaderType;
        return builder;
    }

    public static CodeListBuilder FromCapacity(int capacity)
    {
        return new CodeListBuilder(capacity);
    }

    public static CodeListBuilder FromCapacity(string header, int capacity)
    {
        return new CodeListBuilder(capacity) { _header = header };
    }

    public CodeListBuilder SetDescription(params string[] description)
    {
        ArgumentNullException.ThrowIfNull(description);
        _description = description;
        return this;
    }

    public CodeListBuilder AppendLine(string line)
    {
        _codeConcat.Append(line);
        // Text already pending from Append or Indent becomes the start of this line.
        _lines.Add(_codeConcat.ToString());
        _codeConcat = new StringBuilder();
        return this;
    }

    public CodeListBuilder AppendLine(params string[] lineParts)
    {
        foreach (string linePart in lineParts)
        {
            _codeConcat.Append(linePart);
        }
        _lines.Add(_codeConcat.ToString());
        _codeConcat = new StringBuilder();
        return this;
    }

    public CodeListBuilder AppendLine(int countIndentSteps, params string[] lineParts)
    {
        string currentIndent = CreateIndent(countIndentSteps);

        // The indent goes after any pending text, so it leads the line only when nothing is
        // pending.
        _codeConcat.Append(currentIndent);

        foreach (string linePart in lineParts)
        {
            _codeConcat.Append(linePart);
        }
        _lines.Add(_codeConcat.ToString());
        _codeConcat = new StringBuilder();
        return this;
    }

    public CodeListBuilder AppendLines(params string[] lines)
    {
        foreach (string line in lines)
        {
            AppendLine(line);
        }

        return this;
    }

    public CodeListBuilder AppendLines(int countIndentSteps, params string[] lines)
    {
        ArgumentNullException.ThrowIfNull(lines);
        if (countIndentSteps < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(countIndentSteps));
        }

        foreach (string line in lines)
        {
            // Each line is indented on its own; negative counts were rejected above, while
            // AppendLine alone turns a negative count into no indent.
            AppendLine(countIndentSteps, new string[] { line });
        }

        return this;
    }

    private string CreateIndent(int countIndentSteps)
    {
        string currentIndent = string.Empty;
        for (int i = 0; i < countIndentSteps; i++)
        {
            currentIndent += IndentStep;
        }
        return currentIndent;
    }

    public CodeListBuilder AppendLineFormat(int countIndentSteps, string format, params object[] args)
    {
        string currentIndent = CreateIndent(countIndentSteps);
        _codeConcat.Append(currentIndent);
        return AppendLineFormat(format, args);
    }

    public CodeListBuilder AppendLineFormat(string format, params object[] args)
    {
        // string.Format throws a FormatException when the format refers to more arguments than
        // were given.
        _codeConcat.Append(string.Format(format, args));
        _lines.Add(_codeConcat.ToString());
        _codeConcat = new StringBuilder();
        return this;
    }

    public CodeListBuilder Append(int countIndentSteps, string code)
    {
        string currentIndent = CreateIndent(countIndentSteps);
        _codeConcat.Append(currentIndent);
        _codeConcat.Append(code);
        return this;
    }

    public CodeListBuilder Append(string code)
    {
        _codeConcat.Append(code);
        return this;
    }

    public CodeListBuilder Append(CodeListBuilder codeListBuilder)
    {
        // Build on the other builder includes its header block if it has one, and each resulting
        // line is added here as its own line.
        AppendLines(codeListBuilder.Build());
        Append(codeListBuilder.NeededVariables);
        return this;
    }

    public CodeListBuilder Append(List<VarInfo> variables)
    {
        NeededVariables.AddRange(variables);
        return this;
    }

    public CodeListBuilder AppendFormat(string format, params object[] args)
    {
        _codeConcat.AppendFormat(format, args);
        return this;
    }

    public CodeListBuilder Indent()
    {
        _codeConcat.Append(IndentStep);
        return this;
    }

    public CodeListBuilder Indent(int count)
    {
        for (int i = 0; i < count; i++)
        {
            _codeConcat.Append(IndentStep);
        }
        return this;
    }

    private List<string> GetAllLines()
    {
        // Pending text becomes a final line, while an empty buffer adds nothing.
        if (!string.IsNullOrEmpty(_codeConcat.ToString()))
        {
            _lines.Add(_codeConcat.ToString());
        }

        return _lines;
    }

    public string[] Build()
    {
        if (!string.IsNullOrEmpty(_header))
        {
            // HEADER IST SET
            // Beim Builden den header voranstellen
            return BuildWithHeader();
        }
        else if (_description != null && _description.Length > 0)
        {
            // A description is only shown inside a header block, so a description without a header
            // is rejected.
            throw new InvalidOperationException("Cannot define description without header.");
        }
        else
        {
            // Wenn kein Header gesetzt wurde, ist die messaeg vermutlich eine subpart
            return GetAllLines().ToArray();
        }
    }

    private string[] BuildWithHeader()
    {
        List<string> header = new List<string>();
        _description ??= Array.Empty<string>();

        header.Add(PlcCodeHelper.CreateHeader($" {_header} ", _headerType));
        if (_description.Length > 0)
        {
            string[] regionDescription = PlcCodeHelper.CreateRegion($"Description {_header} ", _description);

            foreach (string line in regionDescription)
            {
                header.Add(line);
            }
        }

        // Layout is the header line, the optional description region, a blank line, the finished
        // lines, the pending text as its own line (empty if none) and a final blank line. Example:
        // header "Init" with lines "a" and "b" and nothing pending gives the header, "", "a", "b",
        // "" and "".
        header.Add(string.Empty);
        header.AddRange(_lines);
        header.Add(_codeConcat.ToString());
        header.Add(string.Empty);

        return header.ToArray();
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        var lines = Build();
        foreach (var item in lines)
        {
            // Each built line, including the empty ones, ends with a newline.
            sb.AppendLine(item.ToString());
        }
        return sb.ToString();
    }
}
