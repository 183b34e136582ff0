/*
 * View model for one custom HMI page editor. InitializeAsync first reads the stored grid raster,
 * then unpacks the page and info ids from InitData. It loads the page entry and only after that
 * subscribes to updates from the HMI info service. When a matching info update arrives, the page
 * name is refreshed and the open document is renamed. Save fetches the current info again, swaps
 * in the edited page at its old position and writes the result back. All lookups use only the
 * first page collection, and Dispose releases the subscription.
 */
using Amarok.Events;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using Calsavex.Wpf.Services;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using GarreZa.Features.Hmi.Common.Model;
using GarreZa.Features.Hmi.Common.Model.Mapper;
using GarreZa.Project.Model.Services;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Service;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GarreZa.Features.Hmi.Custom.ViewModel
{
    internal class HmiCustomPageViewModel : ViewModelInitDataBase<(HmiPageId PageId, HmiInfoId InfoId)>
    {
        #region Private Property

        /// <summary>
        /// Fixed key for the raster choice in Storage. SaveViewSnapshot writes it and
        /// InitializeAsync reads it back.
        /// </summary>
        private readonly UIStorageItemId _storageKeyRaster = new(Guid.Parse("d420dbc2-794a-4a79-840d-6724a9861c4a"));

        /// <summary>
        /// Replaced, not added to, by Subscribe. Unsubscribe disposes every entry and skips nulls.
        /// </summary>
        private List<IDisposable?> _subscriptions = [];

        private HmiPageId _pageId;
        private HmiInfoId _infoId;

        private readonly IHmiInfoService _hmiInfoService;
        private readonly IShellUiService _shellUiService;

        #endregion Private Property

        #region Public Property

        /// <summary>
        /// Stays null until Init finds the page. Reload checks for that before using it.
        /// </summary>
        public HmiPageEntry PageEntry
        {
            get;
            set
            {
                if (Equals(field, value))
                {
                    return;
                }

                field = value;
                OnPropertyChanged(nameof(PageEntry));
            }
        }

        #endregion Public Property

        public GridRaster SelectedRaster
        {
            get;
            set
            {
                if (field == value)
                {
                    return;
                }

                field = value;
                OnPropertyChanged(nameof(SelectedRaster));
            }
        }
        /// <summary>
        /// Starts with every GridRaster value in declaration order.
        /// </summary>
        public List<GridRaster> RasterList
        {
            get;
            set
            {
                if (Equals(field, value))
                {
                    return;
                }

                field = value;
                OnPropertyChanged(nameof(RasterList));
            }
        } = [.. Enum.GetValues<GridRaster>()];

        #region Constructors

        public HmiCustomPageViewModel(IHmiInfoService hmiInfoService, IShellUiService shellUiService)
        {
            _hmiInfoService = hmiInfoService;
            _shellUiService = shellUiService;
        }

        #endregion Constructors

        #region Public Methods

        public override void Dispose()
        {
            Unsubscribe();
        }

        #endregion Public Methods

        #region Off

        private void Unsubscribe()
        {
            foreach (IDisposable? disposable in _subscriptions)
            {
                disposable?.Dispose();
            }
        }

        public override void Initialize()
        { }

        public override async Task InitializeAsync()
        {
            SelectedRaster = Storage.Get<GridRaster>(_storageKeyRaster);

            (_pageId, _infoId) = InitData;
            // Subscribing only after loading means no update is handled until PageEntry has had
            // its chance to be set.
            await Init();
            Subscribe();
        }

        private void Subscribe()
        {
            _subscriptions =
            [
                _hmiInfoService.ItemUpdated.Subscribe(Reload),
            ];
        }

        private void Reload(HmiInfoDto dto)
        {
            // Updates for other infos are ignored, as is anything that arrives before the page has
            // loaded.
            if (dto.Id != _infoId || PageEntry is null)
            {
                return;
            }

            UpdateName(dto);
            // The document is looked up by the page id's Guid, which is used as its editor element
            // id.
            _shellUiService.RenameDocument(new EditorElementId(PageEntry.Id.Guid), PageEntry.Name);
        }

        private void UpdateName(HmiInfoDto dto)
        {
            // Only the first collection is searched. If the page is not found there, the name
            // stays unchanged.
            if (dto.PageCollections.Any())
            {
                HmiPageCollectionDto page = dto.PageCollections[0];
                if (page.Pages.Any(p => p.Id == _pageId))
                {
                    // Sets the name on the existing PageEntry object instead of replacing the
                    // entry.
                    PageEntry.Name = page.Pages.FirstOrDefault(p => p.Id == _pageId)!.Name;
                }
            }
        }

        private async Task Init()
        {
            HmiInfoDto dto = await _hmiInfoService.Get(_infoId);
            if (dto.PageCollections.Any())
            {
                HmiPageCollectionDto page = dto.PageCollections[0];
                if (page.Pages.Any(p => p.Id == _pageId))
                {
                    // If the page is missing, PageEntry keeps its earlier value, which is null on
                    // first load.
                    PageEntry = HmiEntryMapper.Map(page.Pages.FirstOrDefault(p => p.Id == _pageId)!);
                }
            }
        }

        internal void SaveViewSnapshot(GridRaster raster)
        {
            // Does nothing when Storage is null.
            Storage?.Set(_storageKeyRaster, raster);
        }

        internal async Task Save()
        {
            // Fetches the info fresh, so changes to other pages made since loading are kept.
            HmiInfoDto dto = await _hmiInfoService.Get(_infoId);
            if (dto.PageCollections.Any())
            {
                HmiPageCollectionDto page = dto.PageCollections[0];
                List<HmiPageDto> pages = page.Pages.ToList();
                if (pages.Exists(p => p.Id == _pageId))
                {
                    // Find returns the first page with a matching id, so only that page is
                    // replaced.
                    HmiPageDto existingPage = pages.Find(p => p.Id == _pageId)!;
                    int itemIndex = pages.IndexOf(existingPage);

                    existingPage = HmiEntryMapper.Map(PageEntry);

                    pages[itemIndex] = existingPage;
                    HmiPageCollectionDto newPage = page with { Pages = pages };

                    // Example: with collections [A, B], where A holds pages [p1, p2, p3] and
                    // _pageId is p2, pages[1] is replaced and the update sends [A', B]. When the
                    // page is not found, no update is sent.
                    HmiInfoDto newDto = dto with { PageCollections = [newPage, .. dto.PageCollections.Skip(1)] };

                    await _hmiInfoService.Update(newDto);
                }
            }
        }

        #endregion Off
    }
}
