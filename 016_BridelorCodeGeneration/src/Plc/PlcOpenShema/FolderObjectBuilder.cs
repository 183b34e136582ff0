using Calsavex.PlcOpen.Definition.PlcOpenModelExtension;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema;

/// <summary>
/// Builder class for FolderObject.
/// </summary>
internal class FolderObjectBuilder
{
    private string _name;

    private Guid _objectId;

    private List<FolderObjectObjectBuilder> _objects = [];

    /// <summary>
    /// Name and id are taken as given; nothing checks for null, empty or an empty Guid.
    /// </summary>
    private FolderObjectBuilder(string name, Guid id)
    {
        _name = name;
        _objectId = id;
    }

    /// <summary>
    /// Creates a new instance of FolderObjectBuilder with the specified name and id.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static FolderObjectBuilder New(string name, Guid id)
    {
        return new FolderObjectBuilder(name, id);
    }

    /// <summary>
    /// Sets the name of the FolderObject.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public FolderObjectBuilder SetName(string name)
    {
        _name = name;
        return this;
    }

    /// <summary>
    /// Sets the object id of the FolderObject.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public FolderObjectBuilder SetObjectId(Guid id)
    {
        _objectId = id;
        return this;
    }

    /// <summary>
    /// Adds an object to the FolderObject.
    /// </summary>
    /// <param name="innerObject"></param>
    /// <returns></returns>
    public FolderObjectBuilder SetObjects(FolderObjectObjectBuilder innerObject)
    {
        // Appends rather than replaces, despite the name; each call adds one more nested entry.
        _objects.Add(innerObject);
        return this;
    }

    /// <summary>
    /// Builds the FolderObject.
    /// </summary>
    /// <returns></returns>
    public FolderObject ToPlcOpenXml()
    {
        var fo = new FolderObject
        {
            Name = _name,
            ObjectId = _objectId.ToString()
        };

        // Sized from the current count, so entries added after this call are not in the returned
        // object.
        var folderObjects = new FolderObjectObject[_objects.Count];
        var index = 0;
        foreach (var item in _objects)
        {
            folderObjects[index] = item.ToPlcOpenXml();
            index += 1;
        }

        fo.Object = folderObjects;
        return fo;
    }
}
