using Calsavex.PlcOpen.Definition.PlcOpenModelExtension;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema;

/// <summary>
/// Builder for FolderObjectObject.
/// </summary>
internal class FolderObjectObjectBuilder
{
    private string _name;

    private Guid _objectId;

    /// <summary>
    /// Used for entries nested one level below a FolderObject, such as the methods of a function
    /// block.
    /// </summary>
    private FolderObjectObjectBuilder(string name, Guid id)
    {
        _name = name;
        _objectId = id;
    }

    /// <summary>
    /// Creates a new instance of <see cref="FolderObjectObjectBuilder"/> with the specified name and object id.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static FolderObjectObjectBuilder New(string name, Guid id)
    {
        return new FolderObjectObjectBuilder(name, id);
    }

    /// <summary>
    /// Sets the name of the FolderObjectObject.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public FolderObjectObjectBuilder SetName(string name)
    {
        _name = name;
        return this;
    }

    /// <summary>
    /// Sets the object id of the FolderObjectObject.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public FolderObjectObjectBuilder SetObjectId(Guid id)
    {
        _objectId = id;
        return this;
    }

    /// <summary>
    /// Builds the FolderObjectObject object.
    /// </summary>
    /// <returns>The constructed FolderObjectObject object.</returns>
    internal FolderObjectObject ToPlcOpenXml()
    {
        // A new element is built on each call, so repeated builds do not share state.
        return new FolderObjectObject
        {
            Name = _name,
            ObjectId = _objectId.ToString()
        };
    }
}
