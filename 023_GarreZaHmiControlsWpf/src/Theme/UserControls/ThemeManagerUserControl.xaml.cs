using Calsavex.Wpf.View;
using GarreZa.Hmi.Controls.Wpf.Theme.ViewModels;

namespace GarreZa.Hmi.Controls.Wpf.Theme.UserControls
{
    /// <summary>
    /// Lists the HMI themes and edits the selected one; its own view model is its DataContext.
    /// </summary>
    public partial class ThemeManagerUserControl : UserControlBase
    {
        public ThemeManagerUserControl()
        {
            InitializeComponent();
            Initialize<ThemeManagerViewModel>();
        }
    }
}
