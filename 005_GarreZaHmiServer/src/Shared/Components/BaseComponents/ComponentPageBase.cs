using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Components;
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Service;
using GarreZa.Hmi.Common.BridelorProject;
using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;
using GarreZa.Hmi.Server.ProcessValue.Services;
using GarreZa.Hmi.Server.Shared.Service;
using GarreZa.Hmi.Server.VelreNia.Shared;
using GarreZa.Hmi.Server.VelreNia.Shared.Component;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.CustomArgs;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Ids;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>
/// Base of the generated user pages. The page fills _defaultElementValues with the controller
/// variable of each component after its first render and subscribes IntervalElapsed; each interval
/// then registers the page's values (again only when one is new), reads them and hands them to
/// RefreshValues. Buttons, switches, checkboxes and text boxes write through the value handler.
/// </summary>
public abstract class ComponentPageBase : Microsoft.AspNetCore.Components.ComponentBase, IDisposable
{
    protected VelreNiaValueHandler _velreNiaValueHandler = null!;

    protected HmiSettings _hmiSettings = null!;

    [Inject] protected IProjectService _projectService { get; set; } = null!;

    [Inject] protected IProcessValuePollingService _valuePollingService { get; set; } = null!;

    protected Dictionary<ComponentId, VariableDefinition> _defaultElementValues = new();

    private Dictionary<ComponentId, IProcessValueInfo> _values = new();
    private Dictionary<ProcessValueId, IProcessValueInfo> _registeredProcessValues = new();
    private ValuesConnectionRegistrationId? _currentRegistration;
    private IDictionary<ProcessValueId, IProcessValue> _currentValues = new Dictionary<ProcessValueId, IProcessValue>();

    /// <summary>Called with the values read on each interval; the page copies them into its fields.</summary>
    public virtual void RefreshValues(IDictionary<ProcessValueId, IProcessValue> updatedValues)
    {
    }

    protected void IntervalElapsed(object? sender, EventArgs e)
    {
        Task.Run(async () =>
        {
            var regId = HandleRegistration(GetValueInfos().Values.ToList());
            if (regId is null || !_valuePollingService.IsReady())
            {
                return;
            }

            var valueOperation = await _valuePollingService.GetValues(regId.Value);
            if (valueOperation.Issues.Any())
            {
                return;
            }

            _currentValues = valueOperation.Value.ProcessValues;
            RefreshValues(_currentValues);
        });
    }

    /// <summary>
    /// The value infos of the page's components. A definition made without an id gets one from its
    /// variable name, so the same variable is the same value on every page.
    /// </summary>
    private Dictionary<ComponentId, IProcessValueInfo> GetValueInfos()
    {
        if (_values.Count == 0 && _defaultElementValues.Count > 0)
        {
            _hmiSettings ??= _projectService.GetHmiSettings();
            foreach (var (componentId, definition) in _defaultElementValues)
            {
                if (definition.VariableId == Guid.Empty)
                {
                    definition.VariableId = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(definition.VariableFullPlcName)));
                }
                _values[componentId] = InternalProcessValueInfoHelper.CreateValueInfo(definition, _hmiSettings);
            }
        }

        return _values;
    }

    private ValuesConnectionRegistrationId? HandleRegistration(List<IProcessValueInfo> valuesToRegister)
    {
        if (valuesToRegister.Any(info => !_registeredProcessValues.ContainsKey(info.Id)))
        {
            _registeredProcessValues = valuesToRegister.DistinctBy(info => info.Id).ToDictionary(item => item.Id);
            var registration = ValuesConnectionRegistration.Create(_registeredProcessValues.Values.ToArray());
            _valuePollingService.RegisterValues(registration);
            _currentRegistration = registration.Id;
        }

        return _currentRegistration;
    }

    /// <summary>The last value read for the component, or null before the first read.</summary>
    protected IProcessValue? GetValue(ComponentId componentId) =>
        GetValueInfos().TryGetValue(componentId, out var info) && _currentValues.TryGetValue(info.Id, out var value) ? value : null;

    /// <summary>A button whose value is on shows as pressed.</summary>
    protected string GetButtonStyle(ButtonComponent? button) =>
        button is not null && GetValue(button.ComponentId)?.Value is true ? "background-color: #3C9345; color: #FFF;" : string.Empty;

    protected Task ToggleProcessValue(ButtonEventArgs e) =>
        Write(e.ComponentId, ProcessValueHandle.Switch, GetValue(e.ComponentId)?.Value is not true);

    protected Task SetProcessValue(ComponentEventInfo eventInfo, bool value) =>
        Write(eventInfo.ComponentId, ProcessValueHandle.SetValue, value);

    /// <summary>The text is converted to the variable's type; text that does not convert is not written.</summary>
    protected Task SetProcessValue(TextBoxEventArgs e)
    {
        if (!GetValueInfos().TryGetValue(e.ComponentId, out var info))
        {
            return Task.CompletedTask;
        }

        try
        {
            return Write(e.ComponentId, ProcessValueHandle.TextInput, Convert.ChangeType(e.Text, info.DataType, CultureInfo.InvariantCulture));
        }
        catch (Exception exception) when (exception is FormatException or InvalidCastException or OverflowException)
        {
            return Task.CompletedTask;
        }
    }

    private async Task Write(ComponentId componentId, ProcessValueHandle handle, object value)
    {
        if (_velreNiaValueHandler is null || !GetValueInfos().TryGetValue(componentId, out var info))
        {
            return;
        }

        await _velreNiaValueHandler.HandleEvent(new ComponentEventArgs
        {
            EventInfo = new ComponentEventInfo { ComponentId = componentId },
            ProcessInfo = new ComponentProcessInfo([new ProcessValueHandleInfo(info, handle, value)])
        });
    }

    public void Dispose()
    {
        _valuePollingService.OnIntervalElapsed -= IntervalElapsed;
    }
}
