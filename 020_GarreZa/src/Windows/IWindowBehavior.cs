/*
 * Window operations behind an interface: close, dialog result, tag, and enabled state per
 * UiActionId.
 */
namespace GarreZa.Windows
{
    public interface IWindowBehavior
    {
        void Close();

        bool? DialogResult { get; set; }

        object Tag { get; set; }

        bool IsElementEnabled(UiActionId id);

        bool SetEnabled(UiActionId id, bool enabled);
    }
}
