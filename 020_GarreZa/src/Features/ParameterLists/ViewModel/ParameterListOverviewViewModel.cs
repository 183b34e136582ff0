/*
 * Supplies the overview editor with a view model that holds no state; its constructor and every
 * lifecycle method complete without doing any work.
 */
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Service;
using System.Threading.Tasks;

namespace GarreZa.Features.ParameterLists.ViewModel
{
    internal class ParameterListOverviewViewModel : ViewModelBase
    {
        #region Constructor

        public ParameterListOverviewViewModel(IParameterListService parameterListService, ISequenceInfoService sequenceInfoService)
        {
        }

        #endregion Constructor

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
    }
}
