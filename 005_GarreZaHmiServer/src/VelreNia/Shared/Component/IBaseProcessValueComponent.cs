/*
 * Declares a component that lists the value infos it needs and takes updates keyed by
 * ProcessValueId. ComponentChangeEvent reports changes, and IsRendered tells whether it is shown.
 */
using Calsavex.Connectivity.Common;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Component;

public interface IBaseProcessValueComponent
{
    List<IProcessValueInfo> GetValueInfos();
    
    void Update(IDictionary<ProcessValueId, IProcessValue> updatedValues);
    
    public event EventHandler<ComponentEventArgs> ComponentChangeEvent;
    
    public bool IsRendered { get; }
}
