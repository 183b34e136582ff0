using System.Windows;
using System.Windows.Threading;

namespace GarreZa;

internal static class UIElementExtensions
{
    /// <summary>
    /// Lets the element render its pending changes now, before the caller goes on.
    /// </summary>
    public static void Refresh(this UIElement element) => element.Dispatcher.Invoke(DispatcherPriority.Render, () => { });
}
