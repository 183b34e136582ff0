/*
 * View model for the toolbox palette. It holds the editor elements shown as drag sources and the
 * selected one. InitializeDragElements fills the palette once, in a fixed order, and selects the
 * first entry. The lifecycle overrides do nothing.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;
using GarreZa.Hmi.Controls.Wpf.Entities;
using GarreZa.Hmi.Controls.Wpf.Entities.UIEditorElements;

namespace GarreZa.Hmi.Controls.Wpf.ControlToolbox;

internal class ControlToolboxModel : ViewModelBase
{
    private UIEditorElement _selectedUiElement;

    /// <summary>
    /// The setter raises PropertyChanged on every assignment, even when the same element is
    /// assigned again.
    /// </summary>
    public UIEditorElement SelectedUiElement
    {
        get => _selectedUiElement;
        set
        {
            _selectedUiElement = value;
            OnPropertyChanged(nameof(SelectedUiElement));
        }
    }

    /// <summary>
    /// The list is an ObservableCollection, so a bound list shows each Add at once.
    /// </summary>
    public ObservableCollection<UIEditorElement> UIStandardElements { get; set; } = new();
    
    public override void Dispose()
    {
    }

    public override void Initialize()
    {
    }

    public override Task InitializeAsync()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Adds eight prototypes in this order: Button, Label, Checkbox, Switch, Gauge, RotarySwitch,
    /// TextBox, ImageView. Each one spans one row and one column, is its own upper-left corner, and
    /// has EmptySpace false and CellId -1. The Label sets no Text, and the Checkbox starts with
    /// Value true. A second call appends eight more and selects index 0 again.
    /// </summary>
    internal void InitializeDragElements()
    {
        AddUIElement(new UIEditorButton
        {
            Name = "Button",
            Text = "Button",
            ButtonColor = 1,
            RowSpan = 1,
            ColumnSpan = 1,
            IsUpperLeftCorner = true,
            CellId = -1,
            EmptySpace = false
        });
        AddUIElement(new UIEditorLabel
        {
            Name = "Label",
            RowSpan = 1,
            ColumnSpan = 1,
            IsUpperLeftCorner = true,
            CellId = -1,
            EmptySpace = false
        });
        AddUIElement(new UIEditorCheckbox
        {
            Name = "Checkbox",
            Text = "Checkbox",
            RowSpan = 1,
            ColumnSpan = 1,
            IsUpperLeftCorner = true,
            CellId = -1,
            EmptySpace = false,
            Value = true
        });
        AddUIElement(new UIEditorSwitch
        {
            Name = "Switch",
            Text = "Switch",
            RowSpan = 1,
            ColumnSpan = 1,
            IsUpperLeftCorner = true,
            CellId = -1,
            EmptySpace = false
        });
        
        AddUIElement(new UIEditorGauge
        {
            Name = "Gauge",
            Text = "Gauge",
            RowSpan = 1,
            ColumnSpan = 1,
            IsUpperLeftCorner = true,
            CellId = -1,
            EmptySpace = false
        });
        AddUIElement(new UIEditorRotarySwitch
        {
            Name = "RotarySwitch",
            Text = "RotarySwitch",
            RowSpan = 1,
            ColumnSpan = 1,
            IsUpperLeftCorner = true,
            CellId = -1,
            EmptySpace = false
        });

        AddUIElement(new UIEditorTextBox
        {
            Name = "TextBox",
            Text = "TextBox",
            RowSpan = 1,
            ColumnSpan = 1,
            IsUpperLeftCorner = true,
            CellId = -1,
            EmptySpace = false
        });
        AddUIElement(new UIEditorImageView
        {
            Name = "ImageView",
            Text = "ImageView",
            RowSpan = 1,
            ColumnSpan = 1,
            IsUpperLeftCorner = true,
            CellId = -1,
            EmptySpace = false
        });
        // Index 0 exists because eight elements were just added. It is the Button, so the toolbox
        // opens with Button selected.
        SelectedUiElement = UIStandardElements[0];
    }

    internal void AddUIElement(UIEditorElement element) => UIStandardElements.Add(element);
}
