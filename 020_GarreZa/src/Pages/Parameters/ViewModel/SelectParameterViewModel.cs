/*
 * A view model whose lifecycle methods do nothing; its only state is an int exposed through
 * MyProperty with change notification.
 */
using Calsavex.Wpf.ViewModel;
using System.Threading.Tasks;

namespace GarreZa.Pages.Parameters.ViewModel
{
    using Calsavex.Aspects.Metalama.Notification;

    public class SelectParameterViewModel : ViewModelBase
    {
        public override void Dispose()
        { }

        public override void Initialize()
        { }

        public override Task InitializeAsync()
        {
            return Task.CompletedTask;
        }

        int gli;
        /// <summary>
        /// Notifies only on a real change: setting 3 while gli is 0 raises PropertyChanged once,
        /// and setting 3 again returns early.
        /// </summary>
        public int MyProperty
        {
            get
            {
                return gli;
            }
            set
            {
                if (gli == value) return;
                gli = value;

                OnPropertyChanged(nameof(MyProperty));
            }
        }
    }
}
