/*
 * Accumulates messages and errors from a script run and renders them as text. Every new instance
 * starts with one initialization message, so ToFormatOutput always prints a Messages section, with
 * an Errors section before it only when errors exist.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Calsavex.Connectivity.Script
{
    [Serializable]
    public class ScriptExecutionResult
    {
        private List<string> _messages;
        private List<string> _errors;

        public ScriptExecutionResult()
        {
            _messages = new List<string>();
            _errors = new List<string>();
            _messages.Add("ScriptExecutionResult initialized.");
        }

        public void AddMessage(string message)
        {
            _messages.Add(message);
        }
        public void AddError(string error)
        {
            _errors.Add(error);
        }

        /// <summary>
        /// For example, one error "x" gives the lines Errors, x, blank, Messages,
        /// ScriptExecutionResult initialized., blank.
        /// </summary>
        public string ToFormatOutput()
        {

            var sb = new StringBuilder();
            if (_errors.Count > 0)
            {
                sb.AppendLine("Errors");
                foreach (var error in _errors)
                {
                    sb.AppendLine(error);
                }
                sb.AppendLine();
            }

            if (_messages.Count > 0)
            {
                sb.AppendLine("Messages");
                foreach (var message in _messages)
                {
                    sb.AppendLine(message);
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
