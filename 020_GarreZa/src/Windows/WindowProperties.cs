namespace GarreZa.Windows;

/// <summary>
/// Size and caption buttons of a <see cref="ContainerWindow"/>.
/// </summary>
public class WindowProperties
{
    public bool CanResize { get; private init; }

    public bool CanMinimize { get; private init; }

    public bool CanMaximize { get; private init; }

    public bool ShowInTaskbar { get; private init; }

    /// <summary>
    /// The window takes the size of its content; Width and Height are not used then.
    /// </summary>
    public bool SizeToContent { get; private init; }

    public double Width { get; private init; }

    public double Height { get; private init; }

    public static WindowProperties Create(bool canResize, bool canMinimize, bool canMaximize, bool showInTaskbar, int width, int height) =>
        new() { CanResize = canResize, CanMinimize = canMinimize, CanMaximize = canMaximize, ShowInTaskbar = showInTaskbar, Width = width, Height = height };

    public static WindowProperties DefaultResizeByContent() =>
        new() { CanResize = true, CanMinimize = false, CanMaximize = false, SizeToContent = true };

    internal static WindowProperties OnlyCloseResizeByContent() =>
        new() { CanResize = false, CanMinimize = false, CanMaximize = false, SizeToContent = true };
}
