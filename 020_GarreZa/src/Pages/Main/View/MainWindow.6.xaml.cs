using Information;
using Microsoft.Win32;
using Calsavex.OS;
using Calsavex.Streams;
using Calsavex.Wpf.Controller;
using Calsavex.Wpf.Enums;
using Bridelor.Core;
using Bridelor.Core.Aspects;
using Bridelor.Core.Log;
using Bridelor.Core.Projects;
using Bridelor.Core.Projects.Recents;
using Bridelor.Core.Projects.Settings;
using Bridelor.Core.BridelorCreatorTypes;
using Bridelor.Core.BridelorCreatorTypes.Steps;
using Bridelor.Core.BridelorCreatorTypes.Zones;
using GarreZa.Helpers;
using GarreZa.Pages.ChangeLog.View;
using GarreZa.Pages.Licences.View;
using GarreZa.Pages.Main.Controller;
using GarreZa.Pages.Main.Model;
using GarreZa.Pages.Parameters.View;
using GarreZa.Pages.PlcCommunication.Controller;
using GarreZa.Pages.PlcCommunication.Model;
using GarreZa.Pages.PlcCommunication.View;
using GarreZa.Pages.ProjectEditor.Timer.View;
using GarreZa.Pages.ProjectSettings.Licences;
using GarreZa.Pages.ProjectSettings.PlcSetup;
using GarreZa.Pages.ProjectSettings.ProjectIOs;
using GarreZa.Pages.ProjectSettings.ProjectSettings;
using GarreZa.Pages.StartPage.View;
using GarreZa.Properties;
using GarreZa.Windows;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Diagnostics;
using System.Windows.Input;
using static Bridelor.Core.Config.HmiServerConfigText;

namespace GarreZa.Pages.Main.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {

        #region PropertyGrid
        private void RadPropertyGridMain_AutoGeneratingPropertyDefinition(object sender, Telerik.Windows.Controls.Data.PropertyGrid.AutoGeneratingPropertyDefinitionEventArgs e)
        {
            // Timer zones lose the whole HMI group. This check uses selectedZoneBase rather than
            // the grid item, so it follows whatever zone was last selected.
            if(e.PropertyDefinition.GroupName == "HMI")            
                if(selectedZoneBase != null && selectedZoneBase.SystemZoneType == BridelorCreatorSystemZoneType.Timer )                
                    e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    
            // Cross-sequence internals are hidden for every item type. This check does not return,
            // so later rules can still attach an editor to these properties.
            if (e.PropertyDefinition.GroupName == "Cross Sequence Internals")
                e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;                                

            // This checks the item actually shown in the grid, while the mode rules below read the
            // cached selectedZoneIn, selectedZoneOut and selectedZoneBase fields. Both must refer
            // to the same object for the result to be consistent.
            if (RadPropertyGridMain.Item is BridelorCreatorZoneBase szb)
            {
                if(szb.SystemZoneType == BridelorCreatorSystemZoneType.CrossSequenceMasterSetter || szb.SystemZoneType == BridelorCreatorSystemZoneType.CrossSequenceSlaveSetter)
                {
                    // && binds tighter than ||, so for setter zones every "Zone Output" property
                    // is hidden. In "Zone Input" only VirtualInputInverted stays visible.
                    if (e.PropertyDefinition.GroupName == "Zone Input" && e.PropertyDefinition.SourceProperty.Name != "VirtualInputInverted" || e.PropertyDefinition.GroupName == "Zone Output")
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                        // Returning here ends the handler, so a hidden setter property never gets
                        // an editor template and is not affected by the signal-mode rules further
                        // down.
                        return;
                    }
                }
                else
                {
                    if(szb.SystemZoneType == BridelorCreatorSystemZoneType.CrossSequenceMasterGetter || szb.SystemZoneType == BridelorCreatorSystemZoneType.CrossSequenceSlaveGetter)
                    {
                        // Getter zones keep two "Zone Input" properties visible,
                        // VirtualInputInverted and VirtualInputDelay. Every other input property
                        // and all of "Zone Output" is hidden. The && terms group before the ||.
                        if (e.PropertyDefinition.GroupName == "Zone Input" && e.PropertyDefinition.SourceProperty.Name != "VirtualInputInverted"
                            && e.PropertyDefinition.SourceProperty.Name != "VirtualInputDelay" || e.PropertyDefinition.GroupName == "Zone Output")
                        {
                            e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                            return;
                        }
                    }
                }
            }
            // For MemSet zones, each rule returns as soon as it matches. A property caught here
            // skips the editor-template mapping below, except ZoneMemParent, which matches none of
            // these rules.
            if(RadPropertyGridMain.Item is BridelorCreatorZoneMemSet szz)
            {
                if (e.PropertyDefinition.AutoGeneratedPath == "OutputMode")
                {
                    e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }           
                if(e.PropertyDefinition.AutoGeneratedPath == "OutputGroup")
                {
                    e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
                if (e.PropertyDefinition.GroupName == "Zone Input")
                {
                    e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
                // PairCheck stays visible but is made read-only. It is still shown but cannot be
                // edited here.
                if (e.PropertyDefinition.GroupName == "PairCheck")
                {                    
                    e.PropertyDefinition.IsReadOnly = true;
                    return;
                }
            }

            // MemReset zones hide both zone groups and GroupName. Like MemSet, their PairCheck
            // fields are shown as read-only.
            if (RadPropertyGridMain.Item is BridelorCreatorZoneMemReset k)
            {
                if (e.PropertyDefinition.AutoGeneratedPath == "GroupName")
                {
                    e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
                if (e.PropertyDefinition.GroupName == "Zone Input")
                {
                    e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
                if (e.PropertyDefinition.GroupName == "Zone Output")
                {
                    e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
                if (e.PropertyDefinition.GroupName == "PairCheck")
                {
                    e.PropertyDefinition.IsReadOnly = true;
                    return;
                }
            }

            //HOWTO: Step SETUP AND ZONE SETUP
            if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorStepLoopMulti.JumpStep))
            {
                // This chain only picks the editor template. It never returns, so the visibility
                // rules after it can still hide a property that was just given a template.
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["JumpAllRelatedStepsDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorStepLoopMulti.LoopingStep))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["LoopAllRelatedDataTemplate"]);
            }
            else if(e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorStepDecision.Path1))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["DecisionAllRelatedStepsDataTemplatePath1"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorStepDecision.Path2))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["DecisionAllRelatedStepsDataTemplatePath2"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorStepCrossSequenceSlaveSetter.MasterSetter))
            {                
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["CrossSequenceAllMasterSetterStepsDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorStepCrossSequenceSlaveSetter.MajorMasterSetter))
            {                
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["CrossSequenceAllMasterSetterStepsMajorDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorStepCrossSequenceMasterGetter.SlaveGetter))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["CrossSequenceAllSlaveGetterStepsDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.InputAnalogSetpointParameter))
            {
                // InputAnalogSetpointParameter and MasterBitParameter both use the same
                // ParametersDataTemplate, so any change to that template affects both.
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["ParametersDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.WindowPositiveParameter))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["ParameterWindowPositiveDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.WindowNegativeParameter))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["ParameterWindowNegativeDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.InputParameter))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["ParameterInputDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.InputDelayParameter))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["ParameterInputDelayDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.OutputAnalogSetpointParameter))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["ParametersOutputDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.OutputDistribution))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["ParametersOutputDistributionDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.OutputParameterList))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["OutputParameterListsDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.InputParameterList))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["InputParameterListsDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneTimer.TimerParameter))
            {                
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["ParametersTimerDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.OutputPath))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["PropertyGridFolderBrowserDialogDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneMemSet.ZoneMemParent))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["ZonesMemSetDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorStepCrossSequenceMasterSetter.MasterBitParameter))
            {
                // This shares the template used for InputAnalogSetpointParameter. Its button
                // handler tells the two apart by DataContext type.
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["ParametersDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorStepBase.StepTimeoutParameter))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["StepTimeoutParameterDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorStepBase.StepCurrentTimeParameter))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["StepCurrentTimeParameterDataTemplate"]);
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorStepLoopMulti.IterationsReset))
            {
                e.PropertyDefinition.EditorTemplate = (DataTemplate)(Resources["StepLoopIterationsResetParameterDataTemplate"]);
            }

            // Each rule below applies only when the matching cached zone is non-null. When it is
            // null, the property keeps its default visibility and the handler falls through to the
            // end.
            if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.InputAnalogFunction))
            {
                if (selectedZoneIn != null)
                {
                    // The analog function only matters when the input carries a numeric value,
                    // which covers these four modes. Digital-style modes hide it.
                    if (selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.AnalogValue
                            || selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.AnalogParameter
                            || selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.ParameterInput
                            || selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.ParameterList)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
            }
            else if(e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.DeclarationAsHardwareInput))
            {
                if (selectedZoneIn != null)
                {
                    // In ParameterInput mode the signal comes from a parameter, not a terminal, so
                    // the hardware declaration and virtual input are hidden.
                    if (selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.ParameterInput)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                    }
                    return;
                }
            }
            else if(e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.VirtualInput))
            {
                if (selectedZoneIn != null)
                {
                    if (selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.ParameterInput)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                    }
                    return;
                }
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.GhostModeDelay))
            {
                if (selectedZoneIn != null)
                {
                    if (selectedZoneIn.GhostMode)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
            }
            else if(e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.WindowPositiveParameter))
            {
                if(selectedZoneIn != null)
                {
                    // The window limits need both an analog-type input mode and the Window
                    // function. If either is missing, the code falls through and hides the
                    // property at 306.
                    if(selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.AnalogValue
                            || selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.AnalogParameter
                            || selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.ParameterInput
                            || selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.ParameterList)
                    {
                        // Window is the only analog function that uses the positive and negative
                        // limits.
                        if (selectedZoneIn.InputAnalogFunction == BridelorCreatorZoneAnalogFunction.Window)
                        {
                            e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                            return;
                        }                        
                    }
                    e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
            }           
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.WindowNegativeParameter))
            {
                if (selectedZoneIn != null)
                {
                    if (selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.AnalogValue
                            || selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.AnalogParameter
                            || selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.ParameterInput
                            || selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.ParameterList)
                    {
                        if (selectedZoneIn.InputAnalogFunction == BridelorCreatorZoneAnalogFunction.Window)
                        {
                            e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                            return;
                        }
                    }
                    e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    return;

                }
            }           
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.InputAnalogSetpoint))
            {
                if (selectedZoneIn != null)
                {
                    if (selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.AnalogValue)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.InputParameter))
            {
                if (selectedZoneIn != null)
                {
                    if (selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.ParameterInput)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.InputAnalogSetpointParameter))
            {
                if (selectedZoneIn != null)
                {
                    // The setpoint parameter is shown in two modes, AnalogParameter and
                    // ParameterInput. The fixed setpoint at 334 is shown only in AnalogValue.
                    if (selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.AnalogParameter || selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.ParameterInput)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.InputParameterList))
            {
                if (selectedZoneIn != null)
                {
                    if (selectedZoneIn.InputMode == BridelorCreatorZoneSignalModeIn.ParameterList)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
            }
            //Output Zone
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.ShowInputParameterList))
            {
                if (selectedZoneOut != null)
                {
                    if (selectedZoneOut.OutputMode == BridelorCreatorZoneSignalMode.ParameterList)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.OutputAnalogValue))
            {
                if (selectedZoneOut != null)
                {
                    // This rule only ever hides the property. For an AnalogValue output it leaves
                    // the visibility the grid generated.
                    if (selectedZoneOut.OutputMode != BridelorCreatorZoneSignalMode.AnalogValue)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.OutputAnalogSetpointParameter))
            {
                if (selectedZoneOut != null)
                {
                    if (selectedZoneOut.OutputMode == BridelorCreatorZoneSignalMode.AnalogParameter)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.OutputParameterList))
            {
                if (selectedZoneOut != null)
                {
                    if (selectedZoneOut.OutputMode == BridelorCreatorZoneSignalMode.ParameterList)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.ShowOutputParameterList))
            {
                if (selectedZoneOut != null)
                {
                    if (selectedZoneOut.OutputMode == BridelorCreatorZoneSignalMode.ParameterList)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return; 

                }
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.OutputAnalogFunction))
            {
                if (selectedZoneOut != null)
                {
                    if (selectedZoneOut.OutputMode == BridelorCreatorZoneSignalMode.AnalogValue || selectedZoneOut.OutputMode == BridelorCreatorZoneSignalMode.AnalogParameter)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.HmiButtonText))
            {
                if (selectedZoneBase != null)
                {
                    // The button text and password flag apply only when the zone has an HMI
                    // button. Otherwise they are hidden, and their visibility is never forced on.
                    if (!selectedZoneBase.HmiButton)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
            }

            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorZoneBase.HmiButtonPasswordProtected))
            {
                if (selectedZoneBase != null)
                {
                    if (!selectedZoneBase.HmiButton)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
            }
            else if (e.PropertyDefinition.SourceProperty.Name == nameof(BridelorCreatorStepTimer.TimerValue))
            {
                // This branch has no return, so it ends the handler in the same way as the
                // branches that do.
                if (selectedStepBase != null)
                {
                    // Only timer steps that have a TimerParameter lose the fixed TimerValue,
                    // because the parameter then supplies the time. Other step types are not
                    // affected.
                    var timerStep = selectedStepBase as BridelorCreatorStepTimer;
                    if (timerStep != null && timerStep.TimerParameter != null)
                    {
                        e.PropertyDefinition.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
        }
        #endregion

        #region PropertyGrid Buttons
        /// <summary>
        /// The same pattern repeats in every button handler. The button's DataContext is the edited
        /// item, and the dialog lists the parameters of that item's sequence, filtered by type. The
        /// value is stored only when OK returns true.
        /// </summary>
        private void PropertyGridSelectOutputDistribution_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                var save = button.DataContext as IBridelorCreatorZoneOut;

                if(save != null)
                {
                    var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(ZoneResource.OutputDistribution_Name);

                    // Distribution parameters are filtered to REAL. The cast assumes every
                    // IBridelorCreatorZoneOut here is a BridelorCreatorZoneBase, since ParentSequence is
                    // read from it.
                    var tmpSelection = new SelectParameterView((save as BridelorCreatorZoneBase).ParentSequence, ParameterTwinCatType.REAL);
                    tmpSelection.Parameters = (save as BridelorCreatorZoneBase).ParentSequence.AllParameters;
                    var cWindow = new ContainerWindow(config, tmpSelection);

                    // Owning the dialog with the main window and centring it keeps it modal over
                    // the editor.
                    cWindow.Owner = Global.MainWindow;
                    cWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    // OK starts disabled. It is presumably enabled by the selection view once a
                    // parameter is picked, so an empty selection cannot be confirmed.
                    cWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);

                    var result = cWindow.ShowDialog();

                    // ShowDialog returns a nullable bool. Cancel, closing the window, and null all
                    // leave the item unchanged.
                    if (result.HasValue && result.Value)
                    {
                        // The grid is reloaded after assignment because the change does not update
                        // the grid by itself. Skipping the reload leaves stale values and stale
                        // visibility.
                        save.OutputDistribution = tmpSelection.SelectedParameter;
                        //hack ObservableArray doesn't work, so refresh grid by brute
                        RadPropertyGridMain.ReloadData();
                    }
                }
            }
        }
        /// <summary>
        /// This one button serves two kinds of item. Input zones get a REAL setpoint parameter, and
        /// cross-sequence master setter steps get a BOOL master bit.
        /// </summary>
        private void PropertyGridSelectInputParameter_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                var save = button.DataContext as IBridelorCreatorZoneIn;                
                if (save != null)
                {
                    var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(ZoneResource.InputAnalogSetpointParameter_Name);

                    var tmpSelection = new SelectParameterView((save as BridelorCreatorZoneBase).ParentSequence, ParameterTwinCatType.REAL);
                    tmpSelection.Parameters = (save as BridelorCreatorZoneBase).ParentSequence.AllParameters;
                    var cWindow = new ContainerWindow(config, tmpSelection);

                    cWindow.Owner = Global.MainWindow;
                    cWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    cWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);

                    var result = cWindow.ShowDialog();

                    if (result.HasValue && result.Value)
                    {
                        save.InputAnalogSetpointParameter = tmpSelection.SelectedParameter;
                        //hack ObservableArray doesn't work, so refresh grid by brute
                        RadPropertyGridMain.ReloadData();
                    }
                }
                else
                {
                    // Reached only when the DataContext is not an input zone. Any other type is
                    // ignored, and no dialog is shown.
                    var saveCrossSequence = button.DataContext as BridelorCreatorStepCrossSequenceMasterSetter;
                    if (saveCrossSequence != null)
                    {
                        var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(StepResource.MasterBitParameter_Name);

                        // The master bit is a flag, so only BOOL parameters are offered.
                        var tmpSelection = new SelectParameterView((saveCrossSequence as BridelorCreatorStepCrossSequenceMasterSetter).ParentSequence, ParameterTwinCatType.BOOL);
                        tmpSelection.Parameters = (saveCrossSequence as BridelorCreatorStepCrossSequenceMasterSetter).ParentSequence.AllParameters;
                        var cWindow = new ContainerWindow(config, tmpSelection);

                        cWindow.Owner = Global.MainWindow;
                        cWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        cWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);

                        var result = cWindow.ShowDialog();

                        if (result.HasValue && result.Value)
                        {
                            saveCrossSequence.MasterBitParameter = tmpSelection.SelectedParameter;
                            //hack ObservableArray doesn't work, so refresh grid by brute
                            RadPropertyGridMain.ReloadData();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The current-time parameter must be a TIME parameter, and any step type is accepted.
        /// </summary>
        private void PropertyGridSelectStepCurrentTimeParameter_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                var save = button.DataContext as BridelorCreatorStepBase;
                if (save != null)
                {
                    var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(StepResource.StepCurrentTimeParameter_Name);

                    // The as-casts here are redundant because save is already a
                    // BridelorCreatorStepBase. They only read ParentSequence.
                    var tmpSelection = new SelectParameterView((save as BridelorCreatorStepBase).ParentSequence, ParameterTwinCatType.TIME);
                    tmpSelection.Parameters = (save as BridelorCreatorStepBase).ParentSequence.AllParameters;
                    var cWindow = new ContainerWindow(config, tmpSelection);

                    cWindow.Owner = Global.MainWindow;
                    cWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    cWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);

                    var result = cWindow.ShowDialog();

                    if (result.HasValue && result.Value)
                    {
                        save.StepCurrentTimeParameter = tmpSelection.SelectedParameter;
                        //hack ObservableArray doesn't work, so refresh grid by brute
                        RadPropertyGridMain.ReloadData();
                    }
                }
            }
        }
        /// <summary>
        /// Step timeout candidates are filtered to BOOL, not TIME.
        /// </summary>
        private void PropertyGridSelectStepTimeoutParameter_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                var save = button.DataContext as BridelorCreatorStepBase;
                if (save != null)
                {
                    var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(StepResource.StepTimeoutParameter_Name);

                    var tmpSelection = new SelectParameterView((save as BridelorCreatorStepBase).ParentSequence, ParameterTwinCatType.BOOL);
                    tmpSelection.Parameters = (save as BridelorCreatorStepBase).ParentSequence.AllParameters;
                    var cWindow = new ContainerWindow(config, tmpSelection);

                    cWindow.Owner = Global.MainWindow;
                    cWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    cWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);

                    var result = cWindow.ShowDialog();

                    if (result.HasValue && result.Value)
                    {
                        save.StepTimeoutParameter = tmpSelection.SelectedParameter;
                        //hack ObservableArray doesn't work, so refresh grid by brute
                        RadPropertyGridMain.ReloadData();
                    }
                }
            }
        }
        /// <summary>
        /// InputParameter is picked from REAL parameters and is only shown in ParameterInput mode.
        /// </summary>
        private void PropertyGridSelectInputParameterInput_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                var save = button.DataContext as IBridelorCreatorZoneIn;
                if (save != null)
                {
                    var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(ZoneResource.InputParameter_Name);

                    var tmpSelection = new SelectParameterView((save as BridelorCreatorZoneBase).ParentSequence, ParameterTwinCatType.REAL);
                    tmpSelection.Parameters = (save as BridelorCreatorZoneBase).ParentSequence.AllParameters;
                    var cWindow = new ContainerWindow(config, tmpSelection);

                    cWindow.Owner = Global.MainWindow;
                    cWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    cWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);

                    var result = cWindow.ShowDialog();

                    if (result.HasValue && result.Value)
                    {
                        save.InputParameter = tmpSelection.SelectedParameter;
                        //hack ObservableArray doesn't work, so refresh grid by brute
                        RadPropertyGridMain.ReloadData();
                    }
                }
            }
        }
        /// <summary>
        /// This handler reuses the InputParameter title and the REAL filter, but writes the result
        /// to InputDelayParameter.
        /// </summary>
        private void PropertyGridSelectInputParameterInputDelay_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                var save = button.DataContext as IBridelorCreatorZoneIn;
                if (save != null)
                {
                    // The dialog title is the same as for InputParameter, so both dialogs look
                    // alike to the user.
                    var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(ZoneResource.InputParameter_Name);

                    var tmpSelection = new SelectParameterView((save as BridelorCreatorZoneBase).ParentSequence, ParameterTwinCatType.REAL);
                    tmpSelection.Parameters = (save as BridelorCreatorZoneBase).ParentSequence.AllParameters;
                    var cWindow = new ContainerWindow(config, tmpSelection);

                    cWindow.Owner = Global.MainWindow;
                    cWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    cWindow.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);

                    var result = cWindow.ShowDialog();

                    if (result.HasValue && result.Value)
                    {
                        save.InputDelayParameter = tmpSelection.SelectedParameter;
                        //hack ObservableArray doesn't work, so refresh grid by brute
                        RadPropertyGridMain.ReloadData();
                    }
                }
            }
        }
        #endregion
    }
}
