/*
 * Declares a shared service that registers remote control commands and initializes asynchronously.
 */
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Remote;

namespace GarreZa.RemoteControl
{
    internal interface IRemoteService : ISharedService
    {
        void Register(IRemoteControlCommand remoteControlCommand);

        Task Initialize();
    }
}
