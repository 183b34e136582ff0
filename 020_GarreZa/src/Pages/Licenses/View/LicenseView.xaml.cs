/*
 * Shows the license figures for the loaded project and runs the license workflow against its PLC.
 * CalcPrice counts zones, fault entries, steps and blocks of the first plant to derive the tag
 * totals a license must cover, writes them into the text blocks, and refills the zone collections
 * that the MouseUp handlers later open as document panes. The license handlers pass state to each
 * other through the text boxes and the project settings. Reading the request ID over the TwinCat3
 * or OpcUa communication type fills TextBoxRequestId and enables the request and key buttons. The
 * key dialog stores its result in GenerationSettings.TargetLicenseKey, and setting the key writes
 * that value to the PLC and reads the validity flag back. A separate handler reads validity and
 * tag count for the targets shown in GroupBoxCtrlX.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel.Design;
using Telerik.Windows.Controls;
using Bridelor.Core;
using GarreZa.Project.Service;
using GarreZa.Settings.Service;
using Calsavex.AppFactory;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Eventing.Reader;
using GarreZa.Pages.Licenses.ViewModel;
using Calsavex.Logging;
using GarreZa.Helper;
using GarreZa.Windows;

namespace GarreZa.Pages.Licenses.View
{
  /// <summary>
  /// Interaction logic for LicenseView.xaml
  /// </summary>
  public partial class LicenseView : Calsavex.Wpf.View.UserControlBase
    {
        /// <summary>
        /// Obtained from AppServices in the constructor; every handler reads the current project
        /// and its GenerationSettings through it, so the connection settings used are those in
        /// effect at the moment of each click.
        /// </summary>
        private ICurrentProjectService _projectService;
        private IAppSettingsService _settingsService;

        /// <summary>
        /// Logger for this view; each catch block below writes its exception here.
        /// </summary>
        private readonly ILog _log = Log.Create<LicenseView>();

        #region Count zones

        /// <summary>
        /// Zones of the first plant for which every step value at their ZoneValueIndex is zero or
        /// less; unlike the other lists it is cleared and refilled in place by CalcPrice, and it is
        /// handed to the zone list view without conversion.
        /// </summary>
        private ObservableCollection<BridelorCreatorZoneBase> ZonesWoOperands = new ObservableCollection<BridelorCreatorZoneBase>();
        /// <summary>
        /// Non-system zones whose IsDriverConnectedImageVisibility is Visible, rebuilt as a new
        /// collection on each CalcPrice run.
        /// </summary>
        private ObservableCollection<BridelorCreatorZoneBase> ZonesFunction = new ObservableCollection<BridelorCreatorZoneBase>();
        /// <summary>
        /// Non-system input zones of the first plant; ZonesInputDig and ZonesInputAna split this
        /// set by InputMode into Digital and every other mode.
        /// </summary>
        private ObservableCollection<BridelorCreatorZoneIn> ZonesInput = new ObservableCollection<BridelorCreatorZoneIn>();
        /// <summary>
        /// Non-system output zones, split into ZonesOutputDig and ZonesOutputAna by OutputMode.
        /// </summary>
        private ObservableCollection<BridelorCreatorZoneOut> ZonesOutput = new ObservableCollection<BridelorCreatorZoneOut>();
        /// <summary>
        /// Non-system in/out zones; the four ZonesInOut lists below split this set twice, once by
        /// InputMode and once by OutputMode, so each zone appears in one In list and one Out list.
        /// </summary>
        private ObservableCollection<BridelorCreatorZoneInOut> ZonesInOut = new ObservableCollection<BridelorCreatorZoneInOut>();
        private ObservableCollection<BridelorCreatorZoneIn> ZonesInputDig = new ObservableCollection<BridelorCreatorZoneIn>();
        private ObservableCollection<BridelorCreatorZoneIn> ZonesInputAna = new ObservableCollection<BridelorCreatorZoneIn>();
        private ObservableCollection<BridelorCreatorZoneOut> ZonesOutputDig = new ObservableCollection<BridelorCreatorZoneOut>();
        private ObservableCollection<BridelorCreatorZoneOut> ZonesOutputAna = new ObservableCollection<BridelorCreatorZoneOut>();
        private ObservableCollection<BridelorCreatorZoneInOut> ZonesInOutDigIn = new ObservableCollection<BridelorCreatorZoneInOut>();
        private ObservableCollection<BridelorCreatorZoneInOut> ZonesInOutAnaIn = new ObservableCollection<BridelorCreatorZoneInOut>();
        private ObservableCollection<BridelorCreatorZoneInOut> ZonesInOutDigOut = new ObservableCollection<BridelorCreatorZoneInOut>();
        private ObservableCollection<BridelorCreatorZoneInOut> ZonesInOutAnaOut = new ObservableCollection<BridelorCreatorZoneInOut>();
        #endregion

        /// <summary>
        /// Builds the controls, resolves the project service and the view model, then counts once
        /// and subscribes to changes of the project settings, but only if a project is already
        /// loaded.
        /// </summary>
        public LicenseView()
        {
            InitializeComponent();

            _projectService = AppServices.GetService<ICurrentProjectService>();

            Initialize<LicenseViewModel>();

            // The PropertyChanged subscription is made only here and only when a project is loaded
            // at construction time; a project loaded later is not subscribed from this view.
            if (_projectService.IsProjectLoaded)
            {
                InitView(_projectService.CurrentProjectSettings);
                _projectService.CurrentProjectSettings.PropertyChanged += LoadedProject_PropertyChanged;
            }

            // Calling the handler directly with a TargetSystem event sets the group box visibility
            // at start-up; with no project loaded the handler does nothing and the visibility from
            // the XAML stays.
            LoadedProject_PropertyChanged(null, new PropertyChangedEventArgs("TargetSystem"));
        }

        /// <summary>
        /// Reacts only to TargetSystem changes, and only while a project is loaded; other property
        /// changes, including those that would alter the counts, do not rerun CalcPrice.
        /// </summary>
        private void LoadedProject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_projectService.IsProjectLoaded && e.PropertyName == "TargetSystem")
            {
                InitTargetSystem(_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem);
            }
        }

        /// <summary>
        /// Chooses which license group box is shown: the two CtrlX workbench targets show
        /// GroupBoxCtrlX, any other target shows GroupBoxLicensing, and a null target hides both,
        /// so neither workflow can be started.
        /// </summary>
        private void InitTargetSystem(BridelorCreatorTargetSystem targetSystem)
        {
            if (targetSystem != null)
            {
                switch (targetSystem.TargetSystemInternal)
                {
                    case BridelorCreatorTargetSystemsInternal.Bridelor_CtrlX_LogicWorkbench:
                    case BridelorCreatorTargetSystemsInternal.Bridelor_CtrlX_SafeLogicWorkbench:
                        this.GroupBoxCtrlX.Visibility = Visibility.Visible;
                        this.GroupBoxLicensing.Visibility = Visibility.Collapsed;
                        break;
                    default:
                        this.GroupBoxCtrlX.Visibility = Visibility.Collapsed;
                        this.GroupBoxLicensing.Visibility = Visibility.Visible;
                        break;
                }
            }
            else
            {
                this.GroupBoxCtrlX.Visibility = Visibility.Collapsed;
                this.GroupBoxLicensing.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Counts the first plant's content and writes the figures into the text blocks, also
        /// refilling the zone collections that the MouseUp handlers display. The first part walks
        /// the dissolved, non-excluded sequences; the second part reads the plant's AllZones
        /// directly. Nothing happens when no project is loaded. On an exception, text blocks
        /// already written keep their new value and the rest keep the previous one.
        /// </summary>
        public void CalcPrice()
        {
            if (_projectService.IsProjectLoaded)
            {
                try
                {

                    // One block is counted per non-excluded sequence; the block count is added to
                    // both tag totals and to the displayed CMZ figure.
                    int NumberOfBlocks = 0;

                    // Working lists, not counters. NumberOfZones gets every zone,
                    // NumberOfSystemZones the system zones and NumberOfZonesWoSys the non-system
                    // zones. NumberOfZonesWLb gets the subset of non-system zones that count
                    // towards the new tag total.
                    List<BridelorCreatorZoneBase> NumberOfZones = new List<BridelorCreatorZoneBase>();
                    List<BridelorCreatorZoneBase> NumberOfSystemZones = new List<BridelorCreatorZoneBase>();
                    List<BridelorCreatorZoneBase> NumberOfZonesWoSys = new List<BridelorCreatorZoneBase>();
                    List<BridelorCreatorZoneBase> NumberOfZonesWLb = new List<BridelorCreatorZoneBase>();
                    List<BridelorCreatorCMZ> NumberOfCreatorCMZ = new List<BridelorCreatorCMZ>();
                    List<BridelorCreatorStepBase> NumberOfCreatorStepBase = new List<BridelorCreatorStepBase>();

                    // Only the plant at index 0 is counted; further plants in
                    // BridelorCreatorPlants do not enter any figure here.
                    foreach (BridelorCreatorHwZone hwZone in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones)
                    {

                        BridelorCreatorSequence seq;

                        foreach (BridelorCreatorSequence Sequence in hwZone.Sequences)
                        {
                            // An excluded sequence adds neither a block nor its zones, CMZ or
                            // steps; the fault lists of its hardware zone below are still counted.
                            if (!Sequence.IsExcluded)
                            {
                            NumberOfBlocks++;
                            // All zone, CMZ and step figures come from the sequence returned by
                            // BridelorSystemLayerHelper.DissolveSequence, not from the stored
                            // sequence itself.
                            seq = BridelorSystemLayerHelper.DissolveSequence(Sequence);
                                foreach (BridelorCreatorZoneBase NoS in seq.Zones)
                                {
                                    if (NoS.IsSystemZone)
                                    {
                                        NumberOfSystemZones.Add(NoS);
                                    }
                                    else
                                    {
                                        // Every non-system zone is counted in NumberOfZonesWoSys.
                                        // NumberOfZonesWLb leaves out only input zones that have
                                        // VirtualInputInverted set and whose VirtualInput is
                                        // shared with another input zone of the same dissolved
                                        // sequence.
                                        if(NoS is IBridelorCreatorZoneIn zone)
                                        {
                                            if (zone.VirtualInputInverted)
                                            {
                                                // The match includes the zone itself, so Count() is
                                                // at least 1, and a value below 2 means the zone is
                                                // alone on its VirtualInput. Example: zones A and B
                                                // share one VirtualInput and B is inverted. A is
                                                // added through the non-inverted branch, B finds 2
                                                // matches and is left out, giving WLb 1 against
                                                // WoSys 2.
                                                var input = System.Linq.Enumerable.Where<IBridelorCreatorZoneIn>(seq.Zones.OfType<IBridelorCreatorZoneIn>(), z => z.VirtualInput == zone.VirtualInput);
                                                if (input != null)
                                                {
                                                    if (input.Count() < 2)
                                                    {
                                                        NumberOfZonesWLb.Add(NoS);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                NumberOfZonesWLb.Add(NoS);
                                            }
                                        }
                                        else
                                        {
                                            NumberOfZonesWLb.Add(NoS);
                                        }
                                        NumberOfZonesWoSys.Add(NoS);
                                    }
                                    NumberOfZones.Add(NoS);
                                }
                                foreach (BridelorCreatorCMZ NoC in seq.CMZ)
                                {
                                    NumberOfCreatorCMZ.Add(NoC);
                                }
                                foreach (BridelorCreatorStepBase NoS in seq.Steps)
                                {
                                    NumberOfCreatorStepBase.Add(NoS);
                                }
                            }
                        }
                        // The fault lists of each hardware zone are added once per hardware zone,
                        // however many of its sequences are excluded.
                        foreach (BridelorCreatorCMZ NoC in hwZone.TcmzFatalFaults)
                        {
                            NumberOfCreatorCMZ.Add(NoC);
                        }
                        foreach (BridelorCreatorCMZ NoC in hwZone.TcmzGateFortressFaults)
                        {
                            NumberOfCreatorCMZ.Add(NoC);
                        }
                        foreach (BridelorCreatorCMZ NoC in hwZone.TcmzWarningFaults)
                        {
                            NumberOfCreatorCMZ.Add(NoC);
                        }
                    }
                    // The plant-level fault lists come last; all six kinds of list feed the same
                    // CMZ total.
                    foreach (BridelorCreatorCMZ NoC in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].TcmzFatalFaults)
                    {
                        NumberOfCreatorCMZ.Add(NoC);
                    }
                    foreach (BridelorCreatorCMZ NoC in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].TcmzGateFortressFaults)
                    {
                        NumberOfCreatorCMZ.Add(NoC);
                    }
                    foreach (BridelorCreatorCMZ NoC in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].TcmzWarningFaults)
                    {
                        NumberOfCreatorCMZ.Add(NoC);
                    }


                    // Worked example: 12 non-system zones, 5 CMZ and 3 blocks give 20 tags; if one
                    // of those zones is left out of NumberOfZonesWLb, the new tag total is 19.
                    // numberOfMinimumTags starts from the first total, not from the new one.
                    int numberOfTags = NumberOfZonesWoSys.Count() + NumberOfCreatorCMZ.Count() + NumberOfBlocks;
                    int numberOfNewTags = NumberOfZonesWLb.Count() + NumberOfCreatorCMZ.Count() + NumberOfBlocks;
                    int numberOfMinimumTags = numberOfTags;
                    //for BRIDELOR License RequestID it has to be divisible by 10 without rest, so round it up to the next 10
                    if(numberOfMinimumTags % 10 != 0)
                    {
                        // Rounds up to the next multiple of 10: 23 gives 23 - 3 + 10 = 30, while
                        // exact multiples such as 20 or 0 skip this branch and stay unchanged.
                        numberOfMinimumTags = (numberOfMinimumTags - (numberOfMinimumTags % 10)) + 10;
                    }

                    TextBlockNumberOfZones.Text = NumberOfZones.Count().ToString();
                    TextBlockNumberOfSystemZones.Text = NumberOfSystemZones.Count().ToString();
                    TextBlockNumberOfZonesWoSys.Text = NumberOfZonesWoSys.Count().ToString();
                    // The CMZ figure shown includes the block count, in the same way that blocks
                    // enter both tag totals.
                    TextBlockNumberOfCMZ.Text = (NumberOfCreatorCMZ.Count() + NumberOfBlocks).ToString();
                    TextBlockNumberOfTags.Text = numberOfTags.ToString();
                    TextBlockNumberOfNewTags.Text = numberOfNewTags.ToString();
                    // RadButtonGetLicenseKey_Click later reads this text as the tag count the key
                    // has to cover.
                    TextBlockNumberOfMinimumTags.Text = numberOfMinimumTags.ToString();
                    TextBlockNumberOfSteps.Text = NumberOfCreatorStepBase.Count().ToString();
                    // Parameters are counted from AllParameter of the first plant directly,
                    // without the sequence filtering used above.
                    TextBlockNumberOfParameter.Text = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllParameter.Count().ToString();
                    // Sum of steps and non-system zones, both taken from the dissolved sequences.
                    TextBlockNumberOfStepsAndUserZones.Text = (NumberOfCreatorStepBase.Count() + NumberOfZonesWoSys.Count()).ToString();


                    // From here on the figures come from AllZones of the first plant, not from the
                    // dissolved sequences, so IsExcluded is not applied to them; each list is a
                    // new collection that replaces the field.
                    ZonesInput = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllZones.OfType<BridelorCreatorZoneIn>().Where(z => !z.IsSystemZone).ToObservableCollection();
                    TextBlockNumberOfInZones.Text = ZonesInput.Count().ToString();
                    // Digital is compared exactly and every other InputMode goes to the analog
                    // list, so the two counts always add up to the ZonesInput count.
                    ZonesInputDig = ZonesInput.Where(z => z.InputMode == BridelorCreatorZoneSignalModeIn.Digital).ToObservableCollection();
                    TextBlockNumberOfInZonesDig.Text = ZonesInputDig.Count().ToString();
                    ZonesInputAna = ZonesInput.Where(z => z.InputMode != BridelorCreatorZoneSignalModeIn.Digital).ToObservableCollection();
                    TextBlockNumberOfInZonesAna.Text = ZonesInputAna.Count().ToString();
                    ZonesInOut = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllZones.OfType<BridelorCreatorZoneInOut>().Where(z => !z.IsSystemZone).ToObservableCollection();
                    TextBlockNumberOfInOutZones.Text = ZonesInOut.Count().ToString();
                    // The in/out set is split twice, by InputMode here and by OutputMode further
                    // down, so each zone is counted in one input-side figure and one output-side
                    // figure.
                    ZonesInOutDigIn = ZonesInOut.Where(z => z.InputMode == BridelorCreatorZoneSignalModeIn.Digital).ToObservableCollection();
                    TextBlockNumberOfInOutZonesInDig.Text = ZonesInOutDigIn.Count().ToString();
                    ZonesInOutAnaIn = ZonesInOut.Where(z => z.InputMode != BridelorCreatorZoneSignalModeIn.Digital).ToObservableCollection();
                    TextBlockNumberOfInOutZonesInAna.Text = ZonesInOutAnaIn.Count().ToString();
                    ZonesInOutDigOut = ZonesInOut.Where(z => z.OutputMode == BridelorCreatorZoneSignalMode.Digital).ToObservableCollection();
                    TextBlockNumberOfInOutZonesOutDig.Text = ZonesInOutDigOut.Count().ToString();
                    ZonesInOutAnaOut = ZonesInOut.Where(z => z.OutputMode != BridelorCreatorZoneSignalMode.Digital).ToObservableCollection();
                    TextBlockNumberOfInOutZonesOutAna.Text = ZonesInOutAnaOut.Count().ToString();
                    ZonesOutput = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllZones.OfType<BridelorCreatorZoneOut>().Where(z => !z.IsSystemZone).ToObservableCollection();
                    TextBlockNumberOfOutZones.Text = ZonesOutput.Count().ToString();
                    // Output zones are split the same way: Digital against any other OutputMode.
                    ZonesOutputDig = ZonesOutput.Where(z => z.OutputMode == BridelorCreatorZoneSignalMode.Digital).ToObservableCollection();
                    TextBlockNumberOfOutZonesDig.Text = ZonesOutputDig.Count().ToString();
                    ZonesOutputAna = ZonesOutput.Where(z => z.OutputMode != BridelorCreatorZoneSignalMode.Digital).ToObservableCollection();
                    TextBlockNumberOfOutZonesAna.Text = ZonesOutputAna.Count().ToString();

                    //list all functionzones
                    ZonesFunction = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllZones.Where(z => z.IsDriverConnectedImageVisibility == Visibility.Visible).Where(z => !z.IsSystemZone).ToObservableCollection();
                    // The function zone figure counts the non-system zones whose
                    // IsDriverConnectedImageVisibility property equals Visible.
                    TextBlockNumberOfZonesToFunction.Text = ZonesFunction.Count().ToString();

                    // A zone is counted here when no step of its ParentSequence has a value above
                    // 0 at the zone's ZoneValueIndex; the isInUse flag stays true for exactly
                    // those zones.
                    int counterZoneWoOperands = 0;
                    // This collection is cleared and reused rather than replaced, unlike the other
                    // zone lists.
                    ZonesWoOperands.Clear();
                    foreach (BridelorCreatorZoneBase NoS in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllZones)
                    {
                        if (NoS.ParentSequence != null)
                        {
                            bool isInUse = true;
                            foreach (BridelorCreatorStepBase Step in NoS.ParentSequence.Steps)
                            {
                                // Example: step values 0, 0, 0 at that index leave the zone
                                // counted, while 0, 2 breaks at the second step and excludes it. A
                                // parent sequence with no steps also leaves the zone counted.
                                if (Step.ZoneValues[NoS.ZoneValueIndex] > 0)
                                {
                                    isInUse = false;
                                    break;
                                }
                            }
                            if (isInUse)
                            {
                                counterZoneWoOperands++;
                                ZonesWoOperands.Add(NoS);
                            }
                        }
                        else
                        {
                            TextBlockNumberOfZonesWoOperands.Text = "Error while counting...";
                            break;
                        }
                    }
                    TextBlockNumberOfZonesWoOperands.Text = counterZoneWoOperands.ToString();
                }
                catch(Exception ex)
                {
                    // Exceptions from the counting are only logged; the user sees no message.
                    _log.Error($"Error in {new Action(CalcPrice)}", ex);
                }

            }
        }


        /// <summary>
        /// Only triggers the counting; the settings argument is not read, because CalcPrice uses
        /// _projectService.CurrentProjectSettings.
        /// </summary>
        void InitView(BridelorCreatorProjectSettings settings)
        {
            CalcPrice();
        }

        /// <summary>
        /// Connects to the PLC of the configured target and reads the request ID, the license key,
        /// the actual tag count and the validity flag, then shows them. The request and get-key
        /// buttons are disabled first and enabled again only after the three values have been read,
        /// so any failure or early return leaves them disabled.
        /// </summary>
        private void RadButtonReadRequestId_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            this.RadButtonSendLicenseRequest.IsEnabled = false;
            this.RadButtonGetLicenseKey.IsEnabled = false;

            // Each license action records a telemetry event; the event near the end of this
            // handler adds the request ID and the status text.
            Telemetry.TrackEvent("Page License ID requested");

            // The four items stay null until one of the two communication branches creates them.
            ItemVariable xLicenseValid = null;
            ItemVariable strRequestID = null;
            ItemVariable strLicenseKey = null;
            ItemVariable actBridelorTags = null;

            // This early return resets only the cursor; the two buttons remain disabled.
            if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem == null)
            {
                BridelorMessageBox.ShowErrorMessageToConfirm("Please set at first the Target System properties under the Target System page!");
                this.Cursor = null;
                return;
            }

            try
            {
                if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.CommunicationType == BridelorCreatorTargetSystemCommunication.TwinCat3)
                {
                    // Rejects a PLC port of 0 or less in every case, and an empty TwinCatAmsNetId
                    // unless TwinCatLocal is set, because the local constructor below takes no net
                    // ID.
                    if ((!_projectService.CurrentProjectSettings.GenerationSettings.TwinCatLocal && string.IsNullOrEmpty(_projectService.CurrentProjectSettings.GenerationSettings.TwinCatAmsNetId)) || _projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort <= 0)
                    {
                        BridelorMessageBox.ShowErrorMessageToConfirm("Please set at first the Target System properties under Target System page!");
                        this.Cursor = null;
                        return;
                    }

                    AdsController adsController;
                    // TwinCatLocal selects the constructor without an AMS net ID; otherwise the
                    // configured net ID and port are passed.
                    if (_projectService.CurrentProjectSettings.GenerationSettings.TwinCatLocal)
                    {
                        adsController = new AdsController(_projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort, 100);
                    }
                    else
                    {
                        adsController = new AdsController(_projectService.CurrentProjectSettings.GenerationSettings.TwinCatAmsNetId, _projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort, 100);
                    }
                    // All four items are created on the same controller before Connect is called.
                    xLicenseValid = new ItemAds(adsController, "GVL_Global.xLicenseValid", typeof(bool));
                    strRequestID = new ItemAds(adsController, "GVL_Global.strRequestID", typeof(string), 80);
                    strLicenseKey = new ItemAds(adsController, "GVL_Global.strLicenseKey", typeof(string), 80);
                    actBridelorTags = new ItemAds(adsController, "GVL_LicenseInfo.g_diActualSELMOtags", typeof(int));

                    adsController.Connect(true);
                    // Blocks the UI thread for half a second before the first read.
                    Thread.Sleep(500);

                    // A null request ID is turned into an exception, so it takes the same error
                    // path as a failed connection.
                    if (strRequestID.GetValueSync() == null)
                    {
                        throw new InvalidOperationException("No readable value from PLC!");
                    }
                }
                else if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.CommunicationType == BridelorCreatorTargetSystemCommunication.OpcUa)
                {
                    if (string.IsNullOrEmpty(_projectService.CurrentProjectSettings.GenerationSettings.OpcUaAddress))
                    {
                        BridelorMessageBox.ShowErrorMessageToConfirm("Please set at first the Target System properties under Target System page!");
                        this.Cursor = null;
                        return;
                    }
                    // A base namespace index of 0 is rejected here, before CreateController copies
                    // it into the controller.
                    if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.OpcUaBaseNamespaceIndex == 0)
                    {
                        BridelorMessageBox.ShowErrorMessageToConfirm("Error occurred while getting OPC UA NamespaceIndex! Please re-set the Target System under the Target System page!");
                        this.Cursor = null;
                        return;
                    }

                    // Uses the project's PlcInterval as the interval, unlike the CtrlX status
                    // read, which passes 50.
                    OpcController opcController = CreateController(_projectService.CurrentProjectSettings, _projectService.CurrentProjectSettings.GenerationSettings.PlcInterval);
                    // Before connecting, the PLC-open compliant name of every sequence in every
                    // plant and hardware zone is added to the controller's BrowseExceptions.
                    foreach (BridelorCreatorPlant plant in _projectService.CurrentProjectSettings.BridelorCreatorPlants)
                    {
                        foreach (BridelorCreatorHwZone hwZone in plant.HwZones)
                        {
                            foreach (BridelorCreatorSequence sequence in hwZone.Sequences)
                            {
                                opcController.BrowseExceptions.Add(sequence.NamePlcOpenCompliant);
                            }
                        }
                    }
                    // The OPC UA items use the same dotted variable names as the ADS branch,
                    // without type or length arguments.
                    xLicenseValid = new ItemOpc(opcController, "GVL_Global.xLicenseValid");
                    strRequestID = new ItemOpc(opcController, "GVL_Global.strRequestID");
                    strLicenseKey = new ItemOpc(opcController, "GVL_Global.strLicenseKey");
                    actBridelorTags = new ItemOpc(opcController, "GVL_LicenseInfo.g_diActualSELMOtags");

                    opcController.Connect();
                    Thread.Sleep(500);

                    if (strRequestID.GetValueSync() == null)
                    {
                        throw new InvalidOperationException("No readable value from PLC!");
                    }
                }

                // With a communication type other than TwinCat3 or OpcUa no item was created, so
                // this first call throws and the catch block reports it. The buttons are enabled
                // only after all three values have been read and converted with ToString.
                TextBoxRequestId.Text = strRequestID.GetValueSync().ToString();
                TextBoxSetLicenseKey.Text = strLicenseKey.GetValueSync().ToString();
                TextBoxSetBridelorTagsTarget.Text = actBridelorTags.GetValueSync().ToString();
                this.RadButtonSendLicenseRequest.IsEnabled = true;
                this.RadButtonGetLicenseKey.IsEnabled = true;

               

                // The cast unboxes the read value. A null or non-bool value throws here after the
                // buttons were already enabled, and the catch block disables them again.
                if ((bool)xLicenseValid.GetValueSync() == true)
                {
                    this.TextBoxLicenseStatus.Text = "LICENSE VALID";
                    this.TextBoxLicenseStatus.Foreground = new SolidColorBrush(Colors.LimeGreen);
                }
                else
                {
                    this.TextBoxLicenseStatus.Text = "LICENSE NOT VALID";
                    this.TextBoxLicenseStatus.Foreground = new SolidColorBrush(Colors.Firebrick);
                }

                
                Telemetry.TrackEvent("Page License ID requested (" + this.TextBoxRequestId.Text + ", " + this.TextBoxLicenseStatus.Text + ")");

            }
            catch (Exception ex)
            {
                // On any failure the buttons are disabled and the cursor is reset; the exception
                // message and stack trace are shown in a confirmation box.
                _log.Error($"Error in {new Action<object, RoutedEventArgs>(RadButtonReadRequestId_Click)}", ex);

                this.RadButtonSendLicenseRequest.IsEnabled = false;
                this.RadButtonGetLicenseKey.IsEnabled = false;
                this.Cursor = null;

                BridelorMessageBox.ShowErrorMessageToConfirm("Error occurred while connecting to License-Block in TwinCAT PLC! Has the complete Plant-PLC-Code loaded to the PLC? " + Environment.NewLine + Environment.NewLine + " Error message: " + ex.Message + Environment.NewLine + Environment.NewLine + "Stacktrace: " + Environment.NewLine + ex.StackTrace);
            }

            // Reached after success and after the catch; the early returns reset the cursor
            // themselves.
            this.Cursor = null;
        }


        /// <summary>
        /// Shows the license request dialog. When it closes with true, opens a mail message through
        /// the shell that contains the application version, the request ID from TextBoxRequestId
        /// and the project's contact details. The request ID is taken as displayed, so it is empty
        /// unless it was read from the PLC or typed in.
        /// </summary>
        private void RadButtonSendLicenseRequest_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            // The dialog is configured with only the send button; if ShowDialog returns anything
            // other than true, no mail is opened.
            ContainerWindowConfig config = ContainerWindowConfig.DefaultNoButtonResizeByContent(
                LicensesResource.SendLicenseRequestView_PageHeader, "");
            config.AddButton(WindowButtonConfig.Create(SendLicenseRequestView.ButtonSendRequestClicked, LicensesResource.SendLicenseRequestView_SendRequest, LicensesResource.SendLicenseRequestView_SendRequest));

            SendLicenseRequestView view = new SendLicenseRequestView();

            ContainerWindow window = new ContainerWindow(config, view);
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.Owner = Global.MainWindow;

            // The wait cursor is cleared before ShowDialog, which blocks until the dialog closes.
            this.Cursor = null;

            if (window.ShowDialog() == true)
            {
                string sGarreZaVersion = "error while getting GarreZa version!";
                try
                {
                    Assembly assembly = GetType().Assembly;
                    // If the assembly has no file version attribute, attributes[0] throws; if the
                    // version text does not parse, Version.Parse throws. Either way the exception
                    // is logged and the fallback text above goes into the mail.
                    AssemblyFileVersionAttribute[] attributes = (AssemblyFileVersionAttribute[])assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
#pragma warning disable CS0618
                    // Besides serving the mail text, this overwrites the shared
                    // Global.CurrentAppVersion with the parsed file version.
                    Global.CurrentAppVersion = System.Version.Parse(attributes[0].Version);
#pragma warning restore CS0618
                    sGarreZaVersion = string.Format("{0} (build {2})", Global.CurrentAppVersion.Major, Global.CurrentAppVersion.Minor, Global.CurrentAppVersion.Revision);
                }
                catch (Exception ex)
                {
                    _log.Error($"Error in {new Action<object, RoutedEventArgs>(RadButtonSendLicenseRequest_Click)}", ex);
                }

                // %0D%0A is the percent-encoded CR LF pair that produces line breaks inside a
                // mailto body. UseShellExecute lets the shell hand the mailto URI to the
                // registered mail program.
                Process.Start(new ProcessStartInfo("mailto:support@vendor.example?subject=GarreZa License Request&body=" + Environment.NewLine
                    + "GarreZa version: " + sGarreZaVersion + Environment.NewLine
                    + "%0D%0A" + Environment.NewLine
                    + "License Request ID: " + this.TextBoxRequestId.Text + Environment.NewLine
                    + "%0D%0A" + Environment.NewLine
                    + "%0D%0A" + Environment.NewLine
                    + "Please enter your contact details here so that the licensing process can proceed smoothly. After we have checked the details, we will send you back a quotation or a license key." + Environment.NewLine
                    + "%0D%0A" + Environment.NewLine
                    + "%0D%0A" + Environment.NewLine
                    + "First Name: " + _projectService.CurrentProjectSettings.ContactDetails.FirstName + " %0D%0A" + Environment.NewLine
                    + "Last Name: " + _projectService.CurrentProjectSettings.ContactDetails.LastName + " %0D%0A" + Environment.NewLine
                    + "Email address: " + _projectService.CurrentProjectSettings.ContactDetails.EmailAddress + " %0D%0A" + Environment.NewLine
                    + "Telephone number: " + _projectService.CurrentProjectSettings.ContactDetails.TelephoneNumber + " %0D%0A" + Environment.NewLine
                    + "Company: " + _projectService.CurrentProjectSettings.ContactDetails.Company + "  %0D%0A" + Environment.NewLine
                    + "Address: " + _projectService.CurrentProjectSettings.ContactDetails.Address + " %0D%0A" + Environment.NewLine
                    + "Town: " + _projectService.CurrentProjectSettings.ContactDetails.Town + " %0D%0A" + Environment.NewLine
                    + "Postal code: " + _projectService.CurrentProjectSettings.ContactDetails.PostalCode + " %0D%0A" + Environment.NewLine
                    + "Country: " + _projectService.CurrentProjectSettings.ContactDetails.Country + " %0D%0A" + Environment.NewLine)
                    { UseShellExecute = true });

                Telemetry.TrackEvent("Page License Key requested");
            }
        }

        /// <summary>
        /// Writes the key stored in GenerationSettings.TargetLicenseKey to the PLC, then reads back
        /// the validity flag, the key and the actual tag count. It relies on
        /// RadButtonGetLicenseKey_Click having stored a key. Neither the success path nor the catch
        /// re-enables the two buttons; a new request ID read does that, and the Enter key in
        /// TextBoxRequestId enables the get-key button.
        /// </summary>
        private void RadButtonSetLicenseKey_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            this.RadButtonSendLicenseRequest.IsEnabled = false;
            this.RadButtonGetLicenseKey.IsEnabled = false;
            Telemetry.TrackEvent("Page License Key set");

            try
            {
                // A missing target system ends the handler with the cursor reset and the buttons
                // still disabled.
                if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem == null)
                {
                    BridelorMessageBox.ShowErrorMessageToConfirm("Please set at first the Target System properties under the Target System page!");
                    this.Cursor = null;
                    return;
                }

                ItemVariable xLicenseValid = null;
                ItemVariable strLicenseKey = null;
                ItemVariable strRequestID = null;
                ItemVariable actBridelorTags = null;

                if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.CommunicationType == BridelorCreatorTargetSystemCommunication.TwinCat3)
                {
                    // Same connection checks as the read handler: a port above 0, and an AMS net
                    // ID unless TwinCatLocal is set.
                    if ((!_projectService.CurrentProjectSettings.GenerationSettings.TwinCatLocal && string.IsNullOrEmpty(_projectService.CurrentProjectSettings.GenerationSettings.TwinCatAmsNetId)) || _projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort <= 0)
                    {
                        BridelorMessageBox.ShowErrorMessageToConfirm("Please set at first the Target System properties under Target System page!");
                        this.Cursor = null;
                        return;
                    }

                    AdsController adsController;
                    if (_projectService.CurrentProjectSettings.GenerationSettings.TwinCatLocal)
                    {
                        adsController = new AdsController(_projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort, 100);
                    }
                    else
                    {
                        adsController = new AdsController(_projectService.CurrentProjectSettings.GenerationSettings.TwinCatAmsNetId, _projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort, 100);
                    }
                    xLicenseValid = new ItemAds(adsController, "GVL_Global.xLicenseValid", typeof(bool));
                    strLicenseKey = new ItemAds(adsController, "GVL_Global.strLicenseKey", typeof(string), 80);
                    strRequestID = new ItemAds(adsController, "GVL_Global.strRequestID", typeof(string), 80);
                    actBridelorTags = new ItemAds(adsController, "GVL_LicenseInfo.g_diActualSELMOtags", typeof(int));

                    adsController.Connect(true);
                    // Waits 300 ms after the ADS connect, against 500 ms on the OPC UA path below.
                    Thread.Sleep(300);
                }
                else if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.CommunicationType == BridelorCreatorTargetSystemCommunication.OpcUa)
                {
                    // The OPC UA path here checks only the address; the base namespace index goes
                    // into CreateController as it is.
                    if (string.IsNullOrEmpty(_projectService.CurrentProjectSettings.GenerationSettings.OpcUaAddress))
                    {
                        BridelorMessageBox.ShowErrorMessageToConfirm("Please set at first the Target System properties under Target System page!");
                        this.Cursor = null;
                        return;
                    }
                    OpcController opcController = CreateController(_projectService.CurrentProjectSettings, _projectService.CurrentProjectSettings.GenerationSettings.PlcInterval);
                    foreach (BridelorCreatorPlant plant in _projectService.CurrentProjectSettings.BridelorCreatorPlants)
                    {
                        foreach (BridelorCreatorHwZone hwZone in plant.HwZones)
                        {
                            foreach (BridelorCreatorSequence sequence in hwZone.Sequences)
                            {
                                opcController.BrowseExceptions.Add(sequence.NamePlcOpenCompliant);
                            }
                        }
                    }
                    xLicenseValid = new ItemOpc(opcController, "GVL_Global.xLicenseValid");
                    strLicenseKey = new ItemOpc(opcController, "GVL_Global.strLicenseKey");
                    strRequestID = new ItemOpc(opcController, "GVL_Global.strRequestID");
                    actBridelorTags = new ItemOpc(opcController, "GVL_LicenseInfo.g_diActualSELMOtags");

                    opcController.Connect();
                    Thread.Sleep(500);
                }

                string sRequestId = strLicenseKey.GetValueSync().ToString();

                // The stored key is written without any check of its content, and the request ID
                // item created above is never written.
                string sLicenseKey = _projectService.CurrentProjectSettings.GenerationSettings.TargetLicenseKey;
                // Assigning Value writes the key to the PLC variable; the pause keeps the validity
                // read from following the write immediately.
                strLicenseKey.Value = sLicenseKey;
                Thread.Sleep(300);

                if ((bool)xLicenseValid.GetValueSync() == true)
                {
                    this.TextBoxLicenseStatus.Text = "LICENSE VALID";
                    this.TextBoxLicenseStatus.Foreground = new SolidColorBrush(Colors.LimeGreen);
                }
                else
                {
                    this.TextBoxLicenseStatus.Text = "LICENSE NOT VALID";
                    this.TextBoxLicenseStatus.Foreground = new SolidColorBrush(Colors.Firebrick);
                }

                // The key is read back from the PLC, so the text box shows what the PLC holds
                // rather than the stored setting.
                var actLicKey = strLicenseKey.GetValueSync().ToString();
                this.TextBoxSetLicenseKey.Text = actLicKey;
                Thread.Sleep(100);
                this.TextBoxSetBridelorTagsTarget.Text = actBridelorTags.GetValueSync().ToString();

                Telemetry.TrackEvent("Page License Key set (" + this.TextBoxRequestId.Text + ", " + this.TextBoxLicenseStatus.Text + ")");
                // This message appears whenever no exception occurred, whether xLicenseValid came
                // back true or false.
                BridelorMessageBox.ShowInfoMessage("License key successfully set!");
            }
            catch (Exception ex)
            {
                // As in the read handler, a failure disables both buttons, resets the cursor and
                // shows the message with its stack trace.
                _log.Error($"Error in {new Action<object, RoutedEventArgs>(RadButtonSetLicenseKey_Click)}", ex);

                this.RadButtonSendLicenseRequest.IsEnabled = false;
                this.RadButtonGetLicenseKey.IsEnabled = false;
                this.Cursor = null;

                BridelorMessageBox.ShowErrorMessageToConfirm("Error occurred while connecting to License-Block in TwinCAT PLC! Has the complete Plant-PLC-Code loaded to the PLC? " + Environment.NewLine + Environment.NewLine + " Error message: " + ex.Message + Environment.NewLine + Environment.NewLine + "Stacktrace: " + Environment.NewLine + ex.StackTrace);
            }

            this.Cursor = null;
        }

        /// <summary>
        /// Opens the key generation dialog with the request ID shown in TextBoxRequestId and the
        /// minimum tag count computed by CalcPrice. Only a true dialog result stores
        /// view.LicenseKey in the project settings. The key reaches the PLC only later, through
        /// RadButtonSetLicenseKey_Click.
        /// </summary>
        private void RadButtonGetLicenseKey_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            GenerateLicenseKeyView view = new GenerateLicenseKeyView();
            view.RequestId = this.TextBoxRequestId.Text;
            // TagsNeeded receives the rounded minimum, a multiple of 10, as the displayed text
            // rather than as a number.
            view.TagsNeeded = TextBlockNumberOfMinimumTags.Text;

            var prop = WindowProperties.DefaultResizeByContent();
            var config = ContainerWindowConfig.Create(
                LicensesResource.GenerateLicenseKeyView_PageHeader,
                "",
                prop);

            config.AddButton(WindowButtonConfig.Create(GenerateLicenseKeyView.ButtonApplyClicked, LicensesResource.GenerateLicenseKeyView_ApplyTheKey, LicensesResource.GenerateLicenseKeyView_ApplyTheKey));
            // Apply and Cancel buttons; cancelling or closing the window leaves TargetLicenseKey
            // unchanged.
            config.AddButton(WindowButtonConfig.Cancel());

            ContainerWindow window = new ContainerWindow(config, view);
            window.Owner = Global.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            this.Cursor = null;

            if (window.ShowDialog() == true)
            {
                _projectService.CurrentProjectSettings.GenerationSettings.TargetLicenseKey = view.LicenseKey;
            }
        }

        /// <summary>
        /// Opens the shop page in the browser; failures are only logged, without a message to the
        /// user.
        /// </summary>
        private void RadButtonShop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessExecutor.OpenBrowserLink("https://shop.vendor.example/");
                Telemetry.TrackEvent("Bridelor Shop clicked");
            }
            catch (Exception ex)
            {
                _log.Error($"Error in {new Action<object, RoutedEventArgs>(RadButtonGetLicenseKey_Click)}", ex);
            }
        }

        /// <summary>
        /// Opens the store page for the CtrlX targets; failures are only logged.
        /// </summary>
        private void RadButtonStoreCtrlX_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessExecutor.OpenBrowserLink("https://ctrlx-automation.com/ctrlx-store");
                Telemetry.TrackEvent("CtrlX Store clicked");
            }
            catch (Exception ex)
            {
                _log.Error($"Error in {new Action<object, RoutedEventArgs>(RadButtonStoreCtrlX_Click)}", ex);
            }
        }

        /// <summary>
        /// Reads the validity flag and the licensed tag count for the targets shown in
        /// GroupBoxCtrlX, over OPC UA only. It needs a target system, an OPC UA address and a base
        /// path. Unlike the other PLC handlers, it disconnects in a finally block whether the reads
        /// succeed or not.
        /// </summary>
        private void RadButtonReadLicStatusCtrlX_Click(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Wait;

            ItemVariable xLicenseValid = null;
            ItemVariable lrLicensedBridelorCtrlX = null;

            if (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem == null)
            {
                BridelorMessageBox.ShowErrorMessageToConfirm("Please set at first the Target System properties under the Target System page!");
                this.Cursor = null;
                return;
            }
            if (string.IsNullOrEmpty(_projectService.CurrentProjectSettings.GenerationSettings.OpcUaAddress))
            {
                BridelorMessageBox.ShowErrorMessageToConfirm("Please set at first the Target System properties under Target System page!");
                this.Cursor = null;
                return;
            }
            // This handler requires the base path, while the other OPC UA handlers check the
            // namespace index or only the address.
            if (string.IsNullOrEmpty(_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.OpcUaBasePath))
            {
                BridelorMessageBox.ShowErrorMessageToConfirm("Error occurred while getting OPC UA Base Path! Please re-set the Target System under the Target System page!");
                this.Cursor = null;
                return;
            }

            // Declared outside the try so the finally block can disconnect it; it stays null if
            // CreateController throws, and the null check covers that case.
            OpcController opcController = null;
            try
            {
                // A fixed interval of 50 is passed here instead of GenerationSettings.PlcInterval.
                opcController = CreateController(_projectService.CurrentProjectSettings, 50);
                foreach (BridelorCreatorPlant plant in _projectService.CurrentProjectSettings.BridelorCreatorPlants)
                {
                    foreach (BridelorCreatorHwZone hwZone in plant.HwZones)
                    {
                        foreach (BridelorCreatorSequence sequence in hwZone.Sequences)
                        {
                            opcController.BrowseExceptions.Add(sequence.NamePlcOpenCompliant);
                        }
                    }
                }

                // These paths use '/' separators and a BridelorBasic prefix, unlike the dotted names
                // used for the other targets.
                xLicenseValid = new ItemOpc(opcController, "GVL_Global/xLicenseValid");
                lrLicensedBridelorCtrlX = new ItemOpc(opcController, "BridelorBasic/GVL_Licensing/g_diActualSELMOtags");

                opcController.Connect();
                Thread.Sleep(500);
                // The unboxing cast throws for a null or non-bool value; the catch then shows the
                // message, and the finally block still disconnects.
                if ((bool)xLicenseValid.GetValueSync() == true)
                {
                    this.TextBoxLicenseStatusCtrlX.Text = "LICENSE VALID";
                    this.TextBoxLicenseStatusCtrlX.Foreground = new SolidColorBrush(Colors.LimeGreen);
                }
                else
                {
                    this.TextBoxLicenseStatusCtrlX.Text = "LICENSE NOT VALID";
                    this.TextBoxLicenseStatusCtrlX.Foreground = new SolidColorBrush(Colors.Firebrick);
                }

                // A null tag count is shown as a placeholder in red; any other value is shown in
                // white.
                if (lrLicensedBridelorCtrlX.Value == null)
                {   
                    this.TextBoxLicensedBridelorTagsCtrlX.Text = "<value null>";
                    this.TextBoxLicensedBridelorTagsCtrlX.Foreground = new SolidColorBrush(Colors.Firebrick);
                }
                else
                {
                    this.TextBoxLicensedBridelorTagsCtrlX.Text = lrLicensedBridelorCtrlX.Value.ToString();
                    this.TextBoxLicensedBridelorTagsCtrlX.Foreground = new SolidColorBrush(Colors.White);
                }
                Telemetry.TrackEvent("Page License: Status for Bosch ctrlX requested (SELMOtags: " + this.TextBoxLicensedBridelorTagsCtrlX.Text + ", " 
                    + this.TextBoxLicenseStatus.Text + ")");
            }
            catch (Exception ex)
            {
                _log.Error($"Error in {new Action<object, RoutedEventArgs>(RadButtonReadLicStatusCtrlX_Click)}", ex);
                BridelorMessageBox.ShowErrorMessageToConfirm("An error is occurred while getting license status! Message: " + ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                if (opcController != null)
                {
                    opcController.Disconnect();
                }
            }
            // The cursor is reset after the finally block, including when the catch has run.
            this.Cursor = null;
        }

        /// <summary>
        /// Builds an OPC UA controller from the project's address, security policy, security mode
        /// and credentials with the given interval, then copies namespace index, base path and
        /// divider from the target system. Callers must make sure TargetSystem is not null, because
        /// its properties are read here; all three callers check this before calling.
        /// </summary>
        private OpcController CreateController(BridelorCreatorProjectSettings settings, int plcIntervall)
        {
            OpcController controller = new OpcController(settings.GenerationSettings.OpcUaAddress, plcIntervall,
                settings.GenerationSettings.OpcUaSecurityPolicy, settings.GenerationSettings.OpcUaSecurityMode, settings.GenerationSettings.OpcUaUsername, settings.GenerationSettings.OpcUaPassword, true);
            controller.DoNotBrowseVariables = true;
            controller.BaseNamespaceIndex = settings.GenerationSettings.TargetSystem.OpcUaBaseNamespaceIndex;
            controller.BasePath = settings.GenerationSettings.TargetSystem.OpcUaBasePath;
            controller.BaseDivider = settings.GenerationSettings.TargetSystem.BaseDivider;
            return controller;
        }

        /// <summary>
        /// Holding the left Shift key while double-clicking unlocks the request ID box for manual
        /// entry; the right Shift key is not checked.
        /// </summary>
        private void TextBoxRequestId_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftShift))
            {
                this.TextBoxRequestId.IsReadOnly = false;
            }
        }

        /// <summary>
        /// Enter enables the get-key button once the box holds more than 10 characters: an
        /// 11-character ID enables it, a 10-character one does not. The request button is left as
        /// it is.
        /// </summary>
        private void TextBoxRequestId_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && !string.IsNullOrEmpty(this.TextBoxRequestId.Text) && this.TextBoxRequestId.Text.Length > 10)
            {
                this.RadButtonGetLicenseKey.IsEnabled = true;
            }
        }

        /// <summary>
        /// Each MouseUp handler opens the matching zone list from the last CalcPrice run in a new
        /// document pane in the main window, with the wait cursor shown while the pane is built.
        /// </summary>
        private void TextBlockNumberOfZonesWoOperands_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            GarreZa.Pages.Parameters.View.DisplayZonesView dispZonesView = new Parameters.View.DisplayZonesView();
            // ZonesWoOperands already has the base element type, so it is assigned without
            // conversion, as is ZonesFunction below.
            dispZonesView.Zones = this.ZonesWoOperands;
            RadDocumentPane pane = new RadDocumentPane();
            pane.Title = "Zones without operands";
            pane.Content = dispZonesView;
            Global.MainWindow.OpenDocumentInCenter(pane);
            this.Cursor = null;
        }

        /// <summary>
        /// Shows the function zones, meaning the non-system zones with
        /// IsDriverConnectedImageVisibility set to Visible.
        /// </summary>
        private void TextBlockNumberOfZonesToFunction_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            GarreZa.Pages.Parameters.View.DisplayZonesView dispZonesView = new Parameters.View.DisplayZonesView();
            dispZonesView.Zones = this.ZonesFunction;
            RadDocumentPane pane = new RadDocumentPane();
            pane.Title = "Function Zones";
            pane.Content = dispZonesView;
            Global.MainWindow.OpenDocumentInCenter(pane);
            this.Cursor = null;
        }

        private void TextBlockNumberOfOutZones_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            GarreZa.Pages.Parameters.View.DisplayZonesView dispZonesView = new Parameters.View.DisplayZonesView();
            // ConvertToZoneBaseObsColl builds a new base-typed collection, because an
            // ObservableCollection of a derived zone type cannot be assigned where a collection of
            // BridelorCreatorZoneBase is expected.
            dispZonesView.Zones = ConvertToZoneBaseObsColl(this.ZonesOutput);
            RadDocumentPane pane = new RadDocumentPane();
            pane.Title = "Output Zones";
            pane.Content = dispZonesView ;
            Global.MainWindow.OpenDocumentInCenter(pane);
            this.Cursor = null;
        }

        /// <summary>
        /// Lists every non-system in/out zone, regardless of input or output mode.
        /// </summary>
        private void TextBlockNumberOfInOutZones_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            GarreZa.Pages.Parameters.View.DisplayZonesView dispZonesView = new Parameters.View.DisplayZonesView();
            dispZonesView.Zones = ConvertToZoneBaseObsColl(this.ZonesInOut);
            RadDocumentPane pane = new RadDocumentPane();
            pane.Title = "In- Output Zones";
            pane.Content = dispZonesView;
            Global.MainWindow.OpenDocumentInCenter(pane);
            this.Cursor = null;
        }

        /// <summary>
        /// Lists the non-system input zones before the digital/analog split.
        /// </summary>
        private void TextBlockNumberOfInZones_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            GarreZa.Pages.Parameters.View.DisplayZonesView dispZonesView = new Parameters.View.DisplayZonesView();
            dispZonesView.Zones = ConvertToZoneBaseObsColl(this.ZonesInput);
            RadDocumentPane pane = new RadDocumentPane();
            pane.Title = "Input Zones";
            pane.Content = dispZonesView;
            Global.MainWindow.OpenDocumentInCenter(pane);
            this.Cursor = null;
        }

        /// <summary>
        /// Input zones whose InputMode equals Digital.
        /// </summary>
        private void TextBlockNumberOfInZonesDig_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            GarreZa.Pages.Parameters.View.DisplayZonesView dispZonesView = new Parameters.View.DisplayZonesView();
            dispZonesView.Zones = ConvertToZoneBaseObsColl(this.ZonesInputDig);
            RadDocumentPane pane = new RadDocumentPane();
            pane.Title = "Input Zones Digital";
            pane.Content = dispZonesView;
            Global.MainWindow.OpenDocumentInCenter(pane);
            this.Cursor = null;
        }

        /// <summary>
        /// Input zones with any InputMode other than Digital.
        /// </summary>
        private void TextBlockNumberOfInZonesAna_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            GarreZa.Pages.Parameters.View.DisplayZonesView dispZonesView = new Parameters.View.DisplayZonesView();
            dispZonesView.Zones = ConvertToZoneBaseObsColl(this.ZonesInputAna);
            RadDocumentPane pane = new RadDocumentPane();
            pane.Title = "Input Zones Analog";
            pane.Content = dispZonesView;
            Global.MainWindow.OpenDocumentInCenter(pane);
            this.Cursor = null;
        }

        /// <summary>
        /// In/out zones whose InputMode is Digital; the same zones may also appear in one of the
        /// output-side lists.
        /// </summary>
        private void TextBlockNumberOfInOutZonesInDig_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            GarreZa.Pages.Parameters.View.DisplayZonesView dispZonesView = new Parameters.View.DisplayZonesView();
            dispZonesView.Zones = ConvertToZoneBaseObsColl(this.ZonesInOutDigIn);
            RadDocumentPane pane = new RadDocumentPane();
            pane.Title = "InOut Zones Digital In";
            pane.Content = dispZonesView;
            Global.MainWindow.OpenDocumentInCenter(pane);
            this.Cursor = null;
        }

        /// <summary>
        /// In/out zones whose InputMode is anything but Digital.
        /// </summary>
        private void TextBlockNumberOfInOutZonesInAna_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            GarreZa.Pages.Parameters.View.DisplayZonesView dispZonesView = new Parameters.View.DisplayZonesView();
            dispZonesView.Zones = ConvertToZoneBaseObsColl(this.ZonesInOutAnaIn);
            RadDocumentPane pane = new RadDocumentPane();
            pane.Title = "InOut Zones Analog In";
            pane.Content = dispZonesView;
            Global.MainWindow.OpenDocumentInCenter(pane);
            this.Cursor = null;
        }

        /// <summary>
        /// In/out zones whose OutputMode is Digital.
        /// </summary>
        private void TextBlockNumberOfInOutZonesOutDig_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            GarreZa.Pages.Parameters.View.DisplayZonesView dispZonesView = new Parameters.View.DisplayZonesView();
            dispZonesView.Zones = ConvertToZoneBaseObsColl(this.ZonesInOutDigOut);
            RadDocumentPane pane = new RadDocumentPane();
            pane.Title = "InOut Zones Digital Out";
            pane.Content = dispZonesView;
            Global.MainWindow.OpenDocumentInCenter(pane);
            this.Cursor = null;
        }

        /// <summary>
        /// In/out zones with any OutputMode other than Digital.
        /// </summary>
        private void TextBlockNumberOfInOutZonesOutAna_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            GarreZa.Pages.Parameters.View.DisplayZonesView dispZonesView = new Parameters.View.DisplayZonesView();
            dispZonesView.Zones = ConvertToZoneBaseObsColl(this.ZonesInOutAnaOut);
            RadDocumentPane pane = new RadDocumentPane();
            pane.Title = "InOut Zones Analog Out";
            pane.Content = dispZonesView;
            Global.MainWindow.OpenDocumentInCenter(pane);
            this.Cursor = null;
        }

        /// <summary>
        /// Output zones whose OutputMode is Digital.
        /// </summary>
        private void TextBlockNumberOfOutZonesDig_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            GarreZa.Pages.Parameters.View.DisplayZonesView dispZonesView = new Parameters.View.DisplayZonesView();
            dispZonesView.Zones = ConvertToZoneBaseObsColl(this.ZonesOutputDig);
            RadDocumentPane pane = new RadDocumentPane();
            pane.Title = "Output Zones Digital";
            pane.Content = dispZonesView;
            Global.MainWindow.OpenDocumentInCenter(pane);
            this.Cursor = null;
        }

        /// <summary>
        /// Output zones with any OutputMode other than Digital.
        /// </summary>
        private void TextBlockNumberOfOutZonesAna_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Wait;
            GarreZa.Pages.Parameters.View.DisplayZonesView dispZonesView = new Parameters.View.DisplayZonesView();
            dispZonesView.Zones = ConvertToZoneBaseObsColl(this.ZonesOutputAna);
            RadDocumentPane pane = new RadDocumentPane();
            pane.Title = "Output Zones Analog";
            pane.Content = dispZonesView;
            Global.MainWindow.OpenDocumentInCenter(pane);
            this.Cursor = null;
        }

        /// <summary>
        /// The three overloads differ only in element type. Each copies the zones in their order
        /// into a new collection, which later CalcPrice runs do not touch; an empty input gives an
        /// empty collection. This one serves the in/out lists.
        /// </summary>
        ObservableCollection<BridelorCreatorZoneBase> ConvertToZoneBaseObsColl(ObservableCollection<BridelorCreatorZoneInOut> zonesInOutAnaIn)
        {
            ObservableCollection<BridelorCreatorZoneBase> ret = new ObservableCollection<BridelorCreatorZoneBase>();
            foreach (var z in zonesInOutAnaIn)
            {
                ret.Add(z);
            }
            return ret;
        }

        /// <summary>
        /// Overload for input zones, used for ZonesInput and its digital and analog lists.
        /// </summary>
        ObservableCollection<BridelorCreatorZoneBase> ConvertToZoneBaseObsColl(ObservableCollection<BridelorCreatorZoneIn> zonesInOutAnaIn)
        {
            ObservableCollection<BridelorCreatorZoneBase> ret = new ObservableCollection<BridelorCreatorZoneBase>();
            foreach (var z in zonesInOutAnaIn)
            {
                ret.Add(z);
            }
            return ret;
        }

        /// <summary>
        /// Overload for output zones, used for ZonesOutput and its digital and analog lists.
        /// </summary>
        ObservableCollection<BridelorCreatorZoneBase> ConvertToZoneBaseObsColl(ObservableCollection<BridelorCreatorZoneOut> zonesInOutAnaIn)
        {
            ObservableCollection<BridelorCreatorZoneBase> ret = new ObservableCollection<BridelorCreatorZoneBase>();
            foreach (var z in zonesInOutAnaIn)
            {
                ret.Add(z);
            }
            return ret;
        }
    }
}
