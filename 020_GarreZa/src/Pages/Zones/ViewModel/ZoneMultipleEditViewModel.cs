/*
 * Backs the multi-zone edit dialog; Initialize and Dispose are empty, InitializeAsync finishes
 * immediately, and MyProperty is a plain auto-property.
 */
using Calsavex.Wpf.ViewModel;
using System.Threading.Tasks;

namespace GarreZa.Pages.Zones.ViewModel
{
    class ZoneMultipleEditViewModel : ViewModelBase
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
