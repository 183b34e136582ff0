/*
 * Hosts a property grid as an editor element. SetContent places an IPropertyGridContent in the
 * grid's SelectedObject and passes it to the view model, and GetContent reads it back from the
 * grid. When the grid reports a finished entry edit, the handler forwards the old value, new value
 * and property name to the content if it is a PropertyContentBase. Saving only clears the
 * unsaved-changes flag, and the other editor overrides return completed tasks or an empty command
 * response.
 */
using Calsavex.AppFactory;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using GarreZa.Property.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using GarreZa.Shell.View.Service;
using Bridelor.Project.Model.Service;
using System;
using System.Threading.Tasks;

namespace GarreZa.Property.View;

/// <summary>
/// Interaction logic for PropertyGridView.xaml
/// </summary>
public partial class PropertyGridView : EditorElementUserControl
{
    private PropertyGridViewModel _vm;
    private IShellUiService _shellUiService;
    private IGroupInfoService _groupInfoService;

    public PropertyGridView()
    {
        _vm = Initialize<PropertyGridViewModel>();
        _shellUiService = AppServices.GetService<IShellUiService>();
        _groupInfoService = AppServices.GetService<IGroupInfoService>();

        InitializeComponent();
        
    }

    internal void SetContent(IPropertyGridContent propertyGridContent)
    {
        // The grid's SelectedObject is what GetContent reads later, so SetContent must run before
        // any edit event arrives.
        PropertyGridContent.SelectedObject = propertyGridContent;
        _vm.SetContent(propertyGridContent);
    }

    internal IPropertyGridContent GetContent()
    {
        if(PropertyGridContent.SelectedObject is IPropertyGridContent content)
        {
            return content;
        } else
        {
            // Raised when nothing has been set or the object is not an IPropertyGridContent; when
            // called from the edit handler, it propagates out of that event handler.
            throw new ArgumentException("No valid content.");
        }
    }

    private void PropertyGridContent_EntryEditChanged(object sender, PropertyEditEndedEventArgs e)
    {
        // Other IPropertyGridContent types pass through silently, so their edits are not
        // forwarded.
        IPropertyGridContent content = GetContent();

        // Handling only supports PropertyContentBase
        if( content is PropertyContentBase propertyContent)
        {
            object oldValue = e.OldValue;
            object newValue = e.NewValue;
            string propertyName = e.PropertyName;
                        
            propertyContent.TriggerPropertyEditingHasFinished(oldValue, newValue, propertyName);
        }
    }
    #region IEditorCOntroll implementation

    public override Task OnSaveAsync()
    {
        // Nothing is written here; the content itself is not persisted.
        HasUnsavedChanges = false;

        return Task.CompletedTask;
    }

    public override Task OnClosedAsync()
    {
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        // Every command gets the same empty response, whatever its type.
        return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
    }

    #endregion
}
