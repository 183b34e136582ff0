using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GarreZa.Hmi.Controls.Wpf.Entities;

/// <summary>
/// Inerface for hmi setting item
/// </summary>
public interface IHmiSetting : ISerializable
{
    /// <summary>
    /// Version of hmi setting item
    /// </summary>
    string Version { get; }
    /// <summary>
    /// Id of hmi setting item
    /// </summary>
    HmiSettingId Id { get; }
    /// <summary>
    /// Last update date of hmi setting item formatted as a string
    /// </summary>
    string LastUpdateDateAsString { get; }
    /// <summary>
    /// Name of hmi setting item
    /// </summary>
    string Name { get; }
    /// <summary>
    /// Description text of hmi setting item
    /// </summary>
    string Description { get; }
    /// <summary>
    /// Group Id of hmi setting item
    /// </summary>
    public GroupInfoId GroupId { get; }
}
