using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Windows;

/// <summary>
/// Content of a <see cref="ContainerWindow"/>: it adds its own buttons and is told about clicks and
/// about the window being closed without one.
/// </summary>
public class ContainerWindowUserControl : EditorElementUserControl
{
    private IWindowBehavior? _windowBehavior;

    /// <summary>
    /// The hosting window; throws while the control is not hosted.
    /// </summary>
    protected IWindowBehavior WindowBehavior =>
        _windowBehavior ?? throw new InvalidOperationException("The control is not hosted in a ContainerWindow.");

    protected bool IsWindowBehaviorAvailable => _windowBehavior != null;

    internal void SetWindowBehavior(IWindowBehavior windowBehavior) => _windowBehavior = windowBehavior;

    /// <summary>
    /// Buttons shown before the standard buttons of the window's configuration.
    /// </summary>
    public virtual IEnumerable<WindowButtonConfig> GetButtons() => [];

    public virtual void OnButtonClicked(UiActionEventArgs args)
    {
    }

    /// <summary>
    /// Called when the window closes.
    /// </summary>
    public virtual void OnClosed()
    {
    }
}
