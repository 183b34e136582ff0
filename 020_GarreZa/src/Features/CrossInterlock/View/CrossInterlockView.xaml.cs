/*
 * Editor for the interlock matrix of a zone collection. ReloadAsync reads the zones and the stored
 * interlocks through shared services. Zones become columns or rows through ZoneInfoFilter, each
 * row gets one bool per column, and the grid columns are rebuilt. Any finished cell edit sets the
 * unsaved flag. OnSaveAsync turns the checked cells back into one interlock record per row and
 * writes the updated collection. _columns and _rows are filled together and used by both load and
 * save, so column indices in bindings and in saving must come from the same reload.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Features.CrossInterlock.ViewModel;
using GarreZa.Shell.View.Editor.View;
using Telerik.Windows.Controls;

namespace GarreZa.Features.CrossInterlock.View
{
    /// <summary>
    /// The interlock matrix of a sequence: each zone operated by an HMI button is a row, each zone
    /// that can block it is a column. A checked cell makes the column zone an interlock of the row.
    /// </summary>
    public partial class CrossInterlockView : EditorElementUserControl
    {
        private readonly ZoneInterlockCollectionId _id;
        private readonly ZoneCollectionId _zoneCollectionId;
        private readonly IZoneInterlockService _zoneInterlockService;
        private readonly IZoneService _zoneService;
        /// <summary>
        /// Position i in _columns has ZoneValueIndex i, and every row's bool lists are indexed by
        /// that value.
        /// </summary>
        private List<InterlockColumnInfo> _columns = [];
        private ObservableCollection<InterlockTableData> _rows = [];

        public CrossInterlockView(ZoneInterlockCollectionId id, ZoneCollectionId zoneCollectionId)
        {
            InitializeComponent();
            Initialize<CrossInterlockViewModel>();
            _id = id;
            _zoneCollectionId = zoneCollectionId;
            _zoneInterlockService = ServiceAdapter.GetSharedService<IZoneInterlockService>();
            _zoneService = ServiceAdapter.GetSharedService<IZoneService>();
            // The first load is started without being awaited, so the constructor returns before
            // the grid is filled.
            _ = ReloadAsync();
        }

        public override async Task ReloadAsync()
        {
            // Sorting by ZoneMatrixIndex fixes the order of both the columns and the rows.
            var zones = (await _zoneService.Get(_zoneCollectionId)).Zones
                .OrderBy(z => z.ZoneMatrixIndex)
                .Select(z => new ZoneInfo
                {
                    ZoneId = z.Id,
                    Name = z.Name,
                    UsedAsHmiButton = z.HmiButton,
                    HmiButtonText = z.HmiButtonText,
                    ZoneType = z.ZoneType,
                    SystemZoneType = z.SystemZoneType
                })
                .ToList();
            // ToDictionary throws if two stored interlocks share a SourceZoneId.
            var interlocks = (await _zoneInterlockService.Get(_id)).Interlocks.ToDictionary(x => x.SourceZoneId);

            // The index comes from Select after filtering. For zones A (In), B (Out), C (InOut), A
            // gets index 0, C gets index 1, and B is not a column.
            _columns = zones.Where(ZoneInfoFilter.IsColumnEntry)
                .Select((z, index) => new InterlockColumnInfo { ZoneId = z.ZoneId, ZoneValueIndex = index, ZoneName = z.Name, ZoneType = z.ZoneType, SystemZoneType = z.SystemZoneType })
                .ToList();
            _rows = new(zones.Where(ZoneInfoFilter.IsRowEntry).Select(z =>
            {
                // A zone with no stored interlock gets an empty set, so all its cells start
                // unchecked. Stored targets that are not columns are ignored.
                var targets = interlocks.TryGetValue(z.ZoneId, out var interlock) ? interlock.Values.Select(v => v.TargetZone).ToHashSet() : [];
                // EnabledValues is false only in the column of the row's own zone; every other
                // column is true.
                return new InterlockTableData
                {
                    ZoneId = z.ZoneId,
                    Name = z.Name,
                    HmiButton = z.UsedAsHmiButton,
                    HmiButtonText = z.HmiButtonText,
                    ZoneCrossInterlockValues = new(_columns.Select(c => targets.Contains(c.ZoneId))),
                    EnabledValues = new(_columns.Select(c => !c.ZoneId.Equals(z.ZoneId)))
                };
            }));
            // Columns are rebuilt from the new _columns before ItemsSource is replaced, so the
            // binding indices match the new rows.
            CreateColumns();
            RadGridViewCrossInterlock.ItemsSource = _rows;
            // The grid now matches storage, so the unsaved flag is cleared.
            HasUnsavedChanges = false;
        }

        private void CreateColumns()
        {
            // Clearing first keeps repeated reloads from stacking columns: two fixed read-only
            // text columns come first, then one check box column per entry of _columns.
            RadGridViewCrossInterlock.Columns.Clear();
            RadGridViewCrossInterlock.Columns.Add(new GridViewDataColumn { Header = "HMI Button", DataMemberBinding = new Binding(nameof(InterlockTableData.Name)), IsReadOnly = true });
            RadGridViewCrossInterlock.Columns.Add(new GridViewDataColumn { Header = "HMI Button Text", DataMemberBinding = new Binding(nameof(InterlockTableData.HmiButtonText)), IsReadOnly = true });
            var styleSelector = new CrossInterlockStyleSelector(this);
            foreach (var column in _columns)
            {
                RadGridViewCrossInterlock.Columns.Add(new GridViewCheckBoxColumn
                {
                    UniqueName = column.ZoneId.ToString(),
                    Header = column.ZoneName,
                    DataMemberBinding = new Binding($"{nameof(InterlockTableData.ZoneCrossInterlockValues)}[{column.ZoneValueIndex}]"),
                    AutoSelectOnEdit = true,
                    Tag = column,
                    CellStyleSelector = styleSelector
                });
            }
        }

        /// <summary>
        /// Any ended edit sets the flag, even when the value stayed the same.
        /// </summary>
        private void RadGridViewCrossInterlock_CellEditEnded(object? sender, GridViewCellEditEndedEventArgs e) => HasUnsavedChanges = true;

        /// <summary>
        /// A zone never interlocks itself; rows without a checked cell are stored without values.
        /// </summary>
        public override async Task OnSaveAsync()
        {
            // Only current rows are written, so stored interlocks of zones that are no longer rows
            // are dropped. For a row A with cells checked at A and C, Values holds only C.
            var interlocks = _rows.Select(row => new ZoneInterlockDto(row.Name)
            {
                SourceZoneId = row.ZoneId,
                Values = _columns
                    .Where(c => row.ZoneCrossInterlockValues[c.ZoneValueIndex] && !c.ZoneId.Equals(row.ZoneId))
                    .Select(c => new ZoneInterlockValueDto(c.ZoneName) { TargetZone = c.ZoneId })
                    .ToList()
            }).ToList();
            // The collection is read again and only Interlocks is replaced through the record's
            // with expression, so its other stored properties are kept.
            var collection = await _zoneInterlockService.Get(_id);
            await _zoneInterlockService.Update(collection with { Interlocks = interlocks });
            HasUnsavedChanges = false;
        }
    }

    /// <summary>
    /// Describes one check box column: the target zone and its position in each row's bool lists.
    /// </summary>
    class InterlockColumnInfo
    {
        public ZoneId ZoneId { get; set; }

        internal int ZoneValueIndex { get; set; }

        internal string ZoneName { get; set; }

        internal ZoneType ZoneType { get; set; }

        internal SystemZoneType SystemZoneType { get; set; }

    }

    /// <summary>
    /// One grid row per source zone. Both bool lists hold one entry per column, in column order.
    /// </summary>
    class InterlockTableData
    {
        public ZoneId ZoneId { get; set; }
        public string Name { get; set; }

        public bool HmiButton { get; set; }

        public string HmiButtonText { get; set; }
        public ObservableCollection<bool> ZoneCrossInterlockValues { get; set; }
        public ObservableCollection<bool> EnabledValues { get; set; }
    }

    /// <summary>
    /// Flat copy of the zone fields that the filters and the row and column builders need.
    /// </summary>
    class ZoneInfo
    {
        public bool UsedAsHmiButton { get; set; }

        public ZoneId ZoneId { get; set; }
        internal string Name { get; set; }

        internal ZoneType ZoneType { get; set; }

        internal SystemZoneType SystemZoneType { get; set; }

        internal string HmiButtonText { get; set; }
    }

    internal static class ZoneInfoFilter
    {
        /// <summary>
        /// A row needs an HMI button, a zone type other than InputInverted or Undefined, and no
        /// system zone type.
        /// </summary>
        internal static bool IsRowEntry(ZoneInfo currZoneInfo)
        {
            if (!currZoneInfo.UsedAsHmiButton)
            {
                return false;
            }
            switch (currZoneInfo.ZoneType)
            {
                case ZoneType.InputInverted:
                case ZoneType.Undefined:
                    return false;
            }

            if (currZoneInfo.SystemZoneType != SystemZoneType.None)
            {
                return false;
            }

            return true;
        }

        internal static bool IsColumnEntry(ZoneInfo currZoneInfo)
        {
            // A column needs type In or InOut, and a system zone type of None or Function.
            if (currZoneInfo.ZoneType is not (ZoneType.In or ZoneType.InOut))
            {
                return false;
            }

            if (currZoneInfo.SystemZoneType is not (SystemZoneType.None or SystemZoneType.Function))
            {
                return false;
            }

            return true;
        }
    }
}
