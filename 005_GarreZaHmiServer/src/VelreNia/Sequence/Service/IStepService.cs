/*
 * Declares step counts per Guid that can be incremented, decremented, read and reset, along with a
 * CountChanged event.
 */
namespace GarreZa.Hmi.Server.VelreNia.Sequence.Service;

public interface IStepService
{
    event EventHandler CountChanged;
    
    void IncrementStep(Guid id);
    
    void DecrementStep(Guid id);
    
    int GetStepCount(Guid id);
    
    void ResetCount(Guid id);
}
