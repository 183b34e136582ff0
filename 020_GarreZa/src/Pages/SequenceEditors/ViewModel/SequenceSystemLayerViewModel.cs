/*
 * An empty view model: it holds no state, and construction, disposal and both initialization
 * methods do nothing, with the asynchronous one returning an already completed task.
 */
using Calsavex.Wpf.ViewModel;
using System.Threading.Tasks;

namespace GarreZa.Pages.SequenceEditors.ViewModel
{
    public class SequenceSystemLayerViewModel : ViewModelBase
    {
        #region Initialisation and Disposal

        public SequenceSystemLayerViewModel() : base()
        {
        }

        #endregion // Initialisation and Disposal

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
