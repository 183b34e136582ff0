/*
 * Backs a dialog that lists the function templates of one collection and writes the ones the user
 * ticks to a file. InitializeAsync loads the collection named by the init data and maps each
 * template to an unticked table row, and RefreshExportEnableState turns the export button on while
 * any row is ticked. Export asks for a target file, reloads the collection, keeps the ticked rows
 * whose ids still exist and, when PLC Open XML is selected, serializes them to that file. The
 * collection id stored during initialization is reused by Export, so initialization has to run
 * first.
 */
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.ApplicationData;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.Update;
using GarreZa.Pages.SolutionExplorer.Service;
using GarreZa.Shell.View.Service;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Telerik.Windows.Controls;

namespace GarreZa.Function.Library.ViewModel
{
    internal class FunctionTemplateExportViewModel : ViewModelInitDataBase<FunctionTemplateCollectionId>
    {
        #region Properties

        /// <summary>
        /// Starts with one choice, PlcOpenXML, which is also the initial value of SelectedFormat.
        /// </summary>
        private ObservableCollection<FunctionTransferFormat> formats  = new ObservableCollection<FunctionTransferFormat>() { FunctionTransferFormat.PlcOpenXML};
        public ObservableCollection<FunctionTransferFormat> Formats
        {
            get
            {
                return formats;
            }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check and
                // any other collection instance raises the change.
                if (Equals(formats, value))
                    return;

                formats = value;
                OnPropertyChanged(nameof(Formats));
            }
        }
        private FunctionTransferFormat selectedFormat = FunctionTransferFormat.PlcOpenXML;
        public FunctionTransferFormat SelectedFormat
        {
            get
            {
                return selectedFormat;
            }
            set
            {
                if (selectedFormat == value)
                    return;

                selectedFormat = value;
                OnPropertyChanged(nameof(SelectedFormat));
            }
        }

        [Notify]
        public ObservableCollection<FunctionExportTableEntry> Entries { get; set; } =
            new ObservableCollection<FunctionExportTableEntry>();

        [Notify]
        public bool IsButtonExportEnabled { get; set; }

        #endregion Properties

        #region Private Variables

        /// <summary>
        /// Set by InitializeData and read again by Export to reload the same collection.
        /// </summary>
        private FunctionTemplateCollectionId _functionTemplateCollectionId;
        private IShellUiService _shellUiService;
        private ISolutionExplorerController _solutionExplorerController;
        private IApplicationService _applicationService;
        private IFunctionTemplateService _functionTemplateService;

        #endregion Private Variables

        #region Constructors

        public FunctionTemplateExportViewModel(IShellUiService shellUiService,
                                               ISolutionExplorerController solutionExplorerController,
                                               IApplicationService applicationService,
                                               IFunctionTemplateService functionTemplateService)
        {
            _shellUiService = shellUiService;
            _solutionExplorerController = solutionExplorerController;
            _applicationService = applicationService;
            _functionTemplateService = functionTemplateService;
        }

        #endregion Constructors

        public override void Dispose()
        {
        }

        #region Methods

        public override void Initialize()
        {
        }

        public override async Task InitializeAsync()
        {
            await InitializeData(InitData);
        }

        private async Task InitializeData(FunctionTemplateCollectionId initData)
        {
            _functionTemplateCollectionId = initData;

            // The Templates of this collection become the table rows, one row per template.
            var functionTemplateCollection = await _functionTemplateService.Get(_functionTemplateCollectionId);


            // A new collection is assigned before filling, so running initialization again does
            // not keep rows from an earlier load.
            Entries = new ObservableCollection<FunctionExportTableEntry>();

            foreach (var functionTemplate in functionTemplateCollection.Templates)
            {
                Entries.Add(Map(functionTemplate));
            }
        }

        /// <summary>
        /// Copies only id, name and version; Export starts false, so no row is selected until the
        /// user ticks it.
        /// </summary>
        private FunctionExportTableEntry Map(Bridelor.Project.Model.Dto.FunctionTemplateDto entry)
        {
            return new FunctionExportTableEntry
            {
                Id = entry.Id,
                Name = entry.Name,
                Version = entry.Version,
                Export = false,
            };
        }

        /// <summary>
        /// The Export flags of the entries are not observed here, so this has to be called after a
        /// row is ticked or unticked for the button state to follow.
        /// </summary>
        internal void RefreshExportEnableState()
        {
            IsButtonExportEnabled = Entries.Any(e => e.Export);

        }

        internal async Task Export()
        {
            var openFolderDialog = new System.Windows.Forms.SaveFileDialog();
            // Default extension and filter of the save dialog follow the selected format, for
            // example "xml" for PlcOpenXML.
            if (SelectedFormat.Equals(FunctionTransferFormat.PlcOpenXML))
            {
                openFolderDialog.DefaultExt = "xml";
                openFolderDialog.Filter = "PLC Open XML (*.xml)|*.xml";
            }
            else
            {
                openFolderDialog.DefaultExt = "seolib";
                openFolderDialog.Filter = "Bridelor Library (*.seolib)|*.seolib";
            }

            var result = openFolderDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Fetched again rather than reusing the DTOs mapped at initialization;
                // ToDictionary throws if two templates share an id.
                var functionTemplateCollection = await _functionTemplateService.Get(_functionTemplateCollectionId);
                var functionDictionary = functionTemplateCollection.Templates.ToDictionary(item => item.Id, item => item);

                // Named after the chosen file without its extension, so a file "Motors.xml" gives
                // the name "Motors".
                var library = new Bridelor.Project.Model.Dto.FunctionLibraryDto(Path.GetFileNameWithoutExtension(openFolderDialog.FileName));
                var functionTemplates = new List<Bridelor.Project.Model.Dto.FunctionTemplateDto>();
                foreach (var entry in Entries)
                {
                    // A ticked row whose id is missing from the reloaded collection is skipped
                    // without notice, and the result keeps the table's row order.
                    if (entry.Export && functionDictionary.ContainsKey(entry.Id))
                    {
                        functionTemplates.Add(functionDictionary[entry.Id]);
                    }
                }

                if (SelectedFormat.Equals(FunctionTransferFormat.PlcOpenXML))
                {
                    // The application's studio version is passed along with the file name and the
                    // selected templates.
                    FunctionUpdater.SerializeToPlcOpenXmlFile(openFolderDialog.FileName, functionTemplates, _applicationService.StudioVersion);
                }
            }
        }

        #endregion Methods
    }
}
