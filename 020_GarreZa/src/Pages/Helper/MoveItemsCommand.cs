/*
 * Groups several diagram shape moves into one undoable command. The constructor snapshots each
 * shape's current position; Execute and Redo set every shape to its target, and Undo restores each
 * snapshot in turn.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;

namespace GarreZa.Pages.Helper
{
    internal class ItemMovement
    {
        public ItemMovement(RadDiagramShape item, Point targetPosition)
        {
            Item = item;
            TargetPosition = targetPosition;
        }

        public RadDiagramShape Item { get; }

        public Point TargetPosition { get; }
    }

    internal class MoveItemsCommand: ICommand
    {
        private readonly IList<ItemMovement> _itemMovements;
        private readonly IList<Point> _srcLocations;

        public MoveItemsCommand(string name, IEnumerable<ItemMovement> itemsToMove)
        {
            Name = name;
            // Start positions are read here, so the command must be built before any shape moves;
            // a shape already at its target when built would undo to that same target.
            _srcLocations = itemsToMove.Select(shapeInfo => shapeInfo.Item.Position).ToList();
            _itemMovements = itemsToMove.ToList();
        }

        public string Name { get; set; }

        public bool CanExecute(object state)
        {
            return true;
        }

        public void Execute(object state)
        {
            foreach (var itemMovement in _itemMovements)
            {
                itemMovement.Item.Position = itemMovement.TargetPosition;
            }
        }

        public void Redo()
        {
            foreach (var itemMovement in _itemMovements)
            {
                itemMovement.Item.Position = itemMovement.TargetPosition;
            }
        }

        public void Undo(object state)
        {
            // Index i pairs each movement with the position captured for it, since both lists come
            // from itemsToMove in the same order.
            for (var i = 0; i < _itemMovements.Count; i++)
            {
                _itemMovements[i].Item.Position = _srcLocations[i];
            }
        }
    }
}
