using System;
using System.Collections.Generic;
using System.Linq;

namespace Bridelor.CodeGeneration.Plc.Code
{
    /// <summary>
    /// Hilft beim Bauen von if, elsif, else Codeabschnitten.
    /// </summary>
    internal class CodePartIf : ICodePart
    {
        private bool _hasIf;
        private bool _hasElseIf;
        private bool _hasElse;
        private (string, List<string>) _if;
        private string _indent;
        private bool _ifNot;

        public List<string> ContentLines { get; }
        private List<(string, List<string>)> _elseIf = new List<(string, List<string>)>();
        private List<string> _elseContent = new List<string>();

        private CodePartIf(string indent)
        {
            _indent = indent;
            ContentLines = new List<string>();
        }

        /// <summary>
        /// Erstellt if-Code: IF [condition] THEN [contentIf] END_IF.
        /// </summary>
        public static CodePartIf If(string condition, string indent = "    ")
        {
            var codePartIf = new CodePartIf(indent);
            codePartIf._if.Item1 = condition;
            return codePartIf;
        }

        /// <summary>
        /// Erstellt if-Code mit einer Negation: IF NOT [condition] THEN [contentIf] END_IF.
        /// </summary>
        public static CodePartIf IfNot(string condition, string indent = "    ")
        {
            var codePartIf = new CodePartIf(indent);
            codePartIf._if.Item1 = condition;
            codePartIf._ifNot = true;
            return codePartIf;
        }

        public CodePartIf ContentIfPart(params string[] content)
        {
            // Calling again replaces the earlier IF body.
            _if.Item2 = content.ToList();
            _hasIf = true;
            return this;
        }

        // ELSE ist nur einmal vorhanden
        public CodePartIf Else(string content)
        {
            // A later Else replaces the earlier content, so there is never more than one ELSE.
            _elseContent = new List<string> { content };
            _hasElse = true;
            return this;
        }

        // ELSE ist nur einmal vorhanden
        public CodePartIf Else(params string[] content)
        {
            _elseContent = content.ToList();
            _hasElse = true;
            return this;
        }

        // ELSIF ist optional
        public CodePartIf AddElsif(string condition, params string[] content)
        {
            _elseIf.Add((condition, content.ToList()));
            _hasElseIf = true;
            return this;
        }

        /// <summary>
        /// Lines added here go into ContentLines, indented now, and Build writes them in the IF
        /// branch after the ContentIfPart lines.
        /// </summary>
        public CodePartIf AddContent(params string[] contentLines)
        {
            foreach (var line in contentLines)
            {
                ContentLines.Add(_indent + line);
            }

            return this;
        }

        public string[] Build()
        {
            // ContentIfPart must be called, even with no lines, otherwise Build throws.
            if (!_hasIf)
            {
                throw new ArgumentException(
                    "Cannot build CodePartIf. You need to call at least the ContentIfPart() method.");
            }

            // Falls ifNot gesetzt ist muss das einen String vor der Condition einfügen
            string ifNot = _ifNot ? "NOT " : string.Empty;

            List<string> result = new List<string>();
            result.Add("IF " + ifNot + _if.Item1 + " THEN");
            foreach (var ifContent in _if.Item2)
            {
                // Branch content is indented once here at build time, unlike CodePartFor which
                // indents when adding.
                result.Add(_indent + ifContent);
            }
            result.AddRange(ContentLines);

            if (_hasElseIf)
            {
                foreach (var elseIfContent in _elseIf)
                {
                    result.Add("ELSIF " + elseIfContent.Item1 + " THEN");
                    foreach (var elseIfLine in elseIfContent.Item2)
                    {
                        result.Add(_indent + elseIfLine);
                    }
                }
            }

            if (_hasElse)
            {
                result.Add("ELSE");
                foreach (var elseLine in _elseContent)
                {
                    result.Add(_indent + elseLine);
                }
            }

            result.Add("END_IF");
            return result.ToArray();
        }

        ICodePart ICodePart.AddContent(params string[] contentLines)
        {
            return AddContent(contentLines);
        }
    }
}
