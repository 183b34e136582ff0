using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Validation;

namespace Bridelor.CodeGeneration.Plc
{
    /// <summary>
    /// Wraps a generated PLC result with its source code and, for failed generation, the validation
    /// issues; instances come only from the static factories.
    /// </summary>
    public class PlcCodeGenerationResult<T> : CodeGenerationResult<T>
    {
        /// <summary>
        /// Gets the structured representation of the PLC routine, including group metadata such as object IDs.
        /// </summary>
        public override T Result { get; }

        // verwende für aktuell nur dir statische Methoden
        private PlcCodeGenerationResult(T result, string sourceCode)
        {
            Result = result;
            SourceCode = sourceCode;
            // Starts empty for every result, so callers can add variable metadata without a null
            // check.
            VariableInfos = new List<VarInfo>();
        }

        public static PlcCodeGenerationResult<T> Valid(T result, string sourceCode)
        {
            return new PlcCodeGenerationResult<T>(result, sourceCode);
        }

        public static PlcCodeGenerationResult<T> Error(T result, List<ProjectValidationIssue> issues)
        {
            // Error results carry no source code; SourceCode is null despite the non-nullable
            // type, so callers must check the issues first.
            var genResult = new PlcCodeGenerationResult<T>(result, null!);
            genResult.SetIssues(issues);
            return genResult;
        }

        /// <summary>
        /// Convenience overload that copies the params array into a list before storing the issues.
        /// </summary>
        public static PlcCodeGenerationResult<T> Error(T result, params ProjectValidationIssue[] issues)
        {
            var genResult = new PlcCodeGenerationResult<T>(result, null!);
            genResult.SetIssues(issues.ToList());
            return genResult;
        }

        /// <summary>
        /// Gets the PLC routine as plain generated source code.
        /// </summary>
        public override string SourceCode { get; }

        /// <summary>
        /// Gets variable metadata created during PLC code generation.
        /// </summary>
        internal List<VarInfo> VariableInfos { get; }
    }
}
