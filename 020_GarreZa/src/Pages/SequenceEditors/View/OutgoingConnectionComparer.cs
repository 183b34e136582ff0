using Telerik.Windows.Diagrams.Core;

namespace GarreZa.Pages.SequenceEditors.View
{
    /// <summary>
    /// Orders the outgoing connections of a shape by the position of their targets, left to right,
    /// then top to bottom.
    /// </summary>
    internal class OutgoingConnectionComparer : IComparer<IConnection>
    {
        public int Compare(IConnection? x, IConnection? y)
        {
            int byX = x!.Target.Position.X.CompareTo(y!.Target.Position.X);
            return byX != 0 ? byX : x.Target.Position.Y.CompareTo(y.Target.Position.Y);
        }
    }
}
