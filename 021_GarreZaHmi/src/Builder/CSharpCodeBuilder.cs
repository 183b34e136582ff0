/*
 * Collects lines of generated C# code with indentation; each line is stored as a finished string,
 * and ToCode joins them. Every method returns the builder, so calls can be chained.
 */
using System.Collections.Generic;
using System.Text;

namespace GarreZa.Hmi.Builder
{
    internal class CSharpCodeBuilder
    {
        private string _offsetIndent;
        private string _indentStep;
        private List<string> _codeLines;
        private StringBuilder _currentLine = new StringBuilder();

        /// <summary>
        /// One string serves both as the offset put on every line and as the step added per indent
        /// level.
        /// </summary>
        public CSharpCodeBuilder(string indent)
        {
            _offsetIndent = indent;
            _indentStep = indent;
            _codeLines = new List<string>();
        }

        public CSharpCodeBuilder(string offsetIndent, string indentStep)
        {
            _offsetIndent = offsetIndent;
            _indentStep = indentStep;
            _codeLines = new List<string>();
        }

        /// <summary>
        /// Text appended here waits in _currentLine and becomes the prefix of the next line written
        /// by AppendLine with a value.
        /// </summary>
        public CSharpCodeBuilder Indent(int steps = 1)
        {
            for (int i = 0; i < steps; i++)
            {
                _currentLine.Append(_indentStep);
            }
            return this;
        }

        public CSharpCodeBuilder AppendLine()
        {
            // Adds an empty line without the offset; any indent still pending from Indent stays
            // for the next line that has a value.
            _codeLines.Add(string.Empty);
            return this;
        }

        public CSharpCodeBuilder AppendLine(string value)
        {
            AppendLine(0, value);
            return this;
        }

        /// <summary>
        /// Indent steps come before the offset: with offset "  " and step "\t", AppendLine(2, "x")
        /// stores "\t\t  x". Zero or negative steps add no indent.
        /// </summary>
        public CSharpCodeBuilder AppendLine(int indentSteps, string value)
        {
            if (indentSteps > 0)
            {
                Indent(indentSteps);
            }
            _currentLine.Append(_offsetIndent).Append(value);
            _codeLines.Add(_currentLine.ToString());
            _currentLine.Clear();
            return this;
        }

        /// <summary>
        /// Every stored line is followed by a line break, including the last one.
        /// </summary>
        public string ToCode()
        {
            StringBuilder codeBuilder = new StringBuilder();
            foreach(string codeLine in _codeLines)
            {
                codeBuilder.AppendLine(codeLine);
            }
            return codeBuilder.ToString();
        }

        public override string ToString()
        {
            return this.ToCode();
        }
    }
}
