using Calsavex.AppFactory;
using Calsavex.Logging;
using GarreZa.Helper;
using GarreZa.Pages.Helper;
using GarreZa.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace GarreZa.Pages.SequenceEditors.View
{
    public partial class SequenceParametersView : Calsavex.Wpf.View.UserControlBase, IPageEndEdit
    {

        /// <summary>
        /// Receives the paste and upload failures before they are shown to the user in an alert or
        /// message box.
        /// </summary>
        private readonly ILog _log = Log.Create<SequenceParametersView>();
        /// <summary>
        /// Resolved once in the constructor. Its CurrentProjectSettings.GenerationSettings supplies
        /// the target system and every connection value that the upload handler reads.
        /// </summary>
        private GarreZa.Project.Service.ICurrentProjectService _projectService;
        /// <summary>
        /// Holds a parameter that TryToSelectParameter could not find among the grid items. The
        /// DataLoaded handler selects it once data arrives and then clears it, so only the most
        /// recent request survives.
        /// </summary>
        private Bridelor.Core.BridelorCreatorParameter _selectLaterParameter;
        /// <summary>
        /// Rebuilt in InitView each time Parameters is assigned, and attached to the grid so rows
        /// can be reordered by dragging.
        /// </summary>
        private RowReorderBehavior _dragAndDropBehavior;
        /// <summary>
        /// Separates the fields written by GetTextForClipboard. AddPastedRow splits on a literal
        /// tab instead, so changing this value alone would make copied text no longer paste back.
        /// </summary>
        private char columnDelimiter = '\t';

        /// <summary>
        /// Initializes a new instance of the <see cref="SequenceParametersView"/> class.
        /// </summary>
        public SequenceParametersView()
        {
            InitializeComponent();
            Initialize<GarreZa.Pages.SequenceEditors.ViewModel.SequenceParametersViewModel>();

            // Get project service object
            _projectService = AppServices.GetService<GarreZa.Project.Service.ICurrentProjectService>();

            // Register DataLoaded event handler of ParameterGridView
            RadGridViewSeqParameters.DataLoaded += RadGridViewSeqParameters_DataLoaded;
        }

        /// <summary>
        /// Backing list for Parameters and the grid's ItemsSource. GetNewName,
        /// ValidateParameterName and the column generator all read it, so it must be set before
        /// pasting, validating or generating columns.
        /// </summary>
        private ObservableCollection<Bridelor.Core.BridelorCreatorParameter> parameters;
        /// <summary>
        /// Set after the stored groupings have been applied once in OnLoaded, so a later Loaded
        /// event on the same view does not add the group descriptors a second time.
        /// </summary>
        private bool groupsLoaded = false;
        /// <summary>
        /// Backing field of ParameterEditor. It supplies parameter numbers, the collection that
        /// pasted rows are added to, and the list of grouped column names that OnLoaded restores
        /// and the Grouped handler keeps up to date.
        /// </summary>
        private Bridelor.Core.BridelorCreatorParameterEditor paraEditor;

        // The default value of the parameter in case of boolean type change.
        private const string DefaultInitValueForBoolParameter = "FALSE";

        public ObservableCollection<Bridelor.Core.BridelorCreatorParameter> Parameters
        {
            get
            {
                return parameters;
            }

            set
            {
                parameters = value;
                // Each assignment rebinds the grid and re-runs the drag-and-drop and combo box
                // setup in InitView, so replacing the collection is not the same as editing its
                // contents.
                InitView(parameters);

            }
        }

        /// <summary>
        /// Selects a parameter if it is inside the grid, otherwise set a reference to the parameter that it
        /// will be tried to select later (after reload of the data to the grid)
        /// </summary>
        /// <param name="parameter">The bridelor creator parameter.</param>
        public void TryToSelectParameter(Bridelor.Core.BridelorCreatorParameter parameter)
        {
            try
            {
                // Items reflects what the grid holds at this moment. A parameter that is in the
                // source but not yet loaded into the grid is not found here and is deferred
                // instead.
                if (this.RadGridViewSeqParameters.Items.Contains(parameter))
                {
                    this.RadGridViewSeqParameters.SelectedItem = parameter;
                    this.RadGridViewSeqParameters.CurrentItem = parameter;
                }
                else
                {
                    // Deferred until RadGridViewSeqParameters_DataLoaded, which applies the same
                    // SelectedItem and CurrentItem pair after the next load.
                    _selectLaterParameter = parameter;
                }
            }
            catch { }
        }

        /// <summary>
        /// Initialize the view
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        private void InitView(ObservableCollection<Bridelor.Core.BridelorCreatorParameter> parameters)
        {
            this.RadGridViewSeqParameters.ItemsSource = parameters;

            // Setup drag and drop functionallity
            _dragAndDropBehavior = new RowReorderBehavior();
            _dragAndDropBehavior.AssociatedObject = this.RadGridViewSeqParameters;
            _dragAndDropBehavior.Initialize();

            // Registration to SelectionChangedEvent of ComboBox in situation that when a user click first on a combobox it will be registered
            this.RadGridViewSeqParameters.AddHandler(
                    System.Windows.Controls.Primitives.Selector.SelectionChangedEvent,
                    new System.Windows.Controls.SelectionChangedEventHandler(ComboboxSelectionChanged));

        }

        /// <summary>
        /// Handles the DataLoaded event of the RadGridViewSeqParameters control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void RadGridViewSeqParameters_DataLoaded(object sender, EventArgs e)
        {
            // Only a parameter deferred by TryToSelectParameter is applied. After a reload it is
            // selected and made current, then cleared so that later reloads leave the user's
            // selection alone.
            if (_selectLaterParameter != null)
            {
                this.RadGridViewSeqParameters.SelectedItem = _selectLaterParameter;
                this.RadGridViewSeqParameters.CurrentItem = _selectLaterParameter;
                _selectLaterParameter = null;
            }
        }

        /// <summary>
        /// Handles the Copying event of the RadGridViewSeqParameters control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="GridViewClipboardEventArgs"/> instance containing the event data.</param>
        private void RadGridViewSeqParameters_Copying(object sender, Telerik.Windows.Controls.GridViewClipboardEventArgs e)
        {
            // Cancelling stops the grid's own clipboard output. The clipboard gets the 17-field
            // text from GetTextForClipboard instead, which is the format AddPastedRow reads back.
            e.Cancel = true;
            if (this.RadGridViewSeqParameters.SelectedItems.Any())
            {
                string result = GetTextForClipboard();
                // AppendLine ends every row with Environment.NewLine, so that many characters are
                // cut from the end. For two selected rows on Windows, text ending in A…\r\nB…\r\n
                // becomes A…\r\nB…, with no blank last line.
                Clipboard.SetText(result.Remove(result.Length - Environment.NewLine.Length));
            }
        }

        /// <summary>
        /// Builds one line per selected parameter, with fields in this fixed order: Name, HmiText,
        /// Type, TwinCatDataType, InitialValue, Unit, LimitMin, LimitMax, DecimalDigits,
        /// DecimalPlace, Section, DisableInputInAutomatic, HideInHmi, PasswordProtected,
        /// ButtonMode, DeclarationAsHardwareInput, DeclarationAsHardwareOutput. That order supplies
        /// the indexes 0 to 16 read by the three paste methods, so any change must be made on both
        /// sides. Number is not included.
        /// </summary>
        private string GetTextForClipboard()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (var selectedItem in this.RadGridViewSeqParameters.SelectedItems)
            {
                // Selected items are cast rather than assumed, so a selected row of another type
                // adds nothing to the text.
                var parameter = selectedItem as Bridelor.Core.BridelorCreatorParameter;

                if (parameter != null)
                {
                    builder.Append(parameter.Name);
                    builder.Append(columnDelimiter).Append(parameter.HmiText);
                    builder.Append(columnDelimiter).Append(parameter.Type);
                    builder.Append(columnDelimiter).Append(parameter.TwinCatDataType);
                    builder.Append(columnDelimiter).Append(parameter.InitialValue);
                    builder.Append(columnDelimiter).Append(parameter.Unit);
                    // A null limit goes through StringBuilder.Append(object) and appends nothing,
                    // leaving an empty field. Paste skips empty limit fields, so a missing limit
                    // stays missing after a copy and paste round trip.
                    builder.Append(columnDelimiter).Append(parameter.LimitMin);
                    builder.Append(columnDelimiter).Append(parameter.LimitMax);
                    builder.Append(columnDelimiter).Append(parameter.DecimalDigits);
                    builder.Append(columnDelimiter).Append(parameter.DecimalPlace);
                    builder.Append(columnDelimiter).Append(parameter.Section);
                    // Booleans are written as True or False and enums by member name. These are
                    // exactly what Convert.ToBoolean and the case-insensitive Enum.Parse in the
                    // paste methods accept.
                    builder.Append(columnDelimiter).Append(parameter.DisableInputInAutomatic);
                    builder.Append(columnDelimiter).Append(parameter.HideInHmi);
                    builder.Append(columnDelimiter).Append(parameter.PasswordProtected);
                    builder.Append(columnDelimiter).Append(parameter.ButtonMode);
                    builder.Append(columnDelimiter).Append(parameter.DeclarationAsHardwareInput);
                    builder.Append(columnDelimiter).Append(parameter.DeclarationAsHardwareOutput);
                    builder.AppendLine();
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Handles the Click event of the RadButtonCopy control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>

        private void RadButtonCopy_Click(object sender, RoutedEventArgs e)
        {
            // Produces the same clipboard text as the grid's Copying handler, but from the button.
            if (this.RadGridViewSeqParameters.SelectedItems.Any())
            {
                string result = GetTextForClipboard();
                Clipboard.SetText(result.Remove(result.Length - Environment.NewLine.Length));
                // Within this class the paste button is enabled only here. SelectionChanged
                // enables and disables the other buttons but leaves this one as it is.
                this.RadButtonPaste.IsEnabled = true;
            }            
        }


        /// <summary>
        /// Handles the Click event of the RadButtonPaste control. 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>

        private void RadButtonPaste_Click(object sender, RoutedEventArgs e)
        {
            // The clipboard text is read as a whole. It need not come from this grid, so every
            // line is checked for its field count before use.
            string clipBoardText = Clipboard.GetText();
            // Splitting on Environment.NewLine with RemoveEmptyEntries drops blank lines. A
            // trailing line break or an empty clipboard therefore yields no rows rather than an
            // empty one.
            string[] allLines = clipBoardText.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            if (allLines != null)
            {
                foreach (string line in allLines)
                {
                    // Each line is handled on its own. A line that fails to parse is reported and
                    // skipped, while the lines after it are still added.
                    AddPastedRow(line);
                }
            }
        }

        /// <summary>
        /// Adds one row from clipboard
        /// </summary>
        /// <param name="line">The line text</param>
        private void AddPastedRow(string line)
        {
            // A complete row of 17 fields contains 16 tabs. A line with more or fewer fields
            // passes through here but is ignored by every paste method without a message.
            string[] columns = line.Split(new char[] { '\t' });
            // The kind of BridelorParent decides which paste method runs. If the parent is none of
            // the three types, the line is ignored.
            var parentWindow = this.BridelorParent;
            if (parentWindow is Bridelor.Core.BridelorCreatorPlant)
            {
                PasteBridelorCreatorPlantParameter(columns);
            }
            else if (parentWindow is Bridelor.Core.BridelorCreatorHwZone)
            {
                PasteBridelorCreatorHwZoneParameter(columns);
            }
            else if (parentWindow is Bridelor.Core.BridelorCreatorSequence)
            {
                PasteBridelorCreatorSequenceParameter(columns);
            }            
        }

        /// <summary>
        /// Adds one parameter row for bridelorCreatorPlant from clipboard
        /// </summary>
        /// <param name="columns">The columns.</param>
        private void PasteBridelorCreatorPlantParameter(string[] columns)
        {
            // Turns one 17-field line into a new parameter in the editor's collection. Column 11,
            // DisableInputInAutomatic, is not read for a plant; the column generator likewise
            // drops that column when the first parameter has a ParentPlant. Lines with the wrong
            // field count or an empty name are dropped without a message.
            if (columns != null)
            {
                if (columns.Count() == 17) // 17 is the current column count!
                {
                    // A row without a name is dropped here, before any parameter number is
                    // requested from the editor.
                    if (string.IsNullOrEmpty(columns[0]))
                    {
                        return;
                    }
                    else
                    {
                        try
                        {
                            Bridelor.Core.BridelorCreatorParameter parameter = new Bridelor.Core.BridelorCreatorParameter();
                            // Number is not part of the copied text, so the editor supplies the
                            // next number for each pasted row.
                            parameter.Number = paraEditor.GetNextParameterNumber();
                            // GetNewName appends _2, _3 and so on when the copied name is already
                            // taken. Pasting a row next to its source row therefore gives a name
                            // such as Speed_2.
                            parameter.Name = GetNewName(columns[0]);
                            parameter.HmiText = columns[1];
                            // Enum.Parse with ignoreCase true accepts the member names written by
                            // GetTextForClipboard in any case. An unknown name throws and lands in
                            // the catch below, so the row is not added.
                            parameter.Type = (Bridelor.Core.BridelorCreatorParameterType)Enum.Parse(typeof(Bridelor.Core.BridelorCreatorParameterType), columns[2], true);
                            parameter.TwinCatDataType = (Bridelor.Core.ParameterTwinCatType)Enum.Parse(typeof(Bridelor.Core.ParameterTwinCatType), columns[3], true);
                            parameter.InitialValue = columns[4];
                            parameter.Unit = columns[5];
                            // Empty limit and decimal fields leave the new parameter's defaults in
                            // place. Converting an empty string would throw in Convert.
                            if (!(string.IsNullOrEmpty(columns[6])))
                            {
                                parameter.LimitMin = Convert.ToDouble(columns[6]);
                            }
                            if (!(string.IsNullOrEmpty(columns[7])))
                            {
                                parameter.LimitMax = Convert.ToDouble(columns[7]);
                            }
                            if (!(string.IsNullOrEmpty(columns[8])))
                            {
                                parameter.DecimalDigits = Convert.ToInt32(columns[8]);
                            }
                            if (!(string.IsNullOrEmpty(columns[9])))
                            {
                                parameter.DecimalPlace = Convert.ToInt32(columns[9]);
                            }
                            parameter.Section = columns[10];
                            // Convert.ToBoolean accepts True or False, ignoring case and
                            // surrounding spaces. Any other text throws, and the whole row is
                            // rejected.
                            parameter.HideInHmi = Convert.ToBoolean(columns[12]);
                            parameter.PasswordProtected = Convert.ToBoolean(columns[13]);
                            parameter.ButtonMode = (Bridelor.Core.VarButtonMode)Enum.Parse(typeof(Bridelor.Core.VarButtonMode), columns[14], true);
                            parameter.DeclarationAsHardwareInput = Convert.ToBoolean(columns[15]);
                            parameter.DeclarationAsHardwareOutput = Convert.ToBoolean(columns[16]);
                            // The parameter is added only after every field has been parsed, so a
                            // failure part way through leaves no half-filled row in the
                            // collection.
                            paraEditor.Parameters.Add(parameter);
                        }
                        catch (Exception ex) 
                        {
                            // Any parse or conversion error on this line is logged and then shown
                            // in a modal alert owned by the main window. The caller's loop then
                            // moves on to the next line.
                            _log.Error("Error in PasteBridelorCreatorPlantParameter", ex);
                            Telerik.Windows.Controls.RadWindow.Alert(
                            new Telerik.Windows.Controls.DialogParameters()
                            {
                                Content = new System.Windows.Controls.TextBlock()
                                {
                                    Text = "An error is occurred while pasting parameters! Message: " + ex.Message,
                                    TextWrapping = TextWrapping.Wrap,
                                    Width = 350
                                },
                                Owner = Global.MainWindow
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one parameter row for bridelorCreatorHwZoneParameter from clipboard
        /// </summary>
        /// <param name="columns">The columns.</param>
        private void PasteBridelorCreatorHwZoneParameter(string[] columns)
        {
            // Parses the line like the plant version, except that column 11 is also read into
            // DisableInputInAutomatic, so all 17 fields are used.
            if (columns != null)
            {
                if (columns.Count() == 17) // 17 is the current column count!
                {
                    if (string.IsNullOrEmpty(columns[0]))
                    {
                        return;
                    }
                    else
                    {
                        try
                        {
                            Bridelor.Core.BridelorCreatorParameter parameter = new Bridelor.Core.BridelorCreatorParameter();
                            parameter.Number = paraEditor.GetNextParameterNumber();
                            parameter.Name = GetNewName(columns[0]);
                            parameter.HmiText = columns[1];
                            parameter.Type = (Bridelor.Core.BridelorCreatorParameterType)Enum.Parse(typeof(Bridelor.Core.BridelorCreatorParameterType), columns[2], true);
                            parameter.TwinCatDataType = (Bridelor.Core.ParameterTwinCatType)Enum.Parse(typeof(Bridelor.Core.ParameterTwinCatType), columns[3], true);
                            parameter.InitialValue = columns[4];
                            parameter.Unit = columns[5];
                            if (!(string.IsNullOrEmpty(columns[6])))
                            {
                                parameter.LimitMin = Convert.ToDouble(columns[6]);
                            }
                            if (!(string.IsNullOrEmpty(columns[7])))
                            {
                                parameter.LimitMax = Convert.ToDouble(columns[7]);
                            }
                            if (!(string.IsNullOrEmpty(columns[8])))
                            {
                                parameter.DecimalDigits = Convert.ToInt32(columns[8]);
                            }
                            if (!(string.IsNullOrEmpty(columns[9])))
                            {
                                parameter.DecimalPlace = Convert.ToInt32(columns[9]);
                            }
                            parameter.Section = columns[10];
                            // Unlike the plant paste, this field is applied here, so an unreadable
                            // value in column 11 rejects the row.
                            parameter.DisableInputInAutomatic = Convert.ToBoolean(columns[11]);
                            parameter.HideInHmi = Convert.ToBoolean(columns[12]);
                            parameter.PasswordProtected = Convert.ToBoolean(columns[13]);
                            parameter.ButtonMode = (Bridelor.Core.VarButtonMode)Enum.Parse(typeof(Bridelor.Core.VarButtonMode), columns[14], true);
                            parameter.DeclarationAsHardwareInput = Convert.ToBoolean(columns[15]);
                            parameter.DeclarationAsHardwareOutput = Convert.ToBoolean(columns[16]);
                            paraEditor.Parameters.Add(parameter);
                        }
                        catch (Exception ex)
                        {
                            _log.Error("Error in PasteBridelorCreatorHwZoneParameter", ex);
                            Telerik.Windows.Controls.RadWindow.Alert(
                            new Telerik.Windows.Controls.DialogParameters()
                            {
                                Content = new System.Windows.Controls.TextBlock()
                                {
                                    Text = "An error is occurred while pasting parameters! Message: " + ex.Message,
                                    TextWrapping = TextWrapping.Wrap,
                                    Width = 350
                                },
                                Owner = Global.MainWindow
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one parameter row for bridelorCreatorSequenceParameter from clipboard
        /// </summary>
        /// <param name="columns">The columns.</param>
        private void PasteBridelorCreatorSequenceParameter(string[] columns)
        {
            // Uses the same field mapping as the hardware-zone paste, with all 17 columns. It logs
            // under its own method name when a line fails.
            if (columns != null)
            {
                if (columns.Count() == 17)
                {
                    if (string.IsNullOrEmpty(columns[0]))
                    {
                        return;
                    }
                    else
                    {
                        try
                        {
                            Bridelor.Core.BridelorCreatorParameter parameter = new Bridelor.Core.BridelorCreatorParameter();
                            parameter.Number = paraEditor.GetNextParameterNumber();
                            parameter.Name = GetNewName(columns[0]);
                            parameter.HmiText = columns[1];
                            parameter.Type = (Bridelor.Core.BridelorCreatorParameterType)Enum.Parse(typeof(Bridelor.Core.BridelorCreatorParameterType), columns[2], true);
                            parameter.TwinCatDataType = (Bridelor.Core.ParameterTwinCatType)Enum.Parse(typeof(Bridelor.Core.ParameterTwinCatType), columns[3],true);
                            parameter.InitialValue = columns[4];
                            parameter.Unit = columns[5];
                            if (!(string.IsNullOrEmpty(columns[6])))
                            {
                                parameter.LimitMin = Convert.ToDouble(columns[6]);
                            }
                            if (!(string.IsNullOrEmpty(columns[7])))
                            {
                                parameter.LimitMax = Convert.ToDouble(columns[7]);
                            }
                            if (!(string.IsNullOrEmpty(columns[8])))
                            {
                                parameter.DecimalDigits = Convert.ToInt32(columns[8]);
                            }
                            if (!(string.IsNullOrEmpty(columns[9])))
                            {
                                parameter.DecimalPlace = Convert.ToInt32(columns[9]);
                            }
                            parameter.Section = columns[10];
                            parameter.DisableInputInAutomatic = Convert.ToBoolean(columns[11]);
                            parameter.HideInHmi = Convert.ToBoolean(columns[12]);
                            parameter.PasswordProtected = Convert.ToBoolean(columns[13]);
                            parameter.ButtonMode = (Bridelor.Core.VarButtonMode)Enum.Parse(typeof(Bridelor.Core.VarButtonMode), columns[14], true);
                            parameter.DeclarationAsHardwareInput = Convert.ToBoolean(columns[15]);
                            parameter.DeclarationAsHardwareOutput = Convert.ToBoolean(columns[16]);

                            paraEditor.Parameters.Add(parameter);
                        }
                        catch (Exception ex)
                        {
                            _log.Error("Error in PasteBridelorCreatorSequenceParameter", ex);
                            Telerik.Windows.Controls.RadWindow.Alert(
                            new Telerik.Windows.Controls.DialogParameters()
                            {
                                Content = new System.Windows.Controls.TextBlock()
                                {
                                    Text = "An error is occurred while pasting parameters! Message: " + ex.Message,
                                    TextWrapping = TextWrapping.Wrap,
                                    Width = 350
                                },
                                Owner = Global.MainWindow
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns v unchanged if no parameter in Parameters has that exact, case-sensitive name.
        /// Otherwise it tries v_2, v_3 and so on, and returns the first unused one. Example: with
        /// Speed and Speed_2 present, Speed yields Speed_3. Only names in that list at the time of
        /// the call are considered.
        /// </summary>
        private string GetNewName(string v)
        {
            int index = 1;
            string newName = v;
            if (this.Parameters.Any(d => d.Name == newName))
            {
                index++;
                newName = v + $"_{index}";
                while (this.Parameters.Any(d => d.Name == newName))
                {
                    index++;
                    newName = v + $"_{index}";
                }
            }

            return newName;
        }

        /// <summary>
        /// Handles the Loaded event of the OnLoaded control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Load the BridelorParameterGroups (should be done only on initial opening of the page, not getting loaded again on cancel edit)
            if (this.paraEditor != null && !groupsLoaded)
            {
                // Each stored name is used as a column key, so it must match the UniqueName of a
                // column that already exists when Loaded fires.
                foreach(string groupItem in paraEditor.ParameterGridViewGroups)
                {
                    RadGridViewSeqParameters.GroupDescriptors.Add(new Telerik.Windows.Controls.GridView.ColumnGroupDescriptor() { Column = RadGridViewSeqParameters.Columns[groupItem] });
                }
                groupsLoaded = true;
            }

            // Clears any cursor override on the main window once the view has loaded, returning it
            // to the default pointer.
            Global.MainWindow.Cursor = null;
        }

        /// <summary>
        /// Gets or sets the bridelor parent.
        /// </summary>
        public object BridelorParent { get; set; }

        /// <summary>
        /// AddingNewDataItem and CellEditEnded cast the same object to BridelorCreatorPlant,
        /// BridelorCreatorHwZone or BridelorCreatorSequence to pick the language-item overload. It
        /// must be set before Loaded for stored groupings to be restored.
        /// </summary>
        public Bridelor.Core.BridelorCreatorParameterEditor ParameterEditor
        {
            get
            {
                return paraEditor;
            }
            set
            {
                paraEditor = value;
            }
        }

        /// <summary>
        /// Handles Ctrl+V with the same line-by-line paste as the paste button. The modifier test
        /// uses equality, so Ctrl+Shift+V or Ctrl+Alt+V do not paste.
        /// </summary>
        private void RadGridViewSeqParameters_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if(e.Key == System.Windows.Input.Key.V && e.KeyboardDevice.Modifiers == System.Windows.Input.ModifierKeys.Control)
            {
                string clipBoardText = Clipboard.GetText();
                string[] allLines = clipBoardText.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                if (allLines != null)
                {
                    foreach (string line in allLines)
                    {
                        AddPastedRow(line);
                    }
                }
            }
        }

        /// <summary>
        /// Automatic column generation event
        /// </summary>
        private void RadGridViewSeqParameters_AutoGeneratingColumn(object sender, Telerik.Windows.Controls.GridViewAutoGeneratingColumnEventArgs e)
        {
            // Runs once per generated column. The checks do not form a single chain: a property
            // can pass through several blocks, later blocks see the column that earlier ones put
            // into e.Column, and e.Cancel drops the column entirely. Four boolean properties
            // become check box columns with wrapped headers and tooltips. The limits become double
            // columns, enum properties become combo boxes, and some columns are hidden or made
            // read-only.
            if (e.ItemPropertyInfo.Name == "DisableInputInAutomatic")
            {
                // Set the column header
                System.Windows.Style toolTipStyle = new System.Windows.Style(typeof(Telerik.Windows.Controls.GridView.GridViewHeaderCell));
                // The tooltip style is set on the generated column and then reused on the
                // replacement, since assigning e.Column discards the generated column along with
                // its style.
                toolTipStyle.Setters.Add(new System.Windows.Setter(System.Windows.Controls.ToolTipService.ToolTipProperty, "Disable Input in Automatic on HMI"));
                e.Column.HeaderCellStyle = toolTipStyle;
                // Set the column to a checkbox type column
                var binding = new System.Windows.Data.Binding(((Telerik.Windows.Controls.GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
                var dataColumn = new Telerik.Windows.Controls.GridViewCheckBoxColumn()
                {
                    DataMemberBinding = binding,
                    AutoSelectOnEdit = true,
                    HeaderTextWrapping = System.Windows.TextWrapping.Wrap,
                    HeaderCellStyle = toolTipStyle
                };
                 
                e.Column = dataColumn;
            }
            if (e.ItemPropertyInfo.Name == "HideInHmi")
            {
                // Set the column header
                System.Windows.Style toolTipStyle = new System.Windows.Style(typeof(Telerik.Windows.Controls.GridView.GridViewHeaderCell));
                toolTipStyle.Setters.Add(new System.Windows.Setter(System.Windows.Controls.ToolTipService.ToolTipProperty, "Hide on HMI"));
                e.Column.HeaderCellStyle = toolTipStyle;
                // Set the column to a checkbox type column
                var binding = new System.Windows.Data.Binding(((Telerik.Windows.Controls.GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
                var dataColumn = new Telerik.Windows.Controls.GridViewCheckBoxColumn()
                {
                    DataMemberBinding = binding,
                    AutoSelectOnEdit = true,
                    HeaderTextWrapping = System.Windows.TextWrapping.Wrap,
                    HeaderCellStyle = toolTipStyle
                };
                
                e.Column = dataColumn;
            }
            if (e.ItemPropertyInfo.Name == "DeclarationAsHardwareInput")
            {
                // Set the column header
                System.Windows.Style toolTipStyle = new System.Windows.Style(typeof(Telerik.Windows.Controls.GridView.GridViewHeaderCell));
                toolTipStyle.Setters.Add(new System.Windows.Setter(System.Windows.Controls.ToolTipService.ToolTipProperty, "Declaration As Hardware Input %I*"));
                e.Column.HeaderCellStyle = toolTipStyle;
                // Set the column to a checkbox type column
                var binding = new System.Windows.Data.Binding(((Telerik.Windows.Controls.GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
                var dataColumn = new Telerik.Windows.Controls.GridViewCheckBoxColumn()
                {
                    DataMemberBinding = binding,
                    AutoSelectOnEdit = true,
                    HeaderTextWrapping = System.Windows.TextWrapping.Wrap,
                    HeaderCellStyle = toolTipStyle
                };
                
                e.Column = dataColumn;
            }
            if (e.ItemPropertyInfo.Name == "DeclarationAsHardwareOutput")
            {
                // Set the column header
                System.Windows.Style toolTipStyle = new System.Windows.Style(typeof(Telerik.Windows.Controls.GridView.GridViewHeaderCell));
                toolTipStyle.Setters.Add(new System.Windows.Setter(System.Windows.Controls.ToolTipService.ToolTipProperty, "Declaration As Hardware Output %Q*"));
                e.Column.HeaderCellStyle = toolTipStyle;
                // Set the column to a checkbox type column
                var binding = new System.Windows.Data.Binding(((Telerik.Windows.Controls.GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
                var dataColumn = new Telerik.Windows.Controls.GridViewCheckBoxColumn()
                {
                    DataMemberBinding = binding,
                    AutoSelectOnEdit = true,
                    HeaderTextWrapping = System.Windows.TextWrapping.Wrap,
                    HeaderCellStyle = toolTipStyle
                };
                
                e.Column = dataColumn;
            }

            // The first parameter decides the view kind. When it has a ParentPlant, the
            // DisableInputInAutomatic column is not created at all, discarding the check box
            // column built above. An empty list keeps the column.
            if (parameters.Count > 0 && parameters[0].ParentPlant != null)
            {
                // Remove the DisableInputInAutomatic column for the plant edit view
                if (e.ItemPropertyInfo.Name == "DisableInputInAutomatic")
                {
                    e.Cancel = true;
                }
            }

            if (e.ItemPropertyInfo.Name == "LimitMin")
            {
                // Set the column header
                System.Windows.Style toolTipStyle = new System.Windows.Style(typeof(Telerik.Windows.Controls.GridView.GridViewHeaderCell));
                toolTipStyle.Setters.Add(new System.Windows.Setter(System.Windows.Controls.ToolTipService.ToolTipProperty, "Limit Minimum"));
                e.Column.HeaderCellStyle = toolTipStyle;
                // Set the column to a double type column (for fill NULL correctly)
                var dataColumn = new Telerik.Windows.Controls.GridViewDataColumn()
                {
                    DataType = typeof(Double),
                    DataMemberBinding = new System.Windows.Data.Binding(e.ItemPropertyInfo.Name),
                    IsReadOnlyBinding = new System.Windows.Data.Binding("IsNotNumeric"),
                    HeaderCellStyle = toolTipStyle
                };
                // The replacement column is typed as double and bound by property name, so a
                // cleared cell is written back as null to the nullable limit. The parameter's
                // IsNotNumeric value makes the cell read-only when it is true.
                e.Column = dataColumn;
            }

            if (e.ItemPropertyInfo.Name == "LimitMax")
            {
                // Set the column header
                System.Windows.Style toolTipStyle = new System.Windows.Style(typeof(Telerik.Windows.Controls.GridView.GridViewHeaderCell));
                toolTipStyle.Setters.Add(new System.Windows.Setter(System.Windows.Controls.ToolTipService.ToolTipProperty, "Limit Maximum"));
                e.Column.HeaderCellStyle = toolTipStyle;
                // Set the column to a double type column (for fill NULL correctly)
                var dataColumn = new Telerik.Windows.Controls.GridViewDataColumn()
                {
                    DataType = typeof(Double),
                    DataMemberBinding = new System.Windows.Data.Binding(e.ItemPropertyInfo.Name),
                    IsReadOnlyBinding = new System.Windows.Data.Binding("IsNotNumeric"),
                    HeaderCellStyle = toolTipStyle
                };
                e.Column = dataColumn;
            }

            // Adjusts the generated ButtonMode column if it is already a combo box. The UniqueName
            // branch further down then replaces it with its own combo box, which sets the same two
            // bindings and the enum items.
            if (e.ItemPropertyInfo.Name == "ButtonMode")
            {
                // Set the column to a combobox type column
                var comboBoxColumn = e.Column as Telerik.Windows.Controls.GridViewComboBoxColumn;
                if (comboBoxColumn != null)
                {
                    comboBoxColumn.IsReadOnlyBinding = new System.Windows.Data.Binding("IsTypeNotBool");
                    comboBoxColumn.CellStyleSelector = new ParameterButtonModeStyleSelector();
                }
            }

            // VariableNameFullyQualified is not shown in the grid, although the upload handler
            // still reads it from each parameter to address the PLC variable.
            if (e.Column.UniqueName == "VariableNameFullyQualified")
            {
                e.Cancel = true;
            }

            // From here the checks form one else-if chain on UniqueName, so each column matches at
            // most one of the branches below.
            if (e.Column.UniqueName == "LanguageItems")
            {
                e.Column.IsVisible = false;
            }
            else if(e.Column.UniqueName == "Number")
            {
                e.Column.IsVisible = false;
            }
            else if (e.Column.UniqueName == "LoadedValue")
            {
                // LoadedValue starts hidden and read-only. The upload handler makes it visible
                // once it begins reading values from the target.
                e.Column.IsVisible = false;
                e.Column.IsReadOnly = true;
            }
            else if (e.Column.UniqueName == "IsDriverParameterConnectedImage")
            {
                // DisplayIndex 0 and 1 place the two status image columns at the far left. The
                // bound string passes through StringToUriConverter before the image column uses
                // it.
                var dataColumn = new Telerik.Windows.Controls.GridViewImageColumn()
                {
                    DataMemberBinding = new System.Windows.Data.Binding("IsDriverParameterConnectedImage"),
                    ImageStretch = System.Windows.Media.Stretch.None,
                    Header = "",
                    DisplayIndex = 0,
                    ToolTipTemplate = this.Resources["IsDriverParamaterConnectedToolTipTemplate"] as System.Windows.DataTemplate,
                    ToolTipShowDuration = 10000
                };
                dataColumn.DataMemberBinding.Converter = new StringToUriConverter();
                e.Column = dataColumn;
            } 
            else if (e.Column.UniqueName == "IsHistorySetImage")
            {
                var dataColumn = new Telerik.Windows.Controls.GridViewImageColumn()
                {
                    DataMemberBinding = new System.Windows.Data.Binding("IsHistorySetImage"),
                    ImageStretch = System.Windows.Media.Stretch.None,
                    Header = "",
                    DisplayIndex = 1,
                    ToolTipShowDuration = 10000
                };
                dataColumn.DataMemberBinding.Converter = new StringToUriConverter();
                e.Column = dataColumn;
            }
            else if(e.Column.UniqueName == "DriverOutput")
            {
                // Each row's choices come from its own ParentSequence.AllDriverOutputs, so rows
                // under different sequences can list different outputs. TwoWay writes the chosen
                // object back to DriverOutput.
                var dataColumn = new Telerik.Windows.Controls.GridViewComboBoxColumn()
                {
                    DataMemberBinding = new System.Windows.Data.Binding("DriverOutput")
                    {
                        Mode = System.Windows.Data.BindingMode.TwoWay
                    },
                    ItemsSourceBinding = new System.Windows.Data.Binding("ParentSequence.AllDriverOutputs"),
                    DisplayMemberPath = "NameFullyQualified",
                    IsLightweightModeEnabled = true
                };
                e.Column = dataColumn;
            }
            else if (e.Column.UniqueName == "DriverInput")
            {
                var dataColumn = new Telerik.Windows.Controls.GridViewComboBoxColumn()
                {
                    DataMemberBinding = new System.Windows.Data.Binding("DriverInput")
                    {
                        Mode = System.Windows.Data.BindingMode.TwoWay
                    },
                    ItemsSourceBinding = new System.Windows.Data.Binding("ParentSequence.AllDriverInputs"),
                    DisplayMemberPath = "NameFullyQualified",
                    IsLightweightModeEnabled = true
                };
                e.Column = dataColumn;
            }
            else if (e.Column.UniqueName == "TwinCatDataType")
            {
                // EnumDataSource wraps each enum member in an EnumMemberViewModel, and
                // SelectedValueMemberPath Value makes the cell store the enum value itself.
                // ComboboxSelectionChanged relies on the same wrapper to push a data type choice
                // to the parameter as soon as it is picked.
                var dataColumn = new Telerik.Windows.Controls.GridViewComboBoxColumn()
                {
                    DataMemberBinding = new System.Windows.Data.Binding("TwinCatDataType"),
                    ItemsSource = Telerik.Windows.Data.EnumDataSource.FromType<Bridelor.Core.ParameterTwinCatType>(),
                    DisplayMemberPath = "Value",
                    SelectedValueMemberPath = "Value",
                    IsLightweightModeEnabled = true,
                    
                };
                e.Column = dataColumn;
            }
            else if (e.Column.UniqueName == "Type")
            {
                var dataColumn = new Telerik.Windows.Controls.GridViewComboBoxColumn()
                {
                    DataMemberBinding = new System.Windows.Data.Binding("Type"),
                    ItemsSource = Telerik.Windows.Data.EnumDataSource.FromType<Bridelor.Core.BridelorCreatorParameterType>(),
                    DisplayMemberPath = "Value",
                    SelectedValueMemberPath = "Value",
                    IsLightweightModeEnabled = true,                    
                };
                e.Column = dataColumn;
            }
            else if (e.Column.UniqueName == "ButtonMode")
            {
                // IsTypeNotBool makes the cell read-only for parameters where that value is true.
                // The style selector chooses a cell style per parameter.
                var dataColumn = new Telerik.Windows.Controls.GridViewComboBoxColumn()
                {
                    DataMemberBinding = new System.Windows.Data.Binding("ButtonMode"),
                    IsReadOnlyBinding = new System.Windows.Data.Binding("IsTypeNotBool"),
                    CellStyleSelector = new ParameterButtonModeStyleSelector(),
                    ItemsSource = Telerik.Windows.Data.EnumDataSource.FromType<Bridelor.Core.VarButtonMode>(),
                    DisplayMemberPath = "Value",
                    SelectedValueMemberPath = "Value",
                    IsLightweightModeEnabled = true,                    
                };
                e.Column = dataColumn;
            }
            else if(e.Column.UniqueName == "DecimalDigits")
            {
                // Set the column header
                System.Windows.Style toolTipStyle = new System.Windows.Style(typeof(Telerik.Windows.Controls.GridView.GridViewHeaderCell));
                toolTipStyle.Setters.Add(new System.Windows.Setter(System.Windows.Controls.ToolTipService.ToolTipProperty, "Decimal Digits"));
                e.Column.HeaderCellStyle = toolTipStyle;
            }
            else if (e.Column.UniqueName == "PasswordProtected")
            {
                // Set the column header
                System.Windows.Style toolTipStyle = new System.Windows.Style(typeof(Telerik.Windows.Controls.GridView.GridViewHeaderCell));
                toolTipStyle.Setters.Add(new System.Windows.Setter(System.Windows.Controls.ToolTipService.ToolTipProperty, "Password Protected on HMI"));
                e.Column.HeaderCellStyle = toolTipStyle;
                // Set the column to a checkbox type column
                var binding = new System.Windows.Data.Binding(((Telerik.Windows.Controls.GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
                var dataColumn = new Telerik.Windows.Controls.GridViewCheckBoxColumn()
                {
                    DataMemberBinding = binding,
                    AutoSelectOnEdit = true,
                    HeaderTextWrapping = System.Windows.TextWrapping.Wrap,
                    HeaderCellStyle = toolTipStyle
                };
                
                e.Column = dataColumn;
            }
            else if(e.Column.UniqueName == "DecimalPlace")
            {
                // Set the column header
                System.Windows.Style toolTipStyle = new System.Windows.Style(typeof(Telerik.Windows.Controls.GridView.GridViewHeaderCell));
                toolTipStyle.Setters.Add(new System.Windows.Setter(System.Windows.Controls.ToolTipService.ToolTipProperty, "Decimal Place"));
                e.Column.HeaderCellStyle = toolTipStyle;
            }
            else if (e.Column.UniqueName == "Unit")
            {
                // Set the column header
                System.Windows.Style toolTipStyle = new System.Windows.Style(typeof(Telerik.Windows.Controls.GridView.GridViewHeaderCell));
                toolTipStyle.Setters.Add(new System.Windows.Setter(System.Windows.Controls.ToolTipService.ToolTipProperty, "Unit at input on HMI"));
                e.Column.HeaderCellStyle = toolTipStyle;
            }
            else if (e.Column.UniqueName == "VariableName")
            {
                // VariableName can be viewed but not edited in the grid.
                e.Column.IsReadOnly = true;
            }
            
        }

        /// <summary>
        /// Handles the AddingNewDataItem event of the RadGridViewSeqParameters control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.GridView.GridViewAddingNewEventArgs" /> instance containing the event data.</param>
        private void RadGridViewSeqParameters_AddingNewDataItem(object sender, Telerik.Windows.Controls.GridView.GridViewAddingNewEventArgs e)
        {
            // Supplies the object for a row added through the grid's new-row UI. Each new
            // parameter gets the editor's next number; for example, 7 gives Name Parameter7 and
            // HmiText Parameter 7. It also gets REAL as its data type, 0 as its initial value and
            // Common as its section.
            var number = paraEditor.GetNextParameterNumber();
            e.NewObject = new Bridelor.Core.BridelorCreatorParameter() { Number = number, Name = "Parameter" + number.ToString(), HmiText = "Parameter " + number.ToString(), TwinCatDataType = Bridelor.Core.ParameterTwinCatType.REAL, InitialValue = "0", Section = "Common" };

            // Language items are added through the overload for the editor's concrete type. An
            // editor that is none of plant, hardware zone or sequence gets a new parameter without
            // them.
            var plant = this.ParameterEditor as Bridelor.Core.BridelorCreatorPlant;
            if (plant != null)
                Bridelor.Core.LanguageServer.AddParamLanguageItems(plant, e.NewObject as Bridelor.Core.BridelorCreatorParameter);
            else
            {
                var hwZone = this.ParameterEditor as Bridelor.Core.BridelorCreatorHwZone;
                if (hwZone != null)
                    Bridelor.Core.LanguageServer.AddParamLanguageItems(hwZone, e.NewObject as Bridelor.Core.BridelorCreatorParameter);
                else
                {
                    var sequence = this.ParameterEditor as Bridelor.Core.BridelorCreatorSequence;
                    if (sequence != null)
                        Bridelor.Core.LanguageServer.AddParamLanguageItems(sequence, e.NewObject as Bridelor.Core.BridelorCreatorParameter);
                }
            }
        }

        /// <summary>
        /// Handles the Grouped event of the RadGridViewSeqParameters control (stores the current grouping setting)
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.GridViewGroupedEventArgs" /> instance containing the event data.</param>
        private void RadGridViewSeqParameters_Grouped(object sender, Telerik.Windows.Controls.GridViewGroupedEventArgs e)
        {
            switch (e.Action)
            {
                case Telerik.Windows.Controls.GroupingEventAction.Place:
                    var newAddedGroup = e.GroupDescriptor as Telerik.Windows.Controls.GridView.ColumnGroupDescriptor;
                    if (newAddedGroup != null)
                        paraEditor.ParameterGridViewGroups.Add(newAddedGroup.Column.UniqueName);
                    break;
                case Telerik.Windows.Controls.GroupingEventAction.Remove:
                    var movedOrRemovedGroup = e.GroupDescriptor as Telerik.Windows.Controls.GridView.ColumnGroupDescriptor;
                    if (movedOrRemovedGroup != null)
                    {
                        try
                        {
                            paraEditor.ParameterGridViewGroups.Remove(movedOrRemovedGroup.Column.UniqueName);
                        }
                        catch
                        {
                            // Just clear the groups if an error is ocurred
                            paraEditor.ParameterGridViewGroups.Clear();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles the CellEditEnded event of the RadGridViewSeqParameters control. (Is needed to correct numeric only initial value)
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.GridViewCellEditEndedEventArgs" /> instance containing the event data.</param>
        private void RadGridViewSeqParameters_CellEditEnded(object sender, Telerik.Windows.Controls.GridViewCellEditEndedEventArgs e)
        {
            // Runs after a cell edit is committed, and only when the data changed. For a parameter
            // row it normalises an integer initial value, refreshes the language items, fills a
            // default unit for TIME and trims the section. A Type change then updates the limit
            // cells of that row.
            if (e.OldData != e.NewData)
            {
                string columnName = e.Cell.Column.UniqueName;

                object dataContext = e.Cell.DataContext;
                // CellEditEnded: DataContext and Grid Data are loosen
                if (dataContext is Bridelor.Core.BridelorCreatorParameter)
                {
                    var state = (Bridelor.Core.BridelorCreatorParameter)dataContext;
                    if (columnName == "InitialValue")
                    {
                        // Only values that parse as Int32 are rewritten, so 007 becomes 7 and +5
                        // becomes 5. Values such as 1.5 or TRUE stay as entered.
                        if (Int32.TryParse(e.NewData as string, out Int32 parsedVal))
                        {
                            state.InitialValue = parsedVal.ToString();
                        }
                    }
                    // Parameter has been element of CreatorPlant
                    var plant = this.ParameterEditor as Bridelor.Core.BridelorCreatorPlant;
                    // Language items are refreshed after every changed cell, not only after a name
                    // or HMI text change, using the overload for the editor's concrete type.
                    if (plant != null)
                    {
                        Bridelor.Core.LanguageServer.AddParamLanguageItems(plant, state);
                    }
                    else
                    {
                        // Parameter has been element of CreatorHwZone
                        var hwZone = this.ParameterEditor as Bridelor.Core.BridelorCreatorHwZone;
                        if(hwZone != null)
                        {
                            Bridelor.Core.LanguageServer.AddParamLanguageItems(hwZone, state);
                        }
                        else
                        {
                            // Parameter has been element of CreatorSeqeunce
                            var seqeunce = this.ParameterEditor as Bridelor.Core.BridelorCreatorSequence;
                            if (seqeunce != null)
                            {
                                Bridelor.Core.LanguageServer.AddParamLanguageItems(seqeunce, state);
                            }
                        }

                    }

                    if (columnName == "TwinCatDataType")
                    {
                        var newDataObject = e.NewData;
                        if (newDataObject is Bridelor.Core.ParameterTwinCatType)
                        {
                            var newDataType = (Bridelor.Core.ParameterTwinCatType)newDataObject;
                            // Switching to TIME gives an empty unit the value s, which
                            // ValidateColumnUnit accepts. An existing unit is kept as it is.
                            if (newDataType == Bridelor.Core.ParameterTwinCatType.TIME)
                            {
                                if( state.Unit == null || state.Unit == "")
                                {
                                    state.Unit = "s";
                                }                                
                            }
                        }
                    }
                    if (columnName == "Section")
                    {
                        string newDataString = e.NewData as string;
                        if (newDataString != null)
                        {
                            // Leading and trailing spaces are removed, so ' Common ' and 'Common'
                            // are stored as the same section.
                            state.Section = newDataString.Trim();
                        }
                    }
                }

                // This check sits outside the parameter test and works on the cell's own row. The
                // LL and LH cells are enabled or disabled on screen, while the parameter itself is
                // not changed.
                if (columnName == "Type")
                {
                    Telerik.Windows.Controls.GridView.GridViewCell cell = e.Cell;
                    if (cell != null)
                    {
                        var newDataObject = e.NewData;
                        if (newDataObject is Bridelor.Core.BridelorCreatorParameterType)
                        {
                            var newDataValue = (Bridelor.Core.BridelorCreatorParameterType)newDataObject;
                            SetVisibilityForType(newDataValue, cell.ParentRow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set the visibility of e.g LimitHigh and Limit low column for type input and output
        /// </summary>
        /// <param name="parameterType">The parameter type.</param>
        /// <param name="parentRow">The parent row.</param>
        private void SetVisibilityForType(Bridelor.Core.BridelorCreatorParameterType parameterType, Telerik.Windows.Controls.GridView.GridViewRowItem parentRow)
        {
            // Cells are found by header text, so the limit columns must carry the headers LL and
            // LH; if either is missing, nothing changes. Output disables both cells, and every
            // other type enables them.
            Telerik.Windows.Controls.GridView.GridViewCellBase cellLL = parentRow.Cells.FirstOrDefault(c => (string)c.Column.Header == "LL");
            Telerik.Windows.Controls.GridView.GridViewCellBase cellLH = parentRow.Cells.FirstOrDefault(c => (string)c.Column.Header == "LH");

            if (cellLL != null && cellLH != null)
            {
                if (parameterType == Bridelor.Core.BridelorCreatorParameterType.Output)
                {
                    cellLL.IsEnabled = false;
                    cellLH.IsEnabled = false;
                }
                else
                {
                    cellLL.IsEnabled = true;
                    cellLH.IsEnabled = true;
                }
            }
        }
    
        /// <summary>
        /// Handle the ComboBox item selected event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args</param>
        private void ComboboxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e){
            // Only do something for the first original combobox
            object source = e.OriginalSource;
            // Registered in InitView on the grid for the routed SelectionChanged event, so it sees
            // selections from every combo box inside the grid's cells. Only a RadComboBox source
            // with at least one added item is considered.
            Telerik.Windows.Controls.RadComboBox senderCombobox = source as Telerik.Windows.Controls.RadComboBox;
            if (senderCombobox != null)
            {
                if(e.AddedItems?.Count > 0)
                {
                    // Try to cast value into EnumMemberViewModel
                    object selectedValue = senderCombobox.SelectedItem;
                    // Enum combo boxes built from EnumDataSource hold EnumMemberViewModel items
                    // whose Value is the enum member. Driver combo boxes hold other objects, so
                    // the cast fails and they are ignored here.
                    var model = selectedValue as Telerik.Windows.Data.EnumMemberViewModel;
                    if(model != null)
                    {
                        // Try to cast value to a datatype value
                        object newValue = model.Value;
                        if (newValue is Bridelor.Core.ParameterTwinCatType)
                        {
                            var newDataType = (Bridelor.Core.ParameterTwinCatType)newValue;

                            object dataContext = senderCombobox.DataContext;

                            // CellEditEnded: DataContext and Grid Data are loosen
                            if (dataContext is Bridelor.Core.BridelorCreatorParameter)
                            {
                                var state = (Bridelor.Core.BridelorCreatorParameter)dataContext;
                                // The type is written to the parameter as soon as it is selected,
                                // without waiting for the cell edit to end. The equality check
                                // avoids setting the property again when the same type is chosen.
                                if(state.TwinCatDataType != newDataType)
                                {
                                    // Change the data type of the parameter
                                    state.TwinCatDataType = newDataType;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handle the RowLoaded event of the TargetparameterGridview to fix bug with radbusyindicator behavior
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args</param>
        private void RadGridViewSeqParameters_RowLoaded(object sender, Telerik.Windows.Controls.GridView.RowLoadedEventArgs e)
        {
            // Header and footer rows have no data cells to adjust, so they are skipped.
            if (e.Row is Telerik.Windows.Controls.GridView.GridViewHeaderRow || e.Row is Telerik.Windows.Controls.GridView.GridViewFooterRow)
            {
                return;
            }

            // Running this as each row loads gives the LL and LH cells the state for that row's
            // current Type, not only after a Type edit. A row without a Type cell or value is left
            // as it is.
            Telerik.Windows.Controls.GridView.GridViewCell cell = (Telerik.Windows.Controls.GridView.GridViewCell)e.Row.Cells.FirstOrDefault(c => c.Column.Header.ToString() == "Type");
            if (cell?.Value is Bridelor.Core.BridelorCreatorParameterType)
            {
                var newValueDataType = (Bridelor.Core.BridelorCreatorParameterType)cell.Value;
                SetVisibilityForType(newValueDataType, cell.ParentRow);
            };
        }

        /// <summary>
        /// Gets a value indicating whether the column [is loaded value visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is loaded value visible]; otherwise, <c>false</c>.
        /// </value>
        public bool ColumnLoadedValueVisible
        {
            get
            {
                // Reports the visibility that the upload handler sets to true and that the column
                // generator initially sets to false.
                return this.RadGridViewSeqParameters.Columns["LoadedValue"].IsVisible;
            }
        }

        /// <summary>
        /// Handles the Click event of the RadButtonUploadParameterValues control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void RadButtonUploadParameterValues_Click(object sender, RoutedEventArgs e)
        {
            // Reads the live value of each selected parameter from the target system into
            // LoadedValue. Both guard checks run before the column is shown or the cursor changes,
            // so a refused click leaves the view as it was.
            if(this._projectService.CurrentProjectSettings.GenerationSettings.TargetSystem == null)
            {
                BridelorMessageBox.ShowAlertMessage("Please set at first a Target System!");
                return;
            }

            if (this.RadGridViewSeqParameters.SelectedItems == null || this.RadGridViewSeqParameters.SelectedItems.Count == 0)
            {
                BridelorMessageBox.ShowAlertMessage("Please select at first at minimum one parameter!");
                return;
            }

            // Show LoadedValue column
            this.RadGridViewSeqParameters.Columns["LoadedValue"].IsVisible = true;
            // Refresh makes the newly shown column appear before the reads begin.
            this.RadGridViewSeqParameters.Refresh();
            // The wait cursor is reset on every path: in each catch before the message box, and
            // again after the switch. A communication type without a case here reads nothing but
            // still shows the column.
            this.Cursor = System.Windows.Input.Cursors.Wait;
            switch (this._projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.CommunicationType)
            {
                case Bridelor.Core.BridelorCreatorTargetSystemCommunication.ADS:
                    try
                    {
                        Bridelor.Core.AdsController ads;
                        // TwinCatLocal selects the constructor without an AMS Net ID, which takes
                        // only port and interval. Otherwise the configured AMS Net ID addresses a
                        // remote target.
                        if (_projectService.CurrentProjectSettings.GenerationSettings.TwinCatLocal)
                        {
                            ads = new Bridelor.Core.AdsController(_projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort, _projectService.CurrentProjectSettings.GenerationSettings.PlcInterval);
                        }
                        else
                        {
                            ads = new Bridelor.Core.AdsController(_projectService.CurrentProjectSettings.GenerationSettings.TwinCatAmsNetId, _projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort, _projectService.CurrentProjectSettings.GenerationSettings.PlcInterval);
                        }

                        // The connection is closed after the loop. If a call in the outer try
                        // throws, that disconnect never runs.
                        ads.Connect();

                        foreach (var item in this.RadGridViewSeqParameters.SelectedItems)
                        {
                            var parameterItem = item as Bridelor.Core.BridelorCreatorParameter;
                            if (parameterItem != null)
                            {
                                try
                                {
                                    // A handle is created from the fully qualified variable name,
                                    // and the value is read as the parameter's DotNetDataType. An
                                    // exception for one parameter marks only that row with
                                    // <error>, and the loop continues.
                                    object result = ads.ReadAny(ads.CreateVariableHandle(parameterItem.VariableNameFullyQualified), parameterItem.DotNetDataType);
                                    if (result != null)
                                    {
                                        // Commas become dots, so a value formatted as 1,5 under a
                                        // comma-decimal culture is stored as 1.5. That is the form
                                        // ValidateInitialValue accepts when the value is later
                                        // applied as the initial value.
                                        parameterItem.LoadedValue = result.ToString().Replace(',', '.');
                                    }
                                    else
                                    {
                                        // The markers <null> and <error> are wrapped in angle
                                        // brackets, which RadButtonApplyParameterInitValues_Click
                                        // checks to skip them.
                                        parameterItem.LoadedValue = "<null>";
                                    }

                                }
                                catch (Exception)
                                {
                                    parameterItem.LoadedValue = "<error>";
                                }
                            }
                        }

                        // Disconnect from data source
                        ads.Disconnect();

                    }
                    catch (Exception ex)
                    {
                        _log.Error("Error in RadButtonUploadParameterValues_Click", ex);
                        this.Cursor = null;
                        // Reached when creating the controller, connecting or disconnecting fails.
                        // The message asks whether the PLC code has been loaded and shows the
                        // exception type, message and stack trace.
                        System.Windows.MessageBox.Show($@"Error occurred while connecting to parameters with ADS! Has been loaded the current PLC-Code to the PLC? {Environment.NewLine + Environment.NewLine} " +
                        $@"Error type: {ex.GetType().ToString()}"
                        + Environment.NewLine + "Error message: " + ex.Message
                        + Environment.NewLine + Environment.NewLine + "Stacktrace: " + Environment.NewLine + ex.StackTrace,
                        "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    break;
                case Bridelor.Core.BridelorCreatorTargetSystemCommunication.OpcUa:
                    try
                    {
                        // Connection values such as address, interval, security policy and mode,
                        // and credentials come from GenerationSettings. The namespace index, base
                        // path and divider set below come from the target system itself.
                        Bridelor.Core.OpcController opc = new Bridelor.Core.OpcController(_projectService.CurrentProjectSettings.GenerationSettings.OpcUaAddress, _projectService.CurrentProjectSettings.GenerationSettings.PlcInterval, _projectService.CurrentProjectSettings.GenerationSettings.OpcUaSecurityPolicy, _projectService.CurrentProjectSettings.GenerationSettings.OpcUaSecurityMode, _projectService.CurrentProjectSettings.GenerationSettings.OpcUaUsername, _projectService.CurrentProjectSettings.GenerationSettings.OpcUaPassword, true);
                        opc.MonitoredItemsPerSubscription = _projectService.CurrentProjectSettings.GenerationSettings.OpcUaMonitoredItemsPerSubscription;

                        opc.DoNotBrowseVariables = true;
                        opc.BaseNamespaceIndex = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.OpcUaBaseNamespaceIndex;
                        opc.BasePath = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.OpcUaBasePath;
                        opc.BaseDivider = _projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.BaseDivider;


                        foreach (var item in this.RadGridViewSeqParameters.SelectedItems)
                        {
                            var parameterItem = item as Bridelor.Core.BridelorCreatorParameter;
                            if (parameterItem != null)
                            {
                                try
                                {
                                    // Values are read one by one by fully qualified name, with the
                                    // same <null> and <error> markers and comma replacement as the
                                    // ADS path.
                                    object result = opc.ReadValue(parameterItem.VariableNameFullyQualified);
                                    if (result != null)
                                    {
                                        parameterItem.LoadedValue = result.ToString().Replace(',', '.');
                                    }
                                    else
                                    {
                                        parameterItem.LoadedValue = "<null>";
                                    }

                                }
                                catch (Exception)
                                {
                                    parameterItem.LoadedValue = "<error>";
                                }
                            }
                        }

                        // Disconnect from data source
                        opc.Disconnect();
                    }
                    catch (Exception ex)
                    {
                        _log.Error("Error in RadButtonUploadParameterValues_Click", ex);
                        this.Cursor = null;
                        System.Windows.MessageBox.Show($@"Error occurred while connecting to parameters with OPC UA! Has been loaded the current PLC-Code to the PLC? {Environment.NewLine + Environment.NewLine} " +
                        $@"Error type: {ex.GetType().ToString()}"
                        + Environment.NewLine + "Error message: " + ex.Message
                        + Environment.NewLine + Environment.NewLine + "Stacktrace: " + Environment.NewLine + ex.StackTrace,
                        "GarreZa", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    break;
            }

            this.Cursor = null;
        }

        /// <summary>
        /// Handles the SelectionChanged event of the RadGridViewSeqParameters control.
        /// Enable or disable the copy, upload and apply init value Button
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.SelectionChangeEventArgs"/> instance containing the event data.</param>
        private void RadGridViewSeqParameters_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            // The three buttons that act on the selection follow whether anything is selected. The
            // paste button is not touched here.
            if (this.RadGridViewSeqParameters.SelectedItems != null && this.RadGridViewSeqParameters.SelectedItems.Count > 0)
            {
                RadButtonApplyParameterInitValues.IsEnabled = true;
                RadButtonUploadParameterValues.IsEnabled = true;
                RadButtonCopy.IsEnabled = true;
            }
            else
            {
                RadButtonApplyParameterInitValues.IsEnabled = false;
                RadButtonUploadParameterValues.IsEnabled = false;
                RadButtonCopy.IsEnabled = false;
            }
        }

        /// <summary>
        /// Handles the Click event of the RadButtonApplyParameterInitValues control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void RadButtonApplyParameterInitValues_Click(object sender, RoutedEventArgs e)
        {
            // Copies each selected parameter's LoadedValue into InitialValue. Parameters that were
            // never uploaded have a null LoadedValue and keep their initial value.
            if (this.RadGridViewSeqParameters.SelectedItems == null || this.RadGridViewSeqParameters.SelectedItems.Count == 0)
            {
                BridelorMessageBox.ShowAlertMessage("Please select at first at minimum one parameter!");
                return;
            }

            foreach (var item in this.RadGridViewSeqParameters.SelectedItems)
            {
                var parameterItem = item as Bridelor.Core.BridelorCreatorParameter;
                if (parameterItem != null)
                {
                    if (parameterItem.LoadedValue != null)
                    {
                        // Values that both start with < and end with > are the <null> and <error>
                        // markers from the upload, and they are not applied. For example, 12.5 is
                        // copied and <error> is not.
                        if(!(parameterItem.LoadedValue.StartsWith("<") && parameterItem.LoadedValue.EndsWith(">")))
                        {
                            parameterItem.InitialValue = parameterItem.LoadedValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Invokes the end edit command of the RadGridview
        /// </summary>
        public void InvokeEndEdit()
        {
            // Commits a pending cell edit, so a value typed into an open editor reaches the bound
            // parameter before the caller goes on.
            RadGridViewSeqParameters.CommitEdit();
        }

        /// <summary>
        /// Subscription for on cell loaded
        /// </summary>
        private void OnCellLoaded(object sender, Telerik.Windows.Controls.GridView.CellEventArgs e)
        {
            // Any row still in edit mode is committed whenever a cell loads, so reloading or
            // scrolling does not leave an edit pending.
            this.RadGridViewSeqParameters.CommitRowEdit(this.RadGridViewSeqParameters.RowInEditMode);

            // Additional registration for mouse event is needed:
            // OnCellLoaded used to register also the control event that handle mouse click!
            // (The event is needed to open the grapher history view)
            if (e.Cell.Column.UniqueName == "IsHistorySetImage")
            {
                // handledEventsToo is true, so the handler runs even when the cell has already
                // marked the mouse-up event as handled.
                e.Cell.AddHandler(UIElement.MouseLeftButtonUpEvent, new System.Windows.Input.MouseButtonEventHandler(OnCellMouseLeftButtonUp), true);
            }
        }

        /// <summary>
        /// Happens when mouse click on the history image column.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event.</param>
        private void OnCellMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            var currentCell = sender as Telerik.Windows.Controls.GridView.GridViewCell;
        }

        /// <summary>
        /// Handles the RowValidating event of the RadGridViewSeqParameters control.
        /// Validation for name and limits.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.GridViewRowValidatingEventArgs"/> instance containing the event data.</param>
        private void RadGridViewSeqParameters_RowValidating(object sender, Telerik.Windows.Controls.GridViewRowValidatingEventArgs e)
        {
            // Validates the current values of a whole row: name, then low limit, then high limit,
            // with each failure attached to its own column. The row is valid only if no result was
            // added.
            ValidationResult validResult = ValidationResult.Valid();

            Bridelor.Core.BridelorCreatorParameter parameter = e.Row.DataContext as Bridelor.Core.BridelorCreatorParameter;
            if (parameter != null)
            {
                validResult = ValidateParameterName(parameter.Name);
                if (!validResult.IsValid)
                {
                    e.ValidationResults.Add(CreateCellValidationResult(validResult, "Name"));
                }

                // The stored limit is passed as the new value, so each limit is checked against
                // the other and against the data type's range. A null limit passes, and the
                // initial value is never adjusted here.
                validResult = ValidateLimitValue(parameter.LimitMin, parameter, true, false);
                if (!validResult.IsValid)
                {
                    e.ValidationResults.Add(CreateCellValidationResult(validResult, "LimitMin"));
                }

                validResult = ValidateLimitValue(parameter.LimitMax, parameter, false, false);
                if (!validResult.IsValid)
                {
                    e.ValidationResults.Add(CreateCellValidationResult(validResult, "LimitMax"));
                }

                e.IsValid = e.ValidationResults.Count <= 0;
            }
        }

        /// <summary>
        /// Creates a cell validation result.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="propertyName">Name of the property.</param>
        private Telerik.Windows.Controls.GridViewCellValidationResult CreateCellValidationResult(ValidationResult result, string propertyName)
        {
            // PropertyName ties the message to the cell of that column, so the grid marks the
            // Name, LimitMin or LimitMax cell rather than only the row.
            Telerik.Windows.Controls.GridViewCellValidationResult cellValidationResult =
                new Telerik.Windows.Controls.GridViewCellValidationResult();
            cellValidationResult.PropertyName = propertyName;
            cellValidationResult.ErrorMessage = result.ErrorMessage;
            return cellValidationResult;
        }

        /// <summary>
        /// Handles the CellValidating event of the RadGridViewSeqParameters control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.GridViewCellValidatingEventArgs"/> instance containing the event data.</param>
        private void RadGridViewSeqParameters_CellValidating(object sender, Telerik.Windows.Controls.GridViewCellValidatingEventArgs e)
        {
            // Runs before a single cell value is accepted. e.NewValue is the proposed value, while
            // the parameter may still hold the old one. Name is checked on its own; the other
            // columns go through one else-if chain.
            string columnName = e.Cell.Column.UniqueName;
            if(columnName == "Name")
            {
                ValidateParameterName(e);
            }
            if (columnName == "InitialValue")
            {
                ValidateColumnInitialValue(e);
            }
            else if (this.IsColumnLimitMax(columnName) || this.IsColumnLimitMin(columnName))
            {
                ValidateColumnLimitValue(e, this.IsColumnLimitMin(columnName));
            }
            else if(columnName == "Unit")
            {
                ValidateColumnUnit(e);
            }
            else if (columnName == "TwinCatDataType")
            {
                ValidateColumnPlcDataType(e);
            }
        }

        /// <summary>
        /// Validates the unit of the parameter (Required if Type = TIME)
        /// </summary>
        /// <param name="e">The event arguments.</param>
        private static void ValidateColumnUnit(Telerik.Windows.Controls.GridViewCellValidatingEventArgs e)
        {
            // Uses the parameter's current TwinCatDataType, so the unit rule applies only to
            // parameters whose type is already TIME.
            var paramter = e.Cell.DataContext as Bridelor.Core.BridelorCreatorParameter; 
            if (paramter != null)
            {
                if(paramter.TwinCatDataType == Bridelor.Core.ParameterTwinCatType.TIME)
                {
                    // The unit check applies only to TIME and ignores case. Allowed units are ms,
                    // s, m, h and d. A cleared unit is rejected too.
                    string newValue = Convert.ToString(e.NewValue).ToLower();
                    if(newValue != "ms" && newValue != "s" && newValue !="m" && newValue != "h" && newValue != "d")
                    {
                        e.IsValid = false;
                        // The message lists upper-case units, but the input is lower-cased before
                        // the comparison, so MS and ms are both accepted.
                        e.ErrorMessage = "Please enter a valid time unit (D, H, M, S, MS) in the unit property!";
                    }
                }
            }
        }

        /// <summary>
        /// Validates the initial value (plcopen runs).
        /// </summary>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.GridViewCellValidatingEventArgs"/> instance containing the event data.</param>
        private static void ValidateColumnInitialValue(Telerik.Windows.Controls.GridViewCellValidatingEventArgs e)
        {
            // An empty or whitespace-only value is accepted without any check, so an initial value
            // can always be cleared. A row that is not a parameter keeps the default valid result.
            if (!string.IsNullOrWhiteSpace(Convert.ToString(e.NewValue)))
            {
                ValidationResult validResult = ValidationResult.Valid();
                Bridelor.Core.BridelorCreatorParameter parameter = e.Cell.DataContext as Bridelor.Core.BridelorCreatorParameter;
                if (parameter != null)
                {
                    validResult = ValidateInitialValue(e.NewValue.ToString(), parameter);
                }

                if (!validResult.IsValid)
                {
                    e.IsValid = validResult.IsValid;
                    e.ErrorMessage = validResult.ErrorMessage;
                }
            }
        }

        /// <summary>
        /// Validates the initial value based on current limit and PLC datatype.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="parameter">The parameter.</param>
        private static ValidationResult ValidateInitialValue(string value, Bridelor.Core.BridelorCreatorParameter parameter)
        {
            // Checks a proposed initial value against the parameter's TwinCatDataType and limits.
            // Order matters: a comma fails at once, BOOL returns its own result, STRING checks
            // length, and numeric types check the limits before the data type range.
            ValidationResult validResult = ValidationResult.Valid();
            if (value == null)
                value = string.Empty;

            // Commas are refused outright rather than read as decimal separators, so 1,5 fails
            // regardless of culture.
            if (value.Contains(","))
            {
                validResult = ValidationResult.From(false, "Please use only dots as decimal separator.");
            }
            else
            {

                string updateValue = PlcOpenValueValidator.ReplaceDecimalplacesIfNecessary(value);
                if(parameter.TwinCatDataType == Bridelor.Core.ParameterTwinCatType.BOOL)
                {
                    return ValidatePlcDatatypeValueBool(updateValue);
                }
                else if (parameter.TwinCatDataType == Bridelor.Core.ParameterTwinCatType.STRING)
                {
                    // The length is measured on the original text, so a string of 81 characters
                    // fails.
                    if (value.Length > 80)
                    {
                        validResult = ValidationResult.From(false, "The maximum string length is 80!");
                    }
                }

                if (PlcOpenValueValidator.IsNumericType(parameter.TwinCatDataType))
                {
                    double parsedInitVal;
                    // Parsing uses the current culture. Text that is not a number fails with the
                    // valid-number message, and the limits are not consulted.
                    if (double.TryParse(updateValue, out parsedInitVal))
                    {
                        if (parameter.LimitMin.HasValue)
                        {
                            // Example with LimitMin 0 and LimitMax 10: -1 fails on the low limit,
                            // 12 fails on the high limit, and 5 passes on to the data type range
                            // check. The high check is skipped once the low one has failed, so
                            // only one message is shown.
                            if (parameter.LimitMin.Value > parsedInitVal)
                            {
                                validResult = ValidationResult.From(false, "The initial value is lower than the limit low property of this parameter! ");
                            }
                        }
                        if (parameter.LimitMax.HasValue)
                        {
                            if (parameter.LimitMax.Value < parsedInitVal && validResult.IsValid)
                            {
                                validResult = ValidationResult.From(false, "The initial value is higher than the limit high property of this parameter! ");
                            }
                        }
                    }
                    else
                    {
                        validResult = ValidationResult.From(false, "The initial value must be a valid number. ");
                    }

                    if (validResult.IsValid)
                    {
                        // Runs only if the limit checks passed. It checks through
                        // PlcOpenValueValidator that the number fits the PLC data type.
                        validResult = PlcOpenValueValidator.ValidatePlcDataType(parameter.TwinCatDataType, parsedInitVal, "column initial value");
                    }
                }
            }
            return validResult;
        }

        /// <summary>
        /// Validates the name of the parameter (can't with "." or another parameter with this name exist yet).
        /// </summary>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.GridViewCellValidatingEventArgs"/> instance containing the event data.</param>
        private void ValidateParameterName(Telerik.Windows.Controls.GridViewCellValidatingEventArgs e)
        {
            // Wraps the string check for a cell edit and turns an invalid result into the cell's
            // error message.
            ValidationResult validResult = ValidateParameterName(Convert.ToString(e.NewValue));
            if (!validResult.IsValid)
            {
                e.IsValid = validResult.IsValid;
                e.ErrorMessage = validResult.ErrorMessage;
            }
        }

        private ValidationResult ValidateParameterName(string name)
        {
            ValidationResult validResult = ValidationResult.Valid();
            // A name containing a dot, such as Motor.Speed, is rejected before the duplicate check
            // runs.
            if (name.ToString().Contains("."))
            {
                validResult = ValidationResult.From(false, "Please don't use dots \".\" in the name!");
            }
            else
            {
                // Uses an exact, case-sensitive match against every parameter in the list. More
                // than one match is needed to fail, because the row under check counts as a match
                // itself once its name is stored, as in row validation.
                var equalParameter = from par in this.parameters
                                     where par.Name == name
                                     select par;

                if (equalParameter.Count() > 1)
                {
                    validResult = ValidationResult.From(false, "There is another parameter with the same name.");
                }
            }

            return validResult;
        }

        /// <summary>
        /// Validates the plc data type column.
        /// </summary>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.GridViewCellValidatingEventArgs"/> instance containing the event data.</param>
        private void ValidateColumnPlcDataType(Telerik.Windows.Controls.GridViewCellValidatingEventArgs e)
        {
            // Handles a change of TwinCatDataType before it is accepted. It first rewrites the
            // initial value to suit the new type, then validates the limits and the initial value
            // against that type.
            var parameter = e.Cell.DataContext as Bridelor.Core.BridelorCreatorParameter;
            if (parameter != null)
            {
                ValidationResult validResult = ValidationResult.Valid();
                if (e.NewValue != null)
                {
                    // NewValue and OldValue are cast straight to the enum, so this column's cell
                    // values are expected to be ParameterTwinCatType members.
                    var newDataType = (Bridelor.Core.ParameterTwinCatType)e.NewValue;
                    var oldDataType = (Bridelor.Core.ParameterTwinCatType)e.OldValue;
                    bool valueChanged = this.ChangeInitValueFromTypeChange(oldDataType, newDataType, parameter);
                    // When no conversion rule applied, for example BOOL chosen from a type not
                    // covered by ChangeInitValueFromTypeChange, an initial value other than TRUE
                    // or FALSE is replaced with FALSE. An existing TRUE or FALSE is kept.
                    if ((!valueChanged) && newDataType == Bridelor.Core.ParameterTwinCatType.BOOL)
                    {
                        var boolVr = ValidatePlcDatatypeValueBool(parameter.InitialValue);
                        if (!boolVr.IsValid)
                        {
                            parameter.InitialValue = DefaultInitValueForBoolParameter;
                        }
                    }
                    // Validation uses the initial value as it stands after the rewrites above, so
                    // a value just reset for the new type is what gets checked.
                    validResult = ValidateColumnPlcDataType(newDataType, parameter.InitialValue, parameter.LimitMin, parameter.LimitMax);
                }

                if (!validResult.IsValid)
                {
                    e.IsValid = validResult.IsValid;
                    e.ErrorMessage = validResult.ErrorMessage;
                }
            }
        }

        /// <summary>
        /// Changes the initial value from type change.
        /// </summary>
        /// <param name="oldDataType">The old data type.</param>
        /// <param name="newDataType">The new data type.</param>
        /// <param name="parameter">The parameter.</param>
        private bool ChangeInitValueFromTypeChange(Bridelor.Core.ParameterTwinCatType oldDataType, Bridelor.Core.ParameterTwinCatType newDataType,
                                                   Bridelor.Core.BridelorCreatorParameter parameter)
        {
            // Decides whether a type change calls for a new initial value and, if so, sets it; it
            // returns true when it did. Example: BOOL to a numeric type with LimitMin 5 and
            // LimitMax 10 calls GetInitialValue("0", 5, 10), which gives 5 when 0 is found outside
            // the range. A numeric, STRING or INT type changed to BOOL gets FALSE.
            bool numberToBool = PlcOpenValueValidator.IsNumericType(oldDataType) && newDataType == Bridelor.Core.ParameterTwinCatType.BOOL;
            bool boolToNumber = oldDataType == Bridelor.Core.ParameterTwinCatType.BOOL && PlcOpenValueValidator.IsNumericType(newDataType);
            bool stringToBool = oldDataType == Bridelor.Core.ParameterTwinCatType.STRING && newDataType == Bridelor.Core.ParameterTwinCatType.BOOL;
            bool stringToNumber = oldDataType == Bridelor.Core.ParameterTwinCatType.STRING && PlcOpenValueValidator.IsNumericType(newDataType);
            bool intToBool = (oldDataType == Bridelor.Core.ParameterTwinCatType.INT) && newDataType == Bridelor.Core.ParameterTwinCatType.BOOL;

            // Changes to a number start from 0 and are pulled into the limits by GetInitialValue.
            // With only one limit set and 0 rejected by IsInRange, the result is an empty string.
            if (boolToNumber || stringToNumber)
            {
                parameter.InitialValue = GetInitialValue("0", parameter.LimitMin, parameter.LimitMax);
                return true;
            }
            else if (numberToBool || stringToBool || intToBool)
            {
                parameter.InitialValue = DefaultInitValueForBoolParameter;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates the PLC data type from column.
        /// </summary>
        /// <param name="newDataType">The new data type.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <param name="limitMin">The limit minimum.</param>
        /// <param name="limitMax">The limit maximum.</param>
        private ValidationResult ValidateColumnPlcDataType(Bridelor.Core.ParameterTwinCatType newDataType, string initialValue, double? limitMin, double? limitMax)
        {
            // Range checks need both limits and an initial value, so if any of them is missing the
            // type change is accepted. Non-numeric types are never range-checked here.
            ValidationResult validResult = ValidationResult.Valid();
            if (!limitMin.HasValue || !limitMax.HasValue || string.IsNullOrEmpty(initialValue))
                return validResult;

            bool isNumericNewDataType = PlcOpenValueValidator.IsNumericType(newDataType);
            if (isNumericNewDataType)
            {
                double minVal = limitMin.Value;
                double maxVal = limitMax.Value;
                validResult = ValidatePlcDatatypeValueRange(newDataType, minVal, maxVal, initialValue);
            }

            return validResult;
        }

        /// <summary>
        /// Validates the plc datatype value if it is a Boolean String.
        /// </summary>
        /// <param name="initValue">The initial value.</param>
        private static ValidationResult ValidatePlcDatatypeValueBool(string initValue)
        {
            // Accepts TRUE or FALSE after trimming and upper-casing, so ' true ' passes while 1 or
            // yes fail. FalseString is tied to DefaultInitValueForBoolParameter, so changing that
            // constant changes both the default set on type changes and the text accepted here.
            const string TrueString = "TRUE";
            const string FalseString = DefaultInitValueForBoolParameter;
            
            if (initValue == null)
            {
                return ValidationResult.From(false, "Init value cannot be null.");
            }

            string valueToCheck = initValue.Trim().ToUpper();
            if (valueToCheck.Equals(TrueString) || valueToCheck.Equals(FalseString))
            {
                return ValidationResult.Valid();
            }

            return ValidationResult.From(false, string.Format("Init value must be {0} or {1}.", TrueString, FalseString));
        }

        /// <summary>
        /// Validates the plc datatype value range.
        /// </summary>
        /// <param name="plcType">Type of the plc.</param>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        /// <param name="initialValue">The initial value.</param>
        private ValidationResult ValidatePlcDatatypeValueRange(Bridelor.Core.ParameterTwinCatType plcType, double? min, double? max, string initialValue)
        {
            // Checks min, max and the parsed initial value against the PLC type's range, in that
            // order, and returns the first failure. The initial value must parse as a double in
            // the current culture, or the result is Init value must be numeric.
            double doubleValue;
            ValidationResult validResult = PlcOpenValueValidator.ValidatePlcDataType(plcType, min, "column limit min");
            if (validResult.IsValid)
            {
                validResult = PlcOpenValueValidator.ValidatePlcDataType(plcType, max, "column limit max");
                if (validResult.IsValid)
                {
                    if (double.TryParse(initialValue, out doubleValue))
                    {
                        validResult = PlcOpenValueValidator.ValidatePlcDataType(plcType, doubleValue, "column initial value");
                    }
                    else
                    {
                        validResult = ValidationResult.From(false, "Init value must be numeric.");
                    }
                }
            }
            return validResult;
        }

        /// <summary>
        /// Validates the limit value.
        /// </summary>
        /// <param name="e">The <see cref="Telerik.Windows.Controls.GridViewCellValidatingEventArgs"/> instance containing the event data.</param>
        /// <param name="useMin">if set to <c>true</c> [is minimum column].</param>
        private void ValidateColumnLimitValue(Telerik.Windows.Controls.GridViewCellValidatingEventArgs e, bool useMin)
        {
            // A blank limit skips validation, so clearing a limit cell is always accepted. Any
            // other value goes through ValidateLimitValue without touching the initial value.
            ValidationResult validResult = ValidationResult.Valid();
            if (!string.IsNullOrWhiteSpace(Convert.ToString(e.NewValue)))
            {
                Bridelor.Core.BridelorCreatorParameter parameter = e.Cell.DataContext as Bridelor.Core.BridelorCreatorParameter;
                if (parameter != null)
                {
                    validResult = ValidateLimitValue(e.NewValue, parameter, useMin, false);
                }
            }

            if (!validResult.IsValid)
            {
                e.IsValid = validResult.IsValid;
                e.ErrorMessage = validResult.ErrorMessage;
            }
        }

        /// <summary>
        /// Validates the limit value.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="useMin">if set to <c>true</c> [is minimum column].</param>
        /// <param name="autoCorrectInitValue">if set to <c>true</c> the initial value is corrected to the limits.</param>
        private ValidationResult ValidateLimitValue(object newValue, Bridelor.Core.BridelorCreatorParameter parameter, bool useMin, bool autoCorrectInitValue)
        {
            // Checks a proposed limit by putting it in place of the current low or high limit and
            // comparing the pair, then checks the value against the data type's range. A null
            // value passes without any check.
            ValidationResult validResult = ValidationResult.Valid();
            if (newValue == null)
            {
                return validResult;
            }

            string updateValue = PlcOpenValueValidator.ReplaceDecimalplacesIfNecessary(newValue.ToString());
            double? min = parameter.LimitMin;
            double? max = parameter.LimitMax;

            double newLimitValue;
            // Text that is not a number fails with the message value out of limit and skips every
            // later check.
            if (!double.TryParse(updateValue, out newLimitValue))
            {
                validResult = ValidationResult.From(false, "value out of limit");
            }

            if (validResult.IsValid)
            {
                string errorMessage;
                string columnName;
                if (useMin)
                {
                    // Example: with LimitMax 10, a new LimitMin of 10 gives min >= max and fails,
                    // so equal limits are refused just like crossed ones. A new LimitMin of 3
                    // passes this step.
                    min = newLimitValue;
                    columnName = "column min value";
                    errorMessage = "Limit min must be lower than limit max!";
                }
                else
                {
                    max = newLimitValue;
                    columnName = "column max value";
                    errorMessage = "Limit max must be higher than limit min!";
                }

                // When requested, the initial value is pulled into the new limits with
                // GetInitialValue before the order check, and the result is reset to valid.
                if (autoCorrectInitValue)
                {
                    parameter.InitialValue = GetInitialValue(parameter.InitialValue, min, max);
                    validResult = ValidationResult.Valid();
                }

                if (((max != null) && (min != null)) && (min >= max))
                {
                    validResult.IsValid = false;
                    validResult.ErrorMessage = errorMessage;
                }

                if (validResult.IsValid)
                {
                    // Only numeric types check the limit against the type's range. For other
                    // types, any ordered pair of numbers is accepted.
                    bool isNumeric = PlcOpenValueValidator.IsNumericType(parameter.TwinCatDataType);
                    if (isNumeric)
                    {
                        validResult = PlcOpenValueValidator.ValidatePlcDataType(parameter.TwinCatDataType, newLimitValue, columnName);
                    }
                }
            }

            return validResult;
        }

        /// <summary>
        /// Gets the initial value.
        /// </summary>
        /// <param name="initialValueString">The initial value string.</param>
        /// <param name="min">The minimum value.</param>
        /// <param name="max">The maximum value.</param>
        private static string GetInitialValue(string initialValueString, double? min, double? max)
        {
            // Returns a text initial value that fits the limits, or an empty string where none can
            // be chosen. An empty input falls back to min, then to max. A number outside the range
            // is clamped to the limit it crosses, but only when both limits exist and are in
            // order.
            double initialValue;

            if ((string.IsNullOrEmpty(initialValueString)))
            {
                // Examples for an empty input: min 2 and max 8 gives 2, only max 8 gives 8, and
                // min 8 with max 2 gives an empty string. With no limits at all, the code goes on
                // to TryParse, which fails on the empty text.
                if (min != null)
                {
                    if (max != null && min >= max)
                        return string.Empty;
                    else
                        return min.ToString();
                }
                else if (max != null)
                {
                    return max.ToString();
                }
            }

            if (double.TryParse(initialValueString, out initialValue))
            {
                // Example: min 0, max 10, value 15. If IsInRange reports it outside, max is not
                // below min and 15 exceeds 10, so 10 is returned; -3 would give 0. With only one
                // limit set, an out-of-range value yields an empty string.
                if (!PlcOpenValueValidator.IsInRange(initialValue, min, max))
                {
                    if(min == null || max == null)
                    {
                        return string.Empty;
                    }
                    if ((max != null) && (min != null) && (max < min))
                    {
                        return string.Empty;
                    }
                    else if (max != null && initialValue > max)
                    {
                        return max.ToString();
                    }
                    else if (min != null && initialValue < min)
                    {
                        return min.ToString();
                    }
                }
            }

            // Reached for in-range numbers and for text that does not parse. TryParse leaves 0 in
            // initialValue on failure, so such text, or an empty input with no limits, comes back
            // as 0. A parsed value is reformatted, so under a dot-decimal culture 5.0 becomes 5.
            return initialValue.ToString();
        }

        /// <summary>
        /// Checks if the columnname is min
        /// </summary>
        /// <param name="uniqueColumnName">Name of the unique column.</param>
        public bool IsColumnLimitMin(string uniqueColumnName)
        {
            // Matches the column's UniqueName exactly. CellValidating uses this pair of checks to
            // send both limit columns to ValidateColumnLimitValue, passing true for the low limit.
            return uniqueColumnName == "LimitMin";
        }

        /// <summary>
        /// Checks if the columnname is max
        /// </summary>
        /// <param name="uniqueColumnName">Name of the unique column.</param>
        public bool IsColumnLimitMax(string uniqueColumnName)
        {
            return uniqueColumnName == "LimitMax";
        }

        /// <summary>
        /// Radgrids the view seq parameters_ mouse double click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void RadGridViewSeqParameters_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Double-clicking a history image cell opens the history editor for that row's
            // parameter in a modal window over the main window. The editor receives the
            // parameter's HistorySettings object itself, so changes made there reach the parameter
            // without being copied back.
            var dataGrid = sender as Telerik.Windows.Controls.RadGridView;
            if (dataGrid != null)
            {
                if (dataGrid != null && dataGrid.CurrentCell != null)
                {
                    var currentItem = dataGrid.CurrentCell.DataContext as Bridelor.Core.BridelorCreatorParameter;
                    if (currentItem != null)
                    {

                        // Only the history image column reacts. Double-clicks on other cells do
                        // nothing here.
                        if (dataGrid.CurrentCell.Column.UniqueName == "IsHistorySetImage")
                        {

                            GarreZa.Pages.Parameters.View.ParameterHistoryEditView page = new Pages.Parameters.View.ParameterHistoryEditView();
                            page.ParameterHistorySettings = currentItem.HistorySettings;
                            ContainerWindowConfig cfg = ContainerWindowConfig.DefaultWithOkButtonResizeByContent(
                                                            GarreZa.Features.Parameters.ParametersResource.ParameterHistoryEditView_Title, "");
                                                
                            ContainerWindow win = new ContainerWindow(cfg, page);
                            win.Owner = Global.MainWindow;
                            win.WindowStartupLocation = WindowStartupLocation.CenterOwner; ;
                            win.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, true);
                            win.ShowInTaskbar = false;
                            // ShowDialog blocks until the window closes, and the returned value
                            // does not change what happens next.
                            bool? dialogResult = win.ShowDialog();
                            if (dialogResult.HasValue)
                            {
                                //We don't need to do anything with the result because the history settings have been two way binded.
                                var result = dialogResult.Value;
                            }
                        }

                    }
                }
            }
        }
    }
}
