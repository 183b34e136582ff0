using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Definition.PlcOpenModelExtension;
using Calsavex.PlcOpen.Types;
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema;

/// <summary>
/// Builds a projectTypesPou element to be used by a plcOpen project. This class will create a projectTypesPou element from the given program, function or function block containing the variables and code represented. 
/// </summary>
public class PouBuilder
{
    private readonly projectTypesPou _pou;
    private CodeBuilder _codeElement;
    private string _name;
    private Guid _objectId;
    /// <summary>
    /// Starts empty so that Validate fails unless SetVersionInfo was called.
    /// </summary>
    private string _studioVersion = string.Empty;
    private bool _allowReadWrite;
    private List<VarInfo> _variableList = new List<VarInfo>();
    /// <summary>
    /// Holds one varList per AddVariables call, kept in call order.
    /// </summary>
    private List<varList> _interfaceItems = [];
    private List<addDataData> _interfaceAddData = [];
    /// <summary>
    /// ToPlcOpenXml appends the object id and method entries to this list, so each call to it adds
    /// them again.
    /// </summary>
    private List<addDataData> _pouAddData = [];

    private List<FBMethodBuilder> _functionBlockMethods = [];

    internal CodeBuilder CodeElement => _codeElement;

    /// <summary>
    /// The name of the projectTypesPou element.
    /// </summary>
    public string Name => _name;

    internal List<VarInfo> VariableList
    {
        get => _variableList;
        set => _variableList = value;
    }

    /// <summary>
    /// Gets the list of variables in the POU.
    /// </summary>
    public List<VarInfo> GetVariables => VariableList;

    /// <summary>
    /// Gets the list of methods in the POU.
    /// </summary>
    public List<FBMethodBuilder> Methods => _functionBlockMethods;

    /// <summary>
    /// Gets the ObjectId of the POU.
    /// </summary>
    public Guid Id => _objectId;

    private PouBuilder(string name, pouType pType)
    {
        _codeElement = CodeBuilder.New();
        _name = name;
        // A fresh random id on each construction; call SetObjectId to keep ids stable across
        // exports.
        _objectId = Guid.NewGuid();

        _pou = new projectTypesPou();

        _pou.name = _name;

        // Specify the element type
        _pou.pouType = pType;

        // Initialize interface
        _pou.@interface = new projectTypesPouInterface();

        // Initialize implementation
        _pou.body = new body[1];
        // A single ST body is written, and its Item is only filled in ToPlcOpenXml.
        _pou.body[0] = new body();

        // Indicates the text based language type
        _pou.body[0].ItemElementName = ItemChoiceType.ST;
    }

    /// <summary>
    /// Creates a new instance of projectTypesPou with pouType set to program.
    /// </summary>
    /// <param name="name">The name of the projectTypesPou element.</param>
    /// <returns>Returns a new instance of <see cref="PouBuilder"/> with pouType set to program.</returns>
    public static PouBuilder Program(string name)
    {
        return new PouBuilder(name, pouType.program);
    }

    /// <summary>
    /// Creates a new instance of projectTypesPou with pouType set to function and a return type.
    /// </summary>
    /// <param name="name">The name of the projectTypesPou element.</param>
    /// <param name="returnType">A plcOpen data type as return value.</param>
    /// <returns>Returns a new instance of <see cref="PouBuilder"/> with pouType set to function.</returns>
    public static PouBuilder Function(string name, PlcOpenSimpleDataTypes returnType)
    {
        var b = new PouBuilder(name, pouType.function);

        // The return type is converted to the PLC type name first; 255 and the empty string are
        // passed on to the schema helper as given.
        var pouReturnType = ShemaElementHelper.Convert(PlcCodeHelper.Convert(returnType), 255, "");
        b._pou.@interface.returnType = pouReturnType;
        return b;
    }

    /// <summary>
    /// Creates a new instance of projectTypesPou with pouType set to functionBlock.
    /// </summary>
    /// <param name="name">The name of the projectTypesPou element.</param>
    /// <returns>Returns a new instance of <see cref="PouBuilder"/> with pouType set to functionBlock.</returns>
    public static PouBuilder FunctionBlock(string name)
    {
        return new PouBuilder(name, pouType.functionBlock);
    }

    /// <summary>
    /// Adds AddData element which adds tags to the interface element.
    /// </summary>
    /// <param name="attributes">Object containing the attributes in an <see cref="PlcOpenAttributeHelper"/> object.</param>
    /// <returns>Returns and instance of <see cref="PouBuilder"/> with the 'attributes' added to the interface element.</returns>
    public PouBuilder AddInterfaceAttributes(Attributes attributes)
    {
        var addData = ShemaElementHelper.CreateAddDataImplementation(attributes);
        _interfaceAddData.Add(addData);

        return this;
    }


    /// <summary>
    /// Adds variables to the PlC program as VarInList element. All variables added as variable list will be prefixed 
    /// by the attributes added to the 'VariableListBuilder'.
    /// </summary>
    /// <param name="varlistBuilder">Listbuilder object containing a list of variables..</param>
    /// <returns>Returns and instance of <see cref="PouBuilder"/> with the 'varlistBuilder' added to the VariableList.</returns>
    public PouBuilder AddVariables(VariableListBuilder varlistBuilder)
    {
        // Build and ToVariableList are taken at this moment, so variables added to the list
        // builder later are not included.
        _variableList.AddRange(varlistBuilder.Build());
        _interfaceItems.Add(varlistBuilder.ToVariableList());
        return this;
    }

    /// <summary>
    /// Sets the PlcOpen object id of the PLC.
    /// </summary>
    /// <param name="id">A uuid convertible to PlcOpen guid.</param>
    /// <returns>Returns an instance <see cref="PouBuilder"/> with the objectID set.</returns>
    public PouBuilder SetObjectId(Guid id)
    {
        _objectId = id;
        return this;
    }

    /// <summary>
    /// Sets the code element to the projectTypesPou element.
    /// </summary>
    /// <param name="sourceCodeBuilder">The source code element.</param>
    /// <returns>Returns a PouBuilder object with the code element set.</returns>
    public PouBuilder SetCodeElement(CodeBuilder sourceCodeBuilder)
    {
        _codeElement = sourceCodeBuilder;
        return this;
    }

    /// <summary>
    /// Sets the version information to the projectTypesPou element.
    /// </summary>
    /// <param name="studioVersion">The version information of the content.</param>
    /// <returns>Returns a PouBuilder object with the code element set.</returns>
    public PouBuilder SetVersionInfo(Version studioVersion)
    {
        // Any non-null Version sets a non-empty string, which is enough to pass Validate.
        _studioVersion = studioVersion.ToString();
        return this;
    }

    /// <summary>
    /// Add custom add data element to the PlC program.
    /// </summary>
    /// <param name="addData"></param>
    /// <returns></returns>
    internal PouBuilder AddAddData(addDataData addData)
    {
        _pouAddData.Add(addData);
        return this;
    }

    /// <summary>
    /// Add custom add data element to the PlC program.
    /// </summary>
    /// <param name="addDataArray"></param>
    /// <returns></returns>
    internal PouBuilder AddAddData(addDataData[] addDataArray)
    {
        foreach (var addData in addDataArray)
        {
            AddAddData(addData);
        }

        return this;
    }

    /// <summary>
    /// Adds a method to the PLC program.
    /// </summary>
    /// <param name="method"></param>
    /// <returns></returns>
    public PouBuilder AddMethod(FBMethodBuilder method)
    {
        // Methods are listed both in the explorer and in the POU's add-data, in the order they
        // were added.
        _functionBlockMethods.Add(method);
        return this;
    }

    /// <summary>
    /// Gets the source code as a string.
    /// </summary>
    /// <returns>Returns the source code as a string.</returns>
    public string ToPlcOpenCode()
    {
        return _codeElement.Build();
    }

    /// <summary>
    /// Adds the object id, methods, code body, version documentation and interface data to the projectTypesPou element.
    /// </summary>
    /// <returns>A projectTypesPou element</returns>
    internal projectTypesPou ToPlcOpenXml()
    {
        // Runs first so that a missing version throws before any add-data is appended.
        Validate();

        // Appended to the shared list each time, so calling this method twice writes the object id
        // and methods twice.
        var objectIdElement = ShemaElementHelper.CreateAddDataObjectId(new ObjectId() { Text = _objectId.ToString() });
        _pouAddData.Add(objectIdElement);

        foreach (var method in _functionBlockMethods)
        {
            var methodElement = ShemaElementHelper.CreateAddData(method.ToXmlElement(),
                addDataDataHandleUnknown.implementation,
                "method");
            _pouAddData.Add(methodElement);
        }

        // The code is built here, so changes made to the CodeBuilder before this call are
        // included.
        _pou.body[0].Item = ShemaElementHelper.ToPlcOpenCodeXml(_codeElement);

        var commentElement = ShemaElementHelper.GetVersionHeaderElement(_studioVersion);

        // The same version header object is used for both the POU and its interface.
        _pou.documentation = commentElement;
        _pou.@interface.documentation = commentElement;

        // Arrays that would be empty are left unset so the element is not written at all.
        if (_interfaceItems.Count > 0)
        {
            _pou.@interface.Items = _interfaceItems.ToArray();
        }

        if (_interfaceAddData.Count > 0)
        {
            _pou.@interface.addData = _interfaceAddData.ToArray();
        }

        if (_pouAddData.Count > 0)
        {
            _pou.addData = _pouAddData.ToArray();
        }

        return _pou;
    }

    /// <summary>
    /// Constructs a folder builder object for the PouBuilder.
    /// </summary>
    /// <returns>Returns a new instance of the <see cref="FolderObject"/> clas.</returns>
    internal FolderObject GetFolderObject()
    {
        // Uses the name the POU was created with; the explorer builders take Name, which is the
        // same value.
        return new FolderObject
        {
            Name = _pou.name,
            ObjectId = _objectId.ToString()
        };
    }

    private void Validate()
    {
        if (string.IsNullOrEmpty(_studioVersion))
            throw new ArgumentException($"{nameof(_studioVersion)} must be set. Call method {nameof(SetVersionInfo)}()");
    }
}
