/*
 * Shows the browsable properties of SelectedObject as a sortable, filterable list of PropertyItems
 * and forwards their edits as EntryEditChanged. Assigning an object runs BuildItems, which reads
 * property descriptors, applies display, editor, enable and visibility attributes, creates an
 * editor from the EditorFactory and subscribes to its EditChanged. RefreshView sorts the ListBox's
 * default collection view either by name alone or by order, category and name, and the search
 * filter matches name, category or description. The _viewIsBuilding and _viewIsLoading flags stop
 * edits from being forwarded while items are built, rebound or first loaded.
 */
using Calsavex.Controls.Wpf.Controls;
using Calsavex.Wpf.ViewModel;
using GarreZa.Controls.PropertyGrid.Converter;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace GarreZa.Controls.PropertyGrid.View;

public partial class PropertyGrid : UserControl, INotifyPropertyChanged {
    #region fields

    /// <summary>
    /// BuildItems fills this list in descriptor order and CleanupItems empties it, while the order
    /// shown on screen comes from RefreshView's sort.
    /// </summary>
    private ObservableCollection<PropertyItem> _items = new();

    /// <summary>
    /// This is true while OnLoaded refreshes or the Items setter notifies, and
    /// PropertyUserControl_EditChanged drops edits raised during that time.
    /// </summary>
    private bool _viewIsLoading;

    private object? _selectedObject;

    private PropertyItem? _selectedItem;

    private string _searchText = string.Empty;

    private bool _alphabetical;

    private EditorFactory? _factory;

    /// <summary>
    /// This stays true for all of BuildItems, including its early return, so changes raised while
    /// editors are created are not forwarded.
    /// </summary>
    private bool _viewIsBuilding;

    #endregion


    #region constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public PropertyGrid() {

        InitializeComponent();

        // This makes the grid itself the binding source for its XAML, so its properties and
        // ResetCommand can be bound by path.
        DataContext = this;

        // Reset is enabled only for a PropertyItem parameter whose CanResetToDefault is true.
        ResetCommand =

            new RelayCommand(

                p => ResetToDefault(p as PropertyItem),

                p => p is PropertyItem item && item.CanResetToDefault);

        _factory = Editors;

        _factory.Register<Brush>(() => new ColorEditor());

        // Factory is reached through the type name, so every grid shares one converter factory,
        // and it belongs to the most recently constructed grid.
        EditorFactoryConverter.Factory = _factory;

        Loaded += OnLoaded;

    }

    private void OnLoaded(object sender, RoutedEventArgs e) {

        // Edits raised during the first sort are ignored, and finally clears the flag even if
        // RefreshView throws.
        _viewIsLoading = true;

        try {

            RefreshView();

        } finally {

            _viewIsLoading = false;

        }

    }

    private void ListBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {

        // This selects the row on the first press, even when the click lands on its editor.
        if (sender is ListBoxItem item && !item.IsSelected) {

            item.IsSelected = true; // Pick the item

            e.Handled = false; // Let MultiSelect kick in

        }

    }

    /// <summary>
    /// This property is public so callers can register more editors, and it is the same instance
    /// the constructor stores in _factory.
    /// </summary>
    public EditorFactory Editors { get; } = new();

    /// <summary>
    /// Selected object
    /// </summary>
    public object? SelectedObject {

        get => _selectedObject;

        set {

            // The comparison is by reference, so assigning the same instance does not rebuild,
            // while any other value, null included, clears and rebuilds the items.
            if (_selectedObject != value) {

                _selectedObject = value;

                BuildItems();

                OnPropertyChanged(nameof(SelectedObject));

            }

        }

    }

    /// <summary>
    /// Items
    /// </summary>
    public ObservableCollection<PropertyItem> Items {

        get => _items;

        set {

            if (Equals(_items, value)) {

                return;

            }

            // Edit events that rebinding may raise are suppressed during the notification, and
            // SelectedItem is re-announced afterwards so bindings read it again.
            _viewIsLoading = true;

            try {

                _items = value;

                OnPropertyChanged(nameof(Items));

            } finally {

                _viewIsLoading = false;

            }

            OnPropertyChanged(nameof(SelectedItem));

        }

    }

    /// <summary>
    /// Selected Item
    /// </summary>
    public PropertyItem? SelectedItem {

        get => _selectedItem;

        set {

            if (Equals(_selectedItem, value)) {

                return;

            }

            _selectedItem = value;

            OnPropertyChanged(nameof(SelectedItem));

        }

    }

    /// <summary>
    /// Search text for filter
    /// </summary>
    public string SearchText {

        get => _searchText;

        set {

            // The comparison is ordinal, so a change of case alone counts as new, and the setter
            // only notifies while the delayed search handler applies the filter.
            if (string.Equals(_searchText, value, StringComparison.Ordinal)) {

                return;

            }

            _searchText = value;

            OnPropertyChanged(nameof(SearchText));

        }

    }

    public bool Alphabetical {

        get => _alphabetical;

        set {

            if (_alphabetical == value) {

                return;

            }

            _alphabetical = value;

            OnPropertyChanged(nameof(Alphabetical));

            RefreshView();

        }

    }

    public ICommand ResetCommand { get; }

    #endregion


    #region functions

    /// <summary>
    /// Build the view
    /// </summary>
    private void BuildItems() {

        try {

            _viewIsBuilding = true;

            // The old editors are detached and cleared first, so a null object ends with an empty,
            // refreshed list.
            CleanupItems();

            if (_selectedObject == null) {

                RefreshView();

                return;

            }

            // Descriptors are filtered twice for browsability, and the category-then-name order
            // only fixes the insertion order in Items.
            var props =

                TypeDescriptor.GetProperties(_selectedObject, new[] { BrowsableAttribute.Yes })

                    .Cast<PropertyDescriptor>()

                    .Where(p => p.IsBrowsable)

                    .OrderBy(p => p.Category) // <-- include category in query order

                    .ThenBy(p => p.DisplayName);

            foreach (var prop in props) {

                // A blank category becomes Misc and a blank display name falls back to the
                // property name.
                var cat = string.IsNullOrWhiteSpace(prop.Category) ? "Misc" : prop.Category;

                var name = string.IsNullOrWhiteSpace(prop.DisplayName) ? prop.Name : prop.DisplayName;

                var attrsDefault = prop.Attributes.OfType<DefaultValueAttribute>().FirstOrDefault();

                var defaultValue = attrsDefault?.Value;

                // This is true when HideDisplayNameAttribute is absent, so the label shows by
                // default, and the value is also kept in ShowDisplayNameAttributeSet for later
                // visibility checks.
                var hideDisplayName = !prop.Attributes.OfType<GarreZa.Controls.PropertyGrid.Attributes.HideDisplayNameAttribute>().Any();

                var item = new PropertyItem(_selectedObject, prop) {

                    Category = cat,

                    DisplayName = name,

                    Description = prop.Description ?? string.Empty,

                    DefaultValue = defaultValue,

                    ShowDisplayNameAttributeSet = hideDisplayName, // When display attribute is set, we want DisplayName visible to be set from binding

                    ShowDisplayName = hideDisplayName,

                    IsEnabled = true

                };


                // When using systemAttribute for displayName instead of telerik

                // Customize FROM attributes

                if (prop.Attributes.OfType<System.ComponentModel.DataAnnotations.DisplayAttribute>().Any()) {

                    // DisplayAttribute values replace the descriptor values only where they are
                    // set, and the Get methods return localized text when the attribute names a
                    // resource type.
                    var attr = prop.Attributes.OfType<System.ComponentModel.DataAnnotations.DisplayAttribute>().First();

                    if (attr.Name != null) {

                        item.DisplayName = attr.GetName();

                    }

                    if (attr.Description != null) {

                        item.Description = attr.GetDescription();

                    }

                    if (attr.GroupName != null) {

                        item.Category = attr.GetGroupName();

                    }

                    // An item with no Order gets 99999999 and sorts after the ordered items, so
                    // Order 1 in category Z comes before an unordered property in category A.
                    item.Order = attr.GetOrder() == null ? 99999999 : (int)attr.GetOrder()!;

                }

                // CustomEditorAttribute

                if (prop.Attributes.OfType<CustomEditorAttribute>().Any()) {

                    var attr = prop.Attributes.OfType<CustomEditorAttribute>().First();

                    item.CustomEditorType = attr.EditorType;

                }

                // Check when Component is disabled (greyed out)

                if (prop.Attributes.OfType<GarreZa.Controls.PropertyGrid.Attributes.ComponentEnableBindingAttribute>().Any()) {

                    var attr = prop.Attributes.OfType<GarreZa.Controls.PropertyGrid.Attributes.ComponentEnableBindingAttribute>().First();

                    // The binding name is kept so ListBoxPropertyList_SelectionChanged can read
                    // the enabled state again later.
                    item.EnabledBindingName = attr.BindingName;

                    item.IsEnabled = ReflectionHelper.GetEnableValue(_selectedObject, item.EnabledBindingName);

                }

                // Check when Component should contain any value at all

                if (prop.Attributes.OfType<GarreZa.Controls.PropertyGrid.Attributes.ComponentVisibleBindingAttribute>().Any()) {

                    var attr = prop.Attributes.OfType<GarreZa.Controls.PropertyGrid.Attributes.ComponentVisibleBindingAttribute>().First();

                    item.VisibleBindingName = attr.BindingName;

                    var isVisible = ReflectionHelper.GetVisibleValue(_selectedObject, item.VisibleBindingName);

                    item.IsVisible = isVisible;

                    // A hidden item also hides its label, and a visible one shows its label only
                    // if HideDisplayNameAttribute was absent.
                    item.ShowDisplayName = isVisible && item.ShowDisplayNameAttributeSet;

                }

                // Create editor control

                if (item.CustomEditorType != null) {

                    // The type from CustomEditorAttribute takes precedence over the factory's
                    // type-based editor.
                    item.Control = _factory.CreateCustomEditor(item);

                }

                else {

                    item.Control = _factory.CreateEditor(item);

                }

                item.Control.EditChanged += PropertyUserControl_EditChanged;

                Items.Add(item);

            }

            RefreshView();

        } finally {

            _viewIsBuilding = false;

        }

    }

    private void CleanupItems() {

        // Handlers are removed before Clear so that editors of a previous object no longer reach
        // PropertyUserControl_EditChanged.
        foreach (var item in Items) {

            item.Control.EditChanged -= PropertyUserControl_EditChanged;

        }

        Items.Clear();

    }

    private void RefreshView() {

        // GetDefaultView returns null while ItemsSource is null, and then there is nothing to
        // sort.
        var src = (CollectionView)CollectionViewSource.GetDefaultView(ListBoxPropertyList.ItemsSource);

        if (src == null) {

            return;

        }

        // The sort is cleared first so that sort descriptions do not pile up across refreshes.
        src.SortDescriptions.Clear();

        if (Alphabetical) {

            src.SortDescriptions.Add(new SortDescription(nameof(PropertyItem.DisplayName), ListSortDirection.Ascending));

        }

        else {

            // The grouped mode ranks Order above Category, and DisplayName only breaks ties.
            src.SortDescriptions.Add(new SortDescription(nameof(PropertyItem.Order), ListSortDirection.Ascending));

            src.SortDescriptions.Add(new SortDescription(nameof(PropertyItem.Category), ListSortDirection.Ascending));

            src.SortDescriptions.Add(new SortDescription(nameof(PropertyItem.DisplayName), ListSortDirection.Ascending));

        }

        src.Refresh();

    }

    /// <summary>
    /// Filter a collection view of PropertyItem.
    /// </summary>
    private void PropertyItemsView_Filter(object sender, FilterEventArgs e) {

        // Anything that is not a PropertyItem is hidden, and an empty or whitespace search shows
        // every item.
        if (e.Item is not PropertyItem item) {

            e.Accepted = false;

            return;

        }

        if (string.IsNullOrWhiteSpace(SearchText)) {

            e.Accepted = true;

            return;

        }

        // The trimmed text is matched case-insensitively in the current culture, so " col "
        // matches a name "Color" or a category "Colors", and a null description counts as no
        // match.
        var txt = SearchText.Trim();

        e.Accepted =

            item.DisplayName.Contains(txt, StringComparison.CurrentCultureIgnoreCase) ||

            item.Category.Contains(txt, StringComparison.CurrentCultureIgnoreCase) ||

            (item.Description?.Contains(txt, StringComparison.CurrentCultureIgnoreCase) ?? false);

    }

    /// <summary>
    /// Reset property to default value (if default value exists)
    /// </summary>
    /// <param name="item"></param>
    private void ResetToDefault(PropertyItem? item) {

        if (item == null) {

            return;

        }

        // A non-null default from DefaultValueAttribute goes through the item's ConvertFrom, while
        // a null or missing default falls through to the type's default.
        if (item.DefaultValue != null) {

            // Reset to explicitly defined DefaultValue

            item.Value = item.ConvertFrom(item.DefaultValue);

            return;

        }

        var type = item.PropertyType;

        // A value type gets its zero value, such as 0 for int or false for bool, and a reference
        // type gets null.
        var target = type.IsValueType ? Activator.CreateInstance(type) : null;

        item.Value = target;

    }

    /// <summary>
    /// Property changed
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged(string name) {

        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

    }

    private void PropertyList_PreviewMouseWheel(object sender, MouseWheelEventArgs e) {

    }

    private void SearchTextBoxItemFilter_TextInputDelayElapsed(object sender, string searchText) {

        // SearchText is set before RefreshView because the filter reads it while the view
        // refreshes.
        SearchText = searchText;

        RefreshView();

    }

    private void ListBoxPropertyList_SelectionChanged(object sender, SelectionChangedEventArgs e) {

        var sw = Stopwatch.StartNew();

        // For each property that has a BindingName attribute, try and get the value

        var descriptors = TypeDescriptor.GetProperties(_selectedObject).Cast<PropertyDescriptor>();

        foreach (var item in Items) {

            // Only items that carry a binding name are checked, and only against a matching
            // property descriptor of the selected object, re-reading state just as BuildItems
            // does.
            if (item.EnabledBindingName != null || item.VisibleBindingName != null) {

                foreach (var prop in descriptors) {

                    if (item.EnabledBindingName != null && item.EnabledBindingName == prop.Name) {

                        item.IsEnabled = ReflectionHelper.GetEnableValue(_selectedObject, item.EnabledBindingName);

                    }

                    if (item.VisibleBindingName != null && item.VisibleBindingName == prop.Name) {

                        var isVisible = ReflectionHelper.GetVisibleValue(_selectedObject, item.VisibleBindingName);

                        item.IsVisible = isVisible;

                        item.ShowDisplayName = isVisible && item.ShowDisplayNameAttributeSet;

                    }

                }

            }

        }

        sw.Stop();

        var el = sw.ElapsedMilliseconds;

    }

    /// <summary>
    /// The grid is the sender for each editor change that PropertyUserControl_EditChanged lets
    /// through.
    /// </summary>
    public event EventHandler<PropertyEditEndedEventArgs> EntryEditChanged;

    private void PropertyUserControl_EditChanged(object sender, PropertyEditEndedEventArgs e) {

        // Changes are dropped while the list is empty, being built or first loaded, and when a
        // PropertyContentBase object has CanFirePropertyEditChanged set to false.
        if (Items.Count <= 0 || _viewIsBuilding || _viewIsLoading) {

            return;

        }

        if (_selectedObject is PropertyContentBase selected && !selected.CanFirePropertyEditChanged) {

            return;

        }

        RaiseItemChangedEvent(e);

    }

    /// <summary>
    /// This is internal so other code in the assembly can raise EntryEditChanged without the checks
    /// in PropertyUserControl_EditChanged.
    /// </summary>
    internal void RaiseItemChangedEvent(PropertyEditEndedEventArgs args) {

        EntryEditChanged?.Invoke(this, args);

    }

    #endregion

}
