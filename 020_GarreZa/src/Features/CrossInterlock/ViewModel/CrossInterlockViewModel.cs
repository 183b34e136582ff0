/*
 * View model for the interlock editor that holds no state. Disposal and both initialization
 * methods do nothing, and InitializeAsync returns an already completed task; loading and saving
 * happen in the view itself.
 */
using Calsavex.Wpf.ViewModel;
using Bridelor.Project;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.CrossInterlock.ViewModel
{
    class CrossInterlockViewModel : ViewModelBase
    {
        public override void Dispose()
        {
        }

        public override void Initialize()
        {
        }

        public override System.Threading.Tasks.Task InitializeAsync()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
        

}
