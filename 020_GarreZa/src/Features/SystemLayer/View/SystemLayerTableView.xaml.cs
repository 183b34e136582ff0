/*
 * Hosts the operand table in a Telerik grid. Initialize rebuilds all columns (the fixed ones plus
 * one per visible zone) and rebinds the rows. Every zone edit here either goes through
 * TableDataModificationHelper or changes a ZoneInfo in place, and then runs a full Initialize. A
 * selected cell or column becomes the current zone, published through ZoneSelectionChanged.
 * Operand keys on selected zone cells replace the cell values and raise OperandChanged. _data
 * holds the current data set, which the other members read.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Amarok.Events;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Shared.Types.Nothing;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace GarreZa.Features.SystemLayer.View;

/// <summary>
/// The operand table of the system layer: one row per step, one column per visible zone. Selecting a
/// cell selects its zone; a key on a zone cell sets the operand of that zone in that step.
/// </summary>
public partial class SystemLayerTableView : UserControl
{
    private const string ZoneHeaderStyle = "ZoneHeaderCellStyle";

    private readonly EventSource<Maybe<ZoneValue>> _zoneSelectionChanged = new();
    private readonly EventSource<Nothing> _operandChanged = new();
    /// <summary>
    /// Starts empty, so ZoneInfos and AddNewColumn work before the first Initialize.
    /// </summary>
    private OperandTableDataSet _data = new([], []);
    /// <summary>
    /// Created on the first Initialize and shared by all zone columns afterwards.
    /// </summary>
    private OperandCellStyle? _cellStyle;
    /// <summary>
    /// The previous key, kept so an operand can come from a two-key sequence in PreviewKeyDown.
    /// </summary>
    private Key _lastKey;

    public SystemLayerTableView()
    {
        InitializeComponent();
    }

    internal Event<Maybe<ZoneValue>> ZoneSelectionChanged => _zoneSelectionChanged.Event;

    internal Event<Nothing> OperandChanged => _operandChanged.Event;

    internal Maybe<ZoneValue> CurrentlySelectedZone { get; private set; } = Maybe.Nothing<ZoneValue>();

    internal IReadOnlyList<ZoneInfo> ZoneInfos => _data.ZoneInfos;

    internal HashSet<StepId> UsedStepInfo { get; private set; } = [];

    internal OperandTableDataSet GetCurrentData() => _data;

    internal void Initialize(List<OperandTableEntry> entries, List<ZoneInfo> zoneInfos)
    {
        _data = new OperandTableDataSet(entries, zoneInfos);
        // Every step that has a row counts as used.
        UsedStepInfo = entries.Select(e => e.StepId).ToHashSet();
        _cellStyle ??= new OperandCellStyle();

        // The rows are detached while the columns are rebuilt and attached again once all columns
        // are in place.
        RadGridViewOperands.ItemsSource = null;
        RadGridViewOperands.Columns.Clear();
        foreach (var column in OperandTableHelper.CreateFixedDefaultOperandColumns())
        {
            RadGridViewOperands.Columns.Add(column);
        }

        // Hidden zones keep their cell values in _data but get no column.
        foreach (var zoneInfo in zoneInfos.Where(z => z.IsVisible))
        {
            var column = OperandTableHelper.CreateZoneColumn(zoneInfo);
            column.HeaderCellStyle = OperandTableHelper.GetZoneHeaderStyle(this, zoneInfo, ZoneHeaderStyle);
            column.CellStyleSelector = _cellStyle;
            RadGridViewOperands.Columns.Add(column);
        }

        RadGridViewOperands.ItemsSource = entries;
        // The selection is reset without raising ZoneSelectionChanged; ChangeZone reselects its
        // zone afterwards.
        CurrentlySelectedZone = Maybe.Nothing<ZoneValue>();
    }

    internal void SelectColumn(ZoneId zoneId)
    {
        // Columns are matched through their Tag; a column whose Tag is not a ZoneValue never
        // matches. An unknown id deselects every column and sets the selection to Nothing.
        var column = RadGridViewOperands.Columns.FirstOrDefault(c => c.Tag is ZoneValue value && value.ZoneInfo.ZoneId.Equals(zoneId));
        foreach (var other in RadGridViewOperands.Columns)
        {
            other.IsSelected = other == column;
        }

        SetSelectedZone(column?.Tag as ZoneValue);
    }

    /// <summary>
    /// Appends the new zone after all existing zones.
    /// </summary>
    internal ZoneId AddNewColumn(ZoneType zoneType) => AddZone(zoneType, _data.ZoneInfos.Count);

    /// <summary>
    /// Inserts after the given zone. An unknown id makes FindIndex return -1, so the new zone goes
    /// to index 0.
    /// </summary>
    internal ZoneId AddNewColumnAfter(ZoneType zoneType, ZoneId zoneId) =>
        AddZone(zoneType, _data.ZoneInfos.FindIndex(z => z.ZoneId.Equals(zoneId)) + 1);

    internal void RenameZone(ZoneId zoneId, string name) => ChangeZone(zoneId, zone => zone.HeaderText = name);

    /// <summary>
    /// An empty Guid clears the extension instead of storing it.
    /// </summary>
    internal void RefreshExtension(ZoneId zoneId, ZoneId extension) =>
        ChangeZone(zoneId, zone => zone.Extension = extension.Guid == Guid.Empty ? Maybe.Nothing<ZoneId>() : Maybe.From(extension));

    /// <summary>
    /// A new zone is a user zone named after its kind and the next free number, e.g. "In3".
    /// </summary>
    private ZoneId AddZone(ZoneType zoneType, int index)
    {
        // For example, with In1 and In2 present the loop stops at 3 and the header is In3. Gaps
        // are filled first, so with only In2 present the new zone is In1.
        var names = _data.ZoneInfos.Select(z => z.HeaderText).ToHashSet();
        var number = 1;
        while (names.Contains($"{zoneType}{number}")) number++;

        var zone = new ZoneInfo { ZoneId = new ZoneId(Guid.NewGuid()), Type = zoneType, SystemType = SystemZoneType.None, HeaderText = $"{zoneType}{number}" };
        // The helper renumbers the columns and copies the rows; Initialize then rebinds the grid
        // to the new set.
        var data = TableDataModificationHelper.AddZone(_data, zone, index);
        Initialize(data.TableEntries, data.ZoneInfos);
        return zone.ZoneId;
    }

    private void ChangeZone(ZoneId zoneId, Action<ZoneInfo> change)
    {
        // The ZoneInfo is changed in place. Each cell keeps its own copy of the header, so those
        // copies are refreshed by matching the same ZoneInfo reference.
        var zone = _data.ZoneInfos.FirstOrDefault(z => z.ZoneId.Equals(zoneId));
        if (zone is null) return;

        change(zone);
        foreach (var value in _data.TableEntries.SelectMany(e => e.ZoneValues).Where(v => v.ZoneInfo == zone))
        {
            value.HeaderText = zone.HeaderText;
        }

        // The full rebuild refreshes the headers, and SelectColumn restores the selection that
        // Initialize cleared.
        Initialize(_data.TableEntries, _data.ZoneInfos);
        SelectColumn(zoneId);
    }

    private void SetSelectedZone(ZoneValue? zoneValue)
    {
        CurrentlySelectedZone = zoneValue is null ? Maybe.Nothing<ZoneValue>() : Maybe.From(zoneValue);
        _zoneSelectionChanged.Invoke(CurrentlySelectedZone);
    }

    private void RadGridViewOperands_SelectedCellsChanged(object? sender, GridViewSelectedCellsChangedEventArgs e)
    {
        // Only the first newly added cell decides the zone; a change that only removes cells
        // leaves the selection as it was.
        var cell = e.AddedCells.FirstOrDefault();
        if (cell is not null)
        {
            SetSelectedZone(cell.Column.Tag as ZoneValue);
        }
    }

    /// <summary>
    /// Sets the operand of the selected zone cells from the key; the cell is replaced so that its
    /// binding shows the new value.
    /// </summary>
    private void RadGridViewOperands_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        // The key is recorded before the filter, so every key, allowed or not, becomes the
        // previous key for the next press.
        var keyBefore = _lastKey;
        _lastKey = e.Key;
        if (!OperandConstants.KeyOperandValues.ContainsKey(e.Key)) return;

        // GetOperandValue combines the previous and current key into the lookup key for the
        // operand number.
        var operand = OperandConstants.KeyOperandValueNumber[OperandTableHelper.GetOperandValue(keyBefore, e.Key)];
        var changed = false;
        foreach (var cell in RadGridViewOperands.SelectedCells)
        {
            if (cell.Item is not OperandTableEntry entry || cell.Column.Tag is not ZoneValue zoneValue) continue;

            // A row's values are indexed by the column's OperandMatrixIndex, which Create and
            // Rebuild keep equal to the zone's position.
            var index = zoneValue.ZoneInfo.OperandMatrixIndex;
            var old = entry.ZoneValues[index];
            // A new ZoneValue replaces the old one, so the collection reports a replacement and
            // the bound cell shows the new value.
            entry.ZoneValues[index] = new ZoneValue { ZoneInfo = old.ZoneInfo, HeaderText = old.HeaderText, Value = operand };
            changed = true;
        }

        if (changed)
        {
            // The key is marked handled only when a zone cell changed, so on fixed columns it
            // keeps its normal grid behaviour.
            e.Handled = true;
            _operandChanged.Invoke(Nothing.Instance());
        }
    }
}
