/*
 * Generic async contract for stored dtos keyed by a GUID-based id, covering existence checks,
 * lookups, add, delete and update, each returning a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Amarok.Events;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;

namespace Bridelor.Project.Model.Service
{
    public interface IDtoService<TDto, ID> 
        where TDto : IStorageDto
        where ID : IGuidBasedId
    {
        /// <summary>
        /// The deleted event reports only the id, while the added and updated events carry the full
        /// dto.
        /// </summary>
        public Event<ID> ItemDeleted { get; }
        public Event<TDto> ItemAdded { get; }
        public Event<TDto> ItemUpdated { get; }

        Task<bool> Exists(ID id);
        Task<TDto> Get(ID id);
        Task<IReadOnlyCollection<TDto>> GetAll();
        Task Add(TDto dto, string filePath);
        Task Delete(ID id);
        Task<bool> Update(TDto dto);
    }
}
