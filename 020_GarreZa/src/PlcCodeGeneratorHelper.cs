/*
 * Exports the project's first plant as a PLCopen XML file. GeneratePlantPlcCodeXml first checks
 * that a project with a plant list and a target system exists. It then builds a default file name,
 * asks for a path in a save dialog, and remembers the chosen folder. Next it reports telemetry and
 * runs the generator on a worker thread. Finally it writes the result to the output view, or shows
 * an alert. It can narrow the export to one hardware zone or one sequence, and can leave out I/O
 * mapping. A flag marks generation as active from after the target-system check until the method
 * exits.
 */
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

using Calsavex.Logging;

using Bridelor.Core;

using GarreZa.Pages.Main.View;
using GarreZa.Project.Service;
using GarreZa.Settings.Service;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.FileDialogs;

namespace GarreZa;

internal static class PlcCodeGeneratorHelper
{
    /// <summary>
    /// The method is async void, so callers cannot await it or see its exceptions; failures inside
    /// the try block are handled by the catch below.
    /// </summary>
    internal static async void GeneratePlantPlcCodeXml(
        ICurrentProjectService ProjectService,
        IAppSettingsService SettingsService,
        bool WithoutIoMapping, OutputView OutputView,
        ILog _log, string GenerateRedo = "",
        BridelorCreatorHwZone SingleHwZone = null, BridelorCreatorSequence SingleSequence = null)
    {
        // This check is outside the try block, so a missing project returns without touching the
        // generating flag.
        if (ProjectService.CurrentProjectSettings == null || ProjectService.CurrentProjectSettings.BridelorCreatorPlants == null)
        {
            return;
        }
        try
        {
            if (ProjectService.CurrentProjectSettings.GenerationSettings.TargetSystem == null)
            {
                BridelorMessageBox.ShowAlertMessage("Please set at first the Target System properties under the Target System page!");
                return;
            }
            // The flag is set only after the target-system check, and the finally block clears it
            // on every exit after this point, including the early return and any exception.
            BridelorSystemLayerHelper.GeneratingPlcCodeActive = true;
            string filename = string.Empty;

            // With no plants, the base name stays empty, so a single-zone export is suggested as
            // just "_" plus the zone name.
            if (ProjectService.CurrentProjectSettings.BridelorCreatorPlants.Count > 0)
            {

                // The first plant's name is used unless it is empty or still the default "Plant";
                // in those cases the project name is used. For example, plant "Line1", zone "HZ2",
                // sequence "Seq3", without I/O mapping, gives "Line1_HZ2_Seq3_wo_IO_mapping".
                filename = string.IsNullOrEmpty(ProjectService.CurrentProjectSettings.BridelorCreatorPlants[0].Name) || ProjectService.CurrentProjectSettings.BridelorCreatorPlants[0].Name == "Plant"
                            ? ProjectService.CurrentProjectSettings.ProjectName
                            : ProjectService.CurrentProjectSettings.BridelorCreatorPlants[0].Name;
            }

            if (SingleHwZone is not null)
            {
                filename = filename + "_" + SingleHwZone.Name;
            }
            if (SingleSequence is not null)
            {
                filename = filename + "_" + SingleSequence.Name;
            }
            if (WithoutIoMapping)
            {
                filename += "_wo_IO_mapping";
            }
            RadSaveFileDialog dlg = CreateXmlSaveFileDialog(SettingsService, filename);

            // ShowDialog returns a nullable bool; a cancelled or closed dialog counts as false,
            // and the method ends with nothing generated.
            if (dlg.ShowDialog().GetValueOrDefault())
            {
                // Saving this folder makes the next save dialog open there, through
                // CreateXmlSaveFileDialog.
                SettingsService.LoadedAppSettings.LastPlcCodePath = Path.GetDirectoryName(dlg.FileName);
                SettingsService.SaveAppSettings();

                OutputView.AddEntry(OutputViewEntry.Info($"Started generating PLC code..."));

                // The I/O-mapping choice is stored on the project's generation settings, and those
                // whole settings are passed to the generator.
                ProjectService.CurrentProjectSettings.GenerationSettings.ExportWithoutIoMapping = WithoutIoMapping;

                //generate plant plc code

                if (ProjectService.CurrentProjectSettings.BridelorCreatorPlants.Count > 0)
                {

                    // Telemetry records the first plant's counts of hardware zones, sequences and
                    // zones, along with the target system name.
                    string telemetryText = $"PLC Code Generation from BridelorCreatorPlant" + System.Environment.NewLine
                    + $"HwZone: {ProjectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones.Count}" + System.Environment.NewLine
                    + $"Sequences: {ProjectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllSequences.Count}" + System.Environment.NewLine
                    + $"Zones: {ProjectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllZones.Count}" + System.Environment.NewLine
                    + $"Target System: {ProjectService.CurrentProjectSettings.GenerationSettings.TargetSystem.Name}";
                    Telemetry.TrackEvent(telemetryText);
                    if (Global.IsProductTrail)
                    {
                        BridelorDb.AddHubspotNoteToCurrentTrailContact("Bridelor Studio: PLC code generation started" + System.Environment.NewLine + System.Environment.NewLine + telemetryText);
                    }

                    string output = string.Empty;

                    // Only BridelorBasic302 generates code; any other library version ends with
                    // nothing generated and no message.
                    switch (ProjectService.CurrentProjectSettings.GenerationSettings.BasicLibVersion)
                    {
                        case BridelorCreatorBasicLibVersion.BridelorBasic302:
                            // The application version is stored in a static field before
                            // generation starts on the worker thread.
                            BridelorPlcCodeGeneratorCommon.GarreZaVersion = Global.CurrentAppVersion.ToString();
                            bool resGenPlc302 = false;

                            // Generation runs on a thread-pool thread. Its success flag and output
                            // text go into locals captured by the lambda, and are read after the
                            // await resumes on the calling context.
                            await Task.Run(() =>
                            {
                                resGenPlc302 = BridelorPlcCodeGenerator302.GeneratePlcModule(ProjectService.CurrentProjectSettings, Global.CurrentAppVersion, dlg.FileName, out output, SingleHwZone, SingleSequence);
                            });

                            if (resGenPlc302)
                            {
                                if (SettingsService.LoadedAppSettings.OpenExplorerPLC)
                                {
                                    try
                                    {
                                        if (File.Exists(dlg.FileName))
                                        {
                                            // Explorer's /select switch opens the folder with the
                                            // file highlighted; the quotes keep paths with spaces
                                            // intact.
                                            string argument = "/select, \"" + dlg.FileName + "\"";
                                            Process.Start("explorer.exe", argument);
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        // A failure to open Explorer is only reported in the
                                        // output view and does not stop the success reporting
                                        // below.
                                        OutputView.AddEntry(OutputViewEntry.Info($" #### EXCEPTION DURING OPEN Explorer ####: " + e.Message));
                                    }
                                }


                                // A static error flag on MainWindow can turn a successful run into
                                // an error report. It is reset here so the next generation starts
                                // clear, and the success message is skipped.
                                if (MainWindow.plcCodeGenerationWithErrors)
                                {
                                    OutputView.AddEntry(OutputViewEntry.Info($"Error occurred while generating PLC code! " + System.Environment.NewLine));
                                    MainWindow.plcCodeGenerationWithErrors = false;
                                    return;
                                }
                                WritePlcGenerationSucessInfoToOutput(OutputView, output, dlg.FileName);
                            }
                            else
                            {
                                // A false result from the generator goes to telemetry and an alert
                                // only; nothing is written to the output view.
                                Telemetry.TrackEvent("PLC Code Generation from BridelorCreatorPlant NOT successful!");
                                BridelorMessageBox.ShowAlertMessage($"Error occurred during generating PLC code! Please check log file for more information.");

                            }
                            break;
                        default:
                            break;
                    }
                }
            }

        }
        catch (System.Exception e)
        {
            // Any exception from settings access, the dialog or generation is logged, sent to
            // telemetry and shown to the user; the finally block then clears the flag.
            _log.Error($"Error during GeneratePlantPlcCodeXml", e);
            Telemetry.TrackException(e);
            BridelorMessageBox.ShowErrorMessageToConfirm($"Error occurred during generating PLC block! Please check output window for more details." + System.Environment.NewLine + System.Environment.NewLine + $"Message: " + e.Message);
        }
        finally
        {
            BridelorSystemLayerHelper.GeneratingPlcCodeActive = false;
        }
    }

    /// <summary>
    /// Builds an XML-only save dialog owned by the main window, with the suggested file name and
    /// details layout.
    /// </summary>
    internal static RadSaveFileDialog CreateXmlSaveFileDialog(IAppSettingsService SettingsService, string filename)
    {
        RadSaveFileDialog dlg = new RadSaveFileDialog();
        dlg.Owner = Global.MainWindow;
        dlg.Filter = "XML file (*.xml)|*.xml";
        dlg.DefaultExt = "xml";
        dlg.FileName = filename;
        dlg.InitialSelectedLayout = LayoutType.Details;
        // The last used PLC code folder is applied only when one has been saved; otherwise the
        // dialog keeps its own default folder.
        if (!string.IsNullOrEmpty(SettingsService.LoadedAppSettings.LastPlcCodePath))
        {
            dlg.InitialDirectory = SettingsService.LoadedAppSettings.LastPlcCodePath;
        }

        return dlg;
    }


    /// <summary>
    /// Writes four output entries in order: the success text with the generator's message, a
    /// clickable file link, the saved file name, and a separator line.
    /// </summary>
    internal static void WritePlcGenerationSucessInfoToOutput(OutputView OutputView, string message, string fileName)
    {
        OutputView.AddEntry(OutputViewEntry.Info($"Successfully generated PLC code! " + System.Environment.NewLine + message));
        OutputView.AddEntry(OutputViewEntry.Link("file:" + fileName));
        OutputView.AddEntry(OutputViewEntry.Info($"PLCopen XML file \"{Path.GetFileName(fileName)}\" successfully saved"));
        OutputView.AddEntry(OutputViewEntry.Info($"#####################################################################"));
    }
}
