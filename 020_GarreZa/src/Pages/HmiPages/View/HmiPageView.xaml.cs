/*
 * Builds the HMI page view by loading its XAML, attaching the page view model and creating one
 * Mediator. The Mediator joins the Header part, the Diagram part and the page item.
 */
using Calsavex.Wpf.View;
using GarreZa.Pages.HmiPages.ViewModel;

namespace GarreZa.Pages.HmiPages.View
{
    /// <summary>
    /// Interaction logic for HmiPageView.xaml
    /// </summary>
    public partial class HmiPageView : UserControlBase
    {
        private readonly Mediator _mediator;

        public HmiPageView(Bridelor.Core.BridelorCreatorTypes.HMIPage.HMIPageItem hmiPageItem)
        {
            this.InitializeComponent();
            this.Initialize<HmiPageViewModel>();

            // This line must follow InitializeComponent, because Header and Diagram only exist
            // once the XAML has loaded.
            this._mediator = new Mediator(this.Header, this.Diagram, hmiPageItem);
        }
    }
}
