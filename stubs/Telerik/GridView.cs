// Stand-in for Telerik's WPF grid view (not served): plain WPF items controls with the members the
// studio calls. It keeps columns, selection and group descriptors but draws no grid, edits no cells
// and exports nothing.
#pragma warning disable CS0067 // the stand-in raises only the events it can tell
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Data
{
    public interface IGroupDescriptor { }

    public class GroupDescriptor : IGroupDescriptor
    {
        public string Member { get; set; }
        public ListSortDirection? SortDirection { get; set; }
        public object DisplayContent { get; set; }
    }

    /// <summary>
    /// The values of an enum as items for a combo box column.
    /// </summary>
    public class EnumDataSource
    {
        public static IEnumerable<EnumMemberViewModel> FromType<TEnum>() where TEnum : struct, Enum =>
            Enum.GetValues<TEnum>().Select(value => new EnumMemberViewModel(value)).ToList();
    }

    public class EnumMemberViewModel
    {
        public EnumMemberViewModel(object value)
        {
            Value = value;
            Name = value.ToString();
        }

        public object Value { get; }
        public string Name { get; }
        public string DisplayName => Name;
    }
}

namespace Telerik.Windows.Controls
{
    public enum GridViewSelectionUnit { FullRow, Cell, Mixed }

    public enum GridViewNewRowPosition { None, Top, Bottom, Pinned }

    /// <summary>
    /// Column width; converts from the same text as <see cref="GridLength"/> ("*", "Auto", 120).
    /// </summary>
    [TypeConverter(typeof(GridViewLengthConverter))]
    public readonly struct GridViewLength
    {
        public GridViewLength(double value) : this(new GridLength(value)) { }

        public GridViewLength(GridLength length)
        {
            Length = length;
        }

        public GridLength Length { get; }

        public static implicit operator GridViewLength(double value) => new(value);
    }

    public class GridViewLengthConverter : TypeConverter
    {
        private static readonly GridLengthConverter Inner = new();

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => Inner.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            new GridViewLength((GridLength)Inner.ConvertFrom(context, culture, value));
    }

    public class GridViewColumn : FrameworkContentElement
    {
        public object Header { get; set; }
        public string UniqueName { get; set; }
        public GridViewLength Width { get; set; }
        public double MinWidth { get; set; }
        public bool IsReadOnly { get; set; }
        public Binding IsReadOnlyBinding { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsResizable { get; set; } = true;
        public int DisplayIndex { get; set; }
        public Style HeaderCellStyle { get; set; }
        public Style CellStyle { get; set; }
        public StyleSelector CellStyleSelector { get; set; }
        public DataTemplate CellTemplate { get; set; }
        public DataTemplate ToolTipTemplate { get; set; }
        public int ToolTipShowDuration { get; set; }
        public TextWrapping HeaderTextWrapping { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public string ColumnGroupName { get; set; }
        public bool IsSelected { get; set; }
    }

    public class GridViewBoundColumnBase : GridViewColumn
    {
        public Binding DataMemberBinding { get; set; }
        public Type DataType { get; set; }
        public string GroupMemberPath { get; set; }
        public GridViewEditTriggers EditTriggers { get; set; }
    }

    public class GridViewDataColumn : GridViewBoundColumnBase { }

    public class GridViewComboBoxColumn : GridViewBoundColumnBase
    {
        public IEnumerable ItemsSource { get; set; }
        public Binding ItemsSourceBinding { get; set; }
        public string DisplayMemberPath { get; set; }
        public string SelectedValueMemberPath { get; set; }
        public bool IsLightweightModeEnabled { get; set; }
    }

    public class GridViewCheckBoxColumn : GridViewBoundColumnBase
    {
        public bool AutoSelectOnEdit { get; set; }
    }

    public class GridViewImageColumn : GridViewDataColumn
    {
        public Stretch ImageStretch { get; set; }
    }

    public class GridViewColumnGroup
    {
        public string Name { get; set; }
        public object Header { get; set; }
    }

    /// <summary>
    /// The columns of a grid; the string indexer finds a column by its unique name.
    /// </summary>
    public class GridViewColumnCollection : ObservableCollection<GridViewColumn>
    {
        public GridViewColumn this[string uniqueName] => this.FirstOrDefault(c => c.UniqueName == uniqueName);
    }

    public class GridViewCellInfo
    {
        public GridViewCellInfo(object item, GridViewColumn column)
        {
            Item = item;
            Column = column;
        }

        public object Item { get; }
        public GridViewColumn Column { get; }
    }

    public class GridViewPdfExportOptions
    {
        public bool ShowColumnHeaders { get; set; }
        public bool ShowColumnFooters { get; set; }
        public bool ShowGroupFooters { get; set; }
        public PageOrientation PageOrientation { get; set; }
    }

    public enum PageOrientation { Portrait, Landscape }

    public class GridViewAutoGeneratingColumnEventArgs : EventArgs
    {
        public GridViewColumn Column { get; set; }
        public ItemPropertyInfo ItemPropertyInfo { get; set; }
        public bool Cancel { get; set; }
    }

    public class GridViewCellValidatingEventArgs : EventArgs
    {
        public GridViewCell Cell { get; set; }
        public GridViewRowItem Row { get; set; }
        public object OldValue { get; set; }
        public object NewValue { get; set; }
        public bool IsValid { get; set; } = true;
        public string ErrorMessage { get; set; }
    }

    public class GridViewCellValidationResult
    {
        public string PropertyName { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class GridViewRowValidatingEventArgs : EventArgs
    {
        public GridViewRowItem Row { get; set; }
        public bool IsValid { get; set; } = true;
        public ObservableCollection<GridViewCellValidationResult> ValidationResults { get; } = new();
    }

    public class GridViewCellEditEndedEventArgs : EventArgs
    {
        public GridViewCell Cell { get; set; }
        public object OldData { get; set; }
        public object NewData { get; set; }
        public GridViewEditAction EditAction { get; set; }
    }

    public enum GroupingEventAction { Place, Move, Remove, Sort }

    public class GridViewClipboardEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class GridViewGroupedEventArgs : EventArgs
    {
        public IGroupDescriptor GroupDescriptor { get; set; }
        public GroupingEventAction Action { get; set; }
    }

    public class GridViewBeginningEditRoutedEventArgs : RadRoutedEventArgs
    {
        public GridViewCell Cell { get; set; }
        public GridViewRowItem Row { get; set; }
        public bool? Cancel { get; set; }
    }

    public class SelectionChangeEventArgs : RadRoutedEventArgs
    {
        public SelectionChangeEventArgs(IList<object> removedItems, IList<object> addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList<object> RemovedItems { get; }
        public IList<object> AddedItems { get; }
    }

    /// <summary>
    /// A grid that keeps its columns, selection and group descriptors. Setting SelectedItem raises
    /// SelectionChanged; editing, grouping and export do nothing here.
    /// </summary>
    public class RadGridView : GridViewDataControl
    {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(RadGridView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ObservableCollection<object> SelectedItems { get; } = new();
        public ObservableCollection<GridViewCellInfo> SelectedCells { get; } = new();
        public GridViewColumnCollection Columns { get; } = new();
        public ObservableCollection<GridViewColumnGroup> ColumnGroups { get; } = new();
        public ObservableCollection<IGroupDescriptor> GroupDescriptors { get; } = new();
        public object CurrentItem { get; set; }
        public GridViewCell CurrentCell { get; set; }
        public GridViewRow RowInEditMode { get; set; }
        public bool IsReadOnly { get; set; }
        public bool AutoGenerateColumns { get; set; } = true;
        public SelectionMode SelectionMode { get; set; }
        public GridViewSelectionUnit SelectionUnit { get; set; }
        public GridViewNewRowPosition NewRowPosition { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowInsertRow { get; set; }
        public bool CanUserDeleteRows { get; set; } = true;
        public int FrozenColumnCount { get; set; }
        public IKeyboardCommandProvider KeyboardCommandProvider { get; set; }

        public event EventHandler<SelectionChangeEventArgs> SelectionChanged;
        public event EventHandler<GridViewAutoGeneratingColumnEventArgs> AutoGeneratingColumn;
        public event EventHandler<GridViewAddingNewEventArgs> AddingNewDataItem;
        public event EventHandler<GridViewBeginningEditRoutedEventArgs> BeginningEdit;
        public event EventHandler<GridViewCellEditEndedEventArgs> CellEditEnded;
        public event EventHandler<CellEventArgs> CellLoaded;
        public event EventHandler<GridViewCellValidatingEventArgs> CellValidating;
        public event EventHandler<ColumnReorderingEventArgs> ColumnReordering;
        public event EventHandler<GridViewClipboardEventArgs> Copying;
        public event EventHandler<GridViewClipboardEventArgs> Pasting;
        public event EventHandler<GridViewCellClipboardEventArgs> CopyingCellClipboardContent;
        public event EventHandler DataLoaded;
        public event EventHandler<GridViewDataLoadingEventArgs> DataLoading;
        public event EventHandler<GridViewDeletingEventArgs> Deleting;
        public event EventHandler<GridViewDeletedEventArgs> Deleted;
        public event EventHandler<GridView.GridView.FrozenColumnsChangedEventArgs> FrozenColumnsChanged;
        public event EventHandler<GridViewGroupedEventArgs> Grouped;
        public event EventHandler<RowLoadedEventArgs> RowLoaded;
        public event EventHandler<GridViewRowValidatingEventArgs> RowValidating;
        public event EventHandler<GridViewSelectedCellsChangedEventArgs> SelectedCellsChanged;

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (RadGridView)d;
            grid.SelectedItems.Clear();
            if (e.NewValue != null)
            {
                grid.SelectedItems.Add(e.NewValue);
            }

            grid.SelectionChanged?.Invoke(grid, new SelectionChangeEventArgs(
                e.OldValue is null ? [] : [e.OldValue], e.NewValue is null ? [] : [e.NewValue]));
        }

        public bool CommitEdit() => true;

        public bool CancelEdit() => true;

        public bool CommitRowEdit(GridViewRow row) => true;

        public void Refresh() => Items.Refresh();

        public void UnselectAll() => SelectedItem = null;

        public void ExpandAllGroups() { }

        public void CollapseAllGroups() { }

        /// <summary>
        /// The stand-in renders no grid, so it writes nothing to the stream.
        /// </summary>
        public void ExportToPdf(Stream stream, GridViewPdfExportOptions options) { }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public interface IKeyboardCommandProvider
    {
        IEnumerable<ICommand> ProvideCommandsForKey(Key key);
    }

    public class DefaultKeyboardCommandProvider : IKeyboardCommandProvider
    {
        public DefaultKeyboardCommandProvider(GridViewDataControl grid) { }

        public virtual IEnumerable<ICommand> ProvideCommandsForKey(Key key) => [];
    }

    public class GridViewDataControl : ItemsControl
    {
        public GridViewRow ParentRow { get; set; }
        public bool ShowSearchPanel { get; set; }
    }

    public class GridViewCellBase : ContentControl
    {
        public GridViewColumn Column { get; set; }
    }

    public class GridViewCell : GridViewCellBase
    {
        public object Value { get; set; }
        public GridViewRow ParentRow { get; set; }

        public bool CommitEdit() => true;
    }

    public class GridViewHeaderCell : GridViewCellBase { }

    public class GridViewRowItem : ItemsControl
    {
        public object Item { get; set; }
        public IList<GridViewCellBase> Cells { get; } = new List<GridViewCellBase>();
    }

    public class GridViewRow : GridViewRowItem
    {
        public bool IsSelected { get; set; }
    }

    public class GridViewNewRow : GridViewRowItem { }

    public class GridViewHeaderRow : GridViewRowItem { }

    public class GridViewFooterRow : GridViewRowItem { }

    public class GridViewAddingNewEventArgs : EventArgs
    {
        public object NewObject { get; set; }
        public bool Cancel { get; set; }
    }

    public class GridViewDeletingEventArgs : EventArgs
    {
        public IEnumerable<object> Items { get; set; }
        public bool Cancel { get; set; }
    }

    public class GridViewDeletedEventArgs : EventArgs
    {
        public IEnumerable<object> Items { get; set; }
    }

    public class GridViewCellClipboardEventArgs : EventArgs
    {
        public GridViewCellInfo Cell { get; set; }
        public object Value { get; set; }
        public bool Cancel { get; set; }
    }

    public class GridViewSelectedCellsChangedEventArgs : EventArgs
    {
        public IList<GridViewCellInfo> AddedCells { get; set; } = [];
        public IList<GridViewCellInfo> RemovedCells { get; set; } = [];
    }

    public class GridViewDataLoadingEventArgs : EventArgs { }

    public class ColumnReorderingEventArgs : RadRoutedEventArgs
    {
        public GridViewColumn Column { get; set; }
        public int NewDisplayIndex { get; set; }
        public bool Cancel { get; set; }
    }

    public class RowLoadedEventArgs : EventArgs
    {
        public GridViewRowItem Row { get; set; }
    }

    public class CellEventArgs : EventArgs
    {
        public GridViewCellBase Cell { get; set; }
    }

    public class ColumnGroupDescriptor : IGroupDescriptor
    {
        public GridViewColumn Column { get; set; }
    }

    public enum GridViewEditTriggers { None, CellClick, CurrentCellClick, F2, TextInput, Default }

    public enum GridViewEditAction { Commit, Cancel }

}

namespace Telerik.Windows.Controls.GridView.GridView
{
    public class FrozenColumnsChangedEventArgs : EventArgs
    {
        public int FrozenColumnCount { get; set; }
        public IList<GridViewColumn> AllFrozenColumns { get; set; }
    }
}
