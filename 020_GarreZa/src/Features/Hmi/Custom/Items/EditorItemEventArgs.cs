/*
 * Event data carrying a list of editor items, each paired with a point.
 */
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using System.Windows;

namespace GarreZa.Features.Hmi.Custom.Items
{
    internal class EditorItemEventArgs : EventArgs
    {
        public IList<(IDragNDropEditorItem Element, Point Point)> Elements { get; set; }
    }
}
