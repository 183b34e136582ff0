/*
 * Holds a settings id and a mutable string-to-string property bag.
 */
using System.Collections.Generic;

namespace Bridelor.Project;

internal class PlcGenerationSettings
{
	public PlcGenerationSettingsId Id { get; set; }
	public Dictionary<string, string> Properties { get; } = new();
}
