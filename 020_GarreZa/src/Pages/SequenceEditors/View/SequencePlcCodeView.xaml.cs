/*
 * Displays the PLC code generated for a sequence in a syntax editor and exports it as an XML
 * module. The constructor takes the generation settings from the current project. Setting the
 * sequence or the plant calls InitViewCreatorSequence, which waits until the sequence, the plant
 * and the settings are all present. It then styles the editor and fills the editor and the
 * definitions grid with freshly generated code. The two export buttons write the
 * ExportWithoutIoMapping flag into the shared project settings and then call ExportPlcCode.
 * Generation errors are written into the editor, and export errors are logged and shown in a
 * message box.
 */
using Amarok.Events;
using Calsavex.AppFactory;
using Calsavex.Logging;
using Calsavex.Wpf.View;
using GarreZa.Pages.SequenceEditors.ViewModel;
using GarreZa.Pages.SyntaxEditor;
using GarreZa.Project.Service;
using Bridelor.Core;
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.SyntaxEditor.UI;
using Telerik.Windows.SyntaxEditor.Core.Tagging;
using Telerik.Windows.SyntaxEditor.Core.Text;

namespace GarreZa.Pages.SequenceEditors.View
{
	/// <summary>
	/// Interaction logic for SequencePlcCodeView.xaml
	/// </summary>
	public partial class SequencePlcCodeView : UserControlBase, IBridelorSequenceEditor
	{
		/// <summary>
		/// Set once in the constructor. ExportPlcCode reads the generation settings through this
		/// service again instead of using the cached generationSettings field.
		/// </summary>
		private ICurrentProjectService _projectService;
		private readonly ILog _log = Log.Create<SequencePlcCodeView>();
		/// <summary>
		/// Backing fields for the three inputs; InitViewCreatorSequence does nothing until all
		/// three are non-null.
		/// </summary>
		private BridelorCreatorSequence bridelorCreatorSequence;
		private BridelorCreatorPlant bridelorCreatorPlant;
		private BridelorCreatorGenerationSettings generationSettings;

		/// <summary>
		/// Initializes a new instance of the <see cref="SequencePlcCodeView"/> class.
		/// </summary>
		public SequencePlcCodeView()
		{
			this.InitializeComponent();
			this.Initialize<SequencePlcCodeViewModel>();
			_projectService = AppServices.GetService<ICurrentProjectService>();
			// The settings are captured here once, so the first generation can run as soon as both
			// the sequence and the plant have been set.
			this.GenerationSettings = _projectService.CurrentProjectSettings.GenerationSettings;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Gets or sets the self mo creator sequence.
		/// </summary>
		/// <value>
		/// The self mo creator sequence.
		/// </value>
		public BridelorCreatorSequence BridelorCreatorSequence
		{
			get { return bridelorCreatorSequence; }
			set
			{
				// Whichever of sequence and plant is assigned second triggers the first
				// generation; the earlier assignment returns at the null guard.
				this.bridelorCreatorSequence = value;
				this.InitViewCreatorSequence();
			}
		}

		/// <summary>
		/// Gets or sets the self mo creator plant.
		/// </summary>
		/// <value>
		/// The self mo creator plant.
		/// </value>
		public BridelorCreatorPlant BridelorCreatorPlant
		{
			get { return bridelorCreatorPlant; }
			set
			{
				this.bridelorCreatorPlant = value;
				this.InitViewCreatorSequence();
			}
		}

		/// <summary>
		/// Gets the generation settings.
		/// </summary>
		/// <value>
		/// The generation settings.
		/// </value>
		public BridelorCreatorGenerationSettings GenerationSettings
		{
			get { return generationSettings; }
			private set
			{
				generationSettings = value;
			}
		}

		/// <summary>
		/// Initializes the view creator sequence.
		/// </summary>
		public void InitViewCreatorSequence()
		{
			// Each call that passes this guard adds another PropertyChanged handler and registers
			// another tagger, so every later assignment of either property repeats these steps and
			// regenerates the code.
			if (bridelorCreatorSequence == null || bridelorCreatorPlant == null || generationSettings == null)
				return;

			generationSettings.PropertyChanged += this.GenerationSettings_PropertyChanged;
			this.InitCodeControl();
			this.GeneratePlcCode(generationSettings, bridelorCreatorPlant, bridelorCreatorSequence);

		}

		private void InitCodeControl()
		{
			// The tagger is built against this editor and registered for ClassificationTag, so the
			// spans it classifies are coloured by the formats set in SetEditorStyle.
			StructureTextTagger structureTextTagger = new StructureTextTagger(RadSyntaxEditorPlcCode);
			RadSyntaxEditorPlcCode.AllowScaling = false;
			RadSyntaxEditorPlcCode.UseMonospacedFontOptimization = true;
			RadSyntaxEditorPlcCode.TaggersRegistry.RegisterTagger<ClassificationTag>(structureTextTagger);
			SetEditorStyle(RadSyntaxEditorPlcCode);
		}

		private void SetEditorStyle(RadSyntaxEditor editor)
		{
			// The existing formats are cleared first, so only the ten classifications appended
			// below have colours; AddLast pairs each classification type with a solid brush.
			editor.TextFormatDefinitions.Clear();
			editor.TextFormatDefinitions.AddLast(Telerik.Windows.SyntaxEditor.Core.Tagging.ClassificationTypes.Literal,
				new TextFormatDefinition(new SolidColorBrush(Colors.LightGray)));
			editor.TextFormatDefinitions.AddLast(Telerik.Windows.SyntaxEditor.Core.Tagging.ClassificationTypes.ExcludedCode,
				new TextFormatDefinition(new SolidColorBrush(Colors.LightGray)));
			editor.TextFormatDefinitions.AddLast(Telerik.Windows.SyntaxEditor.Core.Tagging.ClassificationTypes.Keyword,
				new TextFormatDefinition(new SolidColorBrush(Colors.CornflowerBlue)));
			editor.TextFormatDefinitions.AddLast(Telerik.Windows.SyntaxEditor.Core.Tagging.ClassificationTypes.PreprocessorKeyword,
				new TextFormatDefinition(new SolidColorBrush(Colors.Khaki)));
			editor.TextFormatDefinitions.AddLast(Telerik.Windows.SyntaxEditor.Core.Tagging.ClassificationTypes.Operator,
				new TextFormatDefinition(new SolidColorBrush(Colors.DarkGray)));
			editor.TextFormatDefinitions.AddLast(Telerik.Windows.SyntaxEditor.Core.Tagging.ClassificationTypes.CharacterLiteral,
				new TextFormatDefinition(new SolidColorBrush(Colors.LightGreen)));
			editor.TextFormatDefinitions.AddLast(Telerik.Windows.SyntaxEditor.Core.Tagging.ClassificationTypes.Comment,
				new TextFormatDefinition(new SolidColorBrush(Colors.LightGreen)));
			editor.TextFormatDefinitions.AddLast(Telerik.Windows.SyntaxEditor.Core.Tagging.ClassificationTypes.Identifier,
				new TextFormatDefinition(new SolidColorBrush(Colors.LightGray)));
			editor.TextFormatDefinitions.AddLast(Telerik.Windows.SyntaxEditor.Core.Tagging.ClassificationTypes.StringLiteral,
				new TextFormatDefinition(new SolidColorBrush(Colors.DarkRed)));
			editor.TextFormatDefinitions.AddLast(Telerik.Windows.SyntaxEditor.Core.Tagging.ClassificationTypes.NumberLiteral,
				new TextFormatDefinition(new SolidColorBrush(Colors.Khaki)));
		}

		private void GenerationSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Takes the settings, plant and sequence as parameters rather than reading the fields. The
		/// grid and the document are reset before generating, so a failure leaves an empty grid and
		/// an editor that holds only the error text.
		/// </summary>
		private void GeneratePlcCode(BridelorCreatorGenerationSettings generationSettings, BridelorCreatorPlant plant, BridelorCreatorSequence seq)
		{
			try
			{
				this.RadGridViewDefinitions.ItemsSource = null;
				this.RadSyntaxEditorPlcCode.Document = new Telerik.Windows.SyntaxEditor.Core.Text.TextDocument();
				// Records the zone count in telemetry; a sequence with 4 zones sends "Zones: 4".
				Telemetry.TrackEvent($"PLC Code Export from BridelorCreatorSequence | Zones: {seq.Zones.Count}");

				// The generator works on the sequence returned by DissolveSequence and fills its
				// PlcCode. The Definitions of that result feed the grid, and its CodeBlock is
				// inserted at offset 0 of the new, empty document.
				var dissolvedSeq = BridelorSystemLayerHelper.DissolveSequence(seq);
				BridelorPlcCodeGeneratorCommon.GeneratePlcCode(generationSettings, dissolvedSeq);
				this.RadGridViewDefinitions.ItemsSource = dissolvedSeq.PlcCode.Definitions;
				this.RadSyntaxEditorPlcCode.Document.Insert(0, dissolvedSeq.PlcCode.CodeBlock);
				// Restores the main window's default cursor after a successful generation; the
				// catch block does the same on failure.
				Global.MainWindow.Cursor = null;

				// Puts the caret at the start so the editor shows the top of the code.
				this.RadSyntaxEditorPlcCode.CaretPosition.MoveToStartOfDocument();
			}
			catch (Exception ex)
			{
				Global.MainWindow.Cursor = null;

				Telemetry.TrackException(ex);

				// The exception message and stack trace go into the editor instead of a dialog, so
				// the user sees them in place of the code.
				this.RadSyntaxEditorPlcCode.Document.Insert(0, "Error occurred during PLC-code generation!" + System.Environment.NewLine +
					"Error message: " + ex.Message + System.Environment.NewLine + System.Environment.NewLine + "Stacktrace:" + System.Environment.NewLine + ex.StackTrace);
			}
		}

		/// <summary>
		/// Both export handlers differ only in the flag value. The flag stays in the project
		/// settings after the export finishes.
		/// </summary>
		private void ButtonPlcCodeExport_Click(object sender, RoutedEventArgs e)
		{
			this._projectService.CurrentProjectSettings.GenerationSettings.ExportWithoutIoMapping = false;
			this.ExportPlcCode();
		}

		private void ButtonPlcCodeExportWithoutIoMapping_Click(object sender, RoutedEventArgs e)
		{
			this._projectService.CurrentProjectSettings.GenerationSettings.ExportWithoutIoMapping = true;
			this.ExportPlcCode();
		}

		/// <summary>
		/// Stops with an error box if no target system is configured. Otherwise it asks for a file
		/// name and generates a module only when the basic library version is 3.3; any other
		/// version does nothing after the dialog closes.
		/// </summary>
		private void ExportPlcCode()
		{
			if (this._projectService.CurrentProjectSettings.GenerationSettings.TargetSystem == null)
			{
				MessageBox.Show("Please set at first the Target System properties under the Target System page!", "Bridelor Studio",
					MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}

			// Sets the wait cursor on this control; it is reset after the try/catch, so both
			// success and exception restore it.
			Cursor = Cursors.Wait;
			try
			{
				Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog
				{
					DefaultExt = "xml",
					Filter = "XML file (*.xml)|*.xml",

				};

				// The sequence name is the suggested file name; if the sequence is null, this line
				// throws inside the try and the catch reports it.
				dlg.FileName = this.bridelorCreatorSequence.Name; // Default file name

				// Show save file dialog box
				bool? result = dlg.ShowDialog();

				// Process save file dialog box results
				if (result == true)
				{
					Telemetry.TrackEvent($"PLC Code Export from BridelorCreatorSequence | Zones: {bridelorCreatorSequence.Zones.Count}");
					string exportText = string.Empty;
					var basicLibVersion = _projectService.CurrentProjectSettings.GenerationSettings.BasicLibVersion;
					if (basicLibVersion == BridelorCreatorBasicLibVersion.BasicLibVersion3_3)
					{
						// GeneratePlcModule receives the project settings, the generation
						// settings, the sequence, the app version and the chosen path. It returns
						// success and hands back a text that the success dialog shows.
						if (BridelorPlcCodeGenerator302.GeneratePlcModule(_projectService.CurrentProjectSettings, _projectService.CurrentProjectSettings.GenerationSettings, bridelorCreatorSequence,
							Global.CurrentAppVersion, dlg.FileName, out exportText))
						{

							DialogParameters dialgoParams = new DialogParameters();
							dialgoParams.Content = new System.Windows.Controls.TextBlock { Text = "Successfully generated PLC code! " + Environment.NewLine + Environment.NewLine + exportText, TextWrapping = TextWrapping.Wrap, Width = 350 };
							dialgoParams.Owner = Application.Current.MainWindow;
							// The "as" cast gives null when the resource is missing or is not a
							// DataTemplate, and the alert is then shown without that icon.
							dialgoParams.IconTemplate = this.Resources["WindowInfoIconTemplate"] as DataTemplate;
							RadWindow.Alert(dialgoParams);

						}
						else
						{
							Telemetry.TrackEvent("PLC Code Export from BridelorCreatorSequence NOT successful!");
							RadWindow.Alert(new DialogParameters { Content = new System.Windows.Controls.TextBlock { Text = "Error occurred during generating PLC code! Please check log file for more information.", TextWrapping = TextWrapping.Wrap, Width = 350 }, Owner = Application.Current.MainWindow });

						}
					}
				}
			}
			catch (Exception ex)
			{
				// Logs the full exception but shows the user only its message.
				this._log.Error("Error occured in ExportPlcCode", ex);
				MessageBox.Show("Error occurred during generating PLC block! Message: " + ex.Message);
			}

			Cursor = null;
		}

		/// <summary>
		/// Clears the resources.
		/// </summary>
		public void ClearResources()
		{
			
		}
	}
}
