namespace GarreZa.Export
{
    using System.Collections.Generic;

    /// <summary>
    /// Its lists are typed to the Autonoma classes, so any implementer must expose Autonoma
    /// hardware zones, parameters and cmz rather than the Exaron ones.
    /// </summary>
    public interface IExportPlant
    {
        public string Type { get; }

        public string Name { get; set; }

        public string NamePlc { get; set; }

        public List<AutonomaHwZone> HwZones { get; set; }

        public List<AutonomaParameter> Parameter { get; set; }

        public List<AutonomaCmz> Cmz { get; set; }
    }
}
