/*
 * Defines a smaller data tree than the Autonoma classes: a root with timestamp, versions and one
 * plant, whose hardware zones hold sequences, which hold steps and zones. It has no parameter or
 * cmz lists at any level. Steps and zones carry no HmiText. Constructors pre-create the plant and
 * every list, so the tree can be filled with Add calls straight away.
 */
namespace GarreZa.Export
{
    using System;
    using System.Collections.Generic;


    public class ExaronImportFormat
    {
        public System.DateTime Timestamp { get; set; }

        /// <summary>
        /// Named Version here, unlike the Autonoma root's Verison; it also starts at 1.0.0 and can
        /// be changed only inside the class.
        /// </summary>
        public System.Version Version { get; private set; } = new (1, 0, 0);

        public System.Version VersionGarreZa { get; set; }

        public ExaronPlant Plant { get; set; }

        public ExaronImportFormat()
        {
            this.Plant = new ExaronPlant();
        }
    }

    public class ExaronPlant
    {
        public string Type { get; private set; } = "Plant";

        public string Name { get; set; }

        public string NamePlc { get; set; }

        public List<ExaronHwZone> HwZones { get; set; }

        /// <summary>
        /// The only child collection of the plant; it starts empty rather than null.
        /// </summary>
        public ExaronPlant()
        {
            this.HwZones = new List<ExaronHwZone>();
        }
    }

    public class ExaronHwZone
    {
        public string Type { get; private set; } = "HardwareZone";

        public string Name { get; set; }

        public string NamePlc { get; set; }

        public List<ExaronSequence> Sequences { get; set; }

        public ExaronHwZone()
        {
            this.Sequences = new List<ExaronSequence>();
        }
    }

    public class ExaronSequence
    {
        public string Type { get; private set; } = "Sequence";

        public string Name { get; set; }

        public string NamePlc { get; set; }

        public List<ExaronStep> Steps { get; set; }

        public List<ExaronZone> Zones { get; set; }

        /// <summary>
        /// Both lists start empty, so steps and zones can be appended without null checks.
        /// </summary>
        public ExaronSequence()
        {
            this.Steps = new List<ExaronStep>();
            this.Zones = new List<ExaronZone>();
        }
    }

    public class ExaronStep
    {
        public string Type { get; private set; } = "Step";

        public string Name { get; set; }

        public ExaronStep() { }
    }

    /// <summary>
    /// Same input and output fields as AutonomaZone, minus HmiText; Type starts null because it has
    /// no preset value.
    /// </summary>
    public class ExaronZone
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public bool IsSystemZone { get; set; }

        public string InputNamePlc { get; set; }

        public string InputNamePlcFq { get; set; }

        public bool InputInverted { get; set; }

        public string InputDataType { get; set; }

        public string OutputNamePlc { get; set; }

        public string OutputNamePlcFq { get; set; }

        public string OutputDataType { get; set; }

        public ExaronZone() { }
    }
}
