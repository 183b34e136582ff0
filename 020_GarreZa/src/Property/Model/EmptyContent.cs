using GarreZa.Property.View;

namespace GarreZa.Property.Model;

/// <summary>
/// Implements an IPropertyGridContent with nothing in it.  This is the default content
/// for the property grid.
/// </summary>
internal class EmptyContent
    : PropertyContentBase, IPropertyGridContent
{
    #region properties  -------------------------------------------------------
    /// <summary>
    /// Fixed ids shared by every instance, so all empty contents report the same owner, type and id
    /// and compare as the same content.
    /// </summary>
    private static PropertyOwnerId _ownerId = new(Guid.Parse("a0ac4dff-823f-4b16-ad95-8e9e28e84d34"));
    private static PropertyContentTypeId _typeId = new(Guid.Parse("4da72319-4127-4bd2-bffb-db824384b9c2"));
    private static PropertyContentId _instanceId = new(Guid.Parse("4a2d11fc-5460-4efb-b972-05fd3791bba1"));

    /// <summary>
    /// The id of the empty content.
    /// </summary>
    public static PropertyContentId InstanceId => _instanceId;
    #endregion properties -----------------------------------------------------

    #region constructors  -----------------------------------------------------
    /// <summary>
    /// Constructor for the EmptyContent class.
    /// </summary>
    private EmptyContent()
    {
        // The base ids are set here because the constructor is private and Instance is the only
        // way to obtain one.
        OwnerId = _ownerId;
        TypeId = _typeId;
        Id = _instanceId;
    }
    #endregion constructors ---------------------------------------------------

    #region methods  ----------------------------------------------------------
    /// <summary>
    /// Nothing to do when editing a property has finished.
    /// </summary>
    internal override void OnEditPropertyFinished()
    {
    }

    /// <summary>
    /// Creates a new instance of the EmptyContent class.
    /// </summary>
    /// <returns>The empty content object.</returns>
    public static EmptyContent Instance()
    {
        // Each call returns a fresh object, but every object carries the same fixed ids.
        return new EmptyContent();
    }

    /// <summary>
    /// Refresh the content.
    /// </summary>
    public Task RefreshContent()
        => Task.CompletedTask;
    #endregion methods ---------------------------------------------------------
}
