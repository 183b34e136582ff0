using System.ComponentModel;
using System.Runtime.CompilerServices;
using Amarok.Events;
using GarreZa.Property.View;

namespace GarreZa.Property.Model;

/// <summary>
/// Base of the objects the property grid shows: their ids, change notification, and the event that
/// reports each finished edit with the content's ids.
/// </summary>
internal abstract class PropertyContentBase : IPropertyGridContent
{
    private readonly EventSource<PropertyChangedInfo> _eventPropertyEditChange = new();

    public event PropertyChangedEventHandler? PropertyChanged;

    [Browsable(false)]
    public PropertyOwnerId? OwnerId { get; protected set; }

    [Browsable(false)]
    public PropertyContentTypeId? TypeId { get; protected set; }

    [Browsable(false)]
    public PropertyContentId? Id { get; protected set; }

    [Browsable(false)]
    public Event<PropertyChangedInfo> EventPropertyEditChange => _eventPropertyEditChange.Event;

    /// <summary>
    /// While false, the property grid does not report edits of this content.
    /// </summary>
    [Browsable(false)]
    public bool CanFirePropertyEditChanged { get; protected set; } = true;

    internal abstract void OnEditPropertyFinished();

    public virtual Task RefreshContent() => Task.CompletedTask;

    /// <summary>
    /// Called by the property grid when an edit of one of the properties has finished.
    /// </summary>
    internal void TriggerPropertyEditingHasFinished(object oldValue, object newValue, string propertyName)
    {
        OnEditPropertyFinished();
        _eventPropertyEditChange.Invoke(new PropertyChangedInfo
        {
            PropertyContent = PropertyIdSet.Create(OwnerId.GetValueOrDefault(), TypeId.GetValueOrDefault(), Id.GetValueOrDefault()),
            OldValue = oldValue,
            NewValue = newValue,
            SourcePropertyName = propertyName
        });
    }

    protected void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
