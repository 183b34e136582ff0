/*
 * Shared service contract for HMI info records: asynchronous reads, adding with a file path,
 * deleting and updating, plus events for deleted, added and updated items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Amarok.Events;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;


namespace GarreZa.Project.Model.Services;

internal interface IHmiInfoService : ISharedService
{
    /// <summary>
    /// Deletion is reported by id alone, while the add and update events carry the full record.
    /// </summary>
    Event<HmiInfoId> ItemDeleted { get; }

    Event<HmiInfoDto> ItemAdded { get; }

    Event<HmiInfoDto> ItemUpdated { get; }

    Task<HmiInfoDto> Get(HmiInfoId id);

    Task<IReadOnlyCollection<HmiInfoDto>> GetAll();

    Task Add(HmiInfoDto dto, string filePath);
    Task Delete(HmiInfoId id);

/// <summary>
    /// Update the HmiInfoDto in the database
    /// </summary>
    /// <param name="dto"></param>
    Task<bool> Update(HmiInfoDto dto);
}
