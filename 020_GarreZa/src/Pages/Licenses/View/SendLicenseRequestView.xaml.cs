/*
 * Hosts the license request form in a container window and reports the user's choice through the
 * window's DialogResult.
 */
namespace GarreZa.Pages.Licenses.View;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Wpf.View;
using Windows;

public partial class SendLicenseRequestView : ContainerWindowUserControl
{
    public SendLicenseRequestView() : base()
    {
        this.InitializeComponent();
        Initialize<ViewModel.SendLicenseRequestViewModel>();
    }

    /// <summary>
    /// The identifier that OnButtonClicked matches to treat an action as confirming the request.
    /// </summary>
    public static UiActionId ButtonSendRequestClicked { get; } = new(Guid.Parse("cb78d566-1915-44eb-b8dd-791d98b229ba"));

    #region ContainerWindowUserControl

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.ButtonId == ButtonSendRequestClicked)
        {
            // True marks the request as confirmed before the window closes.
            this.WindowBehavior.DialogResult = true;
            this.WindowBehavior.Close();
        }
    }

    public override void OnClosed()
    {
        this.WindowBehavior.DialogResult = false;
    }

    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        // No buttons are supplied from here; the list is empty.
        var buttons = new List<WindowButtonConfig>();
        return buttons;
    }

    #endregion ContainerWindowUserControl
}
