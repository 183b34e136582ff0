/*
 * Adds no members; all of its data lives in the PropertyBagBase it extends.
 */
using Calsavex.Shared.Property;

namespace GarreZa.Hmi.Server.VelreNia.Model.Dtos
{
    public class ZoneSpecificInfoDto : PropertyBagBase
    {
    }
}
