/*
 * Undoable command that places a given set of shapes and connections on a RadDiagram and ties
 * their steps to a sequence model. Execute only puts the items on the diagram. Redo also adds each
 * shape's tagged step to Seq.Steps and that step's system zones to Seq.Zones. Undo takes
 * connections off first, then shapes, removing each tagged step from the sequence through
 * SequenceLogicLayerView.RemoveStep. Shapes are always added before connections and removed after
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using Bridelor.Core;
using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;

#nullable disable

namespace GarreZa.Pages.SequenceEditors.View;

internal class AddShapeCommand : ICommand
{
    private RadDiagram Diagram { get; }

    private BridelorCreatorSequence Seq { get; }

    private IEnumerable<IDiagramItem> Items { get; }

    public string Name { get; set; }

    public AddShapeCommand(string name, BridelorCreatorSequence seq, RadDiagram diagram,
        IEnumerable<IDiagramItem> items)
    {
        Diagram = diagram;
        Items = items;
        Name = name;
        Seq = seq;
    }

    /// <summary>
    /// Wraps the single item in a one-element list so that every command method can treat both
    /// constructors alike.
    /// </summary>
    public AddShapeCommand(string name, BridelorCreatorSequence seq, RadDiagram diagram, IDiagramItem item)
    {
        Diagram = diagram;
        Items = new List<IDiagramItem>(1) { item };
        Name = name;
        Seq = seq;
    }

    public bool CanExecute(object state)
    {
        return true;
    }

    public void Redo()
    {
        foreach (var shape in Items.OfType<RadDiagramShape>())
        {
            if (shape.Tag is BridelorCreatorStepBase step)
            {
                Seq.Steps.Add(step);
                if (step is BridelorCreatorStepWithSystemZone system && system.SystemZones.Any())
                    foreach (var stepSystemZone in system.SystemZones)
                        Seq.Zones.Add(stepSystemZone);
            }

            Diagram.AddShape(shape);
        }

        foreach (var connection in Items.OfType<IConnection>()) Diagram.AddConnection(connection);
    }

    public void Execute(object state)
    {
        // Unlike Redo, this leaves the sequence model untouched.
        foreach (var shape in Items.OfType<IShape>()) Diagram.AddShape(shape);

        foreach (var connection in Items.OfType<IConnection>()) Diagram.AddConnection(connection);
    }

    public void Undo(object state)
    {
        foreach (var connection in Items.OfType<IConnection>()) Diagram.RemoveConnection(connection);

        foreach (var shape in Items.OfType<RadDiagramShape>())
        {
            if (shape.Tag is BridelorCreatorStepBase step) SequenceLogicLayerView.RemoveStep(Seq, step, Diagram);

            Diagram.RemoveShape(shape);
        }
    }
}
