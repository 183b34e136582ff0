/*
 * Checks structured text for a driver template and puts the first problem found into ErrorMessage.
 * InitializeAsync must run first, since it stores the template from InitData that CompileCode and
 * SetTemplateSourceCode read. CompileCode builds function block interface text from the template's
 * name and connection points and passes it with the body to Parse. Parse registers sample types,
 * parses the interface, hands its variables to the parser, then parses the body against them.
 */
using Calsavex.Compilers;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Shared.Types.Nothing;

using GarreZa.Driver.DriverEditor.Model;

namespace GarreZa.Driver.DriverEditor.ViewModel
{
  internal class FunctionSyntaxEditorViewModel : Calsavex.Wpf.ViewModel.ViewModelInitDataBase<DriverTemplateTableEntry>
  {
    [Calsavex.Aspects.Metalama.Notification.Notify]
    public string? ErrorMessage { get; set; } = string.Empty;
    /// <summary>
    /// Set only in InitializeAsync; it is null before that, so compiling earlier would throw on
    /// dereference.
    /// </summary>
    DriverTemplateTableEntry _template;

    internal void SetTemplateSourceCode(string code)
    {
      CompileCode(code);

      // Assigned after compiling, and parse problems don't prevent it because Parse reports them
      // only through ErrorMessage.
      _template.SourceCode = code;
    }


    internal void CompileCode(string code)
    {
      var typesExternalSource = DriverParseHelper.GetFunctionBlockInterfaceFromConnections(_template.Name,_template.ConnectionPoints, false);

      Parse(typesExternalSource, code);
    }

    /// <summary>
    /// Sample struct, function block and enum added to every new parser so that code can refer to
    /// them by name.
    /// </summary>
    private IEnumerable<IType> Types()
    {
      yield return PLCopenTypeSystem
        .CreateStruct("my_struct")
        .AddMember("member1", PLCopenTypeSystem.String(80))
        .AddMember("member2", PLCopenTypeSystem.Time)
        .Build();
      yield return CreateTestFunctionBlock();
      yield return PLCopenTypeSystem
        .CreateEnum("my_Enum")
        .AddMember("member1")
        .AddMember("member2")
        .AddMember("member3")
        .Build();
    }

    public void Parse(string definitionAsText, string codeBody)
    {
      string body = codeBody;
      IStructureTextParser parser = CompilerFactory.GetStructureTextParser();

      foreach (IType type in Types())
      {
        parser.Add(type);
      }

      IParseResult<IFunctionBlockDefinition> functionBlockInterface;
      IEnumerable<IParseError> errors;
      {
        functionBlockInterface = parser.ParseFunctionBlockInterface(definitionAsText);
        errors = functionBlockInterface.Errors.Concat(functionBlockInterface.Warnings).Concat(functionBlockInterface.Messages);

        if (functionBlockInterface.Value != null)
        {
          // Flattens each variable section of the parsed interface and registers every variable so
          // the body parsed next can resolve them; skipped when the interface gave no value.
          foreach (IVariableDefinition variableDefinition in functionBlockInterface.Value.VariableDefinitions.SelectMany(varDef => varDef.Definitions))
          {
            parser.Add(variableDefinition);
          }
        }
      }

      IParseResult<Nothing> statements;
      {
        statements = parser.ParseStatementList(body);
        IEnumerable<IParseError> statementErrors = statements.Errors.Concat(statements.Warnings).Concat(statements.Messages);
        // Errors, warnings and messages from both steps all count, so any one of them puts text in
        // ErrorMessage.
        errors = errors.Concat(statementErrors);
      }

      if (!errors.Any())
      {
        ErrorMessage = string.Empty;
        return;
      }

      // Sorted by severity, then start position, and only the first is shown; two entries of equal
      // severity starting at 12 and 4 give "4 <message>".
      var errorMessages = errors.OrderBy(e => e.Severity).ThenBy(e => e.Start).Select(e => $"{e.Start} {e.Message}");
      ErrorMessage = errorMessages.First() ?? "";
    }

    private IType CreateTestFunctionBlock()
    {
      IFunctionBlockType result = PLCopenTypeSystem
        .CreateFunctionBlock("my_fb")
        .AddInputVariable("input1", PLCopenTypeSystem.Int)
        .AddInputVariable("input2", PLCopenTypeSystem.Bool)
        .AddInOutVariable("inout1", PLCopenTypeSystem.Int)
        .AddInOutVariable("inout2", PLCopenTypeSystem.Bool)
        .AddMethod(PLCopenTypeSystem
          .CreateMethod("method1")
          .Returns(PLCopenTypeSystem.Bool)
          .AddInputVariable("arg1", PLCopenTypeSystem.String(80))
          .Build())
        .AddProperty(PLCopenTypeSystem
          .CreateProperty("property1", PLCopenTypeSystem.Bool)
          .HasAccessability(Accessability.Public)
          .Build())
        .Build();

      return result;
    }

    public override void Dispose()
    {
    }

    public override void Initialize()
    {
    }

    public override Task InitializeAsync()
    {
      SetTemplate(InitData);

      return Task.CompletedTask;
    }
    private void SetTemplate(
      DriverTemplateTableEntry template)
    {
      _template = template;
    }
  }
}
