using System.ComponentModel;
using Calsavex.Aspects.Metalama.Notification;
using GarreZa.Hmi.Controls.Wpf.Theme.Models;

namespace GarreZa.Hmi.Controls.Wpf.Theme.ModelWrappers;

/// <summary>
/// The System theme.
/// </summary>
[NotifyAll]
public class ObservableHmiTheme : ITheme, INotifyPropertyChanged
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ObservableHmiTheme"/> class.
    /// </summary>
    /// <param name="themeId">The theme identifier.</param>
    /// <param name="name">The name.</param>
    internal ObservableHmiTheme(ThemeId themeId, string name)
    {
        ThemeId = themeId;
        Name = name;
        // InitSubThemes runs after the identifier and name are set, so by the end of construction
        // every sub-theme property holds an instance. No handler can be attached yet, so the
        // PropertyChanged calls made here reach no subscriber.
        InitSubThemes();
    }

    /// <summary>
    /// Initializes the sub themes.
    /// </summary>
    private void InitSubThemes()
    {
        // Each call creates new default sub-theme objects, so two themes built this way never
        // share one. A change made inside one theme's sub-theme cannot show up in another theme.
        // The backing fields start out null, so each setter's reference check fails and every
        // assignment is stored.
        BodyTheme = new BodyTheme();
        GeneralTheme = new GeneralTheme();
        ButtonTheme = new ButtonTheme();
        CheckboxTheme = new CheckboxTheme();
        LabelTheme = new LabelTheme();
        RadialGaugeTheme = new RadialGaugeTheme();
        RotarySwitchTheme = new RotarySwitchTheme();
        SwitchTheme = new SwitchTheme();
        TextBoxTheme = new TextBoxTheme();
        DropDownTheme = new DropDownTheme();
        NavigationTheme = new NavigationTheme();
        DatePickerTheme = new DatePickerTheme();
        TimePickerTheme = new TimePickerTheme();
        // The order of these assignments has no effect on the result, because nothing observes the
        // theme until the constructor returns. A new sub-theme property needs its own line here as
        // well, or it stays null after construction.
        MarkdownViewerTheme = new MarkdownViewerTheme();
    }

    /// <summary>
    /// Gets or sets the theme identifier.
    /// </summary>
    /// <value>The theme identifier.</value>
    public ThemeId ThemeId
    {
        get => _themeId;
        set
        {
            // The event is raised only when the identifier changes under ThemeId's equality
            // operator. Assigning the current value sends no notification.
            if (value == _themeId) return;
            _themeId = value;
            // nameof keeps the reported property name in step with the property if it is renamed.
            // Bindings match on this exact string.
            OnPropertyChanged(nameof(ThemeId));
        }
    }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
        get => _name;
        set
        {
            // String equality compares the text, so assigning a different string with the same
            // characters raises no event.
            if (value == _name) return;
            _name = value;
            OnPropertyChanged(nameof(Name));
        }
    }

    /// <summary>
    /// Gets or sets the body theme.
    /// </summary>
    /// <value>The body theme.</value>
    public BodyTheme BodyTheme
    {
        get => _bodyTheme;
        set
        {
            // This comparison is by reference, so assigning a different object with the same
            // settings still replaces the old one and raises the event. Changing a setting inside
            // the current BodyTheme object does not pass through this setter, so this class raises
            // nothing for it. The same rule holds for every sub-theme property below.
            if (ReferenceEquals(value, _bodyTheme)) return;
            _bodyTheme = value;
            OnPropertyChanged(nameof(BodyTheme));
        }
    }

    /// <summary>
    /// Gets or sets the general theme.
    /// </summary>
    /// <value>The general theme.</value>
    public GeneralTheme GeneralTheme
    {
        get => _generalTheme;
        set
        {
            if (ReferenceEquals(value, _generalTheme)) return;
            _generalTheme = value;
            OnPropertyChanged(nameof(GeneralTheme));
        }
    }

    /// <summary>
    /// Gets or sets the button theme.
    /// </summary>
    /// <value>The button theme.</value>
    public ButtonTheme ButtonTheme
    {
        get => _buttonTheme;
        set
        {
            if (ReferenceEquals(value, _buttonTheme)) return;
            _buttonTheme = value;
            OnPropertyChanged(nameof(ButtonTheme));
        }
    }

    /// <summary>
    /// Gets or sets the checkbox theme.
    /// </summary>
    /// <value>The checkbox theme.</value>
    public CheckboxTheme CheckboxTheme
    {
        get => _checkboxTheme;
        set
        {
            if (ReferenceEquals(value, _checkboxTheme)) return;
            _checkboxTheme = value;
            OnPropertyChanged(nameof(CheckboxTheme));
        }
    }

    /// <summary>
    /// Gets or sets the label theme.
    /// </summary>
    /// <value>The label theme.</value>
    public LabelTheme LabelTheme
    {
        get => _labelTheme;
        set
        {
            if (ReferenceEquals(value, _labelTheme)) return;
            _labelTheme = value;
            OnPropertyChanged(nameof(LabelTheme));
        }
    }

    /// <summary>
    /// Gets or sets the radial gauge theme.
    /// </summary>
    /// <value>The radial gauge theme.</value>
    public RadialGaugeTheme RadialGaugeTheme
    {
        get => _radialGaugeTheme;
        set
        {
            if (ReferenceEquals(value, _radialGaugeTheme)) return;
            _radialGaugeTheme = value;
            OnPropertyChanged(nameof(RadialGaugeTheme));
        }
    }

    /// <summary>
    /// Gets or sets the rotary switch theme.
    /// </summary>
    /// <value>The rotary switch theme.</value>
    public RotarySwitchTheme RotarySwitchTheme
    {
        get => _rotarySwitchTheme;
        set
        {
            if (ReferenceEquals(value, _rotarySwitchTheme)) return;
            _rotarySwitchTheme = value;
            OnPropertyChanged(nameof(RotarySwitchTheme));
        }
    }

    /// <summary>
    /// Gets or sets the switch theme.
    /// </summary>
    /// <value>The switch theme.</value>
    public SwitchTheme SwitchTheme
    {
        get => _switchTheme;
        set
        {
            if (ReferenceEquals(value, _switchTheme)) return;
            _switchTheme = value;
            OnPropertyChanged(nameof(SwitchTheme));
        }
    }

    /// <summary>
    /// Gets or sets the text box theme.
    /// </summary>
    /// <value>The text box theme.</value>
    public TextBoxTheme TextBoxTheme
    {
        get => _textBoxTheme;
        set
        {
            if (ReferenceEquals(value, _textBoxTheme)) return;
            _textBoxTheme = value;
            OnPropertyChanged(nameof(TextBoxTheme));
        }
    }

    /// <summary>
    /// Gets or sets the drop down theme.
    /// </summary>
    /// <value>The drop down theme.</value>
    public DropDownTheme DropDownTheme
    {
        get => _dropDownTheme;
        set
        {
            if (ReferenceEquals(value, _dropDownTheme)) return;
            _dropDownTheme = value;
            OnPropertyChanged(nameof(DropDownTheme));
        }
    }
    
    /// <summary>
    /// Gets or sets the navigation theme.
    /// </summary>
    /// <value>The navigation theme.</value>
    public NavigationTheme NavigationTheme
    {
        get => _navigationTheme;
        set
        {
            if (ReferenceEquals(value, _navigationTheme)) return;
            _navigationTheme = value;
            OnPropertyChanged(nameof(NavigationTheme));
        }
    }
    
    /// <summary>
    /// Gets or sets the date picker theme.
    /// </summary>
    /// <value>The date picker theme.</value>
    public DatePickerTheme DatePickerTheme
    {
        get => _datePickerTheme;
        set
        {
            if (ReferenceEquals(value, _datePickerTheme)) return;
            _datePickerTheme = value;
            OnPropertyChanged(nameof(DatePickerTheme));
        }
    }
    
    /// <summary>
    /// Gets or sets the time picker theme.
    /// </summary>
    /// <value>The time picker theme.</value>
    public TimePickerTheme TimePickerTheme
    {
        get => _timePickerTheme;
        set
        {
            if (ReferenceEquals(value, _timePickerTheme)) return;
            _timePickerTheme = value;
            OnPropertyChanged(nameof(TimePickerTheme));
        }
    }
    
    /// <summary>
    /// Gets or sets the markdown viewer theme.
    /// </summary>
    /// <value>The markdown viewer theme.</value>
    public MarkdownViewerTheme MarkdownViewerTheme
    {
        get => _markdownViewerTheme;
        set
        {
            if (ReferenceEquals(value, _markdownViewerTheme)) return;
            _markdownViewerTheme = value;
            OnPropertyChanged(nameof(MarkdownViewerTheme));
        }
    }

    /// <summary>
    /// Backing field for the <see cref="ThemeId"/> property.
    /// </summary>
    private ThemeId _themeId;
    
    /// <summary>
    /// Backing field for the <see cref="Name"/> property.
    /// </summary>
    private string _name;
    
    /// <summary>
    /// Backing field for the <see cref="BodyTheme"/> property.
    /// </summary>
    private BodyTheme _bodyTheme;
    
    /// <summary>
    /// Backing field for the <see cref="GeneralTheme"/> property.
    /// </summary>
    private GeneralTheme _generalTheme;
    
    /// <summary>
    /// Backing field for the <see cref="ButtonTheme"/> property.
    /// </summary>
    private ButtonTheme _buttonTheme;
    
    /// <summary>
    /// Backing field for the <see cref="CheckboxTheme"/> property.
    /// </summary>
    private CheckboxTheme _checkboxTheme;
    
    /// <summary>
    /// Backing field for the <see cref="LabelTheme"/> property.
    /// </summary>
    private LabelTheme _labelTheme;
    
    /// <summary>
    /// Backing field for the <see cref="RadialGaugeTheme"/> property.
    /// </summary>
    private RadialGaugeTheme _radialGaugeTheme;
    
    /// <summary>
    /// Backing field for the <see cref="RotarySwitchTheme"/> property.
    /// </summary>
    private RotarySwitchTheme _rotarySwitchTheme;
    
    /// <summary>
    /// Backing field for the <see cref="SwitchTheme"/> property.
    /// </summary>
    private SwitchTheme _switchTheme;
    
    /// <summary>
    /// Backing field for the <see cref="TextBoxTheme"/> property.
    /// </summary>
    private TextBoxTheme _textBoxTheme;
    
    /// <summary>
    /// Backing field for the <see cref="DropDownTheme"/> property.
    /// </summary>
    private DropDownTheme _dropDownTheme;
    
    /// <summary>
    /// Backing field for the <see cref="NavigationTheme"/> property.
    /// </summary>
    private NavigationTheme _navigationTheme;
    
    /// <summary>
    /// Backing field for the <see cref="DatePickerTheme"/> property.
    /// </summary>
    private DatePickerTheme _datePickerTheme;
    
    /// <summary>
    /// Backing field for the <see cref="TimePickerTheme"/> property.
    /// </summary>
    private TimePickerTheme _timePickerTheme;
    
    /// <summary>
    /// Backing field for the <see cref="MarkdownViewerTheme"/> property.
    /// </summary>
    private MarkdownViewerTheme _markdownViewerTheme;
    
    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;
    
    /// <summary>
    /// Called when a property changes.
    /// </summary>
    /// <param name="name">The name.</param>
    protected void OnPropertyChanged(string name)
    {
        // The null-conditional call reads the handler once, so raising with no subscribers does
        // nothing. Handlers run synchronously on the caller's thread, in the order they were
        // attached. The sender is always this theme, and the event arguments carry only the
        // property name, not the old or new value.
        PropertyChanged?.Invoke(sender: this, new PropertyChangedEventArgs(propertyName: name));
    }
}
