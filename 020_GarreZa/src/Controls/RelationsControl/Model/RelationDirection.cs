/*
 * Direction of a relation, with None as zero and directions spaced by 1000.
 */
using Calsavex.Serializing.Json;

namespace GarreZa.Controls.RelationsControl.Model;

[SerializeAsJsonValue]
public enum RelationDirection
{
    None = 0,
    LeftToRight = 1000,
    RightToLeft = 2000
}
