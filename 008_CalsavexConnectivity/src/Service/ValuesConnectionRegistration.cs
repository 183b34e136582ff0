/*
 * Groups process value descriptions under one id, which the simulated service uses as the unit to
 * register, read and unregister.
 */
using System.Collections.Immutable;

using Calsavex.Connectivity.Common;

namespace Calsavex.Connectivity.Service;

public class ValuesConnectionRegistration
{
    public ValuesConnectionRegistrationId Id { get; }
    public ImmutableArray<IProcessValueInfo> ValueInfos { get; }

    /// <summary>
    /// ToImmutableArray copies the array, so later changes to the caller's array do not reach the
    /// registration; passing no values gives an empty array.
    /// </summary>
    private ValuesConnectionRegistration(ValuesConnectionRegistrationId id, params IProcessValueInfo[] valueInfos)
    {
        this.Id = id;
        this.ValueInfos = ImmutableArray.ToImmutableArray(valueInfos);
    }
    
    public static ValuesConnectionRegistration Create(ValuesConnectionRegistrationId id, params IProcessValueInfo[] valueInfos)
    {
        return new ValuesConnectionRegistration(id, valueInfos);
    }
    
    /// <summary>
    /// Gets a fresh random id, so each call yields a distinct registration even for equal values.
    /// </summary>
    public static ValuesConnectionRegistration Create(params IProcessValueInfo[] valueInfos)
    {
        return new ValuesConnectionRegistration(new ValuesConnectionRegistrationId(Guid.NewGuid()), valueInfos);
    }
}
