/*
 * Code-behind for a WPF window that edits one zone object, which becomes the window's DataContext
 * once it is assigned through Zone. Help images open styled callout popups, and all of them go
 * through the shared CalloutService settings. Each parameter-selection button calls
 * SelectParameter to run a modal picker. A chosen parameter is then added to the matching combo
 * box collection if it is missing, and assigned to the zone's input or output interface property.
 * Other handlers rewrite the name text boxes when focus leaves them, open a fast-rename dialog on
 * the same zone, and copy fully qualified names to the clipboard.
 */
namespace GarreZa.Pages.Zones.View;

using Calsavex.Wpf.View;
using Bridelor.Core;
using GarreZa.Pages.Parameters.View;
using GarreZa.Pages.Zones.ViewModel;
using GarreZa.Windows;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Telerik.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Point = System.Windows.Point;

/// <summary>
/// Interaction logic for ZoneEditView.xaml
/// </summary>
public partial class ZoneEditView : WindowBase
{
    /// <summary>
    /// Backing store for Zone, used by the fast-rename dialog and exposed to bindings through
    /// DataContext.
    /// </summary>
    private BridelorCreatorZoneBase zone;

    public ZoneEditView()
    {
        // InitializeComponent creates the XAML-defined controls before the Initialize call is made
        // with the ZoneEditViewModel type.
        InitializeComponent();

        this.Initialize<ZoneEditViewModel>();
    }
    /// <summary>
    /// Assigning a zone replaces the window's DataContext with the zone itself, so every binding
    /// resolves against that zone from then on, whatever context was set before.
    /// </summary>
    public BridelorCreatorZoneBase Zone
    {
        get => zone;
        set
        {
            zone = value;
            DataContext = zone;

        }
    }

    private void RadButtonOk_Click(object sender, RoutedEventArgs e)
    {
        // Setting DialogResult ends the modal loop, and the caller of ShowDialog receives false.
        DialogResult = false;
        Close();

    }

    /// <summary>
    /// Each help-image handler builds a callout with the same opaque dark background (ARGB 255, 50,
    /// 50, 75), width 350 and arrow anchor (horizontally centred, slightly above the top edge);
    /// they differ only in the resource key of the content template. A key missing from Resources
    /// gives a null template, not an exception.
    /// </summary>
    private void ImageHelpHmiDislpayText_MouseUp(object sender, MouseButtonEventArgs e)
    {
        var callout = new RadCallout
        {
            Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
            ContentTemplate = (DataTemplate)this.Resources["HmiDislpayTestTemplate"],
            Width = 350,
            ArrowAnchorPoint = new Point(0.5, -0.1)
        };

        // Callout service.
        CalloutService(sender, callout);

    }

    /// <summary>
    /// Same callout pattern, showing the ManualButtonTemplate resource.
    /// </summary>
    private void ImageHelpButtonText_MouseUp(object sender, MouseButtonEventArgs e)
    {
        var callout = new RadCallout
        {
            Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
            ContentTemplate = (DataTemplate)this.Resources["ManualButtonTemplate"],
            Width = 350,
            ArrowAnchorPoint = new Point(0.5, -0.1)
        };

        // Callout service.
        CalloutService(sender, callout);
    }
    /// <summary>
    /// Same callout pattern, showing the ZoneInputNameTemplate resource.
    /// </summary>
    private void ImageHelpInputName_MouseUp(object sender, MouseButtonEventArgs e)
    {
        var callout = new RadCallout
        {
            Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
            ContentTemplate = (DataTemplate)this.Resources["ZoneInputNameTemplate"],
            Width = 350,
            ArrowAnchorPoint = new Point(0.5, -0.1)
        };

        // Callout service.
        CalloutService(sender, callout);
    }

    /// <summary>
    /// Same callout pattern, showing the ZoneInputDescriptionTemplate resource.
    /// </summary>
    private void ImageHelpInputDescription_MouseUp(object sender, MouseButtonEventArgs e)
    {
        var callout = new RadCallout
        {
            Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
            ContentTemplate = (DataTemplate)this.Resources["ZoneInputDescriptionTemplate"],
            Width = 350,
            ArrowAnchorPoint = new Point(0.5, -0.1)
        };

        // Callout service.
        CalloutService(sender, callout);
    }
    /// <summary>
    /// Same callout pattern, showing the ZoneInputAsHardwareTemplate resource.
    /// </summary>
    private void ImageHelpInputAsHardware_MouseUp(object sender, MouseButtonEventArgs e)
    {
        var callout = new RadCallout
        {
            Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
            ContentTemplate = (DataTemplate)this.Resources["ZoneInputAsHardwareTemplate"],
            Width = 350,
            ArrowAnchorPoint = new Point(0.5, -0.1)
        };

        // Callout service.
        CalloutService(sender, callout);
    }

    /// <summary>
    /// Same callout pattern, showing the ZoneOutputAsHardwareTemplate resource.
    /// </summary>
    private void ImageHelpOutputAsHardware_MouseUp(object sender, MouseButtonEventArgs e)
    {
        var callout = new RadCallout
        {
            Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
            ContentTemplate = (DataTemplate)this.Resources["ZoneOutputAsHardwareTemplate"],
            Width = 350,
            ArrowAnchorPoint = new Point(0.5, -0.1)
        };

        // Callout service.
        CalloutService(sender, callout);
    }

    /// <summary>
    /// Same callout pattern, showing the ZoneOutputDescriptionTemplate resource.
    /// </summary>
    private void ImageHelpOutputDescription_MouseUp(object sender, MouseButtonEventArgs e)
    {
        var callout = new RadCallout
        {
            Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
            ContentTemplate = (DataTemplate)this.Resources["ZoneOutputDescriptionTemplate"],
            Width = 350,
            ArrowAnchorPoint = new Point(0.5, -0.1)
        };

        // Callout service.
        CalloutService(sender, callout);
    }

    /// <summary>
    /// Same callout pattern, showing the ZoneOutputNameTemplate resource.
    /// </summary>
    private void ImageHelpOutputName_MouseUp(object sender, MouseButtonEventArgs e)
    {
        var callout = new RadCallout
        {
            Background = new SolidColorBrush(Color.FromArgb(255, 50, 50, 75)),
            ContentTemplate = (DataTemplate)this.Resources["ZoneOutputNameTemplate"],
            Width = 350,
            ArrowAnchorPoint = new Point(0.5, -0.1)
        };

        // Callout service.
        CalloutService(sender, callout);
    }

    /// <summary>
    /// Shared popup settings for every help callout: it opens below the clicked element and moves
    /// in with a five-bounce ease over 0.5 and out over 0.3.
    /// </summary>
    private static void CalloutService(object sender, RadCallout callout)
    {
        CalloutPopupSettings settings = new CalloutPopupSettings
        {
            Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom,
            CloseAnimationEasing = new BounceEase { EasingMode = EasingMode.EaseOut, Bounces = 5, Bounciness = 20 },
            ShowAnimationEasing = new BounceEase { EasingMode = EasingMode.EaseOut, Bounces = 5, Bounciness = 20 },
            ShowAnimationType = CalloutAnimation.Move,
            ShowAnimationDuration = 0.5,
            CloseAnimationType = CalloutAnimation.Move,
            CloseAnimationDuration = 0.3
        };
        // The clicked element is the placement target; a sender that is not a FrameworkElement is
        // passed as null.
        CalloutPopupService.Show(callout, sender as FrameworkElement, settings);
    }

    private void RadButtonFastRename_Click(object sender, RoutedEventArgs e)
    {
       // Opens a modal rename window that works on this same zone object and is owned by this
       // window, so this handler blocks until it closes.
       var fastRenameView = new GarreZa.Pages.Zones.View.ZoneFastRenameView();
        fastRenameView.formContentWrapper.Zone = this.Zone;
        fastRenameView.Owner = this;
        fastRenameView.ShowDialog();
    }

    private void TextBoxInput_LostFocus(object sender, RoutedEventArgs e)
    {
        // When focus leaves the box, the typed input name is replaced with the result of
        // ToPlcOpenCompliantString.
        TextBoxInput.Text = TextBoxInput.Text.ToPlcOpenCompliantString();
    }

    private void TextBoxOutput_LostFocus(object sender, RoutedEventArgs e)
    {
        // Applies the same conversion to the output name.
        TextBoxOutput.Text = TextBoxOutput.Text.ToPlcOpenCompliantString();
    }

    /// <summary>
    /// Each select-parameter handler follows the same sequence: pick, ensure the pick is in the
    /// combo box items, then assign it on the button's DataContext. If the user cancels, nothing
    /// changes.
    /// </summary>
    private void RadButtonSelectInputParameter_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            BridelorCreatorParameter? selectedParameter = SelectParameter(sender);
            if (selectedParameter != null)
            {
                var parameters = RadComboBoxInputParameter.ItemsSource as ObservableCollection<BridelorCreatorParameter>;
                // The pick goes into the combo's collection before the zone property is set, so
                // the combo can show it as a listed item; Contains prevents a duplicate entry. If
                // ItemsSource is not an ObservableCollection of parameters, the null dereference
                // lands in the catch below.
                if (!parameters!.Contains(selectedParameter))
                {
                    parameters.Add(selectedParameter);
                }
                (((RadButton)sender).DataContext as IBridelorCreatorZoneIn)!.InputParameter = selectedParameter;
            }
        }
        catch (Exception ex)
        {
            // Any failure, including a DataContext that does not implement IBridelorCreatorZoneIn,
            // is reported as an alert and is not rethrown.
            BridelorMessageBox.ShowAlertMessage($"Error occurred while set parameter InputParameter! Message: {ex.Message}");
        }
    }

    /// <summary>
    /// Same flow, targeting the input analog setpoint combo and property.
    /// </summary>
    private void RadButtonSelectInputAnalogSetpointParameter_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            BridelorCreatorParameter? selectedParameter = SelectParameter(sender);
            if (selectedParameter != null)
            {
                var parameters = RadComboBoxInputAnalogSetpointParameter.ItemsSource as ObservableCollection<BridelorCreatorParameter>;
                if (!parameters!.Contains(selectedParameter))
                {
                    parameters.Add(selectedParameter);
                }
                (((RadButton)sender).DataContext as IBridelorCreatorZoneIn)!.InputAnalogSetpointParameter = selectedParameter;
            }
        }
        catch (Exception ex)
        {
            BridelorMessageBox.ShowAlertMessage($"Error occurred while set parameter InputAnalogSetpointParameter! Message: {ex.Message}");
        }
    }

    /// <summary>
    /// Same flow, targeting the positive window parameter.
    /// </summary>
    private void RadButtonSelectWindowPositiveParameter_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            BridelorCreatorParameter? selectedParameter = SelectParameter(sender);
            if (selectedParameter != null)
            {
                var parameters = RadComboBoxWindowPositiveParameter.ItemsSource as ObservableCollection<BridelorCreatorParameter>;
                if (!parameters!.Contains(selectedParameter))
                {
                    parameters.Add(selectedParameter);
                }
                (((RadButton)sender).DataContext as IBridelorCreatorZoneIn)!.WindowPositiveParameter = selectedParameter;
            }
        }
        catch (Exception ex)
        {
            BridelorMessageBox.ShowAlertMessage($"Error occurred while set parameter WindowPositiveParameter! Message: {ex.Message}");
        }
    }

    /// <summary>
    /// Same flow, targeting the negative window parameter.
    /// </summary>
    private void RadButtonSelectWindowNegativeParameter_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            BridelorCreatorParameter? selectedParameter = SelectParameter(sender);
            if (selectedParameter != null)
            {
                var parameters = RadComboBoxWindowNegativeParameter.ItemsSource as ObservableCollection<BridelorCreatorParameter>;
                if (!parameters!.Contains(selectedParameter))
                {
                    parameters.Add(selectedParameter);
                }
                (((RadButton)sender).DataContext as IBridelorCreatorZoneIn)!.WindowNegativeParameter = selectedParameter;
            }
        }
        catch (Exception ex)
        {
            BridelorMessageBox.ShowAlertMessage($"Error occurred while set parameter WindowNegativeParameter! Message: {ex.Message}");
        }
    }

    /// <summary>
    /// Same flow, but it casts the DataContext to IBridelorCreatorZoneOut to set the output analog
    /// setpoint.
    /// </summary>
    private void RadButtonSelectOutputAnalogSetpointParameter_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            BridelorCreatorParameter? selectedParameter = SelectParameter(sender);
            if (selectedParameter != null)
            {
                var parameters = RadComboBoxOutputAnalogSetpointParameter.ItemsSource as ObservableCollection<BridelorCreatorParameter>;
                if (!parameters!.Contains(selectedParameter))
                {
                    parameters.Add(selectedParameter);
                }
                (((RadButton)sender).DataContext as IBridelorCreatorZoneOut)!.OutputAnalogSetpointParameter = selectedParameter;
            }
        }
        catch (Exception ex)
        {
            BridelorMessageBox.ShowAlertMessage($"Error occurred while set parameter OutputAnalogSetpointParameter! Message: {ex.Message}");
        }
    }

    /// <summary>
    /// Same flow for the output distribution, also through IBridelorCreatorZoneOut.
    /// </summary>
    private void RadButtonSelectOutputDistributionParameter_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            BridelorCreatorParameter? selectedParameter = SelectParameter(sender);
            if (selectedParameter != null)
            {
                var parameters = RadComboBoxOutputDistributionParameter.ItemsSource as ObservableCollection<BridelorCreatorParameter>;
                if (!parameters!.Contains(selectedParameter))
                {
                    parameters.Add(selectedParameter);
                }
                (((RadButton)sender).DataContext as IBridelorCreatorZoneOut)!.OutputDistribution = selectedParameter;
            }
        }
        catch (Exception ex)
        {
            BridelorMessageBox.ShowAlertMessage($"Error occurred while set parameter OutputDistribution! Message: {ex.Message}");
        }
    }

    /// <summary>
    /// Returns the parameter picked in a modal dialog. It returns null if the sender is not a
    /// RadButton, if the button's DataContext is not a zone, or if the dialog does not close with
    /// true.
    /// </summary>
    private static BridelorCreatorParameter? SelectParameter(object sender)
    {
        if (sender is RadButton button)
        {
            if (button.DataContext is BridelorCreatorZoneBase zone)
            {
                // The dialog is sized to its content and has OK and Cancel buttons.
                var windowConfig = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(
                    Bridelor.Core.BridelorCreatorTypes.Zones.ZoneResource.OutputDistribution_Name, "");
                // The picker lists all parameters of the zone's parent sequence and is constructed
                // with the REAL type.
                var controlView = new SelectParameterView(zone.ParentSequence, ParameterTwinCatType.REAL)
                {
                    Parameters = zone.ParentSequence.AllParameters
                };
                var containerWindow = new ContainerWindow(windowConfig, controlView);
                // The dialog is owned by the main window, not by this edit window, and is centred
                // on that owner.
                containerWindow.Owner = Global.MainWindow;
                containerWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // OK starts disabled, so the user cannot confirm until the picker enables it.
                containerWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);
                var y = containerWindow.ShowDialog();
                // ShowDialog returns a nullable bool; only an explicit true counts as a confirmed
                // selection.
                if (y.HasValue && y.Value)
                {
                    return controlView.SelectedParameter;
                }
                return null;
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// Copies the text currently shown in the fully qualified input box to the clipboard.
    /// </summary>
    private void RadButtonCopyInputFullyQualified_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            Clipboard.SetText(TextBoxInputFullyQualified.Text);
        }
        catch
        {

        }
    }

    /// <summary>
    /// Copies the text currently shown in the fully qualified output box to the clipboard.
    /// </summary>
    private void RadButtonCopyOutputFullyQualified_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            Clipboard.SetText(TextBoxOutputFullyQualified.Text);
        }
        catch
        {

        }
    }
}
