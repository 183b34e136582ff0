/*
 * Holds the HMI user entry shown by the details view. InitializeAsync takes it from the init data
 * as the same object, so edits through CurrentUser change the caller's entry.
 */
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Wpf.ViewModel;
using GarreZa.Features.Hmi.Common.Model;
using System.Threading.Tasks;

namespace GarreZa.Features.Hmi.Users.ViewModel
{
    internal class UserDetailsViewModel : ViewModelInitDataBase<HmiUserEntry>
    {
        [Notify]
        public HmiUserEntry CurrentUser { get; set; }

        public override void Dispose()
        {

        }

        public override void Initialize()
        {

        }

        public override Task InitializeAsync()
        {
            CurrentUser = InitData;
            return Task.CompletedTask;
        }
    }
}
