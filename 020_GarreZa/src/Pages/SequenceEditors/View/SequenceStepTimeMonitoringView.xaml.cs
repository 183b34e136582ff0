/*
 * Connects a sequence's step time monitoring to the PLC. Setting BridelorCreatorSequence makes the
 * sequence the DataContext and builds an ADS or an OPC UA controller from the project's generation
 * settings, chosen by the target system's communication type. That controller is handed to every
 * step's StepTimeMonitoring and then connected, and connection failures are reported in a message
 * box. ClearResources releases each step's monitoring and disconnects and drops whichever
 * controller exists.
 */
using Calsavex.AppFactory;
using Calsavex.Logging;
using Calsavex.Wpf.View;
using GarreZa.Pages.SequenceEditors.ViewModel;
using GarreZa.Project.Service;
using Bridelor.Core;
using System;
using System.Windows;
using System.Windows.Input;

namespace GarreZa.Pages.SequenceEditors.View
{
    /// <summary>
    /// Interaction logic for SequenceStepTimeMonitoringView.xaml
    /// </summary>
    public partial class SequenceStepTimeMonitoringView : UserControlBase, IBridelorSequenceEditor
	{
		/// <summary>
		/// Only one of these is created per assignment of the sequence, matching the communication
		/// type; both stay null until then.
		/// </summary>
		private AdsController adsControllerInternal;
		private OpcController opcControllerInternal;
		private ICurrentProjectService _projectService;
        private readonly ILog _log = Log.Create<SequenceStepTimeMonitoringView>();
        private BridelorCreatorSequence seq;

		/// <summary>
		/// Initializes a new instance of the <see cref="SequenceStepTimeMonitoringView"/> class.
		/// </summary>
		public SequenceStepTimeMonitoringView()
		{
			this.InitializeComponent();
			this.Initialize<SequenceStepTimeMonitoringViewModel>();
			_projectService = AppServices.GetService<ICurrentProjectService>();

		}

		/// <summary>
		/// Resets the main window's cursor once the view has loaded.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			Global.MainWindow.Cursor = null;

		}

		/// <summary>
		/// Clears the resources.
		/// </summary>
		public void ClearResources()
		{
			// Step monitors are released before their shared controller is disconnected.
			if (this.seq != null)
			{
				foreach (var item in this.seq.Steps)
				{
					item.StepTimeMonitoring.ClearResources();
				}
			}

			if (this.adsControllerInternal != null)
			{
				this.adsControllerInternal.Disconnect();
				// Nulling the field after disconnecting makes a second ClearResources call skip
				// the disconnect.
				this.adsControllerInternal = null;
			}

			if (this.opcControllerInternal != null)
			{
				this.opcControllerInternal.Disconnect();
				this.opcControllerInternal = null;
			}
		}

		/// <summary>
		/// Gets or sets the self mo creator sequence.
		/// </summary>
		/// <value>
		/// The self mo creator sequence.
		/// </value>
		public BridelorCreatorSequence BridelorCreatorSequence
		{
			get
			{
				return this.seq;
			}
			set
			{
				this.seq = value;
				this.DataContext = this.seq;

			   // TargetSystem is dereferenced without a null check, so it must be set before a
			   // sequence is assigned. Communication types other than ADS and OpcUa create no
			   // controller.
			   switch (_projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.CommunicationType)
				{
					case BridelorCreatorTargetSystemCommunication.ADS:
						{
							// A local TwinCAT uses only the port and the interval; otherwise the
							// AMS Net ID is passed as well.
							if (_projectService.CurrentProjectSettings.GenerationSettings.TwinCatLocal == true)
							{
								this.adsControllerInternal = new AdsController(this._projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort,
								this._projectService.CurrentProjectSettings.GenerationSettings.PlcInterval);
							}
							else
							{
								this.adsControllerInternal = new AdsController(this._projectService.CurrentProjectSettings.GenerationSettings.TwinCatAmsNetId,
									this._projectService.CurrentProjectSettings.GenerationSettings.TwinCatPlcPort,
									this._projectService.CurrentProjectSettings.GenerationSettings.PlcInterval);
							}
						}

						// Every step receives the same controller instance before the connection
						// attempt, so the steps have it even if Connect fails.
						if (this.seq != null && this.adsControllerInternal != null)
						{
							foreach (var step in this.seq.Steps)
							{
								step.StepTimeMonitoring.AdsController = this.adsControllerInternal;
							}
						}

						try
						{

							// connectIfSymbolLoadError lets the connection go ahead even when
							// symbol loading fails; other errors still land in the catch.
							this.adsControllerInternal.Connect(connectIfSymbolLoadError: true);
						}
						catch (Exception)
						{

							Cursor = null;

							MessageBox.Show("Connection to Sequence in PLC failed! Has the Sequence-PLC-Code loaded to the PLC?", "Bridelor Studio",
							MessageBoxButton.OK, MessageBoxImage.Error);
						}
						break;

					case BridelorCreatorTargetSystemCommunication.OpcUa:
						this.opcControllerInternal = new OpcController(
							this._projectService.CurrentProjectSettings.GenerationSettings.OpcUaAddress, this._projectService.CurrentProjectSettings.GenerationSettings.PlcInterval,
							this._projectService.CurrentProjectSettings.GenerationSettings.OpcUaSecurityPolicy, this._projectService.CurrentProjectSettings.GenerationSettings.OpcUaSecurityMode,
							this._projectService.CurrentProjectSettings.GenerationSettings.OpcUaUsername, this._projectService.CurrentProjectSettings.GenerationSettings.OpcUaPassword, doNotBrowseVariables: true);
						this.opcControllerInternal.DoNotBrowseVariables = true;
						// The base namespace index, base path and divider come from the target
						// system rather than from the generation settings.
						this.opcControllerInternal.BaseNamespaceIndex = this._projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.OpcUaBaseNamespaceIndex;
						this.opcControllerInternal.BasePath = this._projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.OpcUaBasePath;
						this.opcControllerInternal.BaseDivider = this._projectService.CurrentProjectSettings.GenerationSettings.TargetSystem.BaseDivider;

						if (this.seq != null && this.opcControllerInternal != null)
						{
							foreach (var step in this.seq.Steps)
							{
								step.StepTimeMonitoring.OpcController = this.opcControllerInternal;
							}
						}

						try
						{
							this.opcControllerInternal.Connect();
						}
						catch (Exception ex)
						{
							// Only the OPC UA branch logs the exception; the ADS branch only shows
							// the message box.
							this._log.Error("Error in BridelorCreatorSequence", ex);
							Cursor = null;

							MessageBox.Show("Connection to Sequence in PLC failed! Has the Sequence-PLC-Code loaded to the PLC?", "Bridelor Studio",
							MessageBoxButton.OK, MessageBoxImage.Error);
						}
						break;
				}
			}
		}
	}
}
