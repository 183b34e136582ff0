using Calsavex.PlcOpen.Definition.PlcOpenModelExtension;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema;

/// <summary>
/// Builds a Folder element for the Project Explorer with subfolders and objects.
/// </summary>
public class FolderBuilder
{
    /// <summary>
    /// Changed after construction by Combine and SetName, so the name written out is whichever was
    /// set last.
    /// </summary>
    private string _name;

    /// <summary>
    /// Subfolders are written in insertion order, and nothing stops the same builder from being
    /// added twice or under itself.
    /// </summary>
    private List<FolderBuilder> _subFolder = new();

    private List<FolderObjectBuilder> _objects = [];

    private FolderBuilder(string name)
    {
        _name = name;
    }

    /// <summary>
    /// Creates a new instance of FolderBuilder with the specified name.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static FolderBuilder New(string name)
    {
        return new FolderBuilder(name);
    }

    /// <summary>
    /// Combines the current folder with another folder builder. Only used internally.
    /// </summary>
    /// <param name="newName"></param>
    /// <param name="folderBuilder"></param>
    /// <returns></returns>
    internal FolderBuilder Combine(string newName, FolderBuilder folderBuilder)
    {
        // Both checks come before any change, so a null argument leaves this folder untouched.
        ArgumentNullException.ThrowIfNull(newName);
        ArgumentNullException.ThrowIfNull(folderBuilder);

        // The other folder's name is discarded; only its objects and subfolders are carried over.
        _name = newName;
        // Entries are appended after the ones already here, so duplicates from both folders are
        // kept side by side.
        foreach (var item in folderBuilder._objects)
        {
            _objects.Add(item);
        }

        // The other folder's subfolder builders are shared rather than copied, so later changes to
        // them show up in both folders.
        foreach (var item in folderBuilder._subFolder)
        {
            _subFolder.Add(item);
        }

        return this;
    }

    /// <summary>
    /// The name of the folder.
    /// </summary>
    public string Name => _name;

    /// <summary>
    /// Sets the name of the folder.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    internal FolderBuilder SetName(string name)
    {
        _name = name;
        return this;
    }

    /// <summary>
    /// Adds a new subfolder to the current folder.
    /// </summary>
    /// <param name="subFolderBuilder"></param>
    /// <returns></returns>
    public FolderBuilder AddSubfolder(FolderBuilder subFolderBuilder)
    {
        _subFolder.Add(subFolderBuilder);
        return this;
    }

    /// <summary>
    /// Adds a range of POU builders to the current folder as objects.
    /// </summary>
    /// <param name="items"></param>
    /// <returns></returns>
    public FolderBuilder AddObjects(List<PouBuilder> items)
    {
        foreach (PouBuilder item in items)
        {
            AddObject(item);
        }

        return this;
    }

    /// <summary>
    /// Adds a range of data type builders to the current folder as objects.
    /// </summary>
    /// <param name="items"></param>
    /// <returns></returns>
    public FolderBuilder AddObjects(List<DataTypeBuilder> items)
    {
        foreach (var item in items)
        {
            AddObject(item);
        }

        return this;
    }

    /// <summary>
    /// Adds a data type builder to the current folder as an object.
    /// </summary>
    /// <param name="itemBuilder"></param>
    /// <returns></returns>
    public FolderBuilder AddObject(DataTypeBuilder itemBuilder)
    {
        var folderObject = FolderObjectBuilder.New(itemBuilder.Name, itemBuilder.Id);
        _objects.Add(folderObject);
        return this;
    }

    /// <summary>
    /// Adds a type enum builder to the current folder as an object.
    /// </summary>
    /// <param name="itemBuilder"></param>
    /// <returns></returns>
    public FolderBuilder AddObject(TypeEnumBuilder itemBuilder)
    {
        var folderObject = FolderObjectBuilder.New(itemBuilder.Name, itemBuilder.Id);
        _objects.Add(folderObject);
        return this;
    }

    /// <summary>
    /// Adds a POU builder to the current folder. Creates an object with the POU name and id.
    /// </summary>
    /// <param name="pouBuilder"></param>
    /// <returns></returns>
    public FolderBuilder AddObject(PouBuilder pouBuilder)
    {
        var folderObject = FolderObjectBuilder.New(pouBuilder.Name, pouBuilder.Id);

        // Each method of the POU becomes a nested entry under the POU's entry, using the method's
        // own id so the explorer can link it.
        foreach (FBMethodBuilder method in pouBuilder.Methods)
        {
            var subFolderObject = FolderObjectObjectBuilder.New(method.Name, method.Id);
            folderObject.SetObjects(subFolderObject);
        }

        _objects.Add(folderObject);
        return this;
    }

    /// <summary>
    /// Adds an object with a custom name and POU builder id. Only used internally.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="pouBuilder"></param>
    /// <returns></returns>
    internal FolderBuilder AddObject(string name, PouBuilder pouBuilder)
    {
        // Only the id comes from the POU; its methods are not listed under this entry.
        var folderObject = FolderObjectBuilder.New(name, pouBuilder.Id);
        _objects.Add(folderObject);
        return this;
    }

    /// <summary>
    /// Adds a range of variable list builders to the current folder as objects. Only used internally.
    /// </summary>
    /// <param name="items"></param>
    /// <returns></returns>
    internal FolderBuilder AddObjects(List<VariableListBuilder> items)
    {
        foreach (var item in items)
        {
            AddObject(item);
        }

        return this;
    }

    /// <summary>
    /// Adds a variable list builder to the current folder as an object. Only used internally.
    /// </summary>
    /// <param name="varlistBuilder"></param>
    /// <returns></returns>
    internal FolderBuilder AddObject(VariableListBuilder varlistBuilder)
    {
        var folderObject = FolderObjectBuilder.New(varlistBuilder.Name, varlistBuilder.Id);
        _objects.Add(folderObject);
        return this;
    }

    /// <summary>
    /// Adds a range of Pou variable list builders to the current folder as objects. Only used internally.
    /// </summary>
    /// <param name="items"></param>
    /// <returns></returns>
    internal FolderBuilder AddObjects(List<IPlcVariableCollection> items)
    {
        foreach (var item in items)
        {
            AddObject(item);
        }

        return this;
    }

    /// <summary>
    /// Adds a Pou variable list builder to the current folder as an object. Only used internally.
    /// </summary>
    /// <param name="varlistBuilder"></param>
    /// <returns></returns>
    internal FolderBuilder AddObject(IPlcVariableCollection varlistBuilder)
    {
        // Uses the collection's own Name and Id, so two collections with the same id produce
        // duplicate explorer entries.
        var folderObject = FolderObjectBuilder.New(varlistBuilder.Name, varlistBuilder.Id);
        _objects.Add(folderObject);
        return this;
    }

    /// <summary>
    /// Adds an object with a custom name and variable list builder id. Only used internally.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="varlistBuilder"></param>
    /// <returns></returns>
    internal FolderBuilder AddObject(string name, VariableListBuilder varlistBuilder)
    {
        // Only the id comes from the variable list; the displayed name is the one passed in.
        var folderObject = FolderObjectBuilder.New(name, varlistBuilder.Id);
        _objects.Add(folderObject);
        return this;
    }

    /// <summary>
    /// Creates a Folder element for the Project Explorer.
    /// </summary>
    /// <returns></returns>
    public Folder ToPlcOpenXml()
    {
        var folder = new Folder
        {
            Name = _name,
        };
        // An empty list still yields an empty array rather than null, so SubFolder and Object are
        // always set.
        var subFolders = new Folder[_subFolder.Count];
        int index = 0;
        foreach (var item in _subFolder)
        {
            // Recursive, so a folder added under itself recurses until the stack overflows.
            subFolders[index] = item.ToPlcOpenXml();
            index += 1;
        }

        var folderObjects = new FolderObject[_objects.Count];
        index = 0;
        foreach (var item in _objects)
        {
            folderObjects[index] = item.ToPlcOpenXml();
            index += 1;
        }

        folder.SubFolder = subFolders;
        folder.Object = folderObjects;

        return folder;
    }
}
