/*
 * Pairs a zone id with its code-generation info; both properties can still be set after creation.
 */
using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal class CodeGenInfoZoneCombi
{
    internal required ZoneId Id { get; set; }
    internal required CodeGenInfoZone ZoneInfo { get; set; }
}
