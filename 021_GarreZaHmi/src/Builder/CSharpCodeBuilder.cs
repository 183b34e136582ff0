using System.Collections.Generic;
using System.Text;

namespace GarreZa.Hmi.Builder
{
    /// <summary>
    /// Collects generated code lines, each prefixed with the offset and optional indent steps.
    /// </summary>
    internal class CSharpCodeBuilder
    {
        private string _offsetIntend;
        private string _intendStep;
        private List<string> _codeLines;
        private StringBuilder _currentLine = new StringBuilder();

        public CSharpCodeBuilder(string intend)
        {
            _offsetIntend = intend;
            // With a single argument the offset and the per-step indent are the same string.
            _intendStep = intend;
            _codeLines = new List<string>();
        }

        public CSharpCodeBuilder(string offsetIntend, string intendStep)
        {
            _offsetIntend = offsetIntend;
            _intendStep = intendStep;
            _codeLines = new List<string>();
        }

        public CSharpCodeBuilder Intend(int steps = 1)
        {
            for (int i = 0; i < steps; i++)
            {
                _currentLine.Append(_intendStep);
            }
            return this;
        }

        public CSharpCodeBuilder AppendLine()
        {
            // An empty line gets no offset or indent.
            _codeLines.Add(string.Empty);
            return this;
        }

        public CSharpCodeBuilder AppendLine(string value)
        {
            AppendLine(0, value);
            return this;
        }

        /// <summary>
        /// Indent steps come before the offset, so with step "\t", offset "  " and 2 steps a line
        /// starts "\t\t  ".
        /// </summary>
        public CSharpCodeBuilder AppendLine(int intendSteps, string value)
        {
            if (intendSteps > 0)
            {
                Intend(intendSteps);
            }
            _currentLine.Append(_offsetIntend).Append(value);
            _codeLines.Add(_currentLine.ToString());
            // The current line is cleared so indentation never carries into the next line.
            _currentLine.Clear();
            return this;
        }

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
