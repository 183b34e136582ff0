/*
 * Runs an editor tab for browsing, previewing, adding, deleting and renaming the image entries of
 * one image collection, and keeps all changes in memory until save. The constructor sets up the
 * view model with the project and collection ids. Init then builds a grouped item tree, wires its
 * events and fills it from the view model's Items list. Each edit handler changes that list and
 * rebuilds the whole tree through SetItems, while selection changes look up the entry and reload
 * the preview from disk. OnSaveAsync passes persistence to the view model, and OnClosedAsync
 * detaches every handler that Init attached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Controls.GroupedItemsControl.View;
using GarreZa.Features.ImageManagement.Model;
using GarreZa.Features.ImageManagement.ViewModel;
using GarreZa.Features.Rename;
using GarreZa.Features.Rename.View;
using GarreZa.Shell.View;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using GarreZa.Shell.View.Service;
using GarreZa.Project.Service;
using Bridelor.Project;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Windows;

namespace GarreZa.Features.ImageManagement.View;

public partial class ImageManagementView : EditorElementUserControl
{
    /// <summary>
    /// Owns the Items list and SelectedItem that every handler here reads and writes; it is created
    /// by the base Initialize call in the constructor.
    /// </summary>
    private readonly ImageManagementViewModel _vm;
    private readonly ProjectConfigurationId _projectId;
    private readonly ISolutionService _projectService;
    private readonly IShellUiService _shellUiService;
    /// <summary>
    /// Assigned in Init, not at declaration, so SetItems and the handlers depend on Init having run
    /// first.
    /// </summary>
    private GroupedItemsControl _groupedItemsControl;

    public ImageManagementView(
        ProjectConfigurationId projectId,
        ImageDescriptionCollectionId imageDescriptionCollectionId)
    {
        InitializeComponent();
        // Both ids travel as one tuple, which the view model unpacks in InitializeAsync as Item1
        // project and Item2 collection. It must be created before Init, because Init subscribes to
        // _vm and reads _vm.Items.
        _vm = base.Initialize<ImageManagementViewModel, (ProjectConfigurationId,ImageDescriptionCollectionId)>((projectId,imageDescriptionCollectionId));
        _projectId = projectId;
        _projectService = AppServices.GetService<ISolutionService>();
        _shellUiService = AppServices.GetService<IShellUiService>();
        Init();
    }

    private void Init()
    {
        // The tree control is built in code with copy and paste disabled, then placed as the
        // Content of the XAML host.
        _groupedItemsControl = new GroupedItemsControl(GroupedItemsControlConfig.WithoutCopyPaste());
        GroupedItemsUserControl.Content = _groupedItemsControl;
        _groupedItemsControl.SelectionChanged += GroupedItemsControlSelectionChanged;
        _groupedItemsControl.AddNewItemClicked += GroupedItemsControlAddNewItemClicked;
        _groupedItemsControl.ItemsDeleted += GroupedItemsControlDeleteClicked;
        _groupedItemsControl.ItemRenamed += GroupedItemsControlRenameClicked;

        // Whenever the view model raises ItemsUpdated, the tree is rebuilt from the current list.
        _vm.ItemsUpdated += OnItemsUpdated;

        SetItems(_vm.Items);
    }

    private void OnItemsUpdated(object? sender, EventArgs e)
    {
        SetItems(_vm.Items);
    }

    private void SetItems(IEnumerable<ImageDescriptionTableEntry> images)
    {
        // Maps the flat entries into the grouped model and replaces the control's entire content;
        // every edit path calls this instead of patching single nodes.
        _groupedItemsControl.SetItems(GroupedItemsMapper.Map(images));
    }

    private void GroupedItemsControlSelectionChanged(object? sender, Maybe<GroupedTreeViewItemInfo> e)
    {
        // An empty selection clears the preview but leaves the view model's SelectedItem as it
        // was.
        if (e.HasValue == false)
        {
            ImagePreview.Source = null;
            return;
        }

        var selectedItem = e.Value;

        // Group nodes only clear the preview, so SelectedItem keeps pointing at the last chosen
        // image entry.
        if (selectedItem.Type.Equals(GroupedItemType.Item) == false)
        {
            ImagePreview.Source = null;
            return;
        }

        _vm.SetSelectedItem(selectedItem);
        RefreshPreview();
    }

    private void RefreshPreview()
    {
        // SelectedItem is null when the Guid lookup in SetSelectedItem finds no entry; the name
        // label is then emptied and Hidden, which keeps its layout space.
        if (_vm.SelectedItem == null)
        {
            ImagePreview.Source = null;
            TextBlockImageName.Text = string.Empty;
            TextBlockImageName.Visibility = Visibility.Hidden;
            return;
        }

        TextBlockImageName.Text = _vm.SelectedItem.Name;
        TextBlockImageName.Visibility = Visibility.Visible;

        try
        {
            // Any exception from the project lookup, path building or file reading falls through
            // to the catch block and shows the placeholder image.
            var codeGeneratorDirectory = ProjectFileHelper.GetImageFileDirectory(_projectService.FindLoadedProject(_vm.ProjectId).Value.TargetInfo.SourceFolder);
            // When OriginalFilePath is set, as for entries added in this session, the preview
            // reads the user's source file; otherwise it reads Filename from the project's image
            // directory.
            var filePath = string.IsNullOrEmpty(_vm.SelectedItem.OriginalFilePath)
                ? Path.Combine(codeGeneratorDirectory, _vm.SelectedItem.Filename)
                : _vm.SelectedItem.OriginalFilePath;

            var src = new BitmapImage();
            var stream = File.OpenRead(filePath);
            src.BeginInit();
            // OnLoad makes EndInit decode the whole image into memory, so the stream can be closed
            // right afterwards and the preview stays valid without holding the file open.
            src.CacheOption = BitmapCacheOption.OnLoad;
            src.StreamSource = stream;
            src.EndInit();
            stream.Close();
            stream.Dispose();
            ImagePreview.Source = src;
        }
        catch
        {
            // If the resource is not found, the as-cast yields null and the preview is simply
            // empty.
            ImagePreview.Source = Application.Current.TryFindResource("ImageNoImageAvailable") as ImageSource;
        }
    }

    private void GroupedItemsControlAddNewItemClicked(object? sender, Maybe<GroupedTreeViewItemInfo> e)
    {
        // The filter offers only .jpg and .png files, with png as the default extension.
        var openDialog = WindowHelper.CreateOpenFileDialog(ImageManagementResource.ImageManagementView_FileDialogTitle, "Image files (.jpg;*.png)|*.jpg;*.png", "png");

        if (openDialog.ShowDialog() is not System.Windows.Forms.DialogResult.OK)
        {
            return;
        }

        try
        {
            // Only a .jpg extension, compared case-insensitively, selects Jpg; anything else stays
            // Png. For example, "Photo.JPG" gives Jpg, Name "Photo" and Filename "<guid>.JPG".
            var imageType = ImageType.Png;
            if (Path.GetExtension(openDialog.FileName).Equals(".jpg", StringComparison.OrdinalIgnoreCase))
            {
                imageType = ImageType.Jpg;
            }

            // The same Guid serves as the entry id and the stored file name, so two images with
            // the same display name do not collide in the image folder.
            var guid = Guid.NewGuid();
            var imageDescTableEntry = new ImageDescriptionTableEntry
            {
                Id = new ImageDescriptionId(guid),
                Name = Path.GetFileNameWithoutExtension(openDialog.FileName),
                Description = string.Empty,
                ImageType = imageType,
                OriginalFilePath = openDialog.FileName,
                Filename = guid + Path.GetExtension(openDialog.FileName),
                SizeInByte = (int)new FileInfo(openDialog.FileName).Length
            };
            // Only the in-memory list changes here; the file is copied into the image folder when
            // Save runs CopyImages.
            _vm.Items.Add(imageDescTableEntry);

            SetItems(_vm.Items);
        }
        catch
        {
            // Any exception, such as one from reading the file length, produces a generic error
            // message; if it happens before the Add, Items stays as it was.
            _shellUiService.InformUserForError(ImageManagementResource.ImageManagementView_ErrorAddingImage);
        }
    }

    private void GroupedItemsControlDeleteClicked(object? sender, List<GroupedTreeViewItemInfo> e)
    {
        // Ids with no matching entry are skipped by Delete; the image files themselves are removed
        // only on save.
        foreach (var item in e)
        {
            _vm.Delete(item);
        }

        // The preview is cleared even if the previewed entry was not among those deleted.
        ImagePreview.Source = null;
        SetItems(_vm.Items);
    }

    private void GroupedItemsControlRenameClicked(object? sender, GroupedTreeViewItemInfo e)
    {
        // Rename opens a modal dialog and changes the name only when the user confirms; the tree
        // is rebuilt either way.
        _vm.Rename(e);
        SetItems(_vm.Items);
    }

    #region EditorElementUserControl

    public override async Task OnSaveAsync()
    {
        // Save deletes the files of removed entries, copies in new files and then writes the
        // collection through the image service.
        await _vm.Save();
    }

    public override Task OnClosedAsync()
    {
        // Detaches the same five handlers that Init attached, so the control and the view model
        // stop calling into this view after it closes.
        _groupedItemsControl.SelectionChanged -= GroupedItemsControlSelectionChanged;
        _groupedItemsControl.AddNewItemClicked -= GroupedItemsControlAddNewItemClicked;
        _groupedItemsControl.ItemsDeleted -= GroupedItemsControlDeleteClicked;
        _groupedItemsControl.ItemRenamed -= GroupedItemsControlRenameClicked;
        _vm.ItemsUpdated -= OnItemsUpdated;
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        // No editor commands are handled, and every command gets an empty response.
        return Task.FromResult(EditorCommandResponse.Empty());
    }

    #endregion
}
