using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Calsavex.Wpf.ViewModel;
using GarreZa.Features.Hmi.Common.Model;
using GarreZa.Features.Hmi.Common.Model.Mapper;
using GarreZa.Project.Model.Services;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace GarreZa.Features.Hmi.Plugin.ViewModel
{
    /// <summary>
    /// Editor model for one plugin page of one HMI. InitData carries the page id first and the HMI
    /// id second. A stored change of the HMI reloads the page and is passed on by ItemUpdated.
    /// </summary>
    internal class HmiPluginPageViewModel : ViewModelInitDataBase<(HmiPluginPageId PageId, HmiInfoId InfoId)>
    {
        private readonly IHmiInfoService _hmiInfoService;
        private IDisposable? _subscription;

        public event EventHandler<HmiPluginPageEntry>? ItemUpdated;

        public HmiPluginPageEntry? PluginPage { get; private set; }

        public HmiPluginPageViewModel(IHmiInfoService hmiInfoService)
        {
            _hmiInfoService = hmiInfoService;
        }

        public override async Task InitializeAsync()
        {
            PluginPage = Find(await _hmiInfoService.Get(InitData.InfoId));
            _subscription = _hmiInfoService.ItemUpdated.Subscribe(Reload);
        }

        public override void Dispose()
        {
            _subscription?.Dispose();
        }

        private HmiPluginPageEntry? Find(HmiInfoDto dto)
        {
            var page = dto.PluginPages.FirstOrDefault(p => p.Id == InitData.PageId);
            return page == null ? null : HmiEntryMapper.Map(page);
        }

        private void Reload(HmiInfoDto dto)
        {
            if (dto.Id != InitData.InfoId || Find(dto) is not { } page)
            {
                return;
            }

            PluginPage = page;
            ItemUpdated?.Invoke(this, page);
        }

        /// <summary>
        /// Reads the stored HMI again and replaces only this page's code.
        /// </summary>
        internal async Task Save()
        {
            if (PluginPage == null)
            {
                return;
            }

            HmiInfoDto dto = await _hmiInfoService.Get(InitData.InfoId);
            var pages = dto.PluginPages.Select(p => p.Id == InitData.PageId ? HmiEntryMapper.Map(PluginPage) : p).ToList();
            await _hmiInfoService.Update(dto with { PluginPages = pages });
        }
    }
}
