namespace GarreZa.Windows;

/// <summary>
/// A click on a button of a <see cref="ContainerWindow"/>; UiAction and ButtonId are the button's id.
/// </summary>
public class UiActionEventArgs : EventArgs
{
    public UiActionEventArgs(UiActionId uiAction)
    {
        UiAction = uiAction;
    }

    public UiActionId UiAction { get; }

    public UiActionId ButtonId => UiAction;
}
