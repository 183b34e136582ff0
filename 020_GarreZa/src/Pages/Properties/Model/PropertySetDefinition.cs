/*
 * Abstract base for property-grid content. Browsable(false) hides Id from the grid, and the Id
 * setter raises change notification only when the value actually differs. OnEditPropertyFinished
 * and RefreshContent do nothing.
 */
using System.ComponentModel;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Pages.Properties.Model;


internal abstract class PropertySetDefinition : PropertyContentBase, IPropertyGridContent
{
    private Guid _id;

    [Browsable(false)]
    public Guid Id
    {
        get => _id;
        set
        {
            if (_id == value)
            {
                return;
            }

            _id = value;
            OnPropertyChanged(nameof(Id));
        }
    }

    internal override void OnEditPropertyFinished()
    {
    }

    public Task RefreshContent()
    {
        return Task.CompletedTask;
    }
}
