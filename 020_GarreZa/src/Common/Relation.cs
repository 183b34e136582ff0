namespace GarreZa.Common;

/// <summary>
/// An id together with the text that names it in a list.
/// </summary>
public sealed record Relation<T>(T Id, string Text);
