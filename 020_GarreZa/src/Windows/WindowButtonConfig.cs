namespace GarreZa.Windows;

/// <summary>
/// A button that a <see cref="ContainerWindow"/> shows below its content.
/// </summary>
public class WindowButtonConfig
{
    private WindowButtonConfig(UiActionId clickAction, string buttonText, string toolTip, bool isEnabled, bool isDefault)
    {
        ClickAction = clickAction;
        ButtonText = buttonText;
        ToolTip = toolTip;
        IsEnabled = isEnabled;
        IsDefault = isDefault;
    }

    public UiActionId ClickAction { get; }

    public string ButtonText { get; }

    public string ToolTip { get; }

    public bool IsEnabled { get; }

    /// <summary>
    /// The button that Enter clicks.
    /// </summary>
    public bool IsDefault { get; }

    /// <summary>
    /// Without the flags a button is enabled and is not the default.
    /// </summary>
    public static WindowButtonConfig Create(UiActionId clickAction, string buttonText, string toolTip, bool isEnabled = true, bool isDefault = false) =>
        new(clickAction, buttonText, toolTip, isEnabled, isDefault);

    /// <summary>
    /// OK and Yes are the Enter buttons; Cancel and No are not. Each call returns a new instance,
    /// and the tooltip repeats the button text.
    /// </summary>
    public static WindowButtonConfig Ok() => Create(WellKnownUiActionEvents.ButtonOkClicked, "OK", "OK", true, true);

    public static WindowButtonConfig Cancel() => Create(WellKnownUiActionEvents.ButtonCancelClicked, "Cancel", "Cancel");

    public static WindowButtonConfig Yes() => Create(WellKnownUiActionEvents.ButtonYesClicked, "Yes", "Yes", true, true);

    public static WindowButtonConfig No() => Create(WellKnownUiActionEvents.ButtonNoClicked, "No", "No");
}
