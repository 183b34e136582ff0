/*
 * Gives a hardware zone and everything in it fresh identities and names before attaching it to a
 * plant and to the main tree. It also turns the first plant of the loaded project into indented
 * JSON files in two import layouts. Both export handlers walk the same plant → hardware zone →
 * sequence → step/zone hierarchy and copy names and signal details into flat export objects. They
 * then ask for a target file and serialize the whole model at once, sharing the last export folder
 * stored in the application settings. The remaining handlers decide whether the main tree's
 * context menu may open, let the user pick a BOOL parameter for a loop step's iteration reset, and
 * load a parameter snapshot JSON file into a new document pane.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Wpf.View;
using Bridelor.Core;
using Bridelor.Core.BridelorCreatorTypes.Steps;
using GarreZa.Export;
using GarreZa.Pages.Parameters.View;
using GarreZa.Pages.SequenceEditors.View;
using GarreZa.Windows;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.Main.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : WindowBase
    {
        #region CAX

        /// <summary>
        /// Re-keys a hardware zone and its content so it can join plant as a new zone. Every step,
        /// every sequence parameter, every sequence and the zone itself get new Guids, and names
        /// are recomputed against plant. Only after that is the zone added to plant.HwZones and the
        /// tree. The tree items are therefore built from the already renamed and re-keyed objects.
        /// </summary>
        private void AddHardwareZone(BridelorCreatorHwZone hwZone, BridelorCreatorPlant plant)
        {
            // Sequences are processed one at a time in list order, and all of a sequence's steps
            // are re-keyed before its zones and parameters.
            foreach (var seq in hwZone.Sequences)
            {
                foreach (var step in seq.Steps)
                {
                    // Decision steps get a new DecisionID, so the decision no longer carries the
                    // ID it arrived with.
                    if (step is BridelorCreatorStepDecision stepExtDecision)
                    {
                        stepExtDecision.DecisionID = Guid.NewGuid();
                    }

                    // A slave getter and its slave setter receive the same new Guid through one
                    // chained assignment, so the pair stays matched by CrossSequenceID after
                    // re-keying. GetSlaveSetterStep must find the setter, because a null result
                    // throws on the assignment. The getter's MasterSetter reference is then
                    // cleared.
                    if (step is BridelorCreatorStepCrossSequenceSlaveGetter stepExtCrossGetter)
                    {
                        var setter = stepExtCrossGetter.GetSlaveSetterStep();
                        setter.CrossSequenceID = stepExtCrossGetter.CrossSequenceID = Guid.NewGuid();
                        stepExtCrossGetter.MasterSetter = null;
                    }

                    // A master setter and its getter are paired the same way with one shared new
                    // CrossSequenceID. The setter also gets a new CrossSequenceName: "CS_"
                    // extended by AddRandomString(6).
                    if (step is BridelorCreatorStepCrossSequenceMasterSetter stepExtCrossSetter)
                    {
                        var getter = stepExtCrossSetter.GetMasterGetterStep();
                        getter.CrossSequenceID = stepExtCrossSetter.CrossSequenceID = Guid.NewGuid();
                        stepExtCrossSetter.CrossSequenceName = "CS_".AddRandomString(6);
                    }

                    // Every step, whatever its type, gets a new UniqueID and is pointed at the
                    // sequence that now owns it. UpdateInfoText runs only after both are set.
                    step.UniqueID = Guid.NewGuid();
                    step.ParentSequence = seq;
                    step.UpdateInfoText();
                }

                // Zones are re-parented to seq here; the loop further down sets the same parent
                // again before rebinding parameters.
                foreach (var zone in seq.Zones)
                {
                    zone.ParentSequence = seq;
                }

                // Get new Guids

                foreach (var para in seq.Parameters)
                {
                    // Each sequence-level parameter gets a new ID before the zones are rebound
                    // below. If a zone property refers to one of these same parameter objects, the
                    // lookup there uses the new ID.
                    para.ID = Guid.NewGuid();
                }

                foreach (var zone in seq.Zones)
                {
                    zone.ParentSequence = seq;
                    // Reflection collects every public property, and the == check below keeps only
                    // those whose declared type is exactly BridelorCreatorParameter. Properties
                    // declared as a derived type or an interface are not matched.
                    PropertyInfo[] properties = zone.GetType().GetProperties();
                    foreach (PropertyInfo property in properties)
                    {
                        if (property.PropertyType == typeof(BridelorCreatorParameter))
                        {
                            object parameter = property.GetValue(zone);
                            if (parameter != null)
                            {
                                BridelorCreatorParameter p = parameter as BridelorCreatorParameter;
                                if (p != null)
                                {
                                    // The lookup is by ID in AllParameter of the first plant of
                                    // ProjectHandler.LoadedProject, not of the plant argument.
                                    // When the match is on the Global layer, the zone property is
                                    // pointed at that instance. If the layer is different or no ID
                                    // matches, the property keeps its current object.
                                    BridelorCreatorParameter foundPara = ProjectHandler.LoadedProject.BridelorCreatorPlants[0].AllParameter.FirstOrDefault(p1 => p1.ID == p.ID);
                                    if (foundPara != null)
                                    {
                                        if (foundPara.Layer == BridelorCreatorParameterLayer.Global)
                                        {
                                            // The property is cleared before it is set to
                                            // foundPara, so its setter runs first with null and
                                            // then with the global instance.
                                            property.SetValue(zone, null);
                                            property.SetValue(zone, foundPara);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Each sequence is renamed against plant, gets a new ID and draws its own ShortID
                // from plant.GetNextSequenceShortId, so ShortIDs are taken in loop order.
                // ParentHwZone links the sequence back to hwZone.
                seq.Name = GetNewSequenceName(seq.Name, plant);
                seq.ID = Guid.NewGuid();
                seq.ShortID = plant.GetNextSequenceShortId();
                seq.ParentHwZone = hwZone;
            }

            // The hardware zone is named, re-keyed and parented only after all its sequences are
            // done. It is then appended to the end of plant.HwZones.
            hwZone.Name = GetNewHwZoneName(hwZone.Name, plant);
            hwZone.ID = Guid.NewGuid();
            hwZone.ParentPlant = plant;
            plant.HwZones.Add(hwZone);

            // A tree item for the zone is created first, and each sequence is added beneath it in
            // the same order as hwZone.Sequences.
            RadTreeViewItem itemPlant = AddHwZoneMenuItem(hwZone);

            foreach (var seq in hwZone.Sequences)
            {
                AddSequenceMenuItem(plant, itemPlant, seq, -1, false);
            }
        }

        #endregion

        #region Export

        /// <summary>
        /// Does nothing when no project is loaded. Otherwise it builds an ExaronImportFormat from
        /// the first plant only, recording per hardware zone and sequence the names, their
        /// PLC-compliant forms, step names and zone signal details. It then asks for a file and
        /// writes the model as JSON. Parameters and CMZ lists are not part of this layout.
        /// </summary>
        private void ExportExaron_Click(object sender, RoutedEventArgs e)
        {
            if (_projectService.IsProjectLoaded)
            {
                ExaronImportFormat model = new ExaronImportFormat();
                model.Timestamp = DateTime.Now;
                model.VersionGarreZa = Global.CurrentAppVersion;

                #region Plant fill

                // Only index 0 of BridelorCreatorPlants is read, so an empty plant list throws
                // here.
                model.Plant.Name = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].Name;
                model.Plant.NamePlc = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].NamePlcOpenCompliant;

                foreach (var hwzone in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones)
                {
                    var hwZoneEx = new ExaronHwZone();
                    hwZoneEx.Name = hwzone.Name;
                    // Hardware zone and sequence PLC names are derived with
                    // ToPlcOpenCompliantString, while the plant uses its own NamePlcOpenCompliant
                    // property.
                    hwZoneEx.NamePlc = hwzone.Name.ToPlcOpenCompliantString();

                    foreach (var sequence in hwzone.Sequences)
                    {
                        var seqEx = new ExaronSequence();
                        seqEx.Name = sequence.Name;
                        seqEx.NamePlc = sequence.Name.ToPlcOpenCompliantString();

                        foreach (var step in sequence.Steps)
                        {
                            var stepEx = new ExaronStep();
                            // Only the step name is exported, and a sequence with no steps gives
                            // an empty Steps list.
                            stepEx.Name = step.Name;

                            seqEx.Steps.Add(stepEx);
                        }

                        foreach (var zone in sequence.Zones)
                        {
                            var zoneEx = new ExaronZone();

                            // A zone is tested against each shape separately, so one zone can fill
                            // the base fields, the input fields and the output fields together. A
                            // zone matching none of them keeps default values and only gets a
                            // Type.
                            if (zone is BridelorCreatorZoneBase zoneBase)
                            {
                                zoneEx.Name = zoneBase.Name;
                                zoneEx.IsSystemZone = zoneBase.IsSystemZone;
                            }

                            if (zone is IBridelorCreatorZoneIn zoneIn)
                            {
                                zoneEx.InputNamePlc = zoneIn.VirtualInput;
                                zoneEx.InputNamePlcFq = zoneIn.VirtualInputFullyQualified;
                                zoneEx.InputInverted = zoneIn.VirtualInputInverted;

                                var modeIn = zoneIn.InputMode;
                                // Data types are written as CLR type names. A Boolean input mode
                                // gives "System.Boolean", and every other mode gives
                                // "System.Single", since typeof(float) is System.Single.
                                if (modeIn == BridelorCreatorZoneSignalModeIn.Boolean)
                                {
                                    zoneEx.InputDataType = typeof(bool).ToString();
                                }
                                else
                                {
                                    zoneEx.InputDataType = typeof(float).ToString();
                                }
                            }

                            if (zone is IBridelorCreatorZoneOut zoneOut)
                            {
                                zoneEx.OutputNamePlc = zoneOut.VirtualOutput;
                                zoneEx.OutputNamePlcFq = zoneOut.VirtualOutputFullyQualified;

                                var modeOut = zoneOut.OutputMode;
                                // Outputs follow the same rule, but they test
                                // BridelorCreatorZoneSignalMode, which is a different enum from
                                // the input mode.
                                if (modeOut == BridelorCreatorZoneSignalMode.Boolean)
                                {
                                    zoneEx.OutputDataType = typeof(bool).ToString();
                                }
                                else
                                {
                                    zoneEx.OutputDataType = typeof(float).ToString();
                                }
                            }

                            // Type pattern cases are tested from top to bottom and the first match
                            // wins. Any zone type not listed is written as "Undefined".
                            switch (zone)
                            {
                                case BridelorCreatorZoneIn:
                                    zoneEx.Type = "ZoneIn";
                                    break;
                                case BridelorCreatorZoneOut:
                                    zoneEx.Type = "ZoneOut";
                                    break;
                                case BridelorCreatorZoneInOut:
                                    zoneEx.Type = "ZoneInOut";
                                    break;
                                case BridelorCreatorZoneMemSet:
                                    zoneEx.Type = "ZoneMemSet";
                                    break;
                                case BridelorCreatorZoneMemReset:
                                    zoneEx.Type = "ZoneMemReset";
                                    break;
                                default:
                                    zoneEx.Type = "Undefined";
                                    break;
                            }

                            seqEx.Zones.Add(zoneEx);
                        }

                        hwZoneEx.Sequences.Add(seqEx);
                    }

                    model.Plant.HwZones.Add(hwZoneEx);
                }

                #endregion Plant fill

                // The suggested file name is ProjectName, an underscore and the current long time
                // with colons removed. With a culture showing 14:30:05 this gives, for example,
                // Demo_143005. A culture showing 2:30:05 PM gives Demo_23005 PM.
                RadSaveFileDialog dialog = new RadSaveFileDialog();
                dialog.Owner = this;
                dialog.Filter = "Exaron import file|*.exaron_import";
                dialog.DefaultExt = "exaron_import";
                dialog.FileName = _projectService.CurrentProjectSettings.ProjectName + "_" + DateTime.Now.ToLongTimeString().Replace(":", "");
                dialog.Header = "Export project";
                dialog.InitialSelectedLayout = Telerik.Windows.Controls.FileDialogs.LayoutType.Details;

                // The dialog starts in the last used export folder when one is stored; a null or
                // empty setting leaves the dialog's own default.
                if (!string.IsNullOrEmpty(_settingsService.LoadedAppSettings.LastSequenceExportPath))
                {
                    dialog.InitialDirectory = _settingsService.LoadedAppSettings.LastSequenceExportPath;
                }

                var dialogResult = dialog.ShowDialog();
                // ShowDialog returns a nullable bool, so Cancel or closing the dialog (false or
                // null) writes nothing.
                if (dialogResult == true)
                {
                    // The chosen folder is saved to settings before the file is written, so it is
                    // kept even if the write throws. Exceptions from creating or writing the file
                    // are not caught in this handler.
                    _settingsService.LoadedAppSettings.LastSequenceExportPath = Path.GetDirectoryName(dialog.FileName);
                    _settingsService.SaveAppSettings();

                    // File.CreateText creates the file, or overwrites an existing one, as UTF-8
                    // text.
                    using (StreamWriter writer = File.CreateText(dialog.FileName))
                    {
                        // The whole JSON text is built in memory before writing.
                        // TypeNameHandling.Auto adds a $type entry only where an object's runtime
                        // type differs from its declared type. PreserveReferencesHandling.Objects
                        // gives each object a $id and writes a $ref when an object appears again,
                        // so a reader of the file must handle these metadata properties.
                        string output = Newtonsoft.Json.JsonConvert.SerializeObject(model, Newtonsoft.Json.Formatting.Indented,
                                                                                    new Newtonsoft.Json.JsonSerializerSettings()
                                                                                    {
                                                                                        TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto,
                                                                                        PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.Objects
                                                                                    });
                        writer.Write(output);
                        writer.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same walk and save flow as ExportExaron_Click, but fills an
        /// AutonomaImportFormat that also carries CMZ faults and parameters at plant, hardware zone
        /// and sequence level. Every entry gets a Type string naming its level and list, such as
        /// "HwZone_TCMZ_WarningFault". The tag is needed because all CMZ entries of a level go into
        /// one shared Cmz list and all parameters into one Parameter list.
        /// </summary>
        private void ExportAutonoma_Click(object sender, RoutedEventArgs e)
        {
            if (_projectService.IsProjectLoaded)
            {
                AutonomaImportFormat model = new AutonomaImportFormat();
                model.Timestamp = DateTime.Now;
                model.VersionGarreZa = Global.CurrentAppVersion;

                #region Plant fill

                model.Plant.Name = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].Name;
                model.Plant.NamePlc = _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].NamePlcOpenCompliant;

                // The three plant fault lists are appended to model.Plant.Cmz in a fixed order:
                // fatal, gate fortress, then warning. For CMZ entries, Name and NamePlc are both
                // taken from VariableName.
                foreach (var cmz in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].TcmzFatalFaults)
                {
                    var autoCmz = new AutonomaCmz();
                    autoCmz.Type = "Plant_TCMZ_FatalFault";
                    autoCmz.Name = cmz.VariableName;
                    autoCmz.NamePlc = cmz.VariableName;
                    autoCmz.NamePlcFq = cmz.VariableNameFullyQualified;
                    autoCmz.HmiText = cmz.HmiText;
                    autoCmz.DataType = cmz.Type.ToString();
                    model.Plant.Cmz.Add(autoCmz);
                }

                foreach (var cmz in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].TcmzGateFortressFaults)
                {
                    var autoCmz = new AutonomaCmz();
                    autoCmz.Type = "Plant_TCMZ_GateFortressFault";
                    autoCmz.Name = cmz.VariableName;
                    autoCmz.NamePlc = cmz.VariableName;
                    autoCmz.NamePlcFq = cmz.VariableNameFullyQualified;
                    autoCmz.HmiText = cmz.HmiText;
                    autoCmz.DataType = cmz.Type.ToString();
                    model.Plant.Cmz.Add(autoCmz);
                }

                foreach (var cmz in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].TcmzWarningFaults)
                {
                    var autoCmz = new AutonomaCmz();
                    autoCmz.Type = "Plant_TCMZ_WarningFault";
                    autoCmz.Name = cmz.VariableName;
                    autoCmz.NamePlc = cmz.VariableName;
                    autoCmz.NamePlcFq = cmz.VariableNameFullyQualified;
                    autoCmz.HmiText = cmz.HmiText;
                    autoCmz.DataType = cmz.Type.ToString();
                    model.Plant.Cmz.Add(autoCmz);
                }

                // Parameters carry both a display Name and the PLC VariableName, unlike CMZ
                // entries.
                foreach (var para in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].Parameters)
                {
                    var autoPara = new AutonomaParameter();
                    autoPara.Type = "Plant_Parameter";
                    autoPara.Name = para.Name;
                    autoPara.NamePlc = para.VariableName;
                    autoPara.NamePlcFq = para.VariableNameFullyQualified;
                    autoPara.HmiText = para.HmiText;
                    autoPara.DataType = para.Type.ToString();
                    // Null or empty Unit and Section become string.Empty, so the JSON holds ""
                    // rather than null for them.
                    autoPara.Unit = string.IsNullOrEmpty(para.Unit) ? string.Empty : para.Unit.ToString();
                    autoPara.Section = string.IsNullOrEmpty(para.Section) ? string.Empty : para.Section.ToString();
                    autoPara.LowerLimit = para.LimitMin.ToString();
                    autoPara.UpperLimit = para.LimitMax.ToString();
                    model.Plant.Parameter.Add(autoPara);
                }

                // For each hardware zone, its three fault lists and its parameters go into
                // hwzoneEx before its sequences, in the same order as at plant level.
                foreach (var hwzone in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones)
                {
                    var hwzoneEx = new AutonomaHwZone();
                    hwzoneEx.Name = hwzone.Name;
                    hwzoneEx.NamePlc = hwzone.Name.ToPlcOpenCompliantString();

                    foreach (var cmz in hwzone.TcmzFatalFaults)
                    {
                        var autoCmz = new AutonomaCmz();
                        autoCmz.Type = "HwZone_TCMZ_FatalFault";
                        autoCmz.Name = cmz.VariableName;
                        autoCmz.NamePlc = cmz.VariableName;
                        autoCmz.NamePlcFq = cmz.VariableNameFullyQualified;
                        autoCmz.HmiText = cmz.HmiText;
                        autoCmz.DataType = cmz.Type.ToString();
                        hwzoneEx.Cmz.Add(autoCmz);
                    }
                    foreach (var cmz in hwzone.TcmzGateFortressFaults)
                    {
                        var autoCmz = new AutonomaCmz();
                        autoCmz.Type = "HwZone_TCMZ_GateFortressFault";
                        autoCmz.Name = cmz.VariableName;
                        autoCmz.NamePlc = cmz.VariableName;
                        autoCmz.NamePlcFq = cmz.VariableNameFullyQualified;
                        autoCmz.HmiText = cmz.HmiText;
                        autoCmz.DataType = cmz.Type.ToString();
                        hwzoneEx.Cmz.Add(autoCmz);
                    }
                    foreach (var cmz in hwzone.TcmzWarningFaults)
                    {
                        var autoCmz = new AutonomaCmz();
                        autoCmz.Type = "HwZone_TCMZ_WarningFault";
                        autoCmz.Name = cmz.VariableName;
                        autoCmz.NamePlc = cmz.VariableName;
                        autoCmz.NamePlcFq = cmz.VariableNameFullyQualified;
                        autoCmz.HmiText = cmz.HmiText;
                        autoCmz.DataType = cmz.Type.ToString();
                        hwzoneEx.Cmz.Add(autoCmz);
                    }
                    foreach (var para in hwzone.Parameters)
                    {
                        var autoPara = new AutonomaParameter();
                        autoPara.Type = "HwZone_Parameter";
                        autoPara.Name = para.Name;
                        autoPara.NamePlc = para.VariableName;
                        autoPara.NamePlcFq = para.VariableNameFullyQualified;
                        autoPara.HmiText = para.HmiText;
                        autoPara.DataType = para.Type.ToString();
                        autoPara.Unit = string.IsNullOrEmpty(para.Unit) ? string.Empty : para.Unit.ToString();
                        autoPara.Section = string.IsNullOrEmpty(para.Section) ? string.Empty : para.Section.ToString();
                        autoPara.LowerLimit = para.LimitMin.ToString();
                        autoPara.UpperLimit = para.LimitMax.ToString();
                        hwzoneEx.Parameter.Add(autoPara);
                    }

                    foreach (var sequence in hwzone.Sequences)
                    {
                        var seqEx = new AutonomaSequence();
                        seqEx.Name = sequence.Name;
                        seqEx.NamePlc = sequence.Name.ToPlcOpenCompliantString();

                        foreach (var step in sequence.Steps)
                        {
                            var stepEx = new AutonomaStep();
                            stepEx.Name = step.Name;

                            seqEx.Steps.Add(stepEx);
                        }

                        // Zone export repeats the rules of ExportExaron_Click, including the
                        // System.Boolean or System.Single data types and the "Undefined" fallback.
                        foreach (var zone in sequence.Zones)
                        {
                            var zoneEx = new AutonomaZone();

                            if (zone is BridelorCreatorZoneBase zoneBase)
                            {
                                zoneEx.Name = zoneBase.Name;
                                zoneEx.IsSystemZone = zoneBase.IsSystemZone;
                            }

                            if (zone is IBridelorCreatorZoneIn zoneIn)
                            {
                                zoneEx.InputNamePlc = zoneIn.VirtualInput;
                                zoneEx.InputNamePlcFq = zoneIn.VirtualInputFullyQualified;
                                zoneEx.InputInverted = zoneIn.VirtualInputInverted;

                                var modeIn = zoneIn.InputMode;
                                if (modeIn == BridelorCreatorZoneSignalModeIn.Boolean)
                                {
                                    zoneEx.InputDataType = typeof(bool).ToString();
                                }
                                else
                                {
                                    zoneEx.InputDataType = typeof(float).ToString();
                                }
                            }

                            if (zone is IBridelorCreatorZoneOut zoneOut)
                            {
                                zoneEx.OutputNamePlc = zoneOut.VirtualOutput;
                                zoneEx.OutputNamePlcFq = zoneOut.VirtualOutputFullyQualified;

                                var modeOut = zoneOut.OutputMode;
                                if (modeOut == BridelorCreatorZoneSignalMode.Boolean)
                                {
                                    zoneEx.OutputDataType = typeof(bool).ToString();
                                }
                                else
                                {
                                    zoneEx.OutputDataType = typeof(float).ToString();
                                }
                            }

                            switch (zone)
                            {
                                case BridelorCreatorZoneIn:
                                    zoneEx.Type = "ZoneIn";
                                    break;
                                case BridelorCreatorZoneOut:
                                    zoneEx.Type = "ZoneOut";
                                    break;
                                case BridelorCreatorZoneInOut:
                                    zoneEx.Type = "ZoneInOut";
                                    break;
                                case BridelorCreatorZoneMemSet:
                                    zoneEx.Type = "ZoneMemSet";
                                    break;
                                case BridelorCreatorZoneMemReset:
                                    zoneEx.Type = "ZoneMemReset";
                                    break;
                                default:
                                    zoneEx.Type = "Undefined";
                                    break;
                            }

                            seqEx.Zones.Add(zoneEx);
                        }

                        // Sequence faults come from the single CMZ list and are all tagged
                        // "Sequence_CMZ". Sequence parameters follow with the tag
                        // "Sequence_Parameter".
                        foreach (var cmz in sequence.CMZ)
                        {
                            var autoCmz = new AutonomaCmz();
                            autoCmz.Type = "Sequence_CMZ";
                            autoCmz.Name = cmz.VariableName;
                            autoCmz.NamePlc = cmz.VariableName;
                            autoCmz.NamePlcFq = cmz.VariableNameFullyQualified;
                            autoCmz.HmiText = cmz.HmiText;
                            autoCmz.DataType = cmz.Type.ToString();
                            seqEx.Cmz.Add(autoCmz);
                        }
                        foreach (var para in sequence.Parameters)
                        {
                            var autoPara = new AutonomaParameter();
                            autoPara.Type = "Sequence_Parameter";
                            autoPara.Name = para.Name;
                            autoPara.NamePlc = para.VariableName;
                            autoPara.NamePlcFq = para.VariableNameFullyQualified;
                            autoPara.HmiText = para.HmiText;
                            autoPara.DataType = para.Type.ToString();
                            autoPara.Unit = string.IsNullOrEmpty(para.Unit) ? string.Empty : para.Unit.ToString();
                            autoPara.Section = string.IsNullOrEmpty(para.Section) ? string.Empty : para.Section.ToString();
                            autoPara.LowerLimit = para.LimitMin.ToString();
                            autoPara.UpperLimit = para.LimitMax.ToString();
                            seqEx.Parameter.Add(autoPara);
                        }

                        hwzoneEx.Sequences.Add(seqEx);
                    }

                    model.Plant.HwZones.Add(hwzoneEx);
                }

                #endregion Plant fill

                // Uses the same dialog, folder memory and JSON settings as the other export, and
                // only the filter and extension differ. Both exports read and write
                // LastSequenceExportPath, so a folder chosen in one is offered by the other.
                RadSaveFileDialog dialog = new RadSaveFileDialog();
                dialog.Owner = this;
                dialog.Filter = "Autonoma import file|*.autonoma_import";
                dialog.DefaultExt = "autonoma_import";
                dialog.FileName = _projectService.CurrentProjectSettings.ProjectName + "_" + DateTime.Now.ToLongTimeString().Replace(":", "");
                dialog.Header = "Export project";
                dialog.InitialSelectedLayout = Telerik.Windows.Controls.FileDialogs.LayoutType.Details;

                if (!string.IsNullOrEmpty(_settingsService.LoadedAppSettings.LastSequenceExportPath))
                {
                    dialog.InitialDirectory = _settingsService.LoadedAppSettings.LastSequenceExportPath;
                }

                var dialogResult = dialog.ShowDialog();
                if (dialogResult == true)
                {
                    _settingsService.LoadedAppSettings.LastSequenceExportPath = Path.GetDirectoryName(dialog.FileName);
                    _settingsService.SaveAppSettings();

                    using (StreamWriter writer = File.CreateText(dialog.FileName))
                    {
                        string output = Newtonsoft.Json.JsonConvert.SerializeObject(model, Newtonsoft.Json.Formatting.Indented,
                                                                                    new Newtonsoft.Json.JsonSerializerSettings()
                                                                                    {
                                                                                        TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto,
                                                                                        PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.Objects
                                                                                    });
                        writer.Write(output);
                        writer.Flush();
                    }
                }
            }
        }
        #endregion Export

        /// <summary>
        /// Decides from the selected tree item, not from the item under the mouse, whether the
        /// context menu may open. Setting e.Handled to true stops the menu from opening. Nothing
        /// changes when the selection is not a RadTreeViewItem.
        /// </summary>
        private void RadTreeViewMain_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            if (RadTreeViewMain.SelectedItem is RadTreeViewItem tempItem)
            {
                // The fixed top-level items (project, target machine, license, notes) are matched
                // by element name and explicitly allowed to open the menu.
                if (tempItem.Name == RadTreeViewItemProject.Name ||
                    tempItem.Name == RadTreeViewItemTargetMachine.Name ||
                    tempItem.Name == RadTreeViewItemLicense.Name ||
                    tempItem.Name == RadTreeViewItemNotes.Name)
                {
                    e.Handled = false;
                    return;
                }
                else if (tempItem.Name == "PlantTCMZ" || tempItem.Name == "HwZoneTCMZ")
                {
                    // Items named PlantTCMZ or HwZoneTCMZ never show the menu.
                    e.Handled = true;
                    return;
                }

                // Any other item is checked through its Tag. When the Tag holds a RadDocumentPane
                // showing one of the listed sequence sub-views, the menu is suppressed. Items
                // without such a pane leave e.Handled unchanged, and the menu opens as usual.
                RadTreeViewItem itemTemp = RadTreeViewMain.SelectedItem as RadTreeViewItem;
                if (itemTemp != null)
                {
                    RadDocumentPane docPane = itemTemp.Tag as RadDocumentPane;
                    if (docPane != null)
                    {
                        if (docPane.Content is SequenceParametersView || docPane.Content is SequenceCmzFaultsView
                         || docPane.Content is SequenceLogicLayerView || docPane.Content is SequenceSystemLayerView
                         || docPane.Content is SequenceDriverLayerView || docPane.Content is SequencePlcCodeView
                         || docPane.Content is SequenceCrossInterlockView)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        private void RadTreeViewMain_DragEnded(object sender, Telerik.Windows.Controls.RadTreeViewDragEndedEventArgs e)
        {
        }

        private void RadTreeViewMain_DragStarted(object sender, Telerik.Windows.Controls.RadTreeViewDragEventArgs e)
        {
        }

        private void RadTreeViewMain_PreviewDragStarted(object sender, Telerik.Windows.Controls.RadTreeViewDragEventArgs e)
        {
        }

        private void RadTreeViewMain_DragInitialize(object sender, Telerik.Windows.DragDrop.DragInitializeEventArgs e)
        {
        }

        /// <summary>
        /// Handles a button whose DataContext is a loop step. It opens a modal picker limited to
        /// BOOL parameters of the step's parent sequence and stores the picked parameter in
        /// IterationsReset. Any other sender or data context does nothing.
        /// </summary>
        private void StepLoopIterationsResetParameterDataTemplate_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn)
            {
                if (btn.DataContext is BridelorCreatorStepLoop step)
                {
                    ContainerWindowConfig conf = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(StepResource.StepCurrentTimeParameter_Name, "");
                    SelectParameterView selView = new SelectParameterView(step.ParentSequence, ParameterTwinCatType.BOOL);
                    // The picker's list is set to the sequence's AllParameters after construction.
                    selView.Parameters = step.ParentSequence.AllParameters;
                    ContainerWindow cw = new ContainerWindow(conf, selView);
                    cw.Owner = Global.MainWindow;
                    cw.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // OK starts disabled, so the dialog can only be confirmed once the view
                    // enables it. Cancel or closing the dialog leaves the step unchanged.
                    cw.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);
                    if (cw.ShowDialog() == true)
                    {
                        // The property grid is reloaded so it shows the new IterationsReset value.
                        step.IterationsReset = selView.SelectedParameter;
                        RadPropertyGridMain.ReloadData();
                    }
                }
            }
        }

        /// <summary>
        /// Lets the user pick a JSON snapshot file, deserializes it into a ProcessSetValuesFile and
        /// opens it in a new ParameterSnapshotView document. Any exception from the dialog,
        /// reading, parsing or view creation is logged, sent to telemetry and shown in a message
        /// box, and no pane is added.
        /// </summary>
        private void ImportParameterSnapshot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RadOpenFileDialog dialog = new RadOpenFileDialog();
                dialog.Owner = this;
                dialog.DefaultExt = "json";
                dialog.Filter = "Parameter snapshot file|*.json";
                dialog.Multiselect = false;
                dialog.Header = "Parameter snapshot file";
                dialog.InitialSelectedLayout = Telerik.Windows.Controls.FileDialogs.LayoutType.Details;

                if (!string.IsNullOrEmpty(_settingsService.LoadedAppSettings.LastParameterSnapshotImportPath))
                {
                    dialog.InitialDirectory = _settingsService.LoadedAppSettings.LastParameterSnapshotImportPath;
                }

                var result = dialog.ShowDialog();
                if (result == true)
                {
                    // The folder is remembered before the file is read, so it is saved even if
                    // parsing then fails.
                    _settingsService.LoadedAppSettings.LastParameterSnapshotImportPath = Path.GetDirectoryName(dialog.FileName);
                    _settingsService.SaveAppSettings();

                    ProcessSetValuesFile imported = new ProcessSetValuesFile();
                    using (StreamReader reader = new StreamReader(dialog.FileName))
                    {
                        string importString = reader.ReadToEnd();
                        // With TypeNameHandling.None, no type named in the file is used, and the
                        // result is built only from ProcessSetValuesFile and its member types.
                        imported = Newtonsoft.Json.JsonConvert.DeserializeObject<ProcessSetValuesFile>(importString,
                                                                                        new Newtonsoft.Json.JsonSerializerSettings()
                                                                                        {
                                                                                            TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None
                                                                                        });

                        // A file holding just null yields a null result, and reading
                        // ProcessSetValues.Count then throws into the catch below.
                        Telemetry.TrackEvent($"Parameter snapshot file import: Parameter count {imported.ProcessSetValues.Count}");
                    }

                    RadDocumentPane newDoc = new RadDocumentPane();
                    // The pane title is "Parameter Snapshot " followed by the name stored in the
                    // file. Each import adds a new pane, even for a file that is already open.
                    newDoc.Title = "Parameter Snapshot " + imported.Name;

                    ParameterSnapshotView snapshot = new ParameterSnapshotView();
                    snapshot.ProcessSetValuesFile = imported;
                    newDoc.Content = snapshot;

                    RadPaneGroupDocs.Items.Add(newDoc);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, tracked and reported with the exception message, and the
                // method does not rethrow.
                _log.Error("Error occurred while ImportParameterSnapshot_Click", ex);
                Telemetry.TrackException(ex);
                MessageBox.Show("Error occurred while importing parameter snapshot file! Message: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
