using System;
using System.ComponentModel;
// ReSharper disable once CheckNamespace

namespace Microsoft.CodeAnalysis;

/// <summary>
/// Hidden from editor completion so this internal attribute does not show up beside the project's
/// own types.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class EmbeddedAttribute : Attribute
{
}
