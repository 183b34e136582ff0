using Calsavex.Serializing.Json;

namespace GarreZa.Features.Output.Model;

/// <summary>
/// The entry type of an output view entry.
/// </summary>
[SerializeAsJsonValue]
public enum OutputViewEntryType : int
{
    /// <summary>
    /// No entry type.
    /// </summary>
    None = 0,

    /// <summary>
    /// A message with information.
    /// </summary>
    Info = 10,

    /// <summary>
    /// A Warning accured.
    /// </summary>
    Warning = 20,

    /// <summary>
    /// An error occured.
    /// </summary>
    Error = 30,

    /// <summary>
    /// A fatal error occured.
    /// </summary>
    FatalError = 40,

    /// <summary>
    /// A debug message;
    /// </summary>
    Debug = 50,


    /// <summary>
    /// Link sits apart at 100 so that the severity kinds 10 to 50 can grow without colliding;
    /// values are serialized and must stay.
    /// </summary>
    Link = 100
}
