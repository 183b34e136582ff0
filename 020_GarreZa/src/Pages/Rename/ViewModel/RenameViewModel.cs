/*
 * View model for the generic rename dialog, matching the sequence rename view model. It has empty
 * lifecycle members, an InitializeAsync that returns a completed task, and an auto-property
 * MyProperty.
 */
namespace GarreZa.Pages.Rename.ViewModel
{
    using System.Threading.Tasks;
    using Calsavex.Wpf.ViewModel;

    class RenameViewModel : ViewModelBase
    {
        public override void Dispose()
        {
        }

        public override void Initialize()
        {
            ;
        }

        public override Task InitializeAsync()
        {
            ;
            return Task.CompletedTask;
        }


        public int MyProperty { get; set; }

        public RenameViewModel()
        {
            ;
        }
    }
}
