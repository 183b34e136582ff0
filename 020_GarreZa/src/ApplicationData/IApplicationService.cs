using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using GarreZa.ApplicationData.Storage;

namespace GarreZa.ApplicationData;

/// <summary>
/// Interface to the ApplicationDataService defining all ApplicationData related functionality
/// </summary>
internal interface IApplicationService : ISharedService
{
    /// <summary>
    /// Gets the Version of the GarreZa
    /// </summary>
    Version StudioVersion { get; }
    /// <summary>
    /// Add, Delete, Exists, Get, GetAll and Update all key application data by ApplicationDataId.
    /// </summary>
    Task Add(ApplicationDataDto dto);

    Task Delete(ApplicationDataId id);

    Task<bool> Exists(ApplicationDataId id);

    Task<ApplicationDataDto> Get(ApplicationDataId id);

    Task<IReadOnlyCollection<ApplicationDataDto>> GetAll();

    /// <summary>
    /// Returns whether the update was applied rather than throwing, so callers must check the
    /// result.
    /// </summary>
    Task<bool> Update(ApplicationDataDto dto);
}
