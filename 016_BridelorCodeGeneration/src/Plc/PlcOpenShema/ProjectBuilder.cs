/*
 * Collects the pieces of a PLCopen XML project through chained calls that each return the same
 * builder: data types, POUs, global variable lists and a folder tree. Inputs given in builder form
 * (DataTypeBuilder, TypeEnumBuilder, PouBuilder, variable list builders) are converted to schema
 * elements when they are added, not at Build. SetProjectFolderStructure must be called before
 * Build. Build checks that first, fills a header with fixed values, and copies the collected types
 * and POUs. It then appends one extra-data entry per global list, followed by the folder structure
 * entry. ProjectFolderBuilder keeps a name, subfolders, objects and registries of POUs keyed by
 * hardware zone and sequence, and yields a folder carrying its name.
 */
using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Definition.PlcOpenModelExtension;
using Bridelor.Project.Model.Ids;
using System.Collections.Generic;
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema;

/// <summary>
/// Fluent builder: every method except Build returns this, so calls can be chained. Build only
/// reads the lists and never clears them, so it can be called again after more items are added.
/// </summary>
public class ProjectBuilder
{
    /// <summary>
    /// Written into the file header as productVersion through Version.ToString, e.g. new Version(2,
    /// 1) gives "2.1".
    /// </summary>
    private readonly System.Version _version;
    /// <summary>
    /// Set only by the SetProjectFolderStructure overloads; Validate throws while it is false, so
    /// Build needs a folder structure first.
    /// </summary>
    private bool _projectFolderStructureSet = false;

    /// <summary>
    /// Root folders written into the project structure entry at Build; the FolderBuilder overload
    /// replaces this with a one-element array.
    /// </summary>
    private Folder[] _projectFolderStructure;
    /// <summary>
    /// Global variable lists in the order added; each one becomes its own extra-data entry in
    /// Build.
    /// </summary>
    private List<varList> _globalVars = new List<varList>();
    /// <summary>
    /// POUs already converted to schema form, kept in add order into the project.
    /// </summary>
    private List<projectTypesPou> _projectPous = new List<projectTypesPou>();
    /// <summary>
    /// Data types and enum types share this list, so the project's dataTypes array mixes both in
    /// the order they were added.
    /// </summary>
    private List<projectTypesDataType> _projectDts = new List<projectTypesDataType>();

    public ProjectBuilder(System.Version version)
    {
        _version = version;
    }

    public static ProjectBuilder New(System.Version version)
    {
        return new ProjectBuilder(version);
    }

    public ProjectBuilder AddGlobalVariableList(varList varlist)
    {
        _globalVars.Add(varlist);
        return this;
    }

    public ProjectBuilder AddGlobalVariableLists(List<varList> varlists)
    {
        _globalVars.AddRange(varlists);
        return this;
    }
    /// <summary>
    /// Converts each collection with the given settings at add time, keeping list order.
    /// </summary>
    internal ProjectBuilder AddGlobalVariableLists(List<IPlcVariableCollection> varlistBuilders, CodeGenSettings codeGenSettings)
    {
        foreach(var v in varlistBuilders)
        {
            var varlist = v.ToVarList(codeGenSettings);
            _globalVars.Add(varlist);
        }
        
        return this;
    }

    /// <summary>
    /// List&lt;T&gt; is not covariant, so a List&lt;VariableListBuilder&gt; cannot be passed as
    /// List&lt;IPlcVariableCollection&gt;. The items are therefore copied into a new list and
    /// handed to the interface overload.
    /// </summary>
    internal ProjectBuilder AddGlobalVariableLists(List<VariableListBuilder> varlistBuilders, CodeGenSettings codeGenSettings)
    {
        List<IPlcVariableCollection> pbs = new();
        foreach (var v in varlistBuilders)
        {
            pbs.Add(v);
        }

        AddGlobalVariableLists(pbs, codeGenSettings);
        return this;
    }

    /// <summary>
    /// With a single varList argument the compiler binds to the non-params overload above; both
    /// append in order.
    /// </summary>
    public ProjectBuilder AddGlobalVariableList(params varList[] varlists)
    {
        _globalVars.AddRange(varlists);
        return this;
    }

    /// <summary>
    /// Same effect as converting and adding each data type builder in list order.
    /// </summary>
    internal ProjectBuilder AddProjectDataTypes(List<DataTypeBuilder> dtBuilders)
    {
        foreach (var dtB in dtBuilders)
        {
            AddProjectDataType(dtB);
        }
        return this;
    }

    /// <summary>
    /// Same result as AddProjectDataType: the builder is converted immediately and the result
    /// appended.
    /// </summary>
    public ProjectBuilder Add(DataTypeBuilder dt)
    {
        _projectDts.Add(dt.ToPlcOpenXml());
        return this;
    }

    public ProjectBuilder Add(TypeEnumBuilder et)
    {
        _projectDts.Add(et.ToPlcOpenXml());
        return this;
    }
    public ProjectBuilder Add(PouBuilder pou)
    {
        _projectPous.Add(pou.ToPlcOpenXml());
        return this;
    }

    /// <summary>
    /// PlcOpen DataTypes for Structs, arrays etc. 
    /// internal use only inside PlcOpen Project Builder
    /// </summary>
    internal ProjectBuilder AddProjectDataType(DataTypeBuilder dt)
    {
        _projectDts.Add(dt.ToPlcOpenXml());
        return this;
    }

    internal ProjectBuilder AddProjectEnumType(TypeEnumBuilder et)
    {
        _projectDts.Add(et.ToPlcOpenXml());
        return this;
    }

    internal ProjectBuilder AddProjectPou(PouBuilder pou)
    {
        _projectPous.Add(pou.ToPlcOpenXml());

        return this;
    }
    /// <summary>
    /// Appends the ready schema POU exactly as given; no builder conversion happens here.
    /// </summary>
    internal ProjectBuilder AddProjectPou(PouBuilder pou1,  projectTypesPou pou)
    {
        _projectPous.Add(pou);

        return this;
    }

    public ProjectBuilder AddProjectPous(List<projectTypesPou> pous)
    {
        _projectPous.AddRange(pous);
        return this;
    }

    internal ProjectBuilder AddProjectPous(List<PouBuilder> pouBuilders)
    {
        foreach(var pouB in pouBuilders)
        {
            AddProjectPou(pouB);
        }
        return this;
    }

    /// <summary>
    /// Appends the given schema POUs in order, and with no extra arguments adds nothing. A call
    /// with only a PouBuilder binds to the single-parameter overload instead, because C# prefers a
    /// method applicable in normal form over the expanded params form.
    /// </summary>
    internal ProjectBuilder AddProjectPou(PouBuilder pou, params projectTypesPou[] pous)
    {
        _projectPous.AddRange(pous);

        return this;
    }

    /// <summary>
    /// Stores the array reference as given and marks the structure as set.
    /// </summary>
    public ProjectBuilder SetProjectFolderStructure(Folder[] projectRootFolders)
    {
        _projectFolderStructure = projectRootFolders;
        _projectFolderStructureSet = true;
        return this;
    }
    /// <summary>
    /// Converts the single root folder now and wraps it in a one-element array.
    /// </summary>
    internal ProjectBuilder SetProjectFolderStructure(FolderBuilder projectRootFolder)
    {
        var fld = projectRootFolder.ToPlcOpenXml();
        _projectFolderStructure = new[] { fld };
        _projectFolderStructureSet = true;
        return this;
    }

    /// <summary>
    /// Throws ArgumentException through Validate when no folder structure was set; otherwise
    /// returns a new project object on each call.
    /// </summary>
    public project Build()
    {
        Validate();

        var project = CreateProject(_version);

        //PlcOpen Type DataTypes
        project.types = new projectTypes();
        // ToArray copies the current list, so data types added after Build do not change the
        // returned project.
        project.types.dataTypes = _projectDts.ToArray();

        // Project code
        project.types.pous = new projectTypesPou[_projectPous.Count];

        // Copies POUs into the pre-sized array by index, keeping add order.
        for (var i = 0; i < _projectPous.Count; i++)
        {
            var pou = _projectPous[i];
            project.types.pous[i] = pou;
        }

        // Project variables
        var addData = new List<addDataData>();

        // Project variable lists called Global vars. So you can group variables..
        for (var i = 0; i < _globalVars.Count; i++)
        {
            var globalVarVarList = _globalVars[i];

            // Each global list becomes a separate globalvars extra-data entry; e.g. three lists
            // give three entries ahead of the folder entry.
            var vars = ShemaElementHelper.CreateAddDataGlobalVars(globalVarVarList);

            addData.Add(vars);
        }

        // Project Folder structure
        var folderStructure =
            ShemaElementHelper.CreateAddDataProjectStructure(new projectData { ProjectStructure = _projectFolderStructure });

        // Added after all global variable entries, so the folder structure entry is always the
        // last element of project.addData.
        addData.Add(folderStructure);

        project.addData = addData.ToArray();
        return project;
    }

    /// <summary>
    /// Checks only the folder-structure flag; empty type, POU and variable lists are accepted.
    /// </summary>
    private void Validate()
    {
        if (_projectFolderStructureSet == false)
        {
            throw new System.ArgumentException("Project folders must be set first. Call SetProjectFolderStructure");
        }
    }

    /// <summary>
    /// Builds the header parts of a project; Build fills in types and addData afterwards.
    /// </summary>
    private project CreateProject(System.Version versionGarreZa)
    {
        var project = new project();
        // Creation time comes from the local clock through DateTime.Now, so two builds with the
        // same content still differ in their headers.
        project.fileHeader = new projectFileHeader()
        {
            companyName = "BRIDELOR",
            companyURL = "www.bridelor.example",
            productVersion = versionGarreZa.ToString(),
            creationDateTime = System.DateTime.Now,
            productName = "GarreZa"
        };

        // Content header uses a fixed name and its own DateTime.Now call, which can differ
        // slightly from the file header time.
        project.contentHeader = new projectContentHeader()
        {
            name = "BRIDELOR",
            modificationDateTime =
                    System.DateTime.Now,
        };

        project.contentHeader.coordinateInfo =
            new projectContentHeaderCoordinateInfo();

        // FBD, LD and SFC scaling are all set to 1 on both axes.
        project.contentHeader.coordinateInfo.fbd =
            new projectContentHeaderCoordinateInfoFbd()
            {
                scaling = new projectContentHeaderCoordinateInfoFbdScaling()
                {
                    x = 1,
                    y = 1
                }
            };


        project.contentHeader.coordinateInfo.ld =
            new projectContentHeaderCoordinateInfoLD()
            {
                scaling = new projectContentHeaderCoordinateInfoLDScaling()
                {
                    x = 1,
                    y = 1
                }
            };
        project.contentHeader.coordinateInfo.sfc =
            new projectContentHeaderCoordinateInfoSfc()
            {
                scaling = new projectContentHeaderCoordinateInfoSfcScaling()
                {
                    x = 1,
                    y = 1
                }
            };




        // One content-header extra-data entry with a project-information name and handleUnknown
        // set to implementation, with no content attached.
        project.contentHeader.addData = new addDataData[1];

        project.contentHeader.addData[0] = new addDataData()
        {
            name = "http://www.3s-software.com/plcopenxml/projectinformation",
            handleUnknown = addDataDataHandleUnknown.implementation
        };


        project.instances = new projectInstances()
        {
            configurations = new projectInstancesConfiguration[1],
        };

        var projectData = new projectData();

        projectData.ProjectStructure = new Folder[1];

        projectData.ProjectStructure = _projectFolderStructure;

        return project;
    }
}

/// <summary>
/// Collects folder data and POU registries by hardware zone and sequence; ToPlcOpenXml builds the
/// folder from the name through FolderBuilder.
/// </summary>
internal class ProjectFolderBuilder
{
    private string _name;
    private List<ProjectFolderBuilder> _subFolder = new();
    private List<FolderObjectBuilder> _objects = new();

    /// <summary>
    /// POUs grouped per sequence; each sequence's list is created the first time its id is used.
    /// </summary>
    private Dictionary<SequenceId, List<PouBuilder>> _sequences = new();
    /// <summary>
    /// For each hardware zone, a POU list and the ids of sequences attached to that zone; entries
    /// are created by AddToHardwareZone.
    /// </summary>
    private Dictionary<HardwareZoneId,(List<PouBuilder>, List<SequenceId> seqIds)> _hwZones = new();
    private ProjectFolderBuilder(string name)
    {
        _name = name;
    }

    public static ProjectFolderBuilder New(string nameRoot)
    {
        return new ProjectFolderBuilder(nameRoot);
    }

    public ProjectFolderBuilder SetName(string name)
    {
        _name = name;
        return this;
    }

    public ProjectFolderBuilder AddSubfolder(ProjectFolderBuilder subFolderBuilder)
    {
        _subFolder.Add(subFolderBuilder);
        return this;
    }

    /// <summary>
    /// Records the object name and the POU's Id only, not the POU itself.
    /// </summary>
    public ProjectFolderBuilder AddObject(string name, PouBuilder pouBuilder)
    {
        var obj = FolderObjectBuilder.New(name, pouBuilder.Id);
        _objects.Add(obj);
        return this;
    }

    public ProjectFolderBuilder AddToSequence(HardwareZoneId parentHwzId, SequenceId id, PouBuilder pou)
    {
        // Creates the sequence's POU list the first time the id is seen.
        if (!_sequences.ContainsKey(id))
        {
            _sequences.Add(id, new List<PouBuilder>());
        }

        // AddToHardwareZone must have been called for parentHwzId, since the dictionary indexer
        // throws KeyNotFoundException for an unknown zone. The id is appended on every call, so
        // adding two POUs to one sequence lists its id twice.
        _hwZones[parentHwzId].seqIds.Add(id);
        _sequences[id].Add(pou);
        return this;
    }

    /// <summary>
    /// Creates an empty entry for a new zone and leaves an existing entry untouched.
    /// </summary>
    public ProjectFolderBuilder AddToHardwareZone(HardwareZoneId id, PouBuilder pou)
    {
        if (!_hwZones.ContainsKey(id))
        {
            _hwZones.Add(id, (new List<PouBuilder>(), new List<SequenceId>()));
        }
        return this;
    }


    /// <summary>
    /// Produces a folder carrying this builder's name through FolderBuilder.
    /// </summary>
    public Folder ToPlcOpenXml()
    {
        var folderBuilder = FolderBuilder.New(_name);


        foreach(var hwz in _hwZones)
        {
        }

        return folderBuilder.ToPlcOpenXml();
    }
}
