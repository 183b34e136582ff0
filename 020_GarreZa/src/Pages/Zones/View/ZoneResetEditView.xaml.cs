/*
 * Shows a single zone in a dialog. Assigning Zone also makes that zone the window's DataContext,
 * so the XAML bindings resolve against the zone object itself. From here the user can open help
 * callouts for two fields or launch the fast-rename dialog on the same zone. OK closes the window
 * with DialogResult false.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Calsavex.Wpf.View;
using Bridelor.Core;
using GarreZa.Pages.Zones.ViewModel;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.Zones.View;

/// <summary>
/// Interaction logic for ZoneResetEditView.xaml.
/// </summary>
public partial class ZoneResetEditView : WindowBase
{
    private BridelorCreatorZoneBase zone;
	/// <summary>
	/// Initializes a new instance of the <see cref="ZoneResetEditView"/> class.
	/// </summary>
	public ZoneResetEditView()
	{
		this.InitializeComponent();
		this.Initialize<ZoneResetEditViewModel>();
	}

	/// <summary>
	/// Each set also replaces the DataContext, so assigning another zone rebinds every field of the
	/// window to it.
	/// </summary>
	public BridelorCreatorZoneBase Zone { get => this.zone; set
        {
            this.zone = value;
            this.DataContext = this.zone;
        }
    }

	private void RadButtonOk_Click(object sender, RoutedEventArgs e)
	{
		this.DialogResult = false;
		this.Close();
	}
	private void ImageHelpHmiDislpayText_MouseUp(object sender, MouseButtonEventArgs e)
	{
		var callout = new RadCallout
		{
			Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
			ContentTemplate = (DataTemplate)this.Resources["HmiDislpayTestTemplate"],
			Width = 350,
			ArrowAnchorPoint = new Point(0.5, -0.1)
		};
		CalloutService(sender, callout);
	}
	private void ImageHelpButtonText_MouseUp(object sender, MouseButtonEventArgs e)
	{
		var callout = new RadCallout
		{
			Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
			ContentTemplate = (DataTemplate)this.Resources["ManualButtonTemplate"],
			Width = 350,
			ArrowAnchorPoint = new Point(0.5, -0.1)
		};
		CalloutService(sender, callout);
	}

	/// <summary>
	/// Gives the callout the same placement and bouncing move animation as the multi-edit dialog; a
	/// sender that is not a FrameworkElement is passed on as null.
	/// </summary>
	private static void CalloutService(object? sender, RadCallout callout)
	{
		// Setting the callout
		CalloutPopupSettings setting = new CalloutPopupSettings
		{
			Placement = System.Windows.Controls.Primitives.PlacementMode.Right,
			ShowAnimationType = CalloutAnimation.Move,
			CloseAnimationType = CalloutAnimation.Move,
			CloseAnimationEasing = new BounceEase
			{
				EasingMode = EasingMode.EaseOut,
				Bounces = 5,
				Bounciness = 20
			},
			ShowAnimationEasing = new BounceEase
			{
				EasingMode = EasingMode.EaseOut,
				Bounces = 5,
				Bounciness = 20
			},
			ShowAnimationDuration = 0.5,
			CloseAnimationDuration = 0.3
		};

		// Show the callout.
		CalloutPopupService.Show(callout, sender as FrameworkElement, setting);
	}

	/// <summary>
	/// Opens the fast-rename dialog modally on this window's zone, owned by this window so it stays
	/// in front of it; the handler waits here until that dialog closes.
	/// </summary>
	private void RadButtonFastRename_Click(object sender, RoutedEventArgs e)
	{
		var fastRename = new ZoneFastRenameView();

		fastRename.formContentWrapper.Zone = Zone;
		fastRename.Owner = this;
		fastRename.ShowDialog();
	}
}
