using Calsavex.Connectivity.Plc;
using System;

namespace Calsavex.Connectivity.Common;

/// <summary>
///     Describes all informational aspects of the process value. <br />
///     Value and Info are separated for easier serialization and overlap possibilites.
/// </summary>
public interface IProcessValueInfo {
    /// <summary>
    ///     The unique Id
    /// </summary>
    ProcessValueId Id { get; }
    /// <summary>
    ///     A generic name
    /// </summary>
    string Name { get; }
    /// <summary>
    ///     Like the Name, but gets generally displayed in gui's
    /// </summary>
    string Display { get; }
    /// <summary>
    ///     C# type like int
    /// </summary>
    Type DataType { get; }
    /// <summary>
    ///     The initial value of the process value
    /// </summary>
    object InitValue { get; }
    /// <summary>
    ///     The full <see cref="IValueConnectionAddress" /> object needed, to uniquely identifly the process value
    /// </summary>
    IValueConnectionAddress Address { get; }
}
