/*
 * Shows and edits a list of CMZ fault entries in a Telerik RadGridView, working directly on a
 * collection owned by a sequence, a hardware zone or a plant; for zones and plants the mode picks
 * one of three fault lists. Each constructor runs BasicInit first so the grid exists, then picks
 * the item and grouping collections, and InitView hooks a property handler onto every item and
 * binds the grid. Grid events then keep the model in step: new rows get the next free ID and
 * language items, cell validation keeps IDs and variable names unique, grouping changes are
 * written back to the parent's group list, and copy and paste use a tab-separated 14-field text
 * format.
 */
using System;
using Calsavex.Wpf.View;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using GarreZa.Project.Service;
using Bridelor.Core;
using Bridelor.Core.BridelorCreatorTypes;

namespace GarreZa.Pages.SequenceEditors.View
{
    /// <summary>
    /// Interaction logic for SequenceCmzFaultsView.xaml
    /// </summary>
    public partial class SequenceCmzFaultsView
        : UserControlBase,
        IPageEndEdit
    {
        /// <summary>
        /// Chosen fault list for zone and plant views; the sequence constructor never sets it, so
        /// there it keeps the enum's default value.
        /// </summary>
        private readonly CmzFaultMode faultMode;
        /// <summary>
        /// Owner of the items; its runtime type (plant, hardware zone or sequence) drives parameter
        /// lookup on paste, language-item routing and the path shown in warning messages.
        /// </summary>
        private readonly IBridelorFolderItem itemParent;
        /// <summary>
        /// The parent's own collection, held by reference: it becomes the grid's ItemsSource and
        /// pasted rows are added straight to it, so the model changes directly.
        /// </summary>
        private Collection<BridelorCreatorCMZ> items;
        /// <summary>
        /// ID handed to the most recent new row; the ID validation lets this value through even
        /// when another item already has it.
        /// </summary>
        private int lastAddedID;
        /// <summary>
        /// Set after the saved grouping has been applied once, so later Loaded events don't add the
        /// same group descriptors again.
        /// </summary>
        private bool groupsLoaded;
        private ICurrentProjectService _projectService;


        /// <summary>
        /// Unique names of grouped columns; each constructor replaces it with the parent's list, so
        /// grouping made in the grid is stored on the model and restored in OnLoaded.
        /// </summary>
        private ObservableCollection<string> GridViewGroups { get; set; } = [];

        private void BasicInit()
        {
            // InitializeComponent must run before InitView, which sets ItemsSource on the grid
            // created from XAML.
            this.InitializeComponent();
            this.Initialize<ViewModel.SequenceCmzFaultsViewModel>();
            // The project service is only read by GetDirectory, to find the plant and zone around
            // the parent.
            _projectService = Calsavex.AppFactory.AppServices.GetService<ICurrentProjectService>();
        }

        public SequenceCmzFaultsView(BridelorCreatorSequence sequence)
        {
            // No faultMode is set here; GetCmzTypeString and AddCMZLanguageItems don't look at the
            // mode when the parent is a sequence.
            BasicInit();
            this.itemParent = sequence;
            this.items = sequence.CMZ;
            this.GridViewGroups = sequence.CmzGridViewGroups;
            InitView();
        }

        public SequenceCmzFaultsView(BridelorCreatorHwZone hwZone, CmzFaultMode mode)
        {
            BasicInit();

            this.itemParent = hwZone;
            this.faultMode = mode;
            // Each mode pairs a fault list with its own group list on the zone; any other value
            // throws after BasicInit has already built the control.
            switch (mode)
            {
                case CmzFaultMode.FatalFaults:
                    this.items = hwZone.TcmzFatalFaults;
                    this.GridViewGroups = hwZone.TcmzFatalGridViewGroups;
                    break;
                case CmzFaultMode.GateFortressFaults:
                    this.items = hwZone.TcmzGateFortressFaults;
                    this.GridViewGroups = hwZone.TcmzGateFortressGridViewGroups;
                    break;
                case CmzFaultMode.WarningFaults:
                    this.items = hwZone.TcmzWarningFaults;
                    this.GridViewGroups = hwZone.TcmzWarningGridViewGroups;
                    break;
                default:
                    throw new System.NotImplementedException();
            }
            InitView();
        }

        public SequenceCmzFaultsView(BridelorCreatorPlant plant, CmzFaultMode mode)
        {
            BasicInit();

            this.itemParent = plant;
            this.faultMode = mode;
            // Same pairing as for a hardware zone, read from the plant's lists; an unknown mode
            // throws.
            switch (mode)
            {
                case CmzFaultMode.FatalFaults:
                    this.items = plant.TcmzFatalFaults;
                    this.GridViewGroups = plant.TcmzFatalGridViewGroups;
                    break;
                case CmzFaultMode.GateFortressFaults:
                    this.items = plant.TcmzGateFortressFaults;
                    this.GridViewGroups = plant.TcmzGateFortressGridViewGroups;
                    break;
                case CmzFaultMode.WarningFaults:
                    this.items = plant.TcmzWarningFaults;
                    this.GridViewGroups = plant.TcmzWarningGridViewGroups;
                    break;
                default:
                    throw new System.NotImplementedException();
            }
            InitView();
        }

        private void RadGridViewSeqZones_CellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            #region Check validity of any ID

            // Column names are compared in lower case, so "ID" and "id" both reach this branch.
            if (e.Cell.Column.UniqueName.ToLower() == "id")
            {
                // Every other item is compared; the row being edited is skipped, so keeping its
                // own ID stays valid.
                foreach (var item in items)
                {
                    if (e.Row != null && e.Row.Item != null && item == e.Row.Item)
                    {//when item is the same dont check for the same id
                        continue;
                    }

                    if (e.NewValue is int i)
                    {
                        // Example: with items holding IDs 1 and 2, changing a third row to 2
                        // fails, unless 2 is lastAddedID.
                        if (i == item.ID && i != lastAddedID)
                        {//the id is not valid!
                            e.IsValid = false;
                            e.ErrorMessage = "ID must be unique!";
                            return;
                        }
                    }
                }
            }
            else if (e.Cell.Column.UniqueName.ToLower() == "variablename")
            {
                // A dot marks the value invalid but the method goes on; if a duplicate name is
                // found below, its message replaces the dot message.
                if (e.NewValue?.ToString()?.Contains('.') == true)
                {
                    e.IsValid = false;
                    e.ErrorMessage = "Please don't use dots \".\" in the name!";
                }

                foreach (var item in items)
                {
                    if (e.Row != null && e.Row.Item != null && item == e.Row.Item)
                    {//when item is the same dont check for the same name
                        continue;
                    }

                    if (e.NewValue is string s)
                    {
                        // string.Equals here is ordinal and case-sensitive, so "xCMZ_1" and
                        // "XCMZ_1" count as different names.
                        if (string.Equals(s, item.VariableName))
                        {//the name is not valid!
                            e.IsValid = false;
                            e.ErrorMessage = "Variable name must be unique!";
                            return;
                        }
                    }
                }
            }

            #endregion
        }
        private void RadGridViewSeqZones_Copying(object sender, GridViewClipboardEventArgs e)
        {
            // Cancelling the grid's own copy leaves only the custom text below on the clipboard.
            e.Cancel = true;
            if (RadGridViewSeqZones.SelectedItems.Any())
            {
                var canvasDataObject = GetTextForClipboard();
                // The range drops the line break AppendLine put after the last row, using
                // Environment.NewLine.Length so it matches the platform's line ending.
                Clipboard.SetText(canvasDataObject[..^Environment.NewLine.Length]);
            }
        }

        /// <summary>
        /// Tab between fields; AddPastedRow splits on the same character.
        /// </summary>
        private char columnDelimiter = '\t';
        /// <summary>
        /// Builds one line per selected CMZ with 14 fields in fixed order; AddPastedRow reads them
        /// back by index, so any change in order or count here must be matched there.
        /// </summary>
        private string GetTextForClipboard()
        {
            var textForClipboard = new StringBuilder();
            foreach (var item in RadGridViewSeqZones.SelectedItems)
            {
                if (item is BridelorCreatorCMZ cmz)
                {
                    _ = textForClipboard.Append(cmz.AutoReset);
                    _ = textForClipboard.Append(columnDelimiter).Append(cmz.DeclarationAsInput);
                    _ = textForClipboard.Append(columnDelimiter).Append(cmz.ErrorDelay);
                    _ = textForClipboard.Append(columnDelimiter).Append(cmz.FaultMode);
                    _ = textForClipboard.Append(columnDelimiter).Append(cmz.HmiText);
                    _ = textForClipboard.Append(columnDelimiter).Append(cmz.Inverted);
                    _ = textForClipboard.Append(columnDelimiter).Append(cmz.ParameterMode);
                    _ = textForClipboard.Append(columnDelimiter).Append(cmz.Section);
                    _ = textForClipboard.Append(columnDelimiter).Append(cmz.VariableName);
                    _ = textForClipboard.Append(columnDelimiter).Append(cmz.Type);
                    // Linked parameters are written as their IDs, or the text NULL when unset; on
                    // paste NULL fails Guid parsing and leaves that link empty.
                    _ = textForClipboard.Append(columnDelimiter).Append(cmz.Parameter != null ? cmz.Parameter.ID : "NULL");
                    _ = textForClipboard.Append(columnDelimiter).Append(cmz.WindowPositiveParameter != null ? cmz.WindowPositiveParameter.ID : "NULL");
                    _ = textForClipboard.Append(columnDelimiter).Append(cmz.WindowNegativeParameter != null ? cmz.WindowNegativeParameter.ID : "NULL");
                    _ = textForClipboard.Append(columnDelimiter).Append(cmz.ParameterInput != null ? cmz.ParameterInput.ID : "NULL");
                    _ = textForClipboard.AppendLine();
                }
            }
            return textForClipboard.ToString();
        }

        private void RadGridViewSeqZones_Pasting(object sender, GridViewClipboardEventArgs e)
        {
            // The grid's own paste is cancelled; each clipboard line becomes a new item instead of
            // overwriting selected cells.
            e.Cancel = true;
            var clipboardText = Clipboard.GetText();
            // Splitting with StringSplitOptions.None keeps empty strings; an empty line, or a
            // clipboard with no text, gives fewer than 14 fields and is skipped in AddPastedRow.
            var lines = clipboardText.Split([Environment.NewLine], System.StringSplitOptions.None);

            if (lines != null)
            {
                foreach (var line in lines)
                {
                    AddPastedRow(line);
                }
            }
        }

        private void RadGridViewSeqZones_Deleted(object sender, GridViewDeletedEventArgs e)
        {
            // Detaches the handler hooked in InitView, OnAddingNewDataItem or AddPastedRow, so
            // deleted items no longer report to this view.
            foreach (var item in e.Items)
            {
                if (item is BridelorCreatorCMZ cmzItem)
                {
                    cmzItem.PropertyChanged -= Cmz_PropertyChanged;
                }
            }
        }

        private void AddPastedRow(string line)
        {
            var values = line.Split([columnDelimiter.ToString()], StringSplitOptions.None);
            // Needs exactly 14 fields and valid enum names for Type (index 9) and ParameterMode
            // (index 6); any other line is dropped without a message. Index 3, the fault mode, is
            // not read back.
            if (values != null && values.Length == 14 && Enum.TryParse(values[9], out ParameterTwinCatType paramType) && Enum.TryParse(values[6], out CmzParameterMode paraMode))
            {
                // The copied ID is not reused: a fresh one comes from GetNextId and the name is
                // made unique, so pasting a row next to its source gives for example xCMZ_3_1.
                // Convert.ToBoolean and Convert.ToInt32 throw on text that isn't a bool or an int.
                var result = new BridelorCreatorCMZ
                {
                    ID = GetNextId(),
                    VariableName = GetNewName(values[8]),
                    Type = paramType,
                    HmiText = values[4],
                    Section = values[7],
                    Inverted = Convert.ToBoolean(values[5]),
                    DeclarationAsInput = Convert.ToBoolean(values[1]),
                    ParameterMode = paraMode,
                    AutoReset = Convert.ToBoolean(values[0]),
                    ErrorDelay = Convert.ToInt32(values[2]),
                    Parent = itemParent,
                };

                // A link is only set when the copied ID parses as a Guid and is found among this
                // parent's parameters (Parameters for a plant, AllParameters otherwise), so links
                // to another owner's parameters are dropped.
                switch (itemParent)
                {
                    case BridelorCreatorPlant plant:
                        if (Guid.TryParse(values[10], out var paraIdPlant) && plant.Parameters.Any(p => p.ID == paraIdPlant))
                        {
                            result.Parameter = plant.Parameters.FirstOrDefault(p => p.ID == paraIdPlant);
                        }
                        if (Guid.TryParse(values[11], out var paraPosIdPlant) && plant.Parameters.Any(p => p.ID == paraPosIdPlant))
                        {
                            result.WindowPositiveParameter = plant.Parameters.FirstOrDefault(p => p.ID == paraPosIdPlant);
                        }
                        if (Guid.TryParse(values[12], out var paraNegIdPlant) && plant.Parameters.Any(p => p.ID == paraNegIdPlant))
                        {
                            result.WindowNegativeParameter = plant.Parameters.FirstOrDefault(p => p.ID == paraNegIdPlant);
                        }
                        if (Guid.TryParse(values[13], out var paraInputIdPlant) && plant.Parameters.Any(p => p.ID == paraInputIdPlant))
                        {
                            result.ParameterInput = plant.Parameters.FirstOrDefault(p => p.ID == paraInputIdPlant);
                        }
                        break;
                    case BridelorCreatorHwZone hwZone:
                        if (Guid.TryParse(values[10], out var paraIdHwZone) && hwZone.AllParameters.Any(p => p.ID == paraIdHwZone))
                        {
                            result.Parameter = hwZone.AllParameters.FirstOrDefault(p => p.ID == paraIdHwZone);
                        }
                        if (Guid.TryParse(values[11], out var paraPosIdHwZone) && hwZone.AllParameters.Any(p => p.ID == paraPosIdHwZone))
                        {
                            result.WindowPositiveParameter = hwZone.AllParameters.FirstOrDefault(p => p.ID == paraPosIdHwZone);
                        }
                        if (Guid.TryParse(values[12], out var paraNegIdHwZone) && hwZone.AllParameters.Any(p => p.ID == paraNegIdHwZone))
                        {
                            result.WindowNegativeParameter = hwZone.AllParameters.FirstOrDefault(p => p.ID == paraNegIdHwZone);
                        }
                        if (Guid.TryParse(values[13], out var paraInputIdHwZone) && hwZone.AllParameters.Any(p => p.ID == paraInputIdHwZone))
                        {
                            result.ParameterInput = hwZone.AllParameters.FirstOrDefault(p => p.ID == paraInputIdHwZone);
                        }
                        break;
                    case BridelorCreatorSequence sequence:
                        if (Guid.TryParse(values[10], out var paraIdSeq) && sequence.AllParameters.Any(p => p.ID == paraIdSeq))
                        {
                            result.Parameter = sequence.AllParameters.FirstOrDefault(p => p.ID == paraIdSeq);
                        }
                        if (Guid.TryParse(values[11], out var paraPosIdSeq) && sequence.AllParameters.Any(p => p.ID == paraPosIdSeq))
                        {
                            result.WindowPositiveParameter = sequence.AllParameters.FirstOrDefault(p => p.ID == paraPosIdSeq);
                        }
                        if (Guid.TryParse(values[12], out var paraNegIdSeq) && sequence.AllParameters.Any(p => p.ID == paraNegIdSeq))
                        {
                            result.WindowNegativeParameter = sequence.AllParameters.FirstOrDefault(p => p.ID == paraNegIdSeq);
                        }
                        if (Guid.TryParse(values[13], out var paraInputIdSeq) && sequence.AllParameters.Any(p => p.ID == paraInputIdSeq))
                        {
                            result.ParameterInput = sequence.AllParameters.FirstOrDefault(p => p.ID == paraInputIdSeq);
                        }
                        break;
                }

                // Hooked before adding, like loaded and newly created items; the Add goes into the
                // parent's collection that the grid shows.
                result.PropertyChanged += Cmz_PropertyChanged;
                items.Add(result);
            }
        }

        /// <summary>
        /// Returns v when unused, else appends _1, _2 and so on until no item has that name.
        /// Example: with xCMZ_3 and xCMZ_3_1 taken, xCMZ_3 gives xCMZ_3_2.
        /// </summary>
        private string GetNewName(string v)
        {
            int i = 0;
            var newName = v;
            if (items.Any(d => d.VariableName == newName))
            {
                i++;
                newName = v + $"_{i}";
                while (items.Any(d => d.VariableName == newName))
                {
                    i++;
                    newName = v + $"_{i}";
                }
            }

            return newName;
        }

        private void RadGridViewSeqZones_Grouped(object sender, GridViewGroupedEventArgs e)
        {
            // Keeps GridViewGroups, and so the parent's stored list, in step with the grid's
            // column grouping; moves and sort changes are not recorded.
            switch (e.Action)
            {
                case GroupingEventAction.Place:
                    if (e.GroupDescriptor is ColumnGroupDescriptor colDescriptor)
                    {
                        GridViewGroups.Add(colDescriptor.Column.UniqueName);
                    }
                    break;
                case GroupingEventAction.Remove:
                    if (e.GroupDescriptor is ColumnGroupDescriptor colDescriptor2)
                    {
                        // If removing throws, the whole list is cleared instead of passing the
                        // exception on to the grid.
                        try
                        {
                            GridViewGroups.Remove(colDescriptor2.Column.UniqueName);
                        }
                        catch
                        {
                            GridViewGroups.Clear();
                        }
                    }
                    break;
                case GroupingEventAction.Move:
                case GroupingEventAction.Sort:
                default:
                    break;
            }
        }

        private void RadGridViewSeqZones_AutoGeneratingColumn(object sender,
            GridViewAutoGeneratingColumnEventArgs e)
        {
            #region bool

            if (e.ItemPropertyInfo.PropertyType == typeof(bool))
            {
                Binding bindingAuto = new(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);

                GridViewCheckBoxColumn columnSafePlace = new()
                {
                    DataMemberBinding = bindingAuto,
                    AutoSelectOnEdit = true,
                };

                // Inverted can't be edited while the row item's IsDigitalModeInActive is true.
                if (e.ItemPropertyInfo.Name == nameof(BridelorCreatorCMZ.Inverted))
                {
                    Binding readOnlyBinding = new(nameof(BridelorCreatorCMZ.IsDigitalModeInActive));
                    columnSafePlace.IsReadOnlyBinding = readOnlyBinding;
                }

                // Only the header gets a tooltip; the cells keep the check box style.
                if (e.ItemPropertyInfo.Name == nameof(BridelorCreatorInputBase.DeclarationAsInput))
                {
                    Style sp = new Style(typeof(GridViewHeaderCell));
                    sp.Setters.Add(new Setter(System.Windows.Controls.ToolTipService.ToolTipProperty, CreatorTypesCommonResource.DeclarationAsHardwareInput_Tooltip));
                    columnSafePlace.HeaderCellStyle = sp;
                }

                if (e.ItemPropertyInfo.Name == nameof(BridelorCreatorCMZ.Inverted))
                {
                    Style sp = new Style(typeof(GridViewHeaderCell));
                    sp.Setters.Add(new Setter(System.Windows.Controls.ToolTipService.ToolTipProperty, CreatorTypesCommonResource.Inverted_DisplayName));
                    columnSafePlace.HeaderCellStyle = sp;
                }
                e.Column = columnSafePlace;
            }

            #endregion

            #region string

            else if (e.ItemPropertyInfo.Name == nameof(BridelorCreatorCMZ.VariableName))
            {
                Binding binding = new(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);

                GridViewDataColumn column = new()
                {
                    DataMemberBinding = binding,
                };

                // The name becomes read-only while IsParameterInputActive is true on the row's
                // item.
                Binding readOnlyBinding = new(nameof(BridelorCreatorCMZ.IsParameterInputActive));
                column.IsReadOnlyBinding = readOnlyBinding;

                e.Column = column;
            }

            #endregion

            #region Enum GridViewComboBoxColumn

            else if (e.ItemPropertyInfo.Name == nameof(BridelorCreatorCMZ.Type))
            {
                // Type is matched by name before the ParameterTwinCatType test below, so it gets
                // the read-only binding and EnumDataSource items, while any other property of that
                // enum type gets the plain combo box.
                Binding binding = new(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
                {
                    GridViewComboBoxColumn column = new()
                    {
                        DataMemberBinding = binding
                    };

                    Binding readOnlyBinding = new(nameof(BridelorCreatorCMZ.IsParameterInputActive));
                    column.ItemsSource = EnumDataSource.FromType<ParameterTwinCatType>();
                    column.IsReadOnlyBinding = readOnlyBinding;
                    // Both paths use Value, so the combo box shows and stores the enum value
                    // itself.
                    column.DisplayMemberPath = "Value";
                    column.SelectedValueMemberPath = "Value";
                    column.IsLightweightModeEnabled = true;
                    e.Column = column;
                }
            }

            else if (e.ItemPropertyInfo.PropertyType == typeof(ParameterTwinCatType))
            {
                Binding binding = new(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
                {

                    GridViewComboBoxColumn column = new()
                    {
                        DataMemberBinding = binding,
                        ItemsSource = System.Enum.GetValues(typeof(ParameterTwinCatType)),
                    };
                    e.Column = column;
                }
            }

            else if (e.ItemPropertyInfo.PropertyType == typeof(CmzParameterMode))
            {
                Binding binding = new(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
                {

                    GridViewComboBoxColumn column = new()
                    {
                        DataMemberBinding = binding,
                        ItemsSource = System.Enum.GetValues(typeof(CmzParameterMode)),
                    };
                    e.Column = column;
                }
            }

            #endregion

            #region Special Columns
            else if (e.ItemPropertyInfo.Name == nameof(BridelorCreatorCMZ.Parameter))
            {
                // The parameter link columns are display-only and drawn from named application
                // resources; FindResource throws if a template is missing.
                Binding binding = new(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
                GridViewDataColumn column = new()
                {
                    CellTemplate = (DataTemplate)Application.Current.FindResource("ParameterGridViewCell"),
                    IsReadOnly = true,
                    DataMemberBinding = binding
                };

                e.Column = column;
            }

            else if (e.ItemPropertyInfo.Name == nameof(BridelorCreatorCMZ.ParameterInput))
            {
                Binding binding = new(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
                GridViewDataColumn column = new()
                {
                    CellTemplate = (DataTemplate)Application.Current.FindResource("ParameterInputGridViewCell"),
                    DataMemberBinding = binding,
                    IsReadOnly = true
                };

                e.Column = column;
            }
            else if (e.ItemPropertyInfo.Name == nameof(BridelorCreatorCMZ.WindowPositiveParameter))
            {
                Binding binding = new(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
                GridViewDataColumn column = new()
                {
                    CellTemplate = (DataTemplate)Application.Current.FindResource("ParameterWindowPositiveGridViewCell"),
                    IsReadOnly = true,
                    DataMemberBinding = binding
                };

                e.Column = column;
            }
            else if (e.ItemPropertyInfo.Name == nameof(BridelorCreatorCMZ.WindowNegativeParameter))
            {
                Binding binding = new(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
                GridViewDataColumn column = new()
                {
                    CellTemplate = (DataTemplate)Application.Current.FindResource("ParameterWindowNegativeGridViewCell"),
                    IsReadOnly = true,
                    DataMemberBinding = binding
                };

                e.Column = column;
            }

            #endregion

            #region Other columns

            else if (e.ItemPropertyInfo.Name == nameof(BridelorCreatorCMZ.ID))
            {
                // The ID column is kept but hidden.
                e.Column.IsVisible = false;
            }
            #endregion
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Restores saved grouping once; Columns[col] finds the column by unique name, the same
            // key RadGridViewSeqZones_Grouped stores.
            if (GridViewGroups != null && !groupsLoaded)
            {
                foreach (string col in GridViewGroups)
                {
                    RadGridViewSeqZones.GroupDescriptors.Add(new ColumnGroupDescriptor { Column = RadGridViewSeqZones.Columns[col] });
                }
                groupsLoaded = true;
            }
            // Resets the main window cursor to its default once the view has loaded.
            Global.MainWindow.Cursor = null;
        }

        private void InitView()
        {
            // Each existing item is hooked and the handler called once by hand, so items still
            // carrying an old expression print their warning when the view opens.
            foreach (var cmz in items)
            {
                cmz.PropertyChanged += Cmz_PropertyChanged;
                Cmz_PropertyChanged(cmz, new(nameof(cmz.Expression)));
            }

            RadGridViewSeqZones.ItemsSource = items;
            // Turns on Telerik's drag reordering of rows for this grid.
            RowReorderBehavior.SetIsEnabled(RadGridViewSeqZones, true);
        }

        private void RadGridViewSeqZones_OnAddingNewDataItem(object sender, GridViewAddingNewEventArgs e)
        {
            // Example: items with IDs 1 and 4 give 5, HmiText "CMZ 5" and VariableName "xCMZ_5".
            var newID = GetNextId();
            // Stored so the ID validation accepts this value for the new row.
            lastAddedID = newID;
            BridelorCreatorCMZ result = new()
            {
                ID = newID,
                HmiText = $"CMZ {newID}",
                VariableName = $"xCMZ_{newID}",
                Parent = itemParent
            };

            // Only warning faults get AutoReset on by default.
            result.AutoReset = faultMode switch
            {
                CmzFaultMode.WarningFaults => true,
                _ => false,
            };

            result.PropertyChanged += Cmz_PropertyChanged;

            e.NewObject = result;
            // Language items are created as soon as the grid asks for the new object.
            AddCMZLanguageItems(result);
        }

        private void AddCMZLanguageItems(BridelorCreatorCMZ cmz)
        {
            // Routes to the LanguageServer call for the parent type and, for plants and zones, the
            // fault mode; sequences have one call, and any other parent type adds nothing.
            switch (itemParent)
            {
                case BridelorCreatorPlant plant:
                    switch (faultMode)
                    {
                        case CmzFaultMode.FatalFaults:
                            LanguageServer.AddTCMZFatalLanguageItems(plant, cmz);
                            break;
                        case CmzFaultMode.GateFortressFaults:
                            LanguageServer.AddTCMZGateFortressLanguageItems(plant, cmz);
                            break;
                        case CmzFaultMode.WarningFaults:
                            LanguageServer.AddTCMZWarningLanguageItems(plant, cmz);
                            break;
                        default:
                            throw new System.NotImplementedException();
                    }
                    break;
                case BridelorCreatorHwZone hwZone:
                    switch (faultMode)
                    {
                        case CmzFaultMode.FatalFaults:
                            LanguageServer.AddTCMZFatalLanguageItems(hwZone, cmz);
                            break;
                        case CmzFaultMode.GateFortressFaults:
                            LanguageServer.AddTCMZGateFortressLanguageItems(hwZone, cmz);
                            break;
                        case CmzFaultMode.WarningFaults:
                            LanguageServer.AddTCMZWarningLanguageItems(hwZone, cmz);
                            break;
                        default:
                            throw new System.NotImplementedException();
                    }
                    break;
                case BridelorCreatorSequence sequence:
                    LanguageServer.AddCMZLanguageItems(sequence, cmz);
                    break;
            }
        }

        private void Cmz_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Warns only for the Expression property and only when ExpressionInternal holds text;
            // the message names the item by its path and variable name.
            if (sender is BridelorCreatorCMZ cmz && e.PropertyName == nameof(cmz.Expression) && !string.IsNullOrEmpty(cmz.ExpressionInternal))
            {
                Global.MainWindow.OutputWriteLine($"'{GetDirectory()}': '{cmz.VariableName}' WARNING BREAKING CHANGE! Expression mode is no longer support with CMZ! Please move over to parameter compare for this CMZ. After next save the following expression is no longer saved anymore {cmz.ExpressionInternal}");
            }
        }

        /// <summary>
        /// Get Next Highest ID
        /// </summary>
        /// <returns>Next highest ID that is available</returns>
        private int GetNextId()
        {
            // An empty list gives 1; otherwise the highest ID plus one, so gaps aren't refilled.
            // Example: IDs 1, 4, 2 give 5. With only zero or negative IDs maxId stays 0 and the
            // result is 1.
            if (items.Count == 0)
            {
                return 1;
            }
            var maxId = 0;
            foreach (var item in items)
            {
                if (item.ID > maxId)
                {
                    maxId = item.ID;
                }
            }
            return maxId + 1;
        }

        private string GetDirectory()
        {
            // Finds the plant, and for a sequence the zone, around the parent by reference in the
            // current project. Example: plant P1, zone Z2, sequence S3 gives P1\Z2\S3\CMZ.
            if (itemParent is BridelorCreatorHwZone)
            {
                foreach (var plant in _projectService.CurrentProjectSettings.BridelorCreatorPlants)
                {
                    foreach (var hwZone in plant.HwZones)
                    {
                        if (hwZone == itemParent)
                        {
                            return $"{plant.Name}\\{itemParent.Name}\\{GetCmzTypeString()}";
                        }
                    }
                }
            }
            else if (itemParent is BridelorCreatorSequence)
            {
                foreach (var plant in _projectService.CurrentProjectSettings.BridelorCreatorPlants)
                {
                    foreach (var hwZone in plant.HwZones)
                    {
                        foreach (var sequence in hwZone.Sequences)
                        {
                            if (sequence == itemParent)
                            {
                                return $"{plant.Name}\\{hwZone.Name}\\{itemParent.Name}\\{GetCmzTypeString()}";
                            }
                        }
                    }
                }
            }
            // Plants, and zones or sequences not found in the project, fall back to the parent's
            // own name plus the type string.
            return itemParent.Name + "\\" + GetCmzTypeString();
        }

        private string GetCmzTypeString()
        {
            // Sequences get "CMZ"; for other parents the text follows faultMode and an unknown
            // mode throws.
            if (itemParent is BridelorCreatorSequence)
            {
                return "CMZ";
            }

            return faultMode switch
            {
                CmzFaultMode.FatalFaults => "CMZ Fatal Faults",
                CmzFaultMode.GateFortressFaults => "CMZ Gate Fortress Faults",
                CmzFaultMode.WarningFaults => "CMZ Warning Faults",
                _ => throw new System.NotImplementedException(),
            };
        }

        private void RadGridViewSeqZones_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // The cell's DataContext is cast to BridelorCreatorCMZ; any other item throws. Language
            // items are added after each finished cell edit.
            var cmz = (BridelorCreatorCMZ)e.Cell.DataContext;
            AddCMZLanguageItems(cmz);
        }
        public void InvokeEndEdit()
        {
            // Commits any open cell or row edit so values still being typed reach the item; this
            // is the IPageEndEdit member.
            RadGridViewSeqZones.CommitEdit();
        }
    }
}
