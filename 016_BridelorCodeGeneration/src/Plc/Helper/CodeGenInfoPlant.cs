/*
 * Holds one plant's data for PLC code generation: id, name, description, Overview, Cmzs,
 * cross-sequence connections, parameters, HwZones and a startup delay. The constructor fills every
 * member, so object initializers can set any subset without leaving nulls.
 */
using System;
using System.Collections.Generic;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper {
    internal class CodeGenInfoPlant {
        public CodeGenInfoPlant() {
            // Each instance gets a fresh random Guid unless Id is set in an initializer.
            Id = new PlantId(Guid.NewGuid());
            Name = string.Empty;
            Description = string.Empty;
            // Overview gets its own new empty collections, separate from the lists assigned below.
            Overview = CodeGeneration.PlantOverviewInfo.Create(new Dictionary<ParameterId, CodeGenInfoParameter>(), new List<CodeGenCrossSequence>(), new List<FunctionTemplateDto>());
            Cmzs = new CodeGenInfoSetCmz();
            CrossSequenceConnectionInfos = new List<CodeGenCrossSequence>();
            Parameters = new List<CodeGenInfoParameter>();
            HwZones = new List<CodeGenInfoHwZone>();
            StartUpDelayMs = 0;
        }

        public PlantId Id { get; init; }

        public string Name { get; init; }

        public string Description { get; init; }

        /// <summary>
        /// Derived from Name on every read: "Mixer" gives "GVL_Mixer", and an empty Name gives
        /// "GVL_".
        /// </summary>
        public string GvlName { get => $"GVL_{Name}"; }

        internal CodeGeneration.PlantOverviewInfo Overview { get; init; }

        internal CodeGenInfoSetCmz Cmzs { get; init; }

        internal List<CodeGenCrossSequence> CrossSequenceConnectionInfos { get; init; }

        internal List<CodeGenInfoParameter> Parameters { get; init; }

        internal List<CodeGenInfoHwZone> HwZones { get; init; }
        public int StartUpDelayMs { get; init; }
    }
}
