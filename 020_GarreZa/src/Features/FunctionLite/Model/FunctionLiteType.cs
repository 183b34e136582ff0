using System;
using Calsavex.Serializing.Json;

namespace GarreZa.Features.FunctionLite.Model;

/// <summary>
/// Defines the type of a function lite.
/// </summary>
[SerializeAsJsonValue]
public enum FunctionLiteType
{
    /// <summary>
    /// A standard type without special features.
    /// </summary>
    Standard = 100,

    /// <summary>
    /// A special interface for comparison.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    Comparison = 200
}
