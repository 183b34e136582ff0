using System.ComponentModel;
using GarreZa.Controls.PropertyGrid.Editor;

namespace GarreZa.Controls.PropertyGrid;

/// <summary>
/// A row of the property grid: one property of the selected object, how it is shown, and its editor.
/// Value reads and writes the property on the object.
/// </summary>
public class PropertyItem : INotifyPropertyChanged
{
    private readonly object _owner;
    private readonly PropertyDescriptor _descriptor;
    private bool _isEnabled;
    private bool _isVisible = true;
    private bool _showDisplayName;

    public PropertyItem(object owner, PropertyDescriptor descriptor)
    {
        _owner = owner;
        _descriptor = descriptor;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public string Name => _descriptor.Name;

    public Type PropertyType => _descriptor.PropertyType;

    public string Category { get; set; } = string.Empty;

    public string DisplayName { get; set; } = string.Empty;

    public string Description { get; set; } = string.Empty;

    public int Order { get; set; } = 99999999;

    public object? DefaultValue { get; set; }

    public bool CanResetToDefault => !_descriptor.IsReadOnly;

    public Type? CustomEditorType { get; set; }

    public string? EnabledBindingName { get; set; }

    public string? VisibleBindingName { get; set; }

    /// <summary>
    /// False when a HideDisplayNameAttribute hides the name.
    /// </summary>
    public bool ShowDisplayNameAttributeSet { get; set; }

    public bool IsSelected { get; set; }

    public PropertyUserControl Control { get; set; } = null!;

    public bool IsEnabled
    {
        get => _isEnabled;
        set => Set(ref _isEnabled, value, nameof(IsEnabled));
    }

    public bool IsVisible
    {
        get => _isVisible;
        set => Set(ref _isVisible, value, nameof(IsVisible));
    }

    public bool ShowDisplayName
    {
        get => _showDisplayName;
        set => Set(ref _showDisplayName, value, nameof(ShowDisplayName));
    }

    public object? Value
    {
        get => _descriptor.GetValue(_owner);
        set
        {
            if (_descriptor.IsReadOnly)
            {
                return;
            }

            _descriptor.SetValue(_owner, value is null || PropertyType.IsInstanceOfType(value) ? value : ConvertFrom(value));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
        }
    }

    /// <summary>
    /// The values an enum or other property with standard values may take, for a selection editor.
    /// </summary>
    public System.Collections.ICollection? StandardValues => _descriptor.Converter.GetStandardValuesSupported() ? _descriptor.Converter.GetStandardValues() : null;

    /// <summary>
    /// The value converted to the property's type by its type converter.
    /// </summary>
    public object? ConvertFrom(object value) =>
        PropertyType.IsInstanceOfType(value) ? value : _descriptor.Converter.ConvertFrom(null, System.Globalization.CultureInfo.CurrentCulture, value);

    private void Set(ref bool field, bool value, string name)
    {
        if (field == value)
        {
            return;
        }

        field = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
