/*
 * Holds the editable in-memory list of image entries for one collection and turns it into file and
 * service changes on save. InitializeAsync unpacks the project and collection ids and loads the
 * stored collection into Items. The view then edits that list through SetSelectedItem, Delete and
 * Rename, each of which finds entries by matching Guid. Save compares the stored collection with
 * Items to delete the files of removed entries, copies in new files and then writes Items back
 * through the image service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Wpf.ViewModel;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Features.ImageManagement.Model;
using GarreZa.Features.Rename.View;
using GarreZa.Project.Service;
using GarreZa.Shell.View.Service;
using GarreZa.Pages.SolutionExplorer.Service;
using Bridelor.Project;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Features.Rename;
using GarreZa.Windows;
using Bridelor.Project.Model.Dto;

namespace GarreZa.Features.ImageManagement.ViewModel;

internal partial class ImageManagementViewModel : ViewModelInitDataBase<(ProjectConfigurationId,ImageDescriptionCollectionId)>
{
    private readonly IImageService _imageService;
    private readonly ISolutionService _projectService;
    private readonly IShellUiService _shellUiService;
    private readonly ISolutionExplorerController _solutionExplorerController;
    /// <summary>
    /// Both ids are set in InitializeAsync, and Save depends on them having been set.
    /// </summary>
    private ImageDescriptionCollectionId _collectionId;
    private ProjectConfigurationId _projectId;

    /// <summary>
    /// The view shares this list and adds to it directly; only replacing it through the setter
    /// raises a property change, while in-place Add and Remove do not.
    /// </summary>
    private List<ImageDescriptionTableEntry> _items;

    public List<ImageDescriptionTableEntry> Items
    {
        get => _items;
        set
        {
            _items = value;
            OnPropertyChanged(nameof(Items));
        }
    }

    public ProjectConfigurationId ProjectId => _projectId;

    private ImageDescriptionTableEntry? _selectedItem;

    public ImageDescriptionTableEntry? SelectedItem
    {
        get => _selectedItem;
        set
        {
            _selectedItem = value;
            OnPropertyChanged(nameof(SelectedItem));
        }
    }

    /// <summary>
    /// A public delegate field rather than an event; the management view subscribes to it to
    /// rebuild its tree.
    /// </summary>
    public EventHandler? ItemsUpdated;

    public ImageManagementViewModel(IImageService imageService, ISolutionService projectService, IShellUiService shellUiService, ISolutionExplorerController solutionExplorerController)
    {
        _imageService = imageService;
        _projectService = projectService;
        _shellUiService = shellUiService;
        _solutionExplorerController = solutionExplorerController;
    }

    public override void Dispose()
    {
    }

    public override void Initialize()
    {
    }

    public override async Task InitializeAsync()
    {
        // The tuple order matches the view's constructor call: Item1 is the project id and Item2
        // is the collection id.
        _collectionId = InitData.Item2;
        _projectId = InitData.Item1;

        var collectionDto = await _imageService.Get(_collectionId);
        // Wrapping the mapped entries in a new List lets the view and Delete add and remove
        // entries in place.
        Items = new List<ImageDescriptionTableEntry>(ImageDescriptionMapper.Map(collectionDto.ImageDescriptions));
    }

    public void SetSelectedItem(GroupedTreeViewItemInfo info)
    {
        // An id with no match sets SelectedItem to null, which both views treat as having nothing
        // to preview.
        SelectedItem = Items.FirstOrDefault(x => x.Id.Guid == info.InstanceId.Guid);
    }

    public void Delete(GroupedTreeViewItemInfo info)
    {
        // Unknown ids are ignored, and only the first match is removed.
        var match = Items.FirstOrDefault(x => x.Id.Guid == info.InstanceId.Guid);

        if (match == null)
        {
            return;
        }

        Items.Remove(match);
    }

    internal void Rename(GroupedTreeViewItemInfo e)
    {
        var match = Items.FirstOrDefault(x => x.Id.Guid == e.InstanceId.Guid);

        if (match == null)
        {
            return;
        }

        var containerConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title, RenameResource.EnterNewName);
        // The dialog is prefilled with the current name and has no extra validation rules.
        var userControl = new RenameView(match.Name, new List<ValidationRule>());
        var containerWindow = new ContainerWindow(containerConfig, userControl);

        var showDialogResult = containerWindow.ShowDialog();

        // ShowDialog returns a nullable bool; only true applies the new name, so Cancel or closing
        // the window leaves the name unchanged.
        if (showDialogResult is true)
        {
            match.Name = userControl.Text!;
        }
    }

    internal async Task Save()
    {
        // The stored collection is fetched again, so the entries removed are those still in
        // storage but no longer in Items. For example, with stored A, B, C and Items A, C, D, B's
        // file is deleted and D's is copied.
        var imageDescCollectionDto = await _imageService.Get(_collectionId);
        var codeGeneratorDirectory = ProjectFileHelper.GetImageFileDirectory(_projectService.FindLoadedProject(_projectId).Value.TargetInfo.SourceFolder);
        // Entries are matched by Id equality, not by name or filename.
        var imagesRemoved = imageDescCollectionDto.ImageDescriptions.Where(x => Items.Any(i => i.Id == x.Id) == false).ToList();

        // Delete images from code generator folder
        foreach (var image in imagesRemoved)
        {
            var path = Path.Combine(codeGeneratorDirectory, image.Filename);

            // Missing files are skipped, so a file that is already gone does not stop the save.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        // Copy in images
        await CopyImages(codeGeneratorDirectory);

        // Save data
        var updatedImageDescriptions = imageDescCollectionDto with
        {
            ImageDescriptions = ImageDescriptionMapper.Map(Items.ToList())
        };

        // The with-expression keeps every other property of the stored collection and replaces
        // only ImageDescriptions.
        await _imageService.Update(updatedImageDescriptions);
    }

    private async Task CopyImages(string folderImages)
    {
        foreach (var image in Items)
        {
            // Entries without OriginalFilePath have no source file to copy and are skipped.
            if (string.IsNullOrEmpty(image.OriginalFilePath))
            {
                continue;
            }

            var destination = Path.Combine(folderImages, image.Filename);

            // An existing destination is skipped, because File.Copy without overwrite throws when
            // the target exists; this also keeps repeated saves from copying the same image again.
            if (File.Exists(destination))
            {
                continue;
            }

            // Copy failures, such as a missing source file, propagate out of Save before the
            // service update runs.
            File.Copy(image.OriginalFilePath, destination);
        }
    }
}
