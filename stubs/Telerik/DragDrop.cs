// Stand-in for Telerik's drag-and-drop manager (not served): it hands on to WPF drag and drop.
using System.Windows;
using System.Windows.Input;

namespace Telerik.Windows.DragDrop
{
    public class DragInitializeEventArgs : RoutedEventArgs
    {
        public DragInitializeEventArgs(object originalSource) : base(null, originalSource) { }

        public object Data { get; set; }
        public object DragVisual { get; set; }
        public DragDropEffects AllowedEffects { get; set; }
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Starts a WPF drag when the left button is pressed on an element and moved past the system
    /// drag distance; the drag-initialize handler supplies the data. Drops arrive as WPF drops.
    /// </summary>
    public static class DragDropManager
    {
        public static void AddDragInitializeHandler(UIElement element, EventHandler<DragInitializeEventArgs> handler)
        {
            Point? start = null;
            element.PreviewMouseLeftButtonDown += (_, e) => start = e.GetPosition(element);
            element.PreviewMouseLeftButtonUp += (_, _) => start = null;
            element.PreviewMouseMove += (_, e) =>
            {
                if (start is not { } origin || e.LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }

                var moved = e.GetPosition(element) - origin;
                if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                {
                    return;
                }

                start = null;
                var args = new DragInitializeEventArgs(element);
                handler(element, args);
                if (!args.Cancel && args.Data != null)
                {
                    System.Windows.DragDrop.DoDragDrop(element, args.Data, args.AllowedEffects);
                }
            };
        }

        public static void AddDropHandler(UIElement element, DragEventHandler handler)
        {
            element.AllowDrop = true;
            element.AddHandler(UIElement.DropEvent, handler, true);
        }
    }
}
