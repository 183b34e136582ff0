/*
 * Copies the diagram's current selection in two places: a shared clipboard list of diagram items,
 * and the diagram's own clipboard. Undo and redo are handed straight to the diagram's own history.
 * The command can always run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Bridelor.Core;

using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;

using ICommand = Telerik.Windows.Diagrams.Core.ICommand;

namespace GarreZa
{
    internal class CopyCommand : ICommand

    {
        public string Name { get; set; }

        RadDiagram Diagram { get; }

        public CopyCommand(string name, RadDiagram diagram)
        {
            this.Name = name;
            this.Diagram = diagram;
        }

        public bool CanExecute(object state)
        {
            return true;
        }

        public void Execute(object state)
        {
            // The shared list is cleared before filling, so it holds only the latest selection and
            // never adds to an earlier copy.
            ClipBoardLogicLayerHelper.ItemsInClipBoard.Clear();
            ClipBoardLogicLayerHelper.ItemsInClipBoard.AddRange(Diagram.SelectedItems.OfType<IDiagramItem>());
            Diagram.Copy();
        }

        /// <summary>
        /// Redo and Undo act on whatever is top of the diagram's history, not on anything this
        /// command stored.
        /// </summary>
        public void Redo()
        {
            Diagram.Redo();
        }

        public void Undo(object state)
        {
            Diagram.Undo();
        }
    }
}
