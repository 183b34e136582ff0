/*
 * Fluent builder that collects a target system's settings and turns them into a
 * TargetSystemInfoDto. Callers start from CreateOpcUa or CreateAds, which fix the communication
 * type, then chain setters that each overwrite one field and return the same instance, and finish
 * with Build. Fields never set keep the constructor defaults. Build copies the current values into
 * a new DTO each time, so further setters after a Build affect only later DTOs.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.TargetSystem.Model;

class TargetSystemInfoBuilder {
    public string Name { get; private set; }
    public string Description { get; private set; }
    public TargetSystemInfoId Id { get; private set; }
    public TargetSystemModel TargetSystemModel { get; private set; }
    public TargetSystemCommunicationType CommunicationType { get; private set; }

    public string OpcUaBasePath { get; private set; }
    public string BaseDivider { get; private set; }
    public int OpcUaBaseNamespaceIndex { get; private set; }

    public TargetSystemInfoBuilder SetId(TargetSystemInfoId id) {
        this.Id = id;
        return this;
    }
    
    public TargetSystemInfoBuilder SetTargetSystemModel(TargetSystemModel targetSystemModel) {
        this.TargetSystemModel = targetSystemModel;
        return this;
    }

    public TargetSystemInfoBuilder SetCommunicationType(TargetSystemCommunicationType communicationType) {
        this.CommunicationType = communicationType;
        return this;
    }
    
    /// <summary>
    /// Null is stored as given, so passing null replaces the default path instead of keeping it.
    /// </summary>
    public TargetSystemInfoBuilder SetOpcUaBasePath(string? opcUaBasePath) {
        this.OpcUaBasePath = opcUaBasePath;
        return this;
    }
    
    /// <summary>
    /// As with the base path, null is stored rather than falling back to the default divider.
    /// </summary>
    public TargetSystemInfoBuilder SetBaseDivider(string? baseDivider) {
        this.BaseDivider = baseDivider;
        return this;
    }

    public TargetSystemInfoBuilder SetOpcUaBaseNamespaceIndex(int index) {
        this.OpcUaBaseNamespaceIndex = index;
        return this;
    }

    private TargetSystemInfoBuilder(string name, TargetSystemInfoId id, TargetSystemModel targetSystemModel,
        TargetSystemCommunicationType communicationType) {
        this.Name = name;
        this.Id = id;
        this.Description = "";
        this.TargetSystemModel = targetSystemModel;
        this.CommunicationType = communicationType;
        // Applied whenever a caller never sets them. For example, the Custom OPC UA catalogue
        // entry ends up with this path and this divider, and its namespace index stays 0 from the
        // int default.
        this.OpcUaBasePath = "plc/app/Application/sym/";
        this.BaseDivider = "/";
    }

    /// <summary>
    /// The model starts as BeckhoffTwinCAT3 whatever the target is; callers are expected to set it.
    /// </summary>
    public static TargetSystemInfoBuilder CreateOpcUa(string name, TargetSystemInfoId id) {
        return new TargetSystemInfoBuilder(name, id, TargetSystemModel.BeckhoffTwinCAT3,
            TargetSystemCommunicationType.OpcUa);
    }
    
    public static TargetSystemInfoBuilder CreateAds(string name, TargetSystemInfoId id) {
        return new TargetSystemInfoBuilder(name, id, TargetSystemModel.BeckhoffTwinCAT3,
            TargetSystemCommunicationType.ADS);
    }

    /// <summary>
    /// The namespace index is cast to ushort without a range check, so out-of-range values wrap:
    /// 65536 becomes 0 and -1 becomes 65535.
    /// </summary>
    public TargetSystemInfoDto Build() {
        TargetSystemInfoDto dto = new TargetSystemInfoDto(this.Name) {
                Id = this.Id,
                Description = this.Description,
                TargetSystemModel = this.TargetSystemModel,
                CommunicationType = this.CommunicationType,
                OpcUaBaseNamespaceIndex = (ushort)this.OpcUaBaseNamespaceIndex,
                OpcUaBasePath = this.OpcUaBasePath,
                BaseDivider = this.BaseDivider,
            }
            ;
        return dto;
    }
}
