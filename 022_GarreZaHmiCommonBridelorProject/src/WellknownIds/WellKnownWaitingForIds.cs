/*
 * Publishes fixed VelreNiaWaitingForId values, each wrapping a Guid parsed from a literal. Code
 * can then refer to a waiting-for id by property name instead of repeating the Guid.
 */
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Common.BridelorProject.WellknownIds;
public static class WellKnownWaitingForIds
{
    /// <summary>
    /// Static get-only properties with initializers are created once, when the class is first used,
    /// and return the same instance on every access. A malformed literal would make Guid.Parse
    /// throw at that point, surfacing as TypeInitializationException.
    /// </summary>
    public static VelreNiaWaitingForId InternalReservedBit0 { get; } = new(Guid.Parse("582c4192-9119-46c7-803f-e6d44b885d7b")); 
    public static VelreNiaWaitingForId ManualOperationComplete { get; } = new(Guid.Parse("6b668969-7e84-43e1-a294-3244ee180f88")); 
    public static VelreNiaWaitingForId PressAutomaticRelease { get; } = new(Guid.Parse("bfb5eb57-1e71-4cb8-a930-a138a228f497")); 
    public static VelreNiaWaitingForId WaitingSingleStep { get; } = new(Guid.Parse("108b3e39-c104-4911-b73e-a12a96274c00")); 
    public static VelreNiaWaitingForId EOCReached { get; } = new(Guid.Parse("6106ad1f-0683-4377-a536-9895fc2d2b2a")); 
    public static VelreNiaWaitingForId WaitingForAutomatic { get; } = new(Guid.Parse("bcae2586-cdf2-4f8b-ba6b-d300356ebcfd")); 
    public static VelreNiaWaitingForId ManualFreeStillSelected { get; } = new(Guid.Parse("03ab3d10-fbe3-4497-a2c2-c6132731d0a7")); 
    public static VelreNiaWaitingForId InternalReservedBit07 { get; } = new(Guid.Parse("dc1fffbf-f84b-454b-993c-d722b768a568")); 
    public static VelreNiaWaitingForId InternalReservedBit08 { get; } = new(Guid.Parse("4de5204f-f039-4232-a68c-08ca326d21cd")); 
    public static VelreNiaWaitingForId InternalReservedBit09 { get; } = new(Guid.Parse("180a15cf-a213-464a-b834-ffc98e6079fd")); 
    public static VelreNiaWaitingForId SaftyFunctionsStillSelected { get; } = new(Guid.Parse("f56d836d-71fe-470c-bfaa-e606172319df")); 
}
