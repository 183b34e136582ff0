/*
 * Shows and edits the parameter target of one process value connection entry through a
 * button-style selection set. InitializeAsync takes the entry and its sibling collection from
 * InitData, fills the selection set, and only then attaches the button-click and selection-changed
 * handlers. Dispose detaches those same two handlers. When the selection changes, the new id and
 * name are written straight into the entry's SelectedItem, and TargetChanged is raised with that
 * entry. The button handler opens a dialog for picking a BOOL parameter and returns the item to
 * select.
 */
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.PlcOpen.Types;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Features.ProcessValues.Model;
using GarreZa.Features.Parameters.View;
using GarreZa.Property.Model;
using GarreZa.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace GarreZa.Features.ProcessValues.ViewModel;

internal class ProcessValueConnectionDetailsViewModel : ViewModelInitDataBase<(ProcessValueConnectionTableEntry, ObservableCollection<ProcessValueConnectionTableEntry>)>
{
    private ObservableCollection<ProcessValueConnectionTableEntry> _connections = new();
    /// <summary>
    /// Raised after the entry's SelectedItem has been updated from a selection change, with the
    /// edited entry as the argument.
    /// </summary>
    public EventHandler<ProcessValueConnectionTableEntry> TargetChanged;

    /// <summary>
    /// Lists every ProcessValueConnectionType enum value, so a view can offer all connection types.
    /// </summary>
    private IEnumerable<ProcessValueConnectionType> _connectionTypes =
        Enum.GetValues(typeof(ProcessValueConnectionType)).Cast<ProcessValueConnectionType>();

    private ProcessValueConnectionTableEntry _processValueConnection;
    [Notify]
    public ProcessValueConnectionTableEntry ProcessValueConnection
    {
        get => _processValueConnection;
        set
        {
            if (value == _processValueConnection) return;
            _processValueConnection = value;
            OnPropertyChanged();
        }
    }
    public ObservableCollection<ProcessValueConnectionTableEntry> Connections
    {
        get => _connections;
        set
        {
            if (Equals(_connections, value)) return;
            _connections = value;
            OnPropertyChanged();
        }
    }

    public IEnumerable<ProcessValueConnectionType> ConnectionTypes
    {
        get => _connectionTypes;
        set
        {
            if (Equals(_connectionTypes, value)) return;
            _connectionTypes = value;
            OnPropertyChanged();
        }
    }

    private ButtonSelectionSet<Guid> _target = new();
    public ButtonSelectionSet<Guid> Target
    {
        get => _target;
        set
        {
            if (Equals(Target, value)) return;
            _target = value;
            OnPropertyChanged();
        }
    }

    public override void Initialize()
    {
    }

    public override Task InitializeAsync()
    {
        // InitData must be set before this runs, because the entry is read from it here.
        ProcessValueConnection = InitData.Item1;
        Connections = InitData.Item2;
        // The handlers are attached only after the list and its initial selection exist, so
        // building the list never runs TargetSelectedItemChanged.
        BuildTargetButton();
        Target.ButtonClickExecution += OpenParameterSelectionWindow; 
        Target.SelectedItemChanged += TargetSelectedItemChanged;
        return Task.CompletedTask;
    }

    private void BuildTargetButton()
    {
        Target.Items.Clear();

        // Guid.Empty with "None" is always the first item, and every fallback selection relies on
        // it.
        Target.Items.Add(new SelectionValue<Guid>(Guid.Empty, "None"));

        // The current target is added only when it has a non-empty id and a non-empty display
        // text. A stored id without a name therefore leaves only "None" in the list.
        if (ProcessValueConnection.SelectedItem?.Id is not null && ProcessValueConnection.SelectedItem?.Id != Guid.Empty)
        {
            if (!string.IsNullOrEmpty(ProcessValueConnection.SelectedItem?.DisplayText))
            {
                var existing = new SelectionValue<Guid>(ProcessValueConnection.SelectedItem.Id, ProcessValueConnection.SelectedItem.DisplayText);

                if (!Target.Items.Any(x => x.Value == existing.Value))
                    Target.Items.Add(existing);
            }
        }

        // Falls back to "None" when no item matches the entry's id. For example, an entry with a
        // known id but no display text ends up showing "None".
        Target.SelectedItem = Target.Items.FirstOrDefault(x => x.Value == ProcessValueConnection.SelectedItem?.Id) ?? Target.Items.First();
    }

    private void TargetSelectedItemChanged(object sender, SelectionValue<Guid> e)
    {
        ProcessValueConnection.SelectedItem.Id = e?.Value ?? Guid.Empty;
        // Choosing "None" stores an empty display text, so the "None" label is never copied into
        // the entry.
        ProcessValueConnection.SelectedItem.DisplayText = e?.Value != Guid.Empty ? e?.DisplayText ?? string.Empty : string.Empty;

        TargetChanged?.Invoke(this, ProcessValueConnection);
    }

    /// <summary>
    /// Returns the item that should be selected after the dialog. If the dialog is cancelled or
    /// nothing is picked, it returns the item matching the previous selection, or null if there was
    /// none.
    /// </summary>
    private SelectionValue<Guid> OpenParameterSelectionWindow()
    {
        var config = ContainerWindowConfig.DefaultNoButtonResizeByContent(ProcessValuesResource.SelectParameterView_Title);
        var parameterSelectionView =
            new ParameterSelectionView(new ParameterCollectionId(Guid.Empty), PlcOpenSimpleDataTypes.BOOL);

        var window = new ContainerWindow(config, parameterSelectionView);
        var isOk = window.ShowDialog();

        var lastSelected = Target.SelectedItem;
        if (isOk == true && parameterSelectionView.SelectedParameter != null)
        {
            var param = parameterSelectionView.SelectedParameter;
            var existing = new SelectionValue<Guid>(param.Id.Guid, param.Name);

            if (!Target.Items.Any(x => x.Value == param.Id.Guid))
                Target.Items.Add(existing);

            // Returns the item already in the list for that Guid, so a parameter picked twice
            // yields the same instance and not a duplicate.
            return Target.Items.First(x => x.Value == param.Id.Guid);
        }

        return Target.Items.FirstOrDefault(x => x.Value == lastSelected?.Value);
    }

    public override void Dispose()
    {
        Target.ButtonClickExecution -= OpenParameterSelectionWindow; 
        Target.SelectedItemChanged -= TargetSelectedItemChanged;
    }
}
