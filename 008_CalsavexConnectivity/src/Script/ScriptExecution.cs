/*
 * Runs a user's C# script against a PLC connection by compiling it into an in-memory assembly.
 * CreateScriptExecutionClass pastes the script text into the body of an async Execute method of a
 * generated ProcessSimulator class. RunScript hands that source to ExecuteCode, which compiles it
 * with Roslyn and loads the result. It then constructs ProcessSimulator with the setting builder
 * through reflection and awaits Execute. Compile errors and caught exceptions both come back as
 * error entries of a ScriptExecutionResult.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Calsavex.Connectivity.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;
using System.IO;

#pragma warning disable S3885 // "Assembly.Load" should be used
#pragma warning disable S3011 // Reflection should not be used to increase accessibility of classes, methods, or fields
namespace Calsavex.Connectivity.Script
{
    public class ScriptExecution
    {
        /// <summary>
        /// Must equal the namespace written into the generated source, because ExecuteCode looks
        /// the class up as AssemblyName + "." + ExecutionClassName, e.g.
        /// "Simulation.ProcessSimulator". A mismatch makes that lookup throw.
        /// </summary>
        public const string AssemblyName = "Simulation";
        public const string ExecutionClassName = "ProcessSimulator";
        /// <summary>
        /// These two names match the property names of the generated class through which a script
        /// reaches the OPC UA and ADS reader/writers.
        /// </summary>
        public const string ExecutionClassReaderWriterVariableNameOpc = "OpcUa";
        public const string ExecutionClassReaderWriterVariableNameAds = "Ads";

        /// <summary>
        /// In the generated class, the constructor creates only the reader/writer matching
        /// settingsBuilder.ConnectionType and an empty Result. Execute connects whichever
        /// reader/writer is non-null, runs the script, then returns Result.
        /// </summary>
        private string CreateScriptExecutionClass(ScriptExecutionInfo executionInfo)
        {
            StringBuilder code = new();

            code.AppendLine("using System;");
            code.AppendLine("using Calsavex.Connectivity.Common;");
            code.AppendLine("using Calsavex.Connectivity.Plc.Opc;");
            code.AppendLine("using Calsavex.Connectivity.Plc.Ads;");
            code.AppendLine("using System.Collections.Generic;");
            code.AppendLine("using Calsavex.Connectivity.Script;");
            code.AppendLine("using System.Threading.Tasks;");
            code.AppendLine("using Calsavex.Connectivity.Plc;");
            code.AppendLine("");
            code.AppendLine("");
            code.AppendLine("namespace Simulation");
            code.AppendLine("{");
            code.AppendLine("public class ProcessSimulator");
            code.AppendLine("{");
            code.AppendLine("public ScriptExecutionResult Result { get; set; } ");
            code.AppendLine("public OpcUaReaderWriter OpcUa { get; set; } ");
            code.AppendLine("public AdsReaderWriter Ads { get; set; } ");
            code.AppendLine("public ProcessSimulator(IConnectionSettingBuilder settingsBuilder)");
            code.AppendLine("{");
            // Build() is called only for the matching connection type; for any other type both
            // reader/writers stay null and the script runs without a connection.
            code.AppendLine("    if(settingsBuilder.ConnectionType == ConnectionType.Ads)");
            code.AppendLine("     {");
            code.AppendLine("        Ads = new AdsReaderWriter(settingsBuilder.Build());");
            code.AppendLine("     }");
            code.AppendLine("");
            code.AppendLine("    if(settingsBuilder.ConnectionType == ConnectionType.OpcUa)");
            code.AppendLine("     {");
            code.AppendLine("        OpcUa = new OpcUaReaderWriter(settingsBuilder.Build());");
            code.AppendLine("     }");
            code.AppendLine("    Result = new ScriptExecutionResult();");
            code.AppendLine("");
            code.AppendLine("}");
            code.AppendLine("");

            //add the user script to the runner
            code.AppendLine();
            code.AppendLine("public async Task<ScriptExecutionResult> Execute()");
            code.AppendLine("{");
            code.AppendLine();
            code.AppendLine("    if(Ads != null)");
            code.AppendLine("     {");
            code.AppendLine("        await Ads.Connect();");
            code.AppendLine("     }");
            code.AppendLine();
            code.AppendLine();
            code.AppendLine("    if(OpcUa != null)");
            code.AppendLine("     {");
            code.AppendLine("        await OpcUa.Connect();");
            code.AppendLine("     }");
            code.AppendLine();

            // The script is inserted verbatim as statements inside Execute, so it can use await,
            // OpcUa, Ads and Result and may return early itself. Unbalanced braces in it break the
            // surrounding class and surface as compile errors.
            code.AppendLine(executionInfo.ScriptContent);


            // Reached only when the script does not return on its own, handing back whatever it
            // added to Result.
            code.AppendLine("    return Result;");
            code.AppendLine("}");
            code.AppendLine("}"); //end of ProcessSimulator class
            code.AppendLine("}"); //end of namespace
            code.AppendLine("");

            return code.ToString();
        }


        /// <summary>
        /// Any exception from generation, compilation, loading, construction or the awaited script
        /// is caught. It is reported as a blank entry, "Exception :", the message and, if present,
        /// the inner message. Activator wraps constructor exceptions in TargetInvocationException,
        /// so for those the real cause is the inner message line.
        /// </summary>
        public async Task<ScriptExecutionResult> RunScript(ScriptExecutionInfo executionInfo)
        {
            try
            {
                var code = CreateScriptExecutionClass(executionInfo);

                Stopwatch sw = new();
                sw.Start();

                var result = await ExecuteCode(AssemblyName, code, executionInfo);

                sw.Stop();
                var timeNeeded = sw.ElapsedMilliseconds;

                return result;
            }
            catch (Exception ex)
            {

                var result = new ScriptExecutionResult();
                result.AddError("");
                result.AddError("Exception :");
                result.AddError(ex.Message);
                if (ex.InnerException != null)
                {
                    result.AddError(ex.InnerException.Message ?? "");
                }
                return result;
            }
        }

        /// <summary>
        /// On compile failure it returns only the collected errors and loads nothing; each error
        /// gets one more trailing space here, on top of the one Compile adds.
        /// </summary>
        private async Task<ScriptExecutionResult> ExecuteCode(string assemblyName, string code, ScriptExecutionInfo executionInfo)
        {
            ScriptCompilationResult compiled = Compile(code);

            if (!compiled.Success)
            {
                var result = new ScriptExecutionResult();
                foreach (var item in compiled.Errors)
                {
                    result.AddError(item + " ");
                }

                return result;
            }

            // A missing class throws here, and RunScript turns that into an error result.
            Type? type = compiled.Assembly?.GetType(assemblyName + "." + ExecutionClassName) ?? throw new Exception("Can't get the correct class from the assembly");
            Type? struc = type;

            // Activator selects the constructor taking IConnectionSettingBuilder, the single
            // parameter the generated constructor declares.
            object? obj = Activator.CreateInstance(struc, executionInfo.SettingBuilder);
            // Execute is looked up by name and invoked with no arguments. Because it is async,
            // exceptions thrown by the script come out of this await rather than from Invoke.
            object? res = await ((Task<ScriptExecutionResult>)struc.GetMethod("Execute")!.Invoke(obj, null)!);

            return (ScriptExecutionResult?)res;

        }

        /// <summary>
        /// Compiles the source into a DLL held in memory and loads it. Each call gets a random
        /// assembly name from GetRandomFileName, so repeated runs produce differently named
        /// assemblies.
        /// </summary>
        private ScriptCompilationResult Compile(string code)
        {
            // Directory of the running assembly, where Calsavex.Connectivity.dll must sit for the
            // script's reference to it.
            var sDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            if (sDir == null)
            {
                throw new Exception("The path where this assemlby is located can't be null");
            }

            // Directory of the core library, used to find the framework assemblies referenced
            // below.
            string? runtimePath = Path.GetDirectoryName(typeof(object).Assembly.Location);

            string assemblyName = Path.GetRandomFileName();

            // The With calls override the named arguments, so the effective options are Release
            // optimization with overflow checking on. For example, int.MaxValue + 1 computed at
            // runtime in a script throws OverflowException.
            var compilationOptions = new CSharpCompilationOptions(outputKind: OutputKind.DynamicallyLinkedLibrary,
                reportSuppressedDiagnostics: false,
                optimizationLevel: OptimizationLevel.Debug,
                allowUnsafe: false,
                checkOverflow: false)
                .WithOverflowChecks(true)
                .WithOptimizationLevel(OptimizationLevel.Release);


            // Scripts can only use types from these assemblies; any other assembly's types fail to
            // compile, and a file missing from its directory makes CreateFromFile throw.
            var references = new[]
            {
                MetadataReference.CreateFromFile(Path.Combine(sDir, "Calsavex.Connectivity.dll")),
                MetadataReference.CreateFromFile(Path.Combine(runtimePath, "mscorlib.dll")),
                MetadataReference.CreateFromFile(Path.Combine(runtimePath, "System.dll")),
                MetadataReference.CreateFromFile(Path.Combine(runtimePath, "System.Core.dll")),
                MetadataReference.CreateFromFile(Path.Combine(runtimePath, "System.Runtime.dll")),
                MetadataReference.CreateFromFile(Path.Combine(runtimePath, "System.Linq.dll")),
                MetadataReference.CreateFromFile(Path.Combine(runtimePath, "System.Console.dll")),
                MetadataReference.CreateFromFile(Path.Combine(runtimePath, "System.Collections.dll")),

                MetadataReference.CreateFromFile(typeof(object).GetTypeInfo().Assembly.Location),
            };

            string sourceCode = code;
            var syntaxTree = new[] { CSharpSyntaxTree.ParseText(sourceCode) };
            var compilation = CSharpCompilation.Create(assemblyName,
                syntaxTree,
                references,
                compilationOptions);

            using var ms = new MemoryStream();

            // Emit writes the compiled image into the memory stream; nothing is written to disk.
            var result = compilation.Emit(ms);
            if (result.Success)
            {
                ms.Seek(0, SeekOrigin.Begin);

                return ScriptCompilationResult.CreateValid(Assembly.Load(ms.ToArray()));
            }
            else
            {
                var errors = new List<string>();

                // Only errors and warnings promoted to errors are reported; ordinary warnings are
                // dropped even when compilation fails.
                IEnumerable<Diagnostic> failures = result.Diagnostics.Where(diagnostic =>
                diagnostic.IsWarningAsError ||
                diagnostic.Severity == DiagnosticSeverity.Error);

                foreach (var diagnostic in failures)
                {
                    // Each message gets a trailing space, e.g. "; expected" becomes "; expected ".
                    errors.Add($"{diagnostic.GetMessage()} ");
                }

                return ScriptCompilationResult.CreateError(errors);
            }

        }
    }
}
#pragma warning restore S3011 // Reflection should not be used to increase accessibility of classes, methods, or fields
#pragma warning restore S3885 // "Assembly.Load" should be used
