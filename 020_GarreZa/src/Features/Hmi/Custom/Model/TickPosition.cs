/*
 * Tick placement for custom HMI elements: inside, outside, or none.
 */
using Calsavex.Serializing.Json;

namespace GarreZa.Features.Hmi.Custom.Model;

[SerializeAsJsonValue]
internal enum TickPosition
{
    Inside = 0,
    Outside = 1,
    None = 2
}
