/*
 * Returns C# source snippets for the code-behind of a generated Blazor page, each built through a
 * CSharpCodeBuilder that starts from the caller's indent. The snippets depend on one another. The
 * init region subscribes IntervalElapsed to the polling service's interval event. That method
 * calls GetValueInfos, HandleRegistration and Update, which come from the value info, registration
 * and update regions. The dispose method removes the subscription again. A page therefore needs
 * all of these parts, plus the common members, to compile and poll values.
 */
using System.Text.Json;
using Calsavex.Logging;
using Calsavex.Shared.Types.Result;
using GarreZa.Hmi.Builder.Html;
using GarreZa.Hmi.Controls.Wpf.Theme;
using GarreZa.Hmi.Model;



namespace GarreZa.Hmi.Builder.Page;

internal static class CustomPageCSharpCodeParts
{
    /// <summary>
    /// These names must match the literal field names written in GetCommonClassMembers. If you
    /// rename one, rename the other, or the emitted references will no longer compile.
    /// </summary>
    internal const string VarNameVelreNiaValueHandler = "_velreNiaValueHandler";
    internal const string VarNameHmiSettings = "_hmiSettings";
    internal const string VarNameProjectService = "_projectService";
    internal const string VarNameValuePollingService = "_valuePollingService";
    internal const string VarNameRegistrationService = "_registrationService";
    internal const string VarNameDefaultElementValues = "_defaultElementValues";
    internal const string VarNameComponents = "_components";
    internal const string VarNameXXX = "";
    
    
    /// <summary>
    /// This name must match the method declared by GetIntervalElapsedMethod, because the init and
    /// dispose snippets subscribe and unsubscribe it by this name.
    /// </summary>
    internal const string MethodNameIntervalElapsed = "IntervalElapsed";
    
    
    /// <summary>
    /// Emits the fields the other snippets rely on. It includes three [Inject] properties for the
    /// project, polling and registration services.
    /// </summary>
    internal static string GetCommonClassMembers(string indent)
    {
        CSharpCodeBuilder b = new(indent);
        
        b.Indent(1).AppendLine("private VelreNiaValueHandler _velreNiaValueHandler;");
        b.Indent(1).AppendLine("");
        b.Indent(1).AppendLine("private HmiSettings _hmiSettings = new();");
        b.Indent(1).AppendLine("");
        b.Indent(1).AppendLine("[Inject]");
        b.Indent(1).AppendLine("private IProjectService _projectService { get; set; }");
        b.Indent(1).AppendLine("");
        b.Indent(1).AppendLine("[Inject]");
        b.Indent(1).AppendLine("private IProcessValuePollingService _valuePollingService { get; set; }");
        b.Indent(1).AppendLine("");
        b.Indent(1).AppendLine("[Inject]");
        b.Indent(1).AppendLine("private IRegistrationService _registrationService { get; set; }");
        b.Indent(1).AppendLine("");
        return b.ToCode();
    }

    /// <summary>
    /// Emits the lifecycle overrides. OnInitialized loads the HMI settings from the project
    /// service, which later feeds GetPageProcessValues.
    /// </summary>
    internal static string GetInitRegion(string indent)
    {
        CSharpCodeBuilder b = new(indent);
        
        b.AppendLine("");
        b.AppendLine("#region Init_Lifecycle");
        b.AppendLine("");
        b.AppendLine("protected override void OnInitialized()");
        b.AppendLine("{");
        b.Indent(1).AppendLine("_hmiSettings = _projectService.GetHmiSettings();");
        b.AppendLine("}");
        b.AppendLine("");
        b.AppendLine("");
        
        b.AppendLine("protected override async Task OnInitializedAsync()");
        b.AppendLine("{");
        b.Indent(1).AppendLine("await base.OnInitializedAsync();");
        b.AppendLine("}");
        b.AppendLine("");
        
        b.AppendLine("protected override async Task OnAfterRenderAsync(bool firstRender)");
        b.AppendLine("{");
        // The value handler is created and the interval handler attached only on the first render,
        // so the event is subscribed exactly once per page instance.
        b.Indent(1).AppendLine("if (firstRender)");
        b.Indent(1).AppendLine("{");
        b.Indent(1).Indent(1).AppendLine($"{VarNameVelreNiaValueHandler} = new({VarNameValuePollingService});");
        b.Indent(1).Indent(1).AppendLine($"{VarNameValuePollingService}.OnIntervalElapsed += {MethodNameIntervalElapsed};");
        b.Indent(1).AppendLine("}");
        b.AppendLine();
        
        b.Indent(1).AppendLine("await base.OnAfterRenderAsync(firstRender);");   
        b.AppendLine("}");
        b.AppendLine();
        
        b.AppendLine("#endregion Init_Lifecycle");
        b.AppendLine();
        return b.ToCode();
    }
    
    /// <summary>
    /// Emits the registration bookkeeping: the dictionary of registered values keyed by id, and the
    /// id of the current registration.
    /// </summary>
    internal static string GetProcessValueRegistrationRegion(string indent)
    {
        CSharpCodeBuilder b = new(indent);
        
        b.AppendLine("#region Process Value Registration ");
        b.AppendLine("");
        
        b.AppendLine("private Dictionary<ProcessValueId, IProcessValueInfo> _registeredProcessValues = new();");
        b.AppendLine("private ValuesConnectionRegistrationId _currentRegistration;");
        b.AppendLine("");
        b.AppendLine("private ValuesConnectionRegistrationId HandleRegistration(List<IProcessValueInfo> valuesToRegister)");
        b.AppendLine("{");
        // The service registers only when some value is not yet known. For example, the first tick
        // with values A and B registers both and stores the id. A later tick with the same A and B
        // skips registration and returns the stored id.
        b.Indent(1).AppendLine("if (AnyValueToRegister(valuesToRegister))");
        b.Indent(1).AppendLine("{");
        // The whole dictionary is replaced by the new list. ToDictionary throws if two values
        // share an id.
        b.Indent(1).Indent(1).AppendLine("_registeredProcessValues = valuesToRegister.ToDictionary(item => item.Id);");
        b.Indent(1).Indent(1).AppendLine("ValuesConnectionRegistration reg = ValuesConnectionRegistration.Create(valuesToRegister.ToArray());");
        
        b.AppendLine("");
        
        b.Indent(1).Indent(1).AppendLine($"{VarNameValuePollingService}.RegisterValues(reg);");
        b.Indent(1).Indent(1).AppendLine("_currentRegistration = reg.Id;");
        b.Indent(1).AppendLine("}");
        
        // Before any registration this returns the field's default value, which IntervalElapsed
        // treats as not ready.
        b.Indent(1).AppendLine("return _currentRegistration;");
        b.AppendLine("}");
        b.AppendLine();
        
        b.AppendLine("private bool AnyValueToRegister(List<IProcessValueInfo> valuesToRegister)");
        b.AppendLine("{");
        b.Indent(1).AppendLine("foreach (var info in valuesToRegister)");
        b.Indent(1).AppendLine("{");
        b.Indent(1).Indent(1).AppendLine("if (!_registeredProcessValues.ContainsKey(info.Id))");
        b.Indent(1).Indent(1).Indent(1).AppendLine("return true;");
        b.Indent(1).AppendLine("}");
        
        b.AppendLine("");
        
        b.Indent(1).AppendLine("return false;");
        b.AppendLine("}");
        b.AppendLine();
        
        b.AppendLine("#endregion");
        b.AppendLine();
        
        return b.ToCode();
    }

    /// <summary>
    /// Emits a cached list of value infos that is built from the page's default element values and
    /// settings.
    /// </summary>
    internal static string GetPageProcessValueInfoRegion(string indent)
    {
        CSharpCodeBuilder b = new(indent);

        b.AppendLine("#region Value Info");
        b.AppendLine("");
        b.AppendLine("private List<IProcessValueInfo> _values = new();");
        b.AppendLine("");
        b.AppendLine("public List<IProcessValueInfo> GetValueInfos()");
        b.AppendLine("{");
        
        // The list is rebuilt only while it is null or empty. A page with no values rebuilds it on
        // every call.
        b.Indent(1).AppendLine("if (_values == null || _values.Count == 0)");
        b.Indent(1).AppendLine("{");
        b.Indent(1).Indent(1).AppendLine($"_values = GetPageProcessValues({VarNameDefaultElementValues}, {VarNameHmiSettings}).Values.ToList();");
        b.Indent(1).AppendLine("}");
        
        b.AppendLine("");
        b.Indent(1).AppendLine("return _values;");
        
        b.AppendLine("}");
        b.AppendLine("");

        b.AppendLine("public static Dictionary<ComponentId, IProcessValueInfo> GetPageProcessValues(");
        b.Indent(1).AppendLine("Dictionary<ComponentId, VariableDefinition> defaultElementValues, HmiSettings hmiSettings)");
        b.AppendLine("{");
        b.Indent(1).AppendLine("Dictionary<ComponentId, IProcessValueInfo> values = new();");
        // Each default element value becomes a value info under the same component id. The keys
        // come from a dictionary, so Add cannot collide.
        b.Indent(1).AppendLine("foreach (var elementValue in defaultElementValues)");
        b.Indent(1).AppendLine("{");
        b.Indent(1).Indent(1).AppendLine("var pv = InternalProcessValueInfoHelper.CreateValueInfo(elementValue.Value, hmiSettings);");
        b.Indent(1).Indent(1).AppendLine("values.Add(elementValue.Key,pv);");
        
        b.AppendLine("");
        
        b.Indent(1).AppendLine("}");
        b.Indent(1).AppendLine("return values;");
        b.AppendLine("}");
        
        b.AppendLine("");
        b.AppendLine("#endregion");
        
        return b.ToCode();
    }
    
    /// <summary>
    /// Emits the polling tick handler. On each tick it collects value infos, makes sure they are
    /// registered, fetches their values and passes them to Update.
    /// </summary>
    internal static string GetIntervalElapsedMethod(string indent)
    {
        CSharpCodeBuilder b = new(indent);
        
        b.AppendLine("private void IntervalElapsed(object sender, EventArgs e)");
        b.AppendLine(1, "{");
        // The work runs inside Task.Run, so the event handler returns at once and the fetch is
        // awaited off the raising thread.
        b.AppendLine(2, "Task.Run(async () =>");
        b.AppendLine(2, "{");
        b.AppendLine(3, "var valuesToRegister = GetValueInfos();");
        b.AppendLine(3, "var regId = HandleRegistration(valuesToRegister);");
        
        b.AppendLine("");
        
        // A tick is skipped when there is no registration yet or the polling service is not ready.
        b.AppendLine(3, "if (regId.Guid.IsEmpty() || !_valuePollingService.IsReady())");
        b.AppendLine(3, "{");
        b.AppendLine(4, "return;");
        b.AppendLine(3, "}");
        
        b.AppendLine("");
        
        b.AppendLine(3, $"var valueOperation = await {VarNameValuePollingService}.GetValues(regId);");
        
        b.AppendLine("");
        
        // If the fetch reports any issues, the tick ends without updating the page.
        b.AppendLine(3, "if (valueOperation.Issues.Any())");
        b.AppendLine(3, "{");
        b.AppendLine(4, "return;");
        b.AppendLine(3, "}");
        
        b.AppendLine("");
        
        b.AppendLine(3, "var processValues = valueOperation.Value.ProcessValues;");
        
        b.AppendLine("");
        
        b.AppendLine(3, "Update(processValues);");
        
        b.AppendLine(2, "});");
        b.AppendLine(1, "}");
        b.AppendLine();
        
        return b.ToCode();
    }
    
    /// <summary>
    /// Emits Update, the method the tick handler calls with the fetched values. Its body is blank
    /// whitespace.
    /// </summary>
    internal static string GetValueUpdateRegion(string indent)
    {
        CSharpCodeBuilder b = new(indent);
        
        b.AppendLine("");
        b.AppendLine("#region Value Update");
        b.AppendLine("");
        
        b.AppendLine("public void Update(IDictionary<ProcessValueId, IProcessValue> updatedValues)");
        b.AppendLine("{");
        b.AppendLine("     ");
        b.AppendLine(" ");
        b.AppendLine("}");
        b.AppendLine("");
        b.AppendLine("#endregion");
        b.AppendLine("");
        b.AppendLine();
        
        return b.ToCode();
    }

    /// <summary>
    /// Emits an explicit IDisposable.Dispose, so the generated page must implement IDisposable.
    /// Dispose detaches the tick handler so the polling service stops calling into the disposed
    /// page.
    /// </summary>
    internal static string GetDisposeMethod(string indent)
    {
        CSharpCodeBuilder b = new(indent);
        
        b.AppendLine("void IDisposable.Dispose()");
        b.AppendLine("{");
        b.Indent(1).AppendLine($"{VarNameValuePollingService}.OnIntervalElapsed -= {MethodNameIntervalElapsed};");
        b.AppendLine("}");
        
        return b.ToCode();
    }
}
