using Calsavex.Wpf.MVVM;
using Calsavex.Wpf.ViewModel;
using Calsavex.Wpf.Wizard;
using Bridelor.Project;
using Bridelor.Project.Aspects;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Logic;
using Bridelor.Project.Model.Module;
using Bridelor.Project.Model.Types;
using GarreZa.Features.CrossInterlock.FeatureGeneration;
using GarreZa.Features.CrossInterlock.Helper;
using GarreZa.Wizards;

namespace GarreZa.Features.CrossInterlock.ViewModel
{
    /// <summary>
    /// Holds no state: initialization and disposal do nothing, and InitializeAsync returns an
    /// already completed task, so awaiting callers continue synchronously.
    /// </summary>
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
