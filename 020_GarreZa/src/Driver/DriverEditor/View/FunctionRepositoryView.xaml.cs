/*
 * Hosts a tab control with four sub-views (overview, import, export and publish) that share one
 * library collection held in Libraries. When the tab changes, data is first read back from the
 * view being left, which happens only for overview and import. The current Libraries is then
 * loaded into the view being entered, and that view is recorded as active. On save, the library
 * folder is cleaned through the shared service, and Libraries is refreshed from the active view if
 * it provides data.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Controls;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;


namespace GarreZa.Driver.DriverEditor.View;

/// <summary>
/// Interaction logic for FunctionRepositoryView.xaml
/// </summary>
public partial class FunctionRepositoryView : EditorElementUserControl
{
    /// <summary>
    /// When data is read back from a sub-view, this property is replaced rather than changed in
    /// place. Each sub-view gets the current reference again through LoadData whenever its tab is
    /// entered.
    /// </summary>
    public ObservableCollection<FunctionLibraryDto> Libraries { get; set; }
    
    private FunctionOverviewView    _functionOverviewView;
    private FunctionImportView      _functionImportView;
    private FunctionExportView      _functionExportView;
    private FunctionPublishView     _functionPublishView;
    /// <summary>
    /// Stays null until a tab is first entered. OnSaveAsync reads data only from this control.
    /// </summary>
    private UserControl?             _activeUserControl;

    private readonly IFunctionLibraryTemplateService _driverService;

    public FunctionRepositoryView()
    {
        InitializeComponent();

        _driverService = ServiceAdapter.GetSharedService<IFunctionLibraryTemplateService>();
    
        // The sub-views are created after LoadLibraries, so each constructor receives whatever
        // Libraries holds at that point.
        LoadLibraries();
        InitializeUserControls();
        
    }
    

    private void LoadLibraries()
    {
    }

    private void InitializeUserControls()
    {
        _functionOverviewView = new FunctionOverviewView(Libraries);
        _functionImportView = new FunctionImportView(Libraries);
        _functionExportView = new FunctionExportView(Libraries);
        _functionPublishView = new FunctionPublishView(Libraries);

        // The content hosts are named elements in the XAML, one inside each tab.
        UserControlOverview.Content = _functionOverviewView;
        UserControlImport.Content = _functionImportView;
        UserControlExport.Content = _functionExportView;
        UserControlPublih.Content = _functionPublishView;
    }
    
    
    /// <summary>
    /// Tabs are matched by comparing Header with resource title strings, so the header text must
    /// equal those titles exactly. The removed tab is handled before the added one, so the new tab
    /// loads the data just read back. For example, going from Import to Export sets Libraries from
    /// the import view's GetData, then passes it to the export view's LoadData.
    /// </summary>
    private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Logik für das Herunterladen von Daten basierend auf dem ausgewählten Tab
        if (e.RemovedItems.Count > 0)
        {
            // A selector inside a tab raises a SelectionChanged that bubbles up to this handler;
            // its items are not TabItems, so the null check skips them.
            var removedTabItem = e.RemovedItems[0] as TabItem;
            if (removedTabItem != null)
            {
                // Überprüfen, von welchem Tab weggewechselt wird und Daten herunterladen
                if (removedTabItem.Header.Equals(DriversResource.FunctionOverviewView_Title))
                {
                    // Daten von der Übersicht herunterladen
                    Libraries = _functionOverviewView.GetData();
                }
                else if (removedTabItem.Header.Equals(DriversResource.FunctionImportView_Title))
                {
                    // Daten vom Import herunterladen
                    Libraries = _functionImportView.GetData();
                }
            }
        }
        
        // Logik für das Hochladen von Daten basierend auf dem ausgewählten Tab
        if (e.AddedItems.Count > 0)
        {
            var addedTabItem = e.AddedItems[0] as TabItem;
            if (addedTabItem != null)
            {
                // Überprüfen, zu welchem Tab gewechselt wird und Daten hochladen
                if (addedTabItem.Header.Equals(DriversResource.FunctionOverviewView_Title))
                {
                    _functionOverviewView.LoadData(Libraries);
                    _activeUserControl = _functionOverviewView; 
                }
                else if (addedTabItem.Header.Equals(DriversResource.FunctionImportView_Title))
                {
                    _functionImportView.LoadData(Libraries);
                    _activeUserControl = _functionImportView;
                }
                else if (addedTabItem.Header.Equals(DriversResource.FunctionExportView_Title))
                {
                    _functionExportView.LoadData(Libraries);
                    _activeUserControl = _functionExportView;
                }
                else if (addedTabItem.Header.Equals(DriversResource.FunctionPublishView_Title))
                {
                    _functionPublishView.LoadData(Libraries);
                    _activeUserControl = _functionPublishView;
                }
            }
        }
    }

    

    public override Task OnSaveAsync()
    {
        // The folder is cleaned before the active view's data is read.
        _driverService.CleanLibrariesFolder();
        
        // If no tab has been entered yet, or the active view does not implement
        // IFunctionDataProvider, Libraries keeps its last value.
        if (_activeUserControl is IFunctionDataProvider provider)
        {
            Libraries = provider.GetData();
        }

        foreach (FunctionLibraryDto library in Libraries)
        {
        }
        
        
        return Task.CompletedTask;
    }

    /// <summary>
    /// Close, reload and commands do no work in this view.
    /// </summary>
    public override Task OnClosedAsync()
    {
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult(EditorCommandResponse.Empty());
    }
}
