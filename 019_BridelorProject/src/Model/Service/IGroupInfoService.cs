/*
 * Declares the async contract for group info entries inside collections addressed by
 * GroupInfoCollectionId. Whole collections use the inherited IDtoService members.
 */
using Amarok.Events;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Service
{
    public interface IGroupInfoService : ISharedService, IDtoService<GroupInfoCollectionDto, GroupInfoCollectionId>
    {
        /// <summary>
        /// All three entry events pair the collection id with a full GroupInfoDto, the deleted
        /// event included, and Delete likewise takes the dto rather than an id.
        /// </summary>
        public Event<(GroupInfoCollectionId, GroupInfoDto)> EntryDeleted { get; }
        public Event<(GroupInfoCollectionId, GroupInfoDto)> EntryAdded { get; }
        public Event<(GroupInfoCollectionId, GroupInfoDto)> EntryUpdated { get; }
        Task<GroupInfoDto> Get(GroupInfoCollectionId collectionId, GroupInfoId id);
        Task<IReadOnlyCollection<GroupInfoDto>> GetAllEntries(GroupInfoCollectionId collectionId);
        Task<HashSet<GroupInfoId>> GetAllIds(GroupInfoCollectionId collectionId);
        Task Add(GroupInfoCollectionId collectionId, GroupInfoDto dto);
        Task Delete(GroupInfoCollectionId collectionId, GroupInfoDto dto);
        Task<bool> Update(GroupInfoCollectionId collectionId, GroupInfoDto dto);
    }
}
