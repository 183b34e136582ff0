namespace GarreZa.Windows;

/// <summary>
/// Title, description, window properties and standard buttons of a <see cref="ContainerWindow"/>.
/// </summary>
public class ContainerWindowConfig
{
    /// <summary>
    /// The button array is copied into a list, so AddButton never writes into the caller's array.
    /// Passing no buttons gives an empty list.
    /// </summary>
    private ContainerWindowConfig(string title, string description, WindowProperties properties, params WindowButtonConfig[] buttons)
    {
        Title = title;
        Description = description;
        Properties = properties;
        _buttons = buttons.ToList();
    }

    private readonly List<WindowButtonConfig> _buttons;

    public string Title { get; }

    public string Description { get; }

    /// <summary>
    /// Replaced only by ChangeSize.
    /// </summary>
    public WindowProperties Properties { get; private set; }

    /// <summary>
    /// Shown after the buttons of the content.
    /// </summary>
    public IReadOnlyList<WindowButtonConfig> Buttons => _buttons;

    /// <summary>
    /// Appended after the buttons given at creation. Every factory call returns a new config, so
    /// other windows are not affected.
    /// </summary>
    public void AddButton(WindowButtonConfig button) => _buttons.Add(button);

    /// <summary>
    /// The window opens at this size instead of the size of its content; the caption buttons stay.
    /// </summary>
    public void ChangeSize(int width, int height) =>
        Properties = WindowProperties.Create(Properties.CanResize, Properties.CanMinimize, Properties.CanMaximize, Properties.ShowInTaskbar, width, height);

    /// <summary>
    /// Starts with no buttons.
    /// </summary>
    public static ContainerWindowConfig Create(string title, string description, WindowProperties properties) =>
        new(title, description, properties);

    public static ContainerWindowConfig DefaultNoButtonResizeByContent(string title, string description = "") =>
        new(title, description, WindowProperties.DefaultResizeByContent());

    public static ContainerWindowConfig DefaultWithOkButtonResizeByContent(string title, string description = "") =>
        new(title, description, WindowProperties.DefaultResizeByContent(), WindowButtonConfig.Ok());

    public static ContainerWindowConfig DefaultWithOkCancelButtonResizeByContent(string title, string description = "") =>
        new(title, description, WindowProperties.DefaultResizeByContent(), WindowButtonConfig.Ok(), WindowButtonConfig.Cancel());

    public static ContainerWindowConfig DefaultWithYesNoButtonResizeByContent(string title, string description = "") =>
        new(title, description, WindowProperties.DefaultResizeByContent(), WindowButtonConfig.Yes(), WindowButtonConfig.No());

    public static ContainerWindowConfig OnlyCloseResizeByContent(string title, string description = "") =>
        new(title, description, WindowProperties.OnlyCloseResizeByContent());

    public static ContainerWindowConfig OnlyCloseWithOkButtonResizeByContent(string title, string description = "") =>
        new(title, description, WindowProperties.OnlyCloseResizeByContent(), WindowButtonConfig.Ok());

    /// <summary>
    /// Resizable, minimizable and maximizable, not in the taskbar, opening at 600 by 400, with OK
    /// as the Enter button.
    /// </summary>
    public static ContainerWindowConfig DefaultWithOkButton(string title, string description = "") =>
        new(title, description, WindowProperties.Create(true, true, true, false, 600, 400), WindowButtonConfig.Ok());

    public static ContainerWindowConfig DefaultWithOkCancelButton(string title, string description = "") =>
        new(title, description, WindowProperties.Create(true, true, true, false, 600, 400), WindowButtonConfig.Ok(), WindowButtonConfig.Cancel());
}
