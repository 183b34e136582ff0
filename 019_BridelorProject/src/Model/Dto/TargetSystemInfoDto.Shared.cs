using System;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// Contains information about the target system.
/// </summary>
public sealed partial record TargetSystemInfoDto : IStorageDto
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TargetSystemInfoDto"/> class.
    /// </summary>
    /// <param name="name">The name of the target system.</param>
    public TargetSystemInfoDto(string name)
    {
        this.Name = name;
        // Each constructed entry gets a fresh id, while copies made with a with-expression keep
        // the same one.
        this.Id = new TargetSystemInfoId(Guid.NewGuid());
        this.TargetSystemModel = TargetSystemModel.Empty;
        this.CommunicationType = TargetSystemCommunicationType.OpcUa;
        // Strings start empty rather than null.
        this.Description = string.Empty;
        this.OpcUaBasePath = string.Empty;
        this.BaseDivider = string.Empty;
        this.TargetLicenseKey = string.Empty;
        this.TwinCatAmsNetId = string.Empty;
        this.OpcUaAddress = string.Empty;
        this.OpcUaUsername = string.Empty;
        this.OpcUaPassword = string.Empty;
        this.HistoryDataFileFolder = string.Empty;
        this.ReportFolderPath = string.Empty;
        // Minutes stay 0, so a new entry's daily window runs 06:00 to 22:00, while every weekday
        // flag stays false.
        this.FromHourEveryDay = 06;
        this.ToHourEveryDay = 22;
    }

    /// <inheritdoc />
    IGuidBasedId IDto.Id => this.Id;
}
