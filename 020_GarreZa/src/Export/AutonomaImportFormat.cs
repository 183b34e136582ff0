/*
 * Defines a tree of plain data classes: a root holding a timestamp, two versions and one plant; a
 * plant holding hardware zones, parameters and cmz entries; hardware zones holding sequences plus
 * their own parameters and cmz; and sequences holding steps, zones, parameters and cmz. Each
 * constructor creates its child objects or empty lists, so a new root can be filled at once with
 * Add calls and no null checks. Plant, hardware zone, sequence and step carry a fixed Type string.
 * Zone, parameter and cmz instead have a freely settable Type.
 */
namespace GarreZa.Export
{
    using System.Collections.Generic;

    public class AutonomaImportFormat
    {
        public System.DateTime Timestamp { get; set; }

        /// <summary>
        /// The private setter lets only this class change it, so every new root starts at 1.0.0,
        /// while VersionGarreZa is left null until a caller sets it.
        /// </summary>
        public System.Version Verison { get; private set; } = new (1, 0, 0);

        public System.Version VersionGarreZa { get; set; }

        public AutonomaPlant Plant { get; set; }

        /// <summary>
        /// The root always starts with an empty plant attached, so callers can write to Plant.Name
        /// or Plant.HwZones directly.
        /// </summary>
        public AutonomaImportFormat()
        {
            this.Plant = new AutonomaPlant();
        }
    }

    public class AutonomaPlant
    {
        /// <summary>
        /// The constant label stays fixed per instance, and no caller outside the class can change
        /// it.
        /// </summary>
        public string Type { get; private set; } = "Plant";

        public string Name { get; set; }

        public string NamePlc { get; set; }

        public List<AutonomaHwZone> HwZones { get; set; }

        public List<AutonomaParameter> Parameter { get; set; }

        public List<AutonomaCmz> Cmz { get; set; }


        /// <summary>
        /// Empty lists let callers append at once; assigning null through a public setter removes
        /// that guarantee for later Add calls.
        /// </summary>
        public AutonomaPlant()
        {
            this.HwZones = new List<AutonomaHwZone>();
            this.Parameter = new List<AutonomaParameter>();
            this.Cmz = new List<AutonomaCmz>();
        }
    }

    public class AutonomaHwZone
    {
        public string Type { get; private set; } = "HardwareZone";

        public string Name { get; set; }

        public string NamePlc { get; set; }

        public List<AutonomaSequence> Sequences { get; set; }

        public List<AutonomaParameter> Parameter { get; set; }

        public List<AutonomaCmz> Cmz { get; set; }


        /// <summary>
        /// Same pattern as the plant: three empty lists per zone, so sequences, parameters and cmz
        /// can be added right away.
        /// </summary>
        public AutonomaHwZone()
        {
            this.Sequences = new List<AutonomaSequence>();
            this.Parameter = new List<AutonomaParameter>();
            this.Cmz = new List<AutonomaCmz>();
        }
    }

    public class AutonomaSequence
    {
        public string Type { get; private set; } = "Sequence";

        public string Name { get; set; }

        public string NamePlc { get; set; }

        public List<AutonomaStep> Steps { get; set; }

        public List<AutonomaZone> Zones { get; set; }

        public List<AutonomaParameter> Parameter { get; set; }

        public List<AutonomaCmz> Cmz { get; set; }


        /// <summary>
        /// Four empty lists are created per sequence; a step, unlike the classes holding lists, has
        /// no children.
        /// </summary>
        public AutonomaSequence()
        {
            this.Steps = new List<AutonomaStep>();
            this.Zones = new List<AutonomaZone>();
            this.Parameter = new List<AutonomaParameter>();
            this.Cmz = new List<AutonomaCmz>();
        }
    }

    public class AutonomaStep
    {
        public string Type { get; private set; } = "Step";

        public string Name { get; set; }

        public string HmiText { get; set; }


        public AutonomaStep() { }
    }

    /// <summary>
    /// Unlike step and sequence, Type has no preset value and stays null until set. Input and
    /// output each get NamePlc, NamePlcFq and a data type; only the input side has an inverted
    /// flag.
    /// </summary>
    public class AutonomaZone
    {
        public string Name { get; set; }

        public string HmiText { get; set; }

        public string Type { get; set; }

        public bool IsSystemZone { get; set; }

        public string InputNamePlc { get; set; }

        public string InputNamePlcFq { get; set; }

        public bool InputInverted { get; set; }

        public string InputDataType { get; set; }

        public string OutputNamePlc { get; set; }

        public string OutputNamePlcFq { get; set; }

        public string OutputDataType { get; set; }


        public AutonomaZone() { }
    }

    /// <summary>
    /// Every value is a string, including LowerLimit and UpperLimit, so nothing here checks that a
    /// limit is numeric or that lower is below upper.
    /// </summary>
    public class AutonomaParameter
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string NamePlc { get; set; }

        public string NamePlcFq { get; set; }

        public string HmiText { get; set; }

        public string DataType { get; set; }

        public string Unit { get; set; }

        public string LowerLimit { get; set; }

        public string UpperLimit { get; set; }

        public string Section { get; set; }


        public AutonomaParameter() { }
    }

    /// <summary>
    /// Carries exactly the six string properties of IExportCmz, though the class does not declare
    /// that interface.
    /// </summary>
    public class AutonomaCmz
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string NamePlc { get; set; }

        public string NamePlcFq { get; set; }

        public string HmiText { get; set; }

        public string DataType { get; set; }


        public AutonomaCmz() { }
    }
}
