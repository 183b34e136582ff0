/*
 * Lets the user change several zones in one step. The caller fills Zones and shows the window as a
 * dialog. OK then walks every zone and copies over only the fields the user filled in, so blank
 * text boxes and an indeterminate checkbox leave each zone's own value in place. The zone objects
 * in the list are changed directly; DialogResult true tells the caller OK was used, while Cancel
 * closes with false and writes nothing. Each help icon opens a styled callout beside the clicked
 * image, with content from a data template in the window resources.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Calsavex.Wpf.View;
using Bridelor.Core;
using GarreZa.Pages.Zones.ViewModel;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.Zones.View;

/// <summary>
/// Interaction logic for ZoneMultipleEditView.xaml.
/// </summary>
public partial class ZoneMultipleEditView : WindowBase
{
	List<BridelorCreatorZoneBase> zones;
	/// <summary>
	/// Initializes a new instance of the <see cref="ZoneMultipleEditView"/> class.
	/// </summary>
	public ZoneMultipleEditView()
	{
		this.InitializeComponent();
		this.Initialize<ZoneMultipleEditViewModel>();

		// Starts the three-state checkbox as indeterminate so that, unless the user clicks it, OK
		// keeps each zone's HmiButton as it was.
		this.CheckBoxManualButton.IsChecked = null;
	}

	public List<BridelorCreatorZoneBase> Zones { get => this.zones; set => this.zones = value; }

	private void ImageHelpHmiDislpayText_MouseUp(object sender, MouseButtonEventArgs e)
	{
		var callout = new RadCallout
		{
			Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
			ContentTemplate = (DataTemplate)this.Resources["HmiDislpayTestTemplate"],
			Width = 350,
			ArrowAnchorPoint = new Point(0.5, -0.1)
		};
		// Both help handlers build the same dark 350-wide callout and differ only in the resource
		// key of the template they show.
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
	/// Opens the callout to the right of the sender, moving in and out with a five-bounce ease-out;
	/// the show takes 0.5 and the close 0.3.
	/// </summary>
	private static void CalloutService(object? sender, RadCallout callout)
	{
		// Setting the callout
        var setting = new CalloutPopupSettings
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

	private void RadButtonOk_Click(object sender, RoutedEventArgs e)
	{
		// Zones must be set before OK is clicked, because this loop reads the field directly.
		foreach (var zn in this.zones)
		{
			// Whitespace counts as empty: a group name of "  " leaves every zone's group
			// untouched, while "Line A" is written to all of them.
			if (!string.IsNullOrWhiteSpace(this.TextBoxGroupName.Text))
			{
				zn.GroupName = this.TextBoxGroupName.Text;
			}

			if (!string.IsNullOrWhiteSpace(this.TextBoxHmiDisplayText.Text))
			{
				zn.HmiDisplayText = this.TextBoxHmiDisplayText.Text;
			}

			// A checked or unchecked box is written to HmiButton on all zones; null leaves it
			// as it is.
			if (this.CheckBoxManualButton.IsChecked != null)
			{
				zn.HmiButton = this.CheckBoxManualButton.IsChecked.Value;
			}

			if (!string.IsNullOrWhiteSpace(this.TextBoxManualButtonText.Text))
			{
				zn.HmiButtonText = this.TextBoxManualButtonText.Text;
			}
		}


        // The edits are already on the zone objects at this point, so true only tells the caller
        // that OK closed the dialog.
        this.DialogResult = true;
        this.Close();
	}

	private void RadButtonCancel_Click(object sender, RoutedEventArgs e)
	{
		this.DialogResult = false;
		this.Close();
	}
}
