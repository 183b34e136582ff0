using Calsavex.Shared.Property;
namespace Calsavex.Connectivity.Common;

/// <summary>
///     Interface for a process value that is managed by a
///     <see cref="IProcessDataHandler" />.
/// </summary>
public interface IProcessValue {
    /// <summary>
    /// Info and value are kept apart so the info can be reused with many values.
    /// </summary>
    IProcessValueInfo ValueInfo { get; }
    object Value { get; }
}
