namespace GarreZa.Features.Output.Model;

/// <summary>
/// Indicates the severity of a given code generation error
/// <para>
/// Info: Low Priority, happens often, possible ignorable
/// Warning: Specific to this location, but possible that the error can be ignored
/// Error: Code could not be generated, all errors must be resolved
/// </para>
/// </summary>
internal enum ErrorSeverity
{
    /// <summary>
    /// Ordered by rising severity; Error blocks code generation.
    /// </summary>
    Info = 0,
    Warning = 1,
    Error = 2
}
