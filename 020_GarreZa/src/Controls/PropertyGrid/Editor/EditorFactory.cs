namespace GarreZa.Controls.PropertyGrid.Editor;

/// <summary>
/// Creates the editor of a property grid row from the property's type: registered types first, then
/// a check box for bool, a selection for enums and a text box for everything else.
/// </summary>
public class EditorFactory
{
    private readonly List<(Type Type, Func<PropertyUserControl> Create)> _registered = [];

    public void Register<T>(Func<PropertyUserControl> create) => _registered.Add((typeof(T), create));

    public PropertyUserControl CreateEditor(PropertyItem item)
    {
        var type = Nullable.GetUnderlyingType(item.PropertyType) ?? item.PropertyType;
        var registered = _registered.FirstOrDefault(x => x.Type.IsAssignableFrom(type)).Create;
        PropertyUserControl editor = registered != null ? registered()
            : type == typeof(bool) ? new CheckItem()
            : type.IsEnum ? new ComboSelectionEditor()
            : new DefaultTextBox();
        editor.Item = item;
        return editor;
    }

    /// <summary>
    /// An instance of the editor type the property's CustomEditorAttribute names.
    /// </summary>
    public PropertyUserControl CreateCustomEditor(PropertyItem item)
    {
        var editor = (PropertyUserControl)Activator.CreateInstance(item.CustomEditorType!)!;
        editor.Item = item;
        return editor;
    }
}
