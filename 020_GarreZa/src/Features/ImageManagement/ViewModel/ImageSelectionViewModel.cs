/*
 * Supplies the image entries of one image description collection for selection. InitializeAsync
 * loads the collection by the id passed as init data, maps its descriptions to table entries and
 * replaces Items. SetSelectedItem then picks the entry that matches a tree item. Items and
 * SelectedItem raise a change notification only when the new value differs from the current one.
 */
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Features.ImageManagement.Model;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Features.ImageManagement;

namespace GarreZa.Features.ImageManagement.ViewModel
{
    internal class ImageSelectionViewModel : ViewModelInitDataBase<ImageDescriptionCollectionId>
    {
        private readonly IImageService _imageService;
        private ImageDescriptionCollectionId _collectionId;

        /// <summary>
        /// Has no initial value, so it is null until InitializeAsync has replaced it.
        /// </summary>
        public ObservableCollection<ImageDescriptionTableEntry> Items
        {
            get;

            set
            {
                if (Equals(field, value)) return;
                field = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the selected bitmap entry.
        /// </summary>
        public ImageDescriptionTableEntry? SelectedItem
        {
            get;

            set
            {
                if (Equals(field, value)) return;
                field = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The base folder of the image files.
        /// </summary>
        public string FolderImages = "Seo\\Images\\Files";

        public ImageSelectionViewModel(IImageService imageService)
        {
            _imageService = imageService;
        }

        public override void Dispose()
        {
        }

        public override void Initialize()
        {
        }

        public override async Task InitializeAsync()
        {            
            _collectionId = InitData;  
            var itemCollectionDto = await _imageService.Get(_collectionId);                      
            // A new collection is assigned rather than filled, so bindings are updated through the
            // property change notification.
            Items = new ObservableCollection<ImageDescriptionTableEntry>(ImageDescriptionMapper.Map(itemCollectionDto.ImageDescriptions));
        }

        /// <summary>
        /// Selects the entry that belongs to the given tree item.
        /// </summary>
        /// <param name="info">The tree item info.</param>
        public void SetSelectedItem(GroupedTreeViewItemInfo info)
        {
            // Matches the Guid inside the entry id against the tree item's instance id, and with
            // no match SelectedItem becomes null. Calling this before InitializeAsync throws,
            // since Items is still null.
            SelectedItem = Items.FirstOrDefault(x => x.Id.Guid == info.InstanceId.Guid);
        }
    }
}
