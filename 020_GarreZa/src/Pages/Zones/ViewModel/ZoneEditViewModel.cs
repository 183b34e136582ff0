/*
 * View model for the zone edit window with no-op lifecycle overrides; InitializeAsync completes at
 * once, and MyProperty is a plain auto-property.
 */
using Calsavex.Wpf.ViewModel;
using System.Threading.Tasks;

namespace GarreZa.Pages.Zones.ViewModel
{
    class ZoneEditViewModel : ViewModelBase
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
