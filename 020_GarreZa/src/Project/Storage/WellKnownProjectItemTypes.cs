/*
 * Fixed ProjectItemTypeId values, one per project item kind, each built from a constant Guid once
 * when the class initializes, so every read returns the same value.
 */
using System;

namespace GarreZa.Project.Storage;

public static class WellKnownProjectItemTypes
{
     /// <summary>
     /// The Guids here are all different, so no two kinds share an id; a new entry needs a new
     /// Guid.
     /// </summary>
     public static ProjectItemTypeId ProjectNotes { get; } = new ProjectItemTypeId(Guid.Parse("7e9f5430-93d1-456e-aa44-ca24a4677ed5"));
	 public static ProjectItemTypeId Sequence { get; } = new ProjectItemTypeId(Guid.Parse("89a82ab7-1bf5-4e9f-a62c-b8dc894b879a"));
	 public static ProjectItemTypeId SequenceStep { get; } = new ProjectItemTypeId(Guid.Parse("11793c5e-2f61-480c-8eae-bcf0547dc4a2"));
     public static ProjectItemTypeId Tcmz { get; } = new ProjectItemTypeId(Guid.Parse("33865f98-0974-481a-809a-57b8c7db6230"));
    /// <summary>
    /// Collection kinds have ids of their own, separate from the ids of their members, such as Zone
    /// and ZoneCollection.
    /// </summary>
    public static ProjectItemTypeId TcmzCollection { get; } = new ProjectItemTypeId(Guid.Parse("75a9ff64-5b8d-4437-953a-d487b1d36012"));
    public static ProjectItemTypeId Zone { get; } = new ProjectItemTypeId(Guid.Parse("6ccf2d7e-8d63-4d6b-a9e5-8fcd8ff8f8a8"));
    public static ProjectItemTypeId ZoneCollection { get; } = new ProjectItemTypeId(Guid.Parse("c2576d4f-a280-4709-afbb-e577f344ee1b"));
    public static ProjectItemTypeId Driver { get; } = new ProjectItemTypeId(Guid.Parse("1e752ae5-1bba-4f76-a877-f83433382621"));  
	public static ProjectItemTypeId HardwareZone { get; } = new ProjectItemTypeId(Guid.Parse("c93c8ee8-e705-4d88-a97d-e30ac39257eb")); 
	public static ProjectItemTypeId Cmz { get; } = new ProjectItemTypeId(Guid.Parse("d7f47b50-9451-42a2-b8fe-1a0010133409"));    
	/// <summary>
	/// LicenceInformation is an item type id, distinct from the storage subtype id
	/// FileLicenseInformation.
	/// </summary>
	public static ProjectItemTypeId LicenceInformation { get; } = new ProjectItemTypeId(Guid.Parse("65901a1d-c4c4-44ac-95c1-bde456c1e79a"));
	public static ProjectItemTypeId TargetSystemInformation { get; } = new ProjectItemTypeId(Guid.Parse("87c0f482-8a9d-4619-8b7d-bceed1246515"));
}
