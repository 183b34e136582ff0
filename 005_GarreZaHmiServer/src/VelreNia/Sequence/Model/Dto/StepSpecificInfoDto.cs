/*
 * Property bag for step-specific information, with no members of its own beyond PropertyBagBase.
 */
using Calsavex.Shared.Property;

namespace GarreZa.Hmi.Server.VelreNia.Sequence.Model.Dto;

public class StepSpecificInfoDto : PropertyBagBase
{
}
