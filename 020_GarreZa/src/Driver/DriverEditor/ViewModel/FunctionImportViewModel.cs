/*
 * Lets the user pick a function file in PLCopen XML or .seolib library form, lists the functions
 * it contains, and copies the ticked ones into a chosen target library. Initialize fills Libraries
 * and LibraryPairs from InitData and picks a target. The OpenFileDialog methods read a file into
 * Templates and rebuild Entries, one row per template. Import then matches ticked Entries rows
 * back to Templates by Id, adds them to the selected library's Templates and asks before replacing
 * existing ones. SetImportButtonIsEnabled must be called again after the ticks or the selection
 * change, because the button state is only recomputed there.
 */
using Calsavex.Wpf.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bridelor.Project.Model.Dto;
using System.Windows.Forms;
using Bridelor.Project.Storage.Repository;
using Bridelor.Project.Model.Ids;
using Calsavex.Wpf;
using GarreZa.Driver.Update;
using System.Threading.Tasks;
using GarreZa.Shell.View;
using GarreZa.Shell.View.Service;
using GarreZa.Windows;
using System.Linq;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.Model.Mapping;
using GarreZa.Driver.DriverEditor.View;
using Calsavex.PlcOpen.Definition;

namespace GarreZa.Driver.DriverEditor.ViewModel
{
    /// <summary>
    /// The View Model for the function transfer view.
    /// </summary>
    internal class FunctionImportViewModel: ViewModelInitDataBase<ObservableCollection<FunctionLibraryDto>>
    {
        #region Private Fields

        private readonly IFunctionLibraryTemplateService _driverService;
        private readonly IShellUiService _shellUiService;

        /// <summary>
        /// Offers both transfer formats, with XML first to match the default in _selectedFormat.
        /// </summary>
        private ObservableCollection<FunctionTransferFormat> _formats =
            new ObservableCollection<FunctionTransferFormat>(new[]
                {FunctionTransferFormat.PlcOpenXML, FunctionTransferFormat.BridelorLibrary});

        private FunctionTransferFormat _selectedFormat = FunctionTransferFormat.PlcOpenXML;
        private ObservableCollection<FunctionImportTableEntry> _entries = new();
        private ObservableCollection<FunctionTemplateDto> _templates = new();
        private ObservableCollection<FunctionLibraryDto> _libraries = new();
        private string _filePath = string.Empty;
        private bool _isButtonImportEnabled;
        private bool _isTextBlockImportMessageVisible;
        /// <summary>
        /// Null until LoadData picks a library, and set back to null while LoadData rebuilds the
        /// pairs.
        /// </summary>
        private KeyValuePair<FunctionLibraryId, string>? _selectedLibrary;
        /// <summary>
        /// Read by LoadData to restore the user's previous target after the library list is
        /// reloaded.
        /// </summary>
        private KeyValuePair<FunctionLibraryId, string> _lastSelectedLibrary;
        private ObservableCollection<KeyValuePair<FunctionLibraryId, string>> _libraryPairs = new();
        #endregion

        #region ViewModel Property

        public ObservableCollection<FunctionTransferFormat> Formats
        {
            get => _formats;
            set
            {
                if (Equals(_formats, value))
                    return;

                _formats = value;
                OnPropertyChanged(nameof(Formats));
            }
        }

        public FunctionTransferFormat SelectedFormat
        {
            get => _selectedFormat;
            set
            {
                if (_selectedFormat == value)
                    return;

                _selectedFormat = value;
                OnPropertyChanged(nameof(SelectedFormat));
            }
        }

        public ObservableCollection<FunctionImportTableEntry> Entries
        {
            get => _entries;
            set
            {
                if (Equals(_entries, value))
                    return;

                _entries = value;
                OnPropertyChanged(nameof(Entries));
            }
        }

        public ObservableCollection<FunctionTemplateDto> Templates
        {
            get => _templates;
            set
            {
                if (Equals(_templates, value))
                    return;

                _templates = value;
                OnPropertyChanged(nameof(Templates));
            }
        }

        public ObservableCollection<FunctionLibraryDto> Libraries
        {
            get => _libraries;
            set
            {
                if (Equals(_libraries, value))
                    return;

                _libraries = value;
                OnPropertyChanged(nameof(Libraries));
            }
        }

        public string FilePath
        {
            get => _filePath;
            set
            {
                if (string.Equals(_filePath, value, StringComparison.Ordinal))
                    return;

                _filePath = value;
                OnPropertyChanged(nameof(FilePath));
            }
        }

        public bool IsButtonImportEnabled
        {
            get => _isButtonImportEnabled;
            set
            {
                if (_isButtonImportEnabled == value)
                    return;

                _isButtonImportEnabled = value;
                OnPropertyChanged(nameof(IsButtonImportEnabled));
            }
        }
        
        public bool IsTextBlockImportMessageVisible
        {
            get => _isTextBlockImportMessageVisible;
            set
            {
                if (_isTextBlockImportMessageVisible == value)
                    return;

                _isTextBlockImportMessageVisible = value;
                OnPropertyChanged(nameof(IsTextBlockImportMessageVisible));
            }
        }

        public KeyValuePair<FunctionLibraryId, string>? SelectedLibrary
        {
            get => _selectedLibrary;
            set
            {
                if (EqualityComparer<KeyValuePair<FunctionLibraryId, string>?>.Default.Equals(_selectedLibrary, value))
                    return;

                _selectedLibrary = value;
                OnPropertyChanged(nameof(SelectedLibrary));
            }
        }
        
        public KeyValuePair<FunctionLibraryId, string> LastSelectedLibrary
        {
            get => _lastSelectedLibrary;
            set
            {
                if (EqualityComparer<KeyValuePair<FunctionLibraryId, string>>.Default.Equals(_lastSelectedLibrary, value))
                    return;

                _lastSelectedLibrary = value;
                OnPropertyChanged(nameof(LastSelectedLibrary));
            }
        }

        public ObservableCollection<KeyValuePair<FunctionLibraryId, string>> LibraryPairs
        {
            get => _libraryPairs;
            set
            {
                if (Equals(_libraryPairs, value))
                    return;

                _libraryPairs = value;
                OnPropertyChanged(nameof(LibraryPairs));
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionImportViewModel"/> class.
        /// </summary>
        public FunctionImportViewModel(IFunctionLibraryTemplateService driverService, IShellUiService shellUiService)
        {
            _driverService = driverService;
            _shellUiService = shellUiService;
        }

        #region ViewModel Base Logic

        /// <inheritdoc/>
        public override void Dispose()
        {
        }

        /// <inheritdoc/>
        public override void Initialize()
        {
            // Loads first so that SetImportButtonIsEnabled sees the new Libraries and
            // SelectedLibrary.
            LoadData(InitData);

            SetImportButtonIsEnabled();
        }

        /// <inheritdoc/>
        /// <returns> Task. </returns>
        public override Task InitializeAsync()
        {
            return Task.CompletedTask;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The new collection holds the same DTO objects as the argument, so template changes made
        /// by Import also show in the caller's collection.
        /// </summary>
        internal void LoadData(ObservableCollection<FunctionLibraryDto> libraries)
        {
            Libraries = new ObservableCollection<FunctionLibraryDto>(libraries);

            LibraryPairs.Clear();
            // Clearing first means that an empty library list leaves SelectedLibrary null rather
            // than pointing at a pair that is gone.
            SelectedLibrary = default;

            if (Libraries.Count > 0)
            {
                foreach (var library in Libraries)
                {
                    LibraryPairs.Add(new KeyValuePair<FunctionLibraryId, string>(library.Id, library.Name));
                }

                // Example: for libraries A and B with a last-selected key of B, B is selected; if
                // that key matches neither, A, the first pair, is selected.
                if (LibraryPairs.Any(x => x.Key.Equals(LastSelectedLibrary.Key)))
                {
                    SelectedLibrary = LibraryPairs.FirstOrDefault(x => x.Key.Equals(LastSelectedLibrary.Key));
                    return;
                }

                SelectedLibrary = LibraryPairs.FirstOrDefault();
            }
        }
        
        /// <summary>
        /// Every row starts unticked, so the SetImportButtonIsEnabled call at the end always
        /// disables the button until the user ticks a row.
        /// </summary>
        internal void LoadImportedTemplates(List<FunctionTemplateDto> driversTemplates)
        {
            Entries.Clear();

            foreach (var template in driversTemplates)
            {
                var driverTableRow = new FunctionImportTableEntry
                {
                    Id = template.Id,
                    Name = template.Name,
                    Version = template.Version,
                    Import = false,
                };
                Entries.Add(driverTableRow);
            }

            SetImportButtonIsEnabled();
        }

        /// <summary>
        /// Each ticked row is looked up in Templates by Id and added to the target library. An
        /// existing template with the same Id is replaced only after the user confirms. The method
        /// expects a selected library, which is the state in which SetImportButtonIsEnabled enables
        /// the button.
        /// </summary>
        internal async Task Import()
        {
            var overwriteAll = false;
            var shouldShowTimedImportMessage = false;
            var driverLibrary = Libraries.FirstOrDefault(x => x.Id.Equals(SelectedLibrary?.Key));
            foreach (var entry in Entries)
            {
                if (entry.Import)
                {
                    if (driverLibrary!.Templates.Any(i => i.Id.Equals(entry.Id)))
                    {
                        var existingDriverTemplate = driverLibrary!.Templates.FirstOrDefault(i => i.Id.Equals(entry.Id));

                        // Until the user ticks "overwrite all" in a confirmation, every conflict
                        // opens its own modal dialog.
                        if (!overwriteAll)
                        {
                            var functionImportMessageViewConfig = ContainerWindowConfig.DefaultWithYesNoButtonResizeByContent(
                                "Overwrite existing functions",
                                string.Empty);
                            var functionImportMessageView = new FunctionImportMessageView(existingDriverTemplate!.Name);

                            var messageWindow = new ContainerWindow(functionImportMessageViewConfig, functionImportMessageView);

                            var dialogResult = messageWindow.ShowDialog();

                            // Answering No or closing the dialog leaves the existing template in
                            // place, skips this row and keeps prompting for later conflicts.
                            if (dialogResult.HasValue && dialogResult.Value)
                            {
                                driverLibrary.Templates.Remove(existingDriverTemplate);
                                driverLibrary.Templates.Add(Templates.FirstOrDefault(i => i.Id == entry.Id)!);
                                shouldShowTimedImportMessage = true;
                                // The "overwrite all" choice is read only after a Yes, so later
                                // conflicts are replaced without asking.
                                overwriteAll = functionImportMessageView.OverwriteAll;
                            }
                        }
                        else
                        {
                            driverLibrary.Templates.Remove(existingDriverTemplate);
                            driverLibrary.Templates.Add(Templates.FirstOrDefault(i => i.Id == entry.Id)!);
                            shouldShowTimedImportMessage = true;
                        }
                    }
                    else
                    {
                        // Rows whose Id is not already in the library are added without a prompt.
                        driverLibrary.Templates.Add(Templates.FirstOrDefault(i => i.Id == entry.Id)!);
                        shouldShowTimedImportMessage = true;
                    }
                }
            }

            // The message is shown only if at least one template was added or replaced.
            if (shouldShowTimedImportMessage)
            {
                IsTextBlockImportMessageVisible = true;
                // The await keeps the message visible for 5000 ms, so the task returned by Import
                // completes only after it is hidden again.
                await Task.Delay(5000);
                IsTextBlockImportMessageVisible = false;
            }
        }

        internal void SetImportButtonIsEnabled()
        {
            var driverLibrary = Libraries.FirstOrDefault(x => x.Id.Equals(SelectedLibrary?.Key));

            // Both conditions must hold: at least one ticked row and a SelectedLibrary whose key
            // resolves to a DTO in Libraries.
            if (Entries.Any(i => i.Import) && driverLibrary is not null)
            {
                IsButtonImportEnabled = true;
            }
            else
            {
                IsButtonImportEnabled = false;
            }
        }

        internal void OpenFileDialog(FunctionTransferFormat selectedFormat)
        {
            switch (selectedFormat)
            {
                case FunctionTransferFormat.BridelorLibrary:
                    OpenFileDialogBridelorLibrary();
                    break;
                case FunctionTransferFormat.PlcOpenXML:
                    OpenFileDialogPlcOpenXml();
                    break;
                // Any other format value falls back to the XML dialog.
                default:
                    OpenFileDialogPlcOpenXml();

                    break;
            }
        }

        private void OpenFileDialogPlcOpenXml()
        {
            var openFileDialog = WindowHelper.CreateOpenFileDialog(DriversResource.FunctionImportViewModel_SelectFile, "PLC Open XML (*.xml)|*.xml", "xml");

            try
            {
                var result = openFileDialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    // A file that is not in PLCopen format is ignored without a message, and
                    // Templates and Entries keep their previous contents.
                    if (FunctionUpdater.IsPlcOpenFormat(openFileDialog.FileName))
                    {
                        var templates = new List<FunctionTemplateDto>();
                        // FilePath is set only here, so it keeps the last XML path even after a
                        // library file is loaded.
                        FilePath = openFileDialog.FileName;

                        // If deserialization fails, templates stays empty and the Templates and
                        // Entries lists are cleared. Otherwise each POU becomes one template.
                        if (FunctionUpdater.TryDeserializeFromFilePath(openFileDialog.FileName, out project? driverProject))
                        {
                            foreach (var pou in driverProject.types.pous)
                            {
                                var functionTemplate = PlcOpenToBridelorDriverTemplateMapper.Map(pou);

                                templates.Add(functionTemplate);
                            }
                        }

                        Templates = new ObservableCollection<FunctionTemplateDto>(templates);

                        LoadImportedTemplates(templates);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the dialog, parsing or mapping produces this one error
                // message. Properties already assigned before the exception, such as FilePath,
                // keep their new values.
                _shellUiService.InformUserForError(DriversResource.FunctionImportView_ErrorReadingFile);
            }
        }

        private void OpenFileDialogBridelorLibrary()
        {
            var openFileDialog = WindowHelper.CreateOpenFileDialog(DriversResource.FunctionImportViewModel_SelectFile, "Bridelor Library (*.seolib)|*.seolib", "seolib");

            try
            {
                var result = openFileDialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    // A library file already contains template DTOs, so no mapping step is needed,
                    // unlike the XML path.
                    var driverLibraryDto = FunctionFileHelper.ReadItemFromPath(openFileDialog.FileName);

                    Templates = new ObservableCollection<FunctionTemplateDto>(driverLibraryDto.Templates);

                    LoadImportedTemplates(driverLibraryDto.Templates);
                }
            }
            catch (Exception)
            {
                _shellUiService.InformUserForError(DriversResource.FunctionImportView_ErrorReadingFile);
            }
        }

        /// <summary>
        /// Returns the same collection instance that Import changed, not a copy.
        /// </summary>
        internal ObservableCollection<FunctionLibraryDto> GetData()
        {
            return Libraries;
        }
        #endregion
    }
}
