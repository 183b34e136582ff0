/*
 * Public view model for fast renaming whose Initialize and Dispose do nothing; InitializeAsync
 * returns a completed task, and MyProperty holds an integer.
 */
using Calsavex.Wpf.ViewModel;
using System.Threading.Tasks;

namespace GarreZa.Pages.Zones.ViewModel
{
    public class ZoneFastRenameViewModel : ViewModelBase
    {
        public override void Dispose()
        {
            
        }

        public override void Initialize()
        {
            
        }

        public override Task InitializeAsync()
        {


            return Task.CompletedTask;
        }

        public int MyProperty { get; set; }
    }
}
