/*
 * Reconciles every driver used in a project's sequences with the driver library in
 * Global.DriversLoaded, matching drivers by Name. The single method walks plants, hardware zones,
 * sequences and drivers in turn. For each driver found in the library, it copies the file name and
 * documentation fields, then compares five interface hash codes. When any hash differs, the
 * project driver is replaced by a JSON round-tripped copy of the library driver, and its zone,
 * parameter and CMZ links are looked up by ID in the sequence and reattached; otherwise only
 * element documentation is patched and missing parent back links are filled. Drivers not in the
 * library are flagged as not installed, and progress is written to the main window's output.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Bridelor.Core;

namespace GarreZa;

/// <summary>
/// Holds no state of its own; it reads the shared Global.DriversLoaded list and writes messages
/// through Global.MainWindow. If Global.DriversLoaded is empty, every driver takes the
/// not-installed path.
/// </summary>
internal static class DriverHelper
{
    /// <summary>
    /// Changes the project in place and returns nothing. Lookups by name or ID use SingleOrDefault,
    /// which throws InvalidOperationException when two elements match. Duplicate element names
    /// within a driver, or duplicate IDs within a sequence, therefore stop the walk part way,
    /// leaving sequences already visited updated and later ones untouched.
    /// </summary>
    public static void CheckProjectDrivers(BridelorCreatorProjectSettings project)
    {
        // Loop through all sequences
        foreach (var plant in project.BridelorCreatorPlants)
        {
            foreach (var hwZone in plant.HwZones)
            {
                // Drivers are walked by index because the interface-change path writes a new
                // object into seq.Drivers[i], and the index is what lets the loop replace that
                // entry in place.
                foreach (var seq in hwZone.Sequences)
                {
                    // Loop through all drivers of the sequence
                    for (var i = 0; i < seq.Drivers.Count; i++)
                    {
                        // Check if driver can be found in the loaded drivers
                        var driver = Global.DriversLoaded.FirstOrDefault(d => d.Name == seq.Drivers[i].Name);

                        // FirstOrDefault takes the first library driver with the same Name, so if
                        // the library holds two drivers with one name the later one is never used.
                        // A null result leads to the not-installed branch at the end.
                        if (driver != null)
                        {
                            // Update file name
                            if (seq.Drivers[i].Filename != driver.Filename)
                            {
                                // Filename, Description and PouDocumentation are synced in both
                                // branches below, so the project carries the library's current
                                // file and text whether or not the interface changed.
                                seq.Drivers[i].Filename = driver.Filename;
                            }
                            
                            // Update documentation
                            if (seq.Drivers[i].Description != driver.Description)
                            {
                                // This runs before the snapshot below is serialized, so the
                                // Description later restored from the snapshot is already the
                                // library text rather than the project's earlier one.
                                seq.Drivers[i].Description = driver.Description;
                            }
                            
                            // Update POU documentation
                            if (seq.Drivers[i].PouDocumentation != driver.PouDocumentation)
                            {
                                seq.Drivers[i].PouDocumentation = driver.PouDocumentation;
                            }
                            
                            // Check if interface has changed, if yes: update and notify user
                            var currInputHash = seq.Drivers[i].GetInputInterfaceHashCode();
                            // Each pair compares the project copy with the library driver for one
                            // interface group: inputs, outputs, in-outs, CMZs and parameters. The
                            // hashes are only compared for equality here.
                            var newInputHash = driver.GetInputInterfaceHashCode();
                            var currOutputHash = seq.Drivers[i].GetOutputInterfaceHashCode();
                            var newOutputHash = driver.GetOutputInterfaceHashCode();
                            var currInOutHash = seq.Drivers[i].GetInOutInterfaceHashCode();
                            var newInOutHash = driver.GetInOutInterfaceHashCode();
                            var currCmzHash = seq.Drivers[i].GetCmzInterfaceHashCode();
                            var newCmzHash = driver.GetCmzInterfaceHashCode();
                            var currParaHash = seq.Drivers[i].GetParameterInterfaceHashCode();
                            var newParaHash = driver.GetParameterInterfaceHashCode();
                            
                            // A change in any one group sends the whole driver down the rebuild
                            // path. For example, a library driver that gained one output but kept
                            // its inputs still has every input, in-out, parameter and CMZ
                            // re-paired below. When all five hashes are equal, the else branch
                            // only patches documentation.
                            if ((currInputHash != newInputHash) || (currOutputHash != newOutputHash) ||
                                (currInOutHash != newInOutHash) || (currCmzHash != newCmzHash) ||
                                (currParaHash != newParaHash))
                            {
                                // Preserve values to not overwrite on upgrade
                                var settings = new JsonSerializerSettings
                                {
                                    TypeNameHandling = TypeNameHandling.Auto,
                                    PreserveReferencesHandling = PreserveReferencesHandling.Objects
                                };
                                // The old driver must be serialized before seq.Drivers[i] is
                                // overwritten below, or the only record of its links would be
                                // gone. TypeNameHandling.Auto writes type names where the runtime
                                // type differs from the declared one, so interface-typed links
                                // come back as their concrete classes.
                                // PreserveReferencesHandling.Objects writes a repeated object once
                                // and refers to it with $id/$ref, so references shared within each
                                // copy stay shared.
                                var jsonDeserialized = JsonConvert.SerializeObject(seq.Drivers[i], settings);
                                var json = JsonConvert.SerializeObject(driver, settings);

                                // Deserializing the library JSON gives the sequence a separate
                                // object graph, so later edits to this driver's elements do not
                                // reach the driver in Global.DriversLoaded. Any zone or parameter
                                // objects reachable from the library driver are copied as well,
                                // which is why the links on the new elements are looked up again
                                // in seq below.
                                seq.Drivers[i] = JsonConvert.DeserializeObject<BridelorCreatorDriver>(json, settings);
                                // Deserialize (deserialized driver must be the old one) for parameters preservation
                                var driverDeserialized =
                                    JsonConvert.DeserializeObject<BridelorCreatorDriver>(jsonDeserialized, settings);
                                // The snapshot is a detached copy of the old driver whose links
                                // point at copies, not at the sequence's own zones and parameters.
                                // Below it is used only to read names and IDs and is never linked
                                // in directly. FriendlyName keeps the name given in the project,
                                // while Description equals the library text synced earlier.
                                seq.Drivers[i].Description = driverDeserialized.Description;
                                seq.Drivers[i].FriendlyName = driverDeserialized.FriendlyName;

                                // Walks the new inputs and carries links over for each name that
                                // existed in the old driver. New inputs with no old counterpart
                                // stay as the library made them, and old inputs the library
                                // removed are dropped with the old driver. Example: the old input
                                // Start is linked to zone ID 7 and the library input Start has no
                                // link. The first block is skipped because ZoneOut is null, and
                                // the second block finds zone 7 in seq.Zones and links it.
                                for (var j = 0; j < seq.Drivers[i].Inputs.Count; ++j)
                                {
                                    // Restore input parameters/zones
                                    if (driverDeserialized.Inputs.Any(input => input.Name == seq.Drivers[i].Inputs[j].Name))
                                    {
                                        // Elements are paired by Name only, so a renamed input
                                        // counts as removed plus added and its links are not
                                        // carried over. SingleOrDefault throws if the old driver
                                        // held two inputs with this name.
                                        var deserializedInput =
                                            driverDeserialized.Inputs.SingleOrDefault(input => input.Name == seq.Drivers[i].Inputs[j].Name);
                                        // Check hashcode when interface has changed and restore zone/parameters if possible
                                        if (deserializedInput == null ||
                                            (deserializedInput.GetHashCode() != seq.Drivers[i].Inputs[j].GetHashCode()))
                                        {
                                            // The message prints the new and the old element
                                            // through string interpolation, which calls their
                                            // ToString.
                                            Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface \"{seq.Name}\", {seq.Drivers[i].FriendlyName}, {seq.Drivers[i].Inputs[j]} (OLD: {deserializedInput})!");

                                            // Restore zone out link
                                            if (seq.Drivers[i].Inputs[j].ZoneOut is BridelorCreatorZoneBase zoneOutOld)
                                            {
                                                // The link here came with the library copy. It is
                                                // re-pointed to the sequence zone with the same ID,
                                                // or set to null when the sequence has no such zone,
                                                // so the input does not keep a zone object from
                                                // outside this sequence. The cast to
                                                // IBridelorCreatorZoneOut throws
                                                // InvalidCastException if the zone found does not
                                                // implement that interface.
                                                seq.Drivers[i].Inputs[j].ZoneOut = (IBridelorCreatorZoneOut)seq.Zones.SingleOrDefault(z => z.ID == zoneOutOld.ID);
                                                // The zone found is the sequence's own object, and
                                                // its ParentSequence is set to seq so that it points
                                                // back at the sequence that holds it.
                                                if (seq.Drivers[i].Inputs[j].ZoneOut != null)
                                                {
                                                    (seq.Drivers[i].Inputs[j].ZoneOut as
                                                            BridelorCreatorZoneBase)!
                                                        .ParentSequence = seq;
                                                }
                                            }
                                        }

                                        // Restore zone out parameter analog setpoint
                                        if (deserializedInput != null && deserializedInput.ZoneOut != null &&
                                            seq.Drivers[i].Inputs[j].ZoneOut == null)
                                        {
                                            // Casting the old link to BridelorCreatorZoneBase yields
                                            // null for another implementation, and reading .ID on
                                            // it throws.
                                            var z =
                                                seq.Zones.SingleOrDefault(z => z.ID == (deserializedInput.ZoneOut as BridelorCreatorZoneBase).ID);
                                            // Runs when the old input had a link but the new one
                                            // has none, including when the block above set it to
                                            // null because no zone with that ID existed. If this
                                            // lookup also misses, the input stays unlinked and
                                            // nothing is logged.
                                            if (z != null)
                                            {
                                                seq.Drivers[i].Inputs[j].ZoneOut = (IBridelorCreatorZoneOut)z;
                                                if (seq.Drivers[i].Inputs[j].ZoneOut != null)
                                                {
                                                    (seq.Drivers[i].Inputs[j].ZoneOut as
                                                            BridelorCreatorZoneBase)!
                                                        .ParentSequence = seq;
                                                }

                                                Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface \"{seq.Name}\", {seq.Drivers[i].FriendlyName}, {seq.Drivers[i].Inputs[j]} (OLD: {deserializedInput})!");
                                            }
                                        }
                                    }

                                    // Update parameters
                                    var parameters =
                                        seq.Parameters.Where(p =>
                                            p.DriverInput is not null && p.DriverInput.NameFullyQualified ==
                                            seq.Drivers[i].Inputs[j].NameFullyQualified).ToList();
                                    // Sequence parameters that pointed to an input with this fully
                                    // qualified name still hold the old input object, which was
                                    // discarded with the old driver, so each is moved to the
                                    // matching new input. The list is built before the loop so
                                    // that changing p.DriverInput inside it does not alter the
                                    // Where query while it is being enumerated.
                                    if (parameters != null)
                                    {
                                        foreach (var p in parameters)
                                        {
                                            // Update parameter
                                            var driverInput =
                                                seq.Drivers[i].Inputs.SingleOrDefault(input =>
                                                    input.NameFullyQualified == seq.Drivers[i].Inputs[j].NameFullyQualified);
                                            // The lookup returns the input with the same fully
                                            // qualified name as Inputs[j], which is Inputs[j]
                                            // itself when names are unique; with repeated names
                                            // SingleOrDefault throws instead.
                                            p.DriverInput = driverInput;
                                            // The new block came back from JSON, so its back link
                                            // to the sequence may be missing and is set here.
                                            if (p.DriverInput.ParentDriver != null && p.DriverInput.ParentDriver.ParentSequence == null)
                                            {
                                                p.DriverInput.ParentDriver.ParentSequence = seq;
                                            }
                                        }
                                    }
                                }

                                // Outputs are handled like inputs, except that an output has two
                                // zone links, ZoneIn and ZoneInInv, and each is restored
                                // separately by zone ID.
                                for (var j = 0; j < seq.Drivers[i].Outputs.Count; ++j)
                                {
                                    // Restore output parameters/zones
                                    if (driverDeserialized.Outputs.Any(output =>
                                            output.Name == seq.Drivers[i].Outputs[j].Name))
                                    {
                                        // Outputs are paired by Name with the old snapshot; a
                                        // second old output with the same name makes
                                        // SingleOrDefault throw.
                                        var outputDeserialized =
                                            driverDeserialized.Outputs.SingleOrDefault(output => output.Name == seq.Drivers[i].Outputs[j].Name);
                                        // Check hashcode when interface has changed and restore zone/parameters if possible
                                        if (outputDeserialized == null ||
                                            (outputDeserialized.GetHashCode() != seq.Drivers[i].Outputs[j].GetHashCode()))
                                        {
                                            // Both links are re-pointed only in this block, when
                                            // the element hash differs. If the hashes match, the
                                            // links on the new copy stay as the library made them,
                                            // and only the restore blocks below can change them.
                                            Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface \"{seq.Name}\", {seq.Drivers[i].FriendlyName}, {seq.Drivers[i].Outputs[j]} (OLD: {outputDeserialized})!");

                                            // Restore zone in/inv link
                                            if (seq.Drivers[i].Outputs[j].ZoneIn is BridelorCreatorZoneBase zoneInOld)
                                            {
                                                // The cast to IBridelorCreatorZoneIn throws if a zone
                                                // with the same ID exists but does not implement
                                                // that interface.
                                                var zoneIn = (IBridelorCreatorZoneIn)seq.Zones.SingleOrDefault(z => z.ID == zoneInOld.ID);
                                                // A null lookup result sets ZoneIn to null, which
                                                // lets the restore block below try the old
                                                // snapshot's zone ID instead.
                                                seq.Drivers[i].Outputs[j].ZoneIn = zoneIn;
                                                if (seq.Drivers[i].Outputs[j].ZoneIn != null)
                                                {
                                                    (seq.Drivers[i].Outputs[j].ZoneIn as
                                                            BridelorCreatorZoneBase)!
                                                        .ParentSequence = seq;
                                                }
                                            }
                                            
                                            // The inverted link follows the same rule on its own.
                                            // If only one of the two IDs is present in seq.Zones,
                                            // an output can keep ZoneIn and lose ZoneInInv.
                                            if (seq.Drivers[i].Outputs[j].ZoneInInv is BridelorCreatorZoneBase zoneInInvOld)
                                            {
                                                var zoneInInv = (IBridelorCreatorZoneIn)seq.Zones.SingleOrDefault(z => z.ID == zoneInInvOld.ID);
                                                seq.Drivers[i].Outputs[j].ZoneInInv = zoneInInv;
                                                if (seq.Drivers[i].Outputs[j].ZoneInInv != null)
                                                {
                                                    (seq.Drivers[i].Outputs[j].ZoneInInv as
                                                            BridelorCreatorZoneBase)!
                                                        .ParentSequence = seq;
                                                }
                                            }
                                        }
                                        
                                        // Restore zone in parameter analog setpoint
                                        if (outputDeserialized != null && outputDeserialized.ZoneIn != null &&
                                            seq.Drivers[i].Outputs[j].ZoneIn == null)
                                        {
                                            // Restores from the old snapshot only when the new
                                            // output has no ZoneIn. A zone missing from seq.Zones
                                            // leaves the output unlinked and writes no message.
                                            var z =
                                                seq.Zones.SingleOrDefault(z => z.ID == (outputDeserialized.ZoneIn as BridelorCreatorZoneBase).ID);
                                            if (z != null)
                                            {
                                                seq.Drivers[i].Outputs[j].ZoneIn = (IBridelorCreatorZoneIn)z;
                                                if (seq.Drivers[i].Outputs[j].ZoneIn != null)
                                                {
                                                    (seq.Drivers[i].Outputs[j].ZoneIn as
                                                            BridelorCreatorZoneBase)!
                                                        .ParentSequence = seq;
                                                }

                                                Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface \"{seq.Name}\", {seq.Drivers[i].FriendlyName}, {seq.Drivers[i].Outputs[j]} (OLD: {outputDeserialized})!");
                                            }
                                        }
                                        
                                        // Restore zone in inverted parameter analog setpoint
                                        if (outputDeserialized != null && outputDeserialized.ZoneInInv != null &&
                                            seq.Drivers[i].Outputs[j].ZoneInInv == null)
                                        {
                                            // The same restore for the inverted link, using the
                                            // old snapshot's ZoneInInv ID. Its message is marked
                                            // Zone Inverted so the two cases can be told apart in
                                            // the output.
                                            var z =
                                                seq.Zones.SingleOrDefault(z => z.ID == (outputDeserialized.ZoneInInv as BridelorCreatorZoneBase).ID);
                                            if (z != null)
                                            {
                                                seq.Drivers[i].Outputs[j].ZoneInInv = (IBridelorCreatorZoneIn)z;
                                                if (seq.Drivers[i].Outputs[j].ZoneInInv != null)
                                                {
                                                    (seq.Drivers[i].Outputs[j].ZoneInInv as
                                                            BridelorCreatorZoneBase)!
                                                        .ParentSequence = seq;
                                                }
                                                
                                                Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface \"{seq.Name}\", {seq.Drivers[i].FriendlyName}, {seq.Drivers[i].Outputs[j]} Zone Inverted (OLD: {outputDeserialized})!");
                                            }
                                        }
                                    }                                    
                                    
                                    // Update parameters
                                    var parameters =
                                        seq.Parameters.Where(p =>
                                            p.DriverOutput is not null && p.DriverOutput.NameFullyQualified ==
                                            seq.Drivers[i].Outputs[j].NameFullyQualified).ToList();
                                    // As for inputs, parameters that pointed at the discarded
                                    // output are collected first and then moved to the new output
                                    // with the same fully qualified name.
                                    if (parameters != null)
                                    {
                                        foreach (var p in parameters)
                                        {
                                            // Update parameter
                                            var driverOutput =
                                                seq.Drivers[i].Outputs.SingleOrDefault(output =>
                                                    output.NameFullyQualified == p.DriverOutput.NameFullyQualified);
                                            // The name compared is p.DriverOutput's, which matched
                                            // Outputs[j] in the filter, so with unique names the
                                            // result is Outputs[j] itself. The ParentDriver
                                            // back-link check below then applies to the new
                                            // driver.
                                            p.DriverOutput = driverOutput;
                                            if (p.DriverOutput.ParentDriver != null && p.DriverOutput.ParentDriver.ParentSequence == null)
                                            {
                                                p.DriverOutput.ParentDriver.ParentSequence = seq;
                                            }
                                        }
                                    }
                                }
                                
                                // Check inout interface for changes
                                for (var j = 0; j < seq.Drivers[i].InOuts.Count; ++j)
                                {
                                    // In-outs get no link restoration: this loop only reports
                                    // those whose hash changed, and the new in-outs keep whatever
                                    // the library copy carries.
                                    if (driverDeserialized.InOuts.Any(inout =>
                                            inout.Name == seq.Drivers[i].InOuts[j].Name))
                                    {
                                        var inoutDeserialized =
                                            driverDeserialized.InOuts.SingleOrDefault(inp => inp.Name == seq.Drivers[i].InOuts[j].Name);
                                        if (inoutDeserialized == null ||
                                            (inoutDeserialized.GetHashCode() != seq.Drivers[i].InOuts[j].GetHashCode()))
                                        {
                                            Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface \"{seq.Name}\", {seq.Drivers[i].FriendlyName}, {seq.Drivers[i].InOuts[j]} (OLD: {inoutDeserialized})!");
                                        }
                                    }
                                }
                                
                                // Check parameter interface for changes
                                for (var j = 0; j < seq.Drivers[i].Parameters.Count; ++j)
                                {
                                    // Update parameter only
                                    if (driverDeserialized.Parameters.Any(para =>
                                            para.Name == seq.Drivers[i].Parameters[j].Name))
                                    {
                                        var paraDeserialized =
                                            driverDeserialized.Parameters.SingleOrDefault(para => para.Name == seq.Drivers[i].Parameters[j].Name);
                                        // For a changed parameter element, the Parameter link
                                        // carried by the library copy is re-pointed to the
                                        // sequence parameter with the same ID, or set to null when
                                        // none exists.
                                        if (paraDeserialized == null ||
                                            (paraDeserialized.GetHashCode() != seq.Drivers[i].Parameters[j].GetHashCode()))
                                        {
                                            Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface \"{seq.Name}\", {seq.Drivers[i].FriendlyName}, {seq.Drivers[i].Parameters[j]} (OLD: {paraDeserialized})!");
                                            
                                            var parameterOld = seq.Drivers[i].Parameters[j].Parameter;
                                            if (parameterOld != null)
                                            {
                                                seq.Drivers[i].Parameters[j].Parameter =
                                                    seq.Parameters.SingleOrDefault(p => p.ID == parameterOld.ID);
                                                if (seq.Drivers[i].Parameters[j].Parameter != null)
                                                {
                                                    seq.Drivers[i].Parameters[j].Parameter!.ParentSequence = seq;
                                                }
                                            }
                                        }
                                        
                                        // When the new element has no Parameter but the old one
                                        // had, the old ID is looked up in seq.Parameters. Example:
                                        // the old element is linked to parameter ID 12; if
                                        // seq.Parameters holds ID 12, the link returns and one
                                        // line is logged, and without ID 12 nothing changes.
                                        if (paraDeserialized != null && paraDeserialized.Parameter != null &&
                                            seq.Drivers[i].Parameters[j].Parameter == null)
                                        {
                                            var parameter = seq.Parameters.SingleOrDefault(p => p.ID == paraDeserialized.Parameter.ID);
                                            if (parameter != null)
                                            {
                                                seq.Drivers[i].Parameters[j].Parameter = parameter;
                                                if (seq.Drivers[i].Parameters[j].Parameter != null)
                                                {
                                                    seq.Drivers[i].Parameters[j].Parameter!.ParentSequence = seq;
                                                }

                                                Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface \"{seq.Name}\", {seq.Drivers[i].FriendlyName}, {seq.Drivers[i].Parameters[j]} (OLD: {paraDeserialized})!");
                                            }
                                        }
                                    }
                                }
                                
                                // Check CMZ interface for changes
                                for (var j = 0; j < seq.Drivers[i].CMZs.Count; ++j)
                                {
                                    // Update cmz only
                                    if (driverDeserialized.CMZs.Any(cmz =>
                                            cmz.Name == seq.Drivers[i].CMZs[j].Name))
                                    {
                                        // CMZ elements follow the same two-step pattern against
                                        // seq.CMZ, and their back link is Parent rather than
                                        // ParentSequence.
                                        var cmzDeserialized =
                                            driverDeserialized.CMZs.SingleOrDefault(cmz => cmz.Name == seq.Drivers[i].CMZs[j].Name);
                                        if (cmzDeserialized == null ||
                                            (cmzDeserialized.GetHashCode() != seq.Drivers[i].CMZs[j].GetHashCode()))
                                        {
                                            Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface \"{seq.Name}\", {seq.Drivers[i].FriendlyName}, {seq.Drivers[i].CMZs[j]} (OLD: {cmzDeserialized})!");
                                            
                                            var cmzOld = seq.Drivers[i].CMZs[j].CMZ;
                                            if (cmzOld != null)
                                            {
                                                // This first lookup matches by Guid, while the
                                                // restore lookup below matches by ID. The two steps
                                                // can therefore find different entries, or one can
                                                // miss where the other hits.
                                                seq.Drivers[i].CMZs[j].CMZ =
                                                    seq.CMZ.SingleOrDefault(c => c.Guid == cmzOld.Guid);
                                                if (seq.Drivers[i].CMZs[j].CMZ != null)
                                                {
                                                    seq.Drivers[i].CMZs[j].CMZ!.Parent = seq;
                                                }
                                            }
                                        }
                                        
                                        if (cmzDeserialized != null && cmzDeserialized.CMZ != null &&
                                            seq.Drivers[i].CMZs[j].CMZ == null)
                                        {
                                            // A miss leaves the CMZ element unlinked and writes no
                                            // message.
                                            var cmz = seq.CMZ.SingleOrDefault(p => p.ID == cmzDeserialized.CMZ.ID);
                                            if (cmz != null)
                                            {
                                                seq.Drivers[i].CMZs[j].CMZ = cmz;
                                                if (seq.Drivers[i].CMZs[j].CMZ != null)
                                                {
                                                    seq.Drivers[i].CMZs[j].CMZ!.Parent = seq;
                                                }

                                                Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface \"{seq.Name}\", {seq.Drivers[i].FriendlyName}, {seq.Drivers[i].CMZs[j]} (OLD: {cmzDeserialized})!");
                                            }
                                        }
                                    }
                                }

                                // After a rebuild the driver counts as installed and as having had
                                // its interface updated. The else branch resets the second flag to
                                // false when the hashes match.
                                seq.Drivers[i].IsNotInstalled = false;
                                seq.Drivers[i].IsInterfaceUdpated = true;

                                // Written once per rebuilt driver, after any per-element lines
                                // above.
                                Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface \"{seq.Name}\", {seq.Drivers[i].FriendlyName}!");
                            }
                            else
                            {
                                // Check if documentation of interface elements has changed
                                foreach (var input in seq.Drivers[i].Inputs)
                                {
                                    // Patch documentation only
                                    var inputNew = driver.Inputs.SingleOrDefault(inp => inp.Name == input.Name);
                                    // Documentation is patched only when both sides have
                                    // documentation and their InnerText differs. If either side
                                    // lacks documentation, or the library has no element of this
                                    // name, the project element is left unchanged. SingleOrDefault
                                    // throws if the library driver has two inputs with the same
                                    // name.
                                    if (inputNew != null && (input.Variable.documentation != null) && (inputNew.Variable.documentation != null) &&
                                        input.Variable.documentation.InnerText != inputNew.Variable.documentation.InnerText)
                                    {
                                        // The whole Variable is taken from the library, not just
                                        // its documentation, so any other data it holds is
                                        // replaced as well. Because the hashes matched, the
                                        // interface itself is treated as unchanged.
                                        input.Variable = inputNew.Variable;
                                        
                                        // One message is written per changed element, so a driver
                                        // with three changed inputs writes this same line three
                                        // times.
                                        Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface attributes \"{seq.Name}\", {seq.Drivers[i].FriendlyName}!");
                                    }
                                }
                                
                                // Outputs
                                foreach (var output in seq.Drivers[i].Outputs)
                                {
                                    // Patch documentation only
                                    var outputNew = driver.Outputs.SingleOrDefault(outp => outp.Name == output.Name);
                                    // The same rule as for inputs, applied to outputs.
                                    if (outputNew != null && (output.Variable.documentation != null) && (outputNew.Variable.documentation != null) &&
                                        output.Variable.documentation.InnerText != outputNew.Variable.documentation.InnerText)
                                    {
                                        output.Variable = outputNew.Variable;
                                        
                                        Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface attributes \"{seq.Name}\", {seq.Drivers[i].FriendlyName}!");
                                    }
                                }
                                
                                // InOuts
                                foreach (var inout in seq.Drivers[i].InOuts)
                                {
                                    // Patch documentation only
                                    var inoutNew = driver.InOuts.SingleOrDefault(inp => inp.Name == inout.Name);
                                    // The same rule, applied to in-outs.
                                    if (inoutNew != null && (inout.Variable.documentation != null) && (inoutNew.Variable.documentation != null) &&
                                        inout.Variable.documentation.InnerText != inoutNew.Variable.documentation.InnerText)
                                    {
                                        inout.Variable = inoutNew.Variable;
                                        
                                        Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface attributes \"{seq.Name}\", {seq.Drivers[i].FriendlyName}!");
                                    }
                                }
                                
                                // Parameters
                                foreach (var parameter in seq.Drivers[i].Parameters)
                                {
                                    // Patch documentation only
                                    var parameterNew = driver.Parameters.SingleOrDefault(para => para.Name == parameter.Name);
                                    // The same rule, applied to the driver's parameter elements.
                                    if (parameterNew != null && (parameter.Variable.documentation != null) && (parameterNew.Variable.documentation != null) &&
                                        parameter.Variable.documentation.InnerText != parameterNew.Variable.documentation.InnerText)
                                    {
                                        parameter.Variable = parameterNew.Variable;
                                        
                                        Global.MainWindow.OutputWriteLine($"Information: Successfully updated assembly interface attributes \"{seq.Name}\", {seq.Drivers[i].FriendlyName}!");
                                    }
                                }
                                
                                // CMZs
                                foreach (var cmz in seq.Drivers[i].CMZs)
                                {
                                    // Patch documentation only
                                    var cmzNew = driver.CMZs.SingleOrDefault(cmzz => cmzz.Name == cmz.Name);
                                    // CMZ documentation uses the same rule. Its message is built
                                    // by concatenation and carries no trailing exclamation mark.
                                    if (cmzNew != null && (cmz.Variable.documentation != null) && (cmzNew.Variable.documentation != null) &&
                                        cmz.Variable.documentation.InnerText != cmzNew.Variable.documentation.InnerText)
                                    {
                                        cmz.Variable = cmzNew.Variable;

                                        Global.MainWindow.OutputWriteLine("Information: Successfully updated assembly interface attributes \"" + seq.Name + "\", " + seq.Drivers[i].FriendlyName);
                                    }
                                }
                                
                                // If there is a parent sequence missing in zone out etc. restore it
                                foreach (var input in seq.Drivers[i].Inputs)
                                {
                                    // On this path the links were kept as they were, but their
                                    // back links can be null. Each null ParentSequence on a linked
                                    // zone, or on its analog setpoint parameter, is set to seq;
                                    // values already set are not overwritten.
                                    if (input.ZoneOut != null)
                                    {
                                        if (input.ZoneOut is BridelorCreatorZoneBase z &&
                                            z.ParentSequence == null)
                                        {
                                            z.ParentSequence = seq;
                                        }

                                        // iaz is the same link as ZoneOut, read through the
                                        // interface so that its output analog setpoint parameter
                                        // is reached even for a zone that is not a
                                        // BridelorCreatorZoneBase.
                                        var iaz = input.ZoneOut;
                                        if (iaz != null &&
                                            iaz.OutputAnalogSetpointParameter != null  &&
                                            iaz.OutputAnalogSetpointParameter.ParentSequence == null)
                                        {
                                            iaz.OutputAnalogSetpointParameter.ParentSequence = seq;
                                        }
                                    }
                                }
                                // Outputs repeat the repair for ZoneIn and for ZoneInInv, using
                                // each zone's input analog setpoint parameter.
                                foreach (var output in seq.Drivers[i].Outputs)
                                {
                                    if (output.ZoneIn != null)
                                    {
                                        if (output.ZoneIn is BridelorCreatorZoneBase z &&
                                            z.ParentSequence == null)
                                        {
                                            z.ParentSequence = seq;
                                        }
                                        
                                        var iaz = output.ZoneIn;
                                        if (iaz != null &&
                                            iaz.InputAnalogSetpointParameter != null  &&
                                            iaz.InputAnalogSetpointParameter.ParentSequence == null)
                                        {
                                            iaz.InputAnalogSetpointParameter.ParentSequence = seq;
                                        }
                                    }
                                    
                                    // The inverted link is checked independently of ZoneIn, so an
                                    // output with only ZoneInInv set is still repaired.
                                    if (output.ZoneInInv != null)
                                    {
                                        if (output.ZoneInInv is BridelorCreatorZoneBase z &&
                                            z.ParentSequence == null)
                                        {
                                            z.ParentSequence = seq;
                                        }
                                        
                                        var iaz = output.ZoneInInv;
                                        if (iaz != null &&
                                            iaz.InputAnalogSetpointParameter != null  &&
                                            iaz.InputAnalogSetpointParameter.ParentSequence == null)
                                        {
                                            iaz.InputAnalogSetpointParameter.ParentSequence = seq;
                                        }
                                    }
                                }
                                // Driver parameter elements get the same treatment: a linked
                                // parameter with no ParentSequence gets seq.
                                foreach (var parameter in seq.Drivers[i].Parameters)
                                {
                                    if (parameter.Parameter != null && parameter.Parameter.ParentSequence == null)
                                    {
                                        parameter.Parameter.ParentSequence = seq;
                                    }
                                }
                                // For CMZ elements the back link is Parent, filled only when it is
                                // null.
                                foreach (var cmz in seq.Drivers[i].CMZs)
                                {
                                    if (cmz.CMZ != null && cmz.CMZ.Parent == null)
                                    {
                                        cmz.CMZ.Parent = seq;
                                    }
                                }
                                

                                // The interface matched, so IsInterfaceUdpated is set to false,
                                // clearing any true value it held before.
                                seq.Drivers[i].IsNotInstalled = false;
                                seq.Drivers[i].IsInterfaceUdpated = false;
                            }
                        }
                        else
                        {
                            // The project driver is kept with its old interface and links and is
                            // only flagged; nothing in the sequence is removed.
                            seq.Drivers[i].IsNotInstalled = true;

                            // The error message is skipped when no main window exists, but the
                            // driver is still flagged.
                            if (Global.MainWindow != null)
                            {
                                Global.MainWindow.OutputWriteLineError(
                                    $"ERROR: Necessary function {seq.Drivers[i].FriendlyName} ({seq.Drivers[i].Name}, {seq.Drivers[i].File}) not found in local functions repository!");
                            }
                        }
                    }
                }
            }
        }
    }
}
