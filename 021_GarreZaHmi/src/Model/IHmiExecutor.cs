/*
 * Supplies a run command and runs the HMI.
 */
namespace GarreZa.Hmi.Model;

public interface IHmiExecutor
{
    Commando GetRunCommand();

    void Run();
}
