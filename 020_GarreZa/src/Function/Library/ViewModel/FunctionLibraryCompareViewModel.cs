/*
 * Keeps the old and new function library handed in as init data for a comparison: InitializeAsync
 * copies both from the tuple into private fields and completes at once, while Initialize and
 * Dispose do nothing.
 */
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using System.Threading.Tasks;

namespace GarreZa.Function.Library.ViewModel
{
    internal class FunctionLibraryCompareViewModel : ViewModelInitDataBase<(FunctionLibraryDto oldLib, FunctionLibraryDto newLib)>
    {
        private FunctionLibraryDto _oldLibrary;
        private FunctionLibraryDto _newLibrary;

        public override void Dispose()
        {
        }

        public override void Initialize()
        {
        }

        public override Task InitializeAsync()
        {
            _oldLibrary = InitData.oldLib;
            _newLibrary = InitData.newLib;
            return Task.CompletedTask;
        }
    }
}
