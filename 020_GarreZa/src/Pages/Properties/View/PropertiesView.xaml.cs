/*
 * Editor element that shows a PropertySetDefinition in PropertyGrid and keeps it for
 * GetPropertySet. Saving only clears HasUnsavedChanges, closing and reloading do nothing, and
 * every command gets EditorCommandResponse.Empty().
 */
using Calsavex.Wpf.View;
using GarreZa.Pages.Properties.Model;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.Properties.View;

/// <summary>
///     Interaction logic for PropertiesView.xaml
/// </summary>
public partial class PropertiesView : EditorElementUserControl
{
    private PropertySetDefinition _propertySetDefinition;
    internal PropertiesView(PropertySetDefinition propertySet)
    {
        InitializeComponent();
        
        
        // The same object becomes the grid's Item, so GetPropertySet returns the instance the grid
        // edits.
        _propertySetDefinition = propertySet;
        InitProperties(propertySet);
    }

    private void InitProperties(PropertySetDefinition propertySet)
    {
        PropertyGrid.Item = propertySet;
    }

    internal PropertySetDefinition GetPropertySet()
    {
        return _propertySetDefinition;
    }
    
    public override Task OnSaveAsync()
    {
        // No data is written here; clearing the flag makes the editor report nothing pending.
        HasUnsavedChanges = false;
        return Task.CompletedTask;
    }

    public override Task OnClosedAsync() => Task.CompletedTask;

    public override Task ReloadAsync() => Task.CompletedTask;

    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command) => Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
    
}
