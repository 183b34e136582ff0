/*
 * Immutable description of a script variable: its CLR type, its name and a relative path, all set
 * once in the constructor.
 */
using System;
using Microsoft.CodeAnalysis;

namespace Calsavex.Connectivity.Script
{
    public class ScriptValue
    {
        public Type DataType { get; }
        public string VariableName { get; }
        public string RelativePath { get; }

        public ScriptValue(Type dataType, string varName, string relativePath)
        {
            DataType = dataType;
            VariableName = varName;
            RelativePath = relativePath;
        }
    }
}
