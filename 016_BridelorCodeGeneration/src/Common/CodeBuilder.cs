/*
 * Builds generated source text into a StringBuilder and puts a root indent string in front of each
 * write. When built, the text can be wrapped with a level-2 header and a description region.
 * Sub-parts are further CodeBuilder instances: once attached through AddSubCodePart, they write
 * into the parent's StringBuilder with a deeper root indent, so their text lands in the parent
 * where they write it. Lines from a CodeListBuilder are appended one by one with the current root
 * indent. Build or ToString renders the result, and the header block is added only when a header
 * is set.
 */
using System.Text;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.Project.Model.ProjectItems;

namespace Bridelor.CodeGeneration.Common;

public class CodeBuilder
{
    /// <summary>
    /// Step count for the countIndentSteps parameters; one step is one IndentStep string.
    /// </summary>
    public const int IndentStepOne = 1;

    private string[]? _description;
    private StringBuilder _codeContent;
    private string _header = string.Empty;

    /// <summary>
    /// Prefix written before each AppendLine, AppendFormat and Append call. It is empty for a
    /// top-level builder and is built from the parent's value for attached sub-parts.
    /// </summary>
    public string RootIntend { get; private set; } = string.Empty;
    /// <summary>
    /// One indent unit that Indent and CreateIndent repeat; with the default four spaces, two steps
    /// give eight spaces.
    /// </summary>
    public string IndentStep { get; private set; } = "    ";

    private CodeBuilder(int capacity)
    {
        _codeContent = new StringBuilder(capacity);
    }

    private CodeBuilder()
    {
        _codeContent = new StringBuilder();
    }

    /// <summary>
    /// This constructor will be used for sub code parts
    /// </summary>
    private CodeBuilder(StringBuilder parentStringBuilder)
    {
        _codeContent = parentStringBuilder;
    }

    /// <summary>
    /// This method will convert sub CodeBuilder instances to instances with parentStringBuilder
    /// </summary>
    private CodeBuilder ConnectToParent(CodeBuilder parent)
    {
        // Swaps this builder's own StringBuilder for the parent's, so anything written to the
        // sub-part before attaching is no longer part of its output; write to a sub-part only
        // after attaching it.
        _codeContent = parent._codeContent;
        return this;
    }

    /// <summary>
    /// Constructor for standard CodeBuilder
    /// </summary>
    public static CodeBuilder New()
    {
        return new CodeBuilder();
    }

    /// <summary>
    /// Constructor for standard CodeBuilder with Header
    /// </summary>
    public static CodeBuilder New(string header)
    {
        return new CodeBuilder { _header = header };
    }

    public static CodeBuilder FromCapacity(int capacity)
    {
        return new CodeBuilder(capacity);
    }

    public static CodeBuilder FromCapacity(string header, int capacity)
    {
        return new CodeBuilder(capacity) { _header = header };
    }

    public CodeBuilder SetDescription(params string[] description)
    {
        ArgumentNullException.ThrowIfNull(description);
        _description = description;
        return this;
    }

    private CodeBuilder SetRootIndent(string rootIndent)
    {
        RootIntend = rootIndent;
        return this;
    }

    internal CodeBuilder SetIndentStep(string indentStep)
    {
        IndentStep = indentStep;
        return this;
    }

    public CodeBuilder AppendLine(string line)
    {
        _codeContent.Append(RootIntend).AppendLine(line);
        return this;
    }

    public CodeBuilder AppendLine(params string[] lineParts)
    {
        // The parts are joined without separators on one line after a single root indent.
        _codeContent.Append(RootIntend);

        foreach (string linePart in lineParts)
        {
            _codeContent.Append(linePart);
        }

        _codeContent.AppendLine();
        return this;
    }

    public CodeBuilder AppendLines(IEnumerable<string> lines, int countIndentSteps = 0)
    {
        ArgumentNullException.ThrowIfNull(lines);

        if (countIndentSteps < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(countIndentSteps));
        }

        // Computed once and reused for every line; zero steps give an empty string.
        string currentIndent = CreateIndent(countIndentSteps);

        foreach (string line in lines)
        {
            // The step indent is written before AppendLine adds the root indent, so each line
            // starts with the step indent and then RootIntend.
            _codeContent.Append(currentIndent);
            AppendLine(line);
        }
        return this;
    }

    public CodeBuilder AppendLineFormat(string format, params object[] args)
    {
        _codeContent.Append(RootIntend).AppendFormat(format, args).AppendLine();
        return this;
    }

    public CodeBuilder Append(CodeBuilder code)
    {
        // ToString of the other builder runs its Build, so that builder's header and description
        // are included when it has a header.
        _codeContent.Append(RootIntend).Append(code.ToString());
        return this;
    }

    public CodeBuilder Append(string code)
    {
        // Each call writes RootIntend, so several Append calls on one line each add the root
        // indent again.
        _codeContent.Append(RootIntend).Append(code);
        return this;
    }

    public CodeBuilder AppendFormat(string format, params object[] args)
    {
        _codeContent.Append(RootIntend).AppendFormat(format, args);
        return this;
    }

    public CodeBuilder Indent()
    {
        // Writes one IndentStep at the current position, without the root indent.
        _codeContent.Append(IndentStep);
        return this;
    }

    public CodeBuilder Indent(int count)
    {
        for (int i = 0; i < count; i++)
        {
            _codeContent.Append(IndentStep);
        }
        return this;
    }

    private string CreateIndent(int countIndentSteps)
    {
        string currentIndent = string.Empty;
        for (int i = 0; i < countIndentSteps; i++)
        {
            // Example: with IndentStep "    ", 3 steps give twelve spaces.
            currentIndent += IndentStep;
        }
        return currentIndent;
    }

    internal CodeBuilder AddSubCodePart(int countIndentSteps)
    {
        if (countIndentSteps < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(countIndentSteps));
        }

        CodeBuilder subCodePart = New();
        // Example: a parent RootIntend of four spaces and 1 step give the new sub-part eight
        // spaces.
        string rootIndent = RootIntend + CreateIndent(countIndentSteps);

        return AddSubCodePart(rootIndent, subCodePart);
    }

    internal CodeBuilder AddSubCodePart(CodeBuilder subPart)
    {
        return AddSubCodePart(RootIntend, subPart);
    }

    internal CodeBuilder AddSubCodePart(int countIndentSteps, CodeBuilder subPart)
    {
        if (countIndentSteps < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(countIndentSteps));
        }

        string rootIndent = RootIntend + CreateIndent(countIndentSteps);

        return AddSubCodePart(rootIndent, subPart);
    }

    internal CodeBuilder AddSubCodePart(string rootIndent, CodeBuilder subPart)
    {
        subPart.ConnectToParent(this);
        // The sub-part's own root indent is added after the given one, so nested indents add up
        // instead of replacing each other.
        subPart.SetRootIndent(rootIndent + subPart.RootIntend);
        // Returns the sub-part, not the parent, so chained calls keep writing into the shared
        // buffer with the sub-part's indent.
        return subPart;
    }

    public CodeBuilder AddSubCodePart(CodeListBuilder subPart)
    {
        // Build on the list builder adds its header block when it has a header, and throws if it
        // has a description but no header.
        var subpartLines = subPart.Build();
        AppendLines(subpartLines);

        return this;
    }

    public string Build()
    {
        // Without a header, a set description is ignored and only the raw content is returned.
        if (!string.IsNullOrEmpty(_header))
        {
            // HEADER IST SET
            // Beim Builden den header voranstellen
            return BuildWithHeader();
        }

        return _codeContent.ToString();
    }

    private string BuildWithHeader()
    {
        StringBuilder sb = new StringBuilder();
        _description ??= Array.Empty<string>();

        // The header and the optional description region come from PlcCodeHelper; the collected
        // content follows unchanged.
        sb.AppendLine(PlcCodeHelper.CreateHeaderLevel2($" {_header} "));
        if (_description.Length > 0)
        {
            string[] regionDescription = PlcCodeHelper.CreateRegion($"Description {_header} ", _description);

            foreach (string line in regionDescription)
            {
                sb.AppendLine(line);
            }
        }
        sb.Append(_codeContent);

        return sb.ToString();
    }

    public override string ToString()
    {
        return Build();
    }
}
