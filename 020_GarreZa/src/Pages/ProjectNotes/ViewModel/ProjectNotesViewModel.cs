/*
 * View model for the project notes page, with empty lifecycle members. InitializeAsync returns an
 * already completed task, and the notes themselves are handled by the view.
 */
namespace GarreZa.Pages.ProjectNotes.ViewModel
{
    using System.Threading.Tasks;
    using Calsavex.AppFactory;
    using Calsavex.Wpf.ViewModel;

    class ProjectNotesViewModel : ViewModelBase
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

        /* Ctor */
        public ProjectNotesViewModel()
        {
            

        }

    }
}
