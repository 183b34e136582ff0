/*
 * Dialog content for creating a parameter in a sequence. It obtains its view model, fills the PLC
 * data type and button mode combo boxes from enum values, and then hands the sequence id to the
 * view model. Each help image opens a styled callout whose content is a data template looked up by
 * key. Changing the data type or the zone name text asks the view model to rebuild the parameter's
 * variable name, and the data type also decides whether button mode can be chosen. OK and Cancel
 * set the window's dialog result and close it.
 */
using Bridelor.Core;
using Bridelor.Project.Model.Ids;
using GarreZa.Pages.Parameters.ViewModel;
using GarreZa.Windows;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.Parameters.View;

public partial class CreateParameterView : ContainerWindowUserControl
{
    private readonly CreateParameterViewModel _vm;

    public CreateParameterView(SequenceId sequenceId)
    {
        InitializeComponent();
        _vm = Initialize<CreateParameterViewModel>();
        InitializeComboBoxes();

        // Runs after the combo boxes have their item sources, so values the view model sets for
        // the sequence can match an item in each list.
        _vm.Initialize(sequenceId);
    }

    private void InitializeComboBoxes()
    {        
        // Enum.GetValues yields every declared member, so each data type appears as a choice in
        // declaration order.
        RadComboBoxPlcDataType.ItemsSource = Enum.GetValues(typeof(ParameterTwinCatType));
        RadComboBoxButtonMode.ItemsSource = Enum.GetValues(typeof(VarButtonMode));
    }

    /// <summary>
    /// Opens the callout below the clicked element, bouncing in over 0.5 s and out over 0.3 s; a
    /// sender that is not a FrameworkElement is passed on as null by the as cast.
    /// </summary>
    private static void CalloutService(object sender, RadCallout callout)
    {
        var calloutPopupSettings = new CalloutPopupSettings
        {
            Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom,
            ShowAnimationType = CalloutAnimation.Move,
            CloseAnimationType = CalloutAnimation.Move,
            CloseAnimationEasing = new BounceEase
            {
                EasingMode = EasingMode.EaseIn,
                Bounces = 5,
                Bounciness = 20
            },
            ShowAnimationEasing = new BounceEase
            {
                EasingMode = EasingMode.EaseIn,
                Bounces = 5,
                Bounciness = 20
            },
            ShowAnimationDuration = 0.5,
            CloseAnimationDuration = 0.3
        };

        CalloutPopupService.Show(callout, sender as FrameworkElement, calloutPopupSettings);
    }

    private void ShowRadCallout(object sender, string resourceName)
    {
        // The template key must name a DataTemplate in this control's resources, or the cast
        // fails. The anchor point centres the arrow horizontally, just above the callout's top
        // edge.
        var radCallout = new RadCallout
        {
            Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 50, 50, 75)),
            ContentTemplate = (DataTemplate)Resources[resourceName],
            Width = 500,
            ArrowAnchorPoint = new System.Windows.Point(0.5, -0.1)
        };

        CalloutService(sender, radCallout);
    }

    private void ImageHelpHmiDislpayText_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) =>
        ShowRadCallout(sender, "ParameterHmiDisplayText");

    private void ImageHelpPlcDataType_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) =>
        ShowRadCallout(sender, "ParameterPlcDataType");

    private void ImageHelpInitValue_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) =>
        ShowRadCallout(sender, "ParameterPlcInitialValue");

    private void ImageHelpPlcStringLength_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) =>
        ShowRadCallout(sender, "ParameterPlcStringLength");

    /// <summary>
    /// Min and max share the "ParameterHmiLimits" template, so both images show the same help.
    /// </summary>
    private void ImageHelpLimitMin_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) =>
        ShowRadCallout(sender, "ParameterHmiLimits");

    private void ImageHelpLimitMax_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) =>
        ShowRadCallout(sender, "ParameterHmiLimits");

    private void ImageHelpUnit_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) =>
        ShowRadCallout(sender, "ParameterHmiUnit");

    private void ImageHelpDecimalDigits_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) =>
        ShowRadCallout(sender, "ParameterHmiDecimalDigits");

    private void ImageHelpSection_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) =>
        ShowRadCallout(sender, "ParameterHmiSection");

    private void ImageHelpButtonMode_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) =>
        ShowRadCallout(sender, "ParameterHmiButtonMode");


    private void RadComboBoxDataType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        SetVisibilityButtonMode();
    }

    private void SetVisibilityButtonMode()
    {        
        // With no parameter loaded this is null, the Boolean test is false and button mode stays
        // disabled.
        var parameterTwinCatType = _vm.Parameter?.TwinCatDataType;
        if (parameterTwinCatType == ParameterTwinCatType.Boolean)
        {
            RadComboBoxButtonMode.IsEnabled = true;
        }
        else
        {
            RadComboBoxButtonMode.IsEnabled = false;
        }

        // The variable name is rebuilt after every data type change, whichever branch ran.
        _vm.UpdateParameterVariableName();
    }

    public override void OnButtonClicked(UiActionEventArgs args)
    {

        // The return keeps an OK click from also reaching the Cancel check.
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked))
        {
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
            return;
        }
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }
    }

    public override Task OnSaveAsync()
    {
        // Only clears the unsaved-changes flag; nothing is written here.
        HasUnsavedChanges = false;
        return Task.CompletedTask;
    }

    public override Task OnClosedAsync()
    {
        // Closing by any other route reports the dialog as not confirmed.
        WindowBehavior.DialogResult = false;
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        // Stays empty, so this view adds no buttons of its own.
        var buttons = new List<WindowButtonConfig>();

        return buttons;
    }

    private void TextBoxZoneName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        // Zone name edits also feed the generated variable name.
        _vm.UpdateParameterVariableName();       
    }
}
