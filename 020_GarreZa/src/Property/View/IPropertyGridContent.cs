/*
 * Content shown in the property grid: optional owner, type and content ids, an event raised on
 * property edits, change notification and an asynchronous refresh.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Amarok.Events;
using GarreZa.Property.Model;
using GarreZa.Shell.View.Status;

namespace GarreZa.Property.View
{
    internal interface IPropertyGridContent : INotifyPropertyChanged
    {
        public PropertyOwnerId? OwnerId { get; }
        public PropertyContentTypeId? TypeId { get; }
        public PropertyContentId? Id { get; }
        public Event<PropertyChangedInfo> EventPropertyEditChange { get; }

        Task RefreshContent();
    }
}
