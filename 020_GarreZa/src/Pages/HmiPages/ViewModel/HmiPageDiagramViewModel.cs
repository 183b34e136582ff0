using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;

namespace GarreZa.Pages.HmiPages.ViewModel
{
    /// <summary>
    /// Inner view model for the hmi page diagram.
    /// </summary>
    public class HmiPageDiagramViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds no state; the diagram is driven through the Mediator rather than this view model.
        /// </summary>
        public override void Dispose()
        {
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Completes synchronously; nothing loads asynchronously.
        /// </summary>
        public override async Task InitializeAsync()
        {
            await Task.CompletedTask;
        }
    }
}
