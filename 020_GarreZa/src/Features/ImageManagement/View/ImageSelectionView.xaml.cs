/*
 * Provides the body of a dialog for picking one image from a collection, with a grouped list, a
 * preview and Select and Cancel buttons. The constructor sets up the view model with the
 * collection id, subscribes to key combinations and builds the list. Choosing an entry updates the
 * view model and reloads the preview from disk. Select, by button or by the Enter key, sets the
 * hosting window's dialog result only when an entry is selected, and callers then read
 * SelectedItem. OnClosedAsync disposes the key subscription.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Calsavex.AppFactory;
using GarreZa.Features.ImageManagement.Model;
using GarreZa.Features.ImageManagement.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using GarreZa.Windows;
using GarreZa.Project.Service;
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Wpf.View;
using Calsavex.Wpf.Services;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Controls.GroupedItemsControl.View;

namespace GarreZa.Features.ImageManagement.View;

public partial class ImageSelectionView : ContainerWindowUserControl
{
    /// <summary>
    /// A fixed action id for the Select button; OnButtonClicked compares incoming actions against
    /// it.
    /// </summary>
    public static UiActionId ButtonSelectClicked { get; } = new (Guid.Parse("D1DC30A3-D316-4E37-BE2F-1BC0223A46F1"));

    private readonly ImageSelectionViewModel _vm;
    private readonly ProjectConfigurationId _projectId;
    private readonly ISolutionService _projectService;
    /// <summary>
    /// Holds the handles returned by Subscribe; Unsubscribe disposes them when the dialog closes.
    /// </summary>
    private List<IDisposable>? _eventSubscriptions;
    private GroupedItemsControl _groupedItemsControl;

    /// <summary>
    /// Read by the caller after the dialog has been accepted; it is null when no entry matched the
    /// selection.
    /// </summary>
    public ImageDescriptionTableEntry? SelectedItem => _vm.SelectedItem;

    public ImageSelectionView(
        ProjectConfigurationId projectId,
        ImageDescriptionCollectionId imageDescriptionCollectionId)
    {
        InitializeComponent();
        // Only the collection id reaches the view model; the project id stays here to locate the
        // project file in RefreshPreview.
        _vm = base.Initialize<ImageSelectionViewModel, ImageDescriptionCollectionId>(imageDescriptionCollectionId);
        _projectId = projectId;
        _projectService = AppServices.GetService<ISolutionService>();

        Subscribe();
        SetItems();
    }

    private void SetItems()
    {
        // Created in code with the select-mode configuration and placed into the XAML host.
        _groupedItemsControl = new GroupedItemsControl(GroupedItemsControlConfig.SelectMode());
        GroupedItemsUserControl.Content = _groupedItemsControl;

        _groupedItemsControl.SelectionChanged += GroupedItemsControlSelectionChanged;
        _groupedItemsControl.SetItems(GroupedItemsMapper.Map(_vm.Items));
    }

    private void Subscribe()
    {
        // Each subscription returns an IDisposable that is kept so closing can end it; until then
        // the lambda keeps a reference to this view.
        _eventSubscriptions = new List<IDisposable>
        {
            KeyCombinationDetected.Subscribe((info) =>
            {
                RegisteredKeyCombinationDetected(info);
                return;
            })
        };
    }

    private void RegisteredKeyCombinationDetected(IKeyCombinationInformation info)
    {
        // Only Enter triggers a selection; all other registered combinations are ignored.
        if (info.Id.Equals(WellKnownKeyCombinationIds.Enter))
        {
            SelectImage();
        }
    }

    private void GroupedItemsControlSelectionChanged(object? sender, Maybe<GroupedTreeViewItemInfo> e)
    {
        if (e.HasValue == false)
        {
            ImagePreview.Source = null;
            return;
        }

        // Unlike the management view, group nodes are not filtered out here and are passed to the
        // view model like items.
        _vm.SetSelectedItem(e.Value);
        RefreshPreview();
    }

    private void RefreshPreview()
    {
        if (_vm.SelectedItem == null)
        {
            ImagePreview.Source = null;
            return;
        }

        try
        {
            // The image folder is the project file's directory plus the view model's FolderImages,
            // and not ProjectFileHelper as in the management view. Any exception along the way
            // leads to the placeholder image.
            var projectDirectory = Path.GetDirectoryName(_projectService.FindLoadedProject(_projectId).Value.FullFilePath)!;
            var codeGeneratorDirectory = Path.Combine(projectDirectory!, _vm.FolderImages);
            // An entry with OriginalFilePath set is read from that file; otherwise Filename is
            // read inside the image folder.
            var filePath = string.IsNullOrEmpty(_vm.SelectedItem.OriginalFilePath)
                ? Path.Combine(codeGeneratorDirectory, _vm.SelectedItem.Filename)
                : _vm.SelectedItem.OriginalFilePath;

            var src = new BitmapImage();
            var stream = File.OpenRead(filePath);
            
            // The finally block disposes the stream whether decoding succeeds or throws; OnLoad
            // has already read the data, so the image stays valid after disposal.
            try
            {
                src.BeginInit();
                src.CacheOption = BitmapCacheOption.OnLoad;
                src.StreamSource = stream;
                src.EndInit();

                ImagePreview.Source = src;
            }
            finally
            {
                stream?.Dispose();
            }
        }
        catch
        {
            // If the resource is missing, the as-cast yields null and the preview is empty.
            ImagePreview.Source = Application.Current.TryFindResource("ImageNoImageAvailable") as ImageSource;
        }
    }

    public override IEnumerable<WindowButtonConfig>? GetButtons()
    {
        // The Select button carries ButtonSelectClicked so that OnButtonClicked can recognise it;
        // Cancel uses the standard configuration.
        return new List<WindowButtonConfig>
        {
            WindowButtonConfig.Create(ButtonSelectClicked, "Select", "Select", true, true),
            WindowButtonConfig.Cancel()
        };
    }

    private void Unsubscribe()
    {
        foreach (var subscription in _eventSubscriptions)
        {
            subscription.Dispose();
        }
    }

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(ButtonSelectClicked))
        {
            SelectImage();
        }
    }

    private void SelectImage()
    {
        if (_vm.SelectedItem != null)
        {
            // Reports acceptance to the hosting window only when an entry is selected; with no
            // selection, both Select and Enter do nothing.
            WindowBehavior.DialogResult = true;
        }
    }

    #region UserControl

    public override Task OnSaveAsync()
    {
        return Task.CompletedTask;
    }

    public override Task OnClosedAsync()
    {
        // Ends the key-combination subscription, so Enter no longer reaches this view after close.
        Unsubscribe();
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

    #endregion
}
