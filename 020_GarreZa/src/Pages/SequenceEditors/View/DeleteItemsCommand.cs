/*
 * Undoable deletion of the diagram's current selection in a sequence editor. Execute first works
 * out what to delete: selected items not in edit mode, the outgoing links of selected shapes, and
 * their incoming links except those labelled as jump, path or loop links. It then finds which
 * links stay but lose their target, clears the matching jump, decision or loop field on the source
 * step, and removes steps, comments and connections from both the sequence and the diagram. Redo
 * replays the removal from the lists that Execute stored. Undo puts back shapes, steps, zones,
 * comments and connections, and relabels the kept links.
 */
using Bridelor.Core;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;

#nullable disable

namespace GarreZa.Pages.SequenceEditors.View;

internal class DeleteItemsCommand : ICommand
{
    public DeleteItemsCommand(string name, RadDiagram diagram, BridelorCreatorSequence seq,
        RoutedEventHandler buttonClickEvent)
    {
        Diagram = diagram;
        Name = name;
        ButtonClickEvent = buttonClickEvent;
        Seq = seq;
    }

    private RadDiagram Diagram { get; }

    /// <summary>
    /// Holds the selected links plus the links into deleted steps, limited to those whose source
    /// shape is not being deleted. It is set by Execute and reused by Redo and Undo.
    /// </summary>
    private List<IConnection> Cons2update { get; set; }

    /// <summary>
    /// Holds the shapes and connections Execute removes, without duplicates. It starts out null, so
    /// Redo and Undo need Execute to have run first.
    /// </summary>
    private List<IDiagramItem> Items2delete { get; set; }

    /// <summary>
    /// Comment records that Execute took out of Seq.LogicLayerComments, kept so that Undo can add
    /// them back. Redo does not add to this list.
    /// </summary>
    private List<TextShapeContent> RemovedComments { get; } = new List<TextShapeContent>();

    private BridelorCreatorSequence Seq { get; }

    public string Name { get; set; }

    private RoutedEventHandler ButtonClickEvent { get; }

    public bool CanExecute(object state)
    {
        return true;
    }

    /// <summary>
    /// Replays the removal from the stored lists without recomputing them. It clears no jump, path
    /// or loop fields and records no comments.
    /// </summary>
    public void Redo()
    {
        foreach (var connection in Cons2update) SequenceLogicLayerView.RemoveConnectionLinks(Diagram, connection);

        foreach (var connection in Items2delete.OfType<IConnection>()) Diagram.RemoveConnection(connection);

        foreach (var item in Items2delete.OfType<IShape>())
        {
            if (item is RadDiagramShape shape)
                if (shape.Tag is BridelorCreatorStepBase step)
                    SequenceLogicLayerView.RemoveStep(Seq, step, Diagram);
            if (item is RadDiagramTextShape)
            {
                var text = Seq.LogicLayerComments.SingleOrDefault(s => s.ShapeID == item.Id);
                if (text != null) Seq.LogicLayerComments.Remove(text);
            }
            Diagram.RemoveShape(item);
        }
    }

    public void Execute(object state)
    {
        // The list is cleared so that Undo does not restore comments from an earlier run. Shapes
        // in edit mode are left out of the selection below.
        RemovedComments.Clear();

        // Get selected Steps / Shapes && Links
        Items2delete = Diagram.SelectedItems.OfType<IDiagramItem>().Where(s => s.IsInEditMode == false).ToList();

        // add Links to delete
        foreach (var item in Items2delete.ToList())
            if (item is RadDiagramShape shape)
                Items2delete.AddRange(shape.OutgoingLinks);

        // Jumps lasting
        foreach (var item in Items2delete.ToList())
            if (item is RadDiagramShape shape)
                foreach (var con in shape.IncomingLinks)
                    if (con.Content is RadButton button)
                    {
                        // Labels are lowercased and checked by prefix. A link labelled "Jump2" or
                        // "Path1" into a deleted shape is therefore not deleted and is handled
                        // later as a kept link, while an incoming link without a button label is
                        // always deleted.
                        var text = button.Content.ToString().ToLower();
                        if (!text.StartsWith("path") && !text.StartsWith("jump") && !text.StartsWith("loop"))
                            Items2delete.Add(con);
                    }
                    else
                    {
                        Items2delete.Add(con);
                    }

        // A link can be added twice, as an outgoing link of one deleted shape and an incoming link
        // of another, and Distinct drops the repeat. The kept-link query below then takes incoming
        // links not being deleted whose source shape survives.
        Items2delete = Items2delete.Distinct().ToList();

        // Get Links to KEEP
        Cons2update = Diagram.SelectedItems.OfType<IConnection>()
            .Concat(Items2delete.OfType<RadDiagramShape>().SelectMany(s => s.IncomingLinks)
                .Where(c => !Items2delete.Contains(c)))
            .Where(x => x.Source is RadDiagramShape &&
                        !Items2delete.Contains(x.Source as RadDiagramShape)).Distinct().ToList();

        // update connected jumps
        foreach (var connection in Cons2update)
        {
            // Selected links and labelled links into deleted steps whose source step survives are
            // kept, but their link data is dropped and the matching jump target cleared; a
            // decision path or looping step is cleared when its target step is deleted.
            SequenceLogicLayerView.RemoveConnectionLinks(Diagram, connection);

            // single connection
            if (connection.Content is RadButton button)
                if (connection.Source != null)
                    if (connection.Source is RadDiagramShape fromShape)
                        if (fromShape.Tag is BridelorCreatorStepJump jump)
                            switch (button.Content)
                            {
                                // Jump fields are cleared whatever the target is, while the
                                // decision and loop branches below clear only when the link's
                                // target is being deleted. "Jump" and "Jump1" both clear the first
                                // jump.
                                case "Jump":
                                case "Jump1":
                                    jump.JumpStep = null;
                                    break;
                                case "Jump2":
                                    jump.JumpStep2 = null;
                                    break;
                                case "Jump3":
                                    jump.JumpStep3 = null;
                                    break;
                                case "Jump4":
                                    jump.JumpStep4 = null;
                                    break;
                                case "Jump5":
                                    jump.JumpStep5 = null;
                                    break;
                                case "Jump6":
                                    jump.JumpStep6 = null;
                                    break;
                            }
                        else if (fromShape.Tag is BridelorCreatorStepDecision decision && Items2delete.Contains(connection.Target))
                            switch (button.Content)
                            {
                                case "Path1":
                                    decision.Path1 = null;
                                    break;
                                case "Path2":
                                    decision.Path2 = null;
                                    break;
                            }
                        else if (fromShape.Tag is BridelorCreatorStepLoop loop && "Loop".Equals(button.Content) && Items2delete.Contains(connection.Target))
                            loop.LoopingStep = null;
        }

        // remove connections
        foreach (var connection in Items2delete.OfType<IConnection>())
            SequenceLogicLayerView.RemoveConnectionLinks(Diagram, connection);

        // By this point every deleted connection has had its link data dropped. Connections leave
        // the diagram before any shape does.
        foreach (var connection in Items2delete.OfType<IConnection>()) Diagram.RemoveConnection(connection);

        // remove items
        foreach (var item in Items2delete.OfType<IShape>())
        {
            var deleteFromDiagram = false;
            // diagram shape
            if (item is RadDiagramShape shape && shape.Tag is BridelorCreatorStepBase step)
            {
                // A step shape still in edit mode keeps its step in the sequence and stays on the
                // diagram, because deleteFromDiagram then skips both the model removal and
                // RemoveShape.
                deleteFromDiagram = shape.IsInEditMode;
                if (!deleteFromDiagram)
                    SequenceLogicLayerView.RemoveStep(Seq, step, Diagram);
            }
            // text shape
            else if (item is RadDiagramTextShape textShape)
            {
                deleteFromDiagram = textShape.IsInEditMode;
                if (!deleteFromDiagram)
                {
                    // SingleOrDefault throws if two comments share this ShapeID. It gives null if
                    // none does, and then only the shape is removed.
                    var text = Seq.LogicLayerComments.SingleOrDefault(s => s.ShapeID == item.Id);
                    if (text != null)
                    {
                        Seq.LogicLayerComments.Remove(text);
                        RemovedComments.Add(text);
                    }
                }
            }

            if (!deleteFromDiagram) Diagram.RemoveShape(item);
        }
    }

    /// <summary>
    /// Restores in the reverse order of Execute: shapes with their steps and zones, then comments,
    /// then connections, then the labels on kept links.
    /// </summary>
    public void Undo(object state)
    {
        // restore shapes
        foreach (var shape in Items2delete.OfType<IShape>())
        {
            if (shape is RadDiagramShape diagramShape)
                if (diagramShape.Tag is BridelorCreatorStepBase step)
                {
                    Seq.Steps.Add(step);
                    if (step is BridelorCreatorStepWithSystemZone system && system.SystemZones.Any())
                        foreach (var stepSystemZone in system.SystemZones)
                            Seq.Zones.Add(stepSystemZone);
                }

            Diagram.AddShape(shape);
        }

        // Only comments that Execute recorded come back, so a text shape with no matching comment
        // is restored to the diagram alone.
        foreach (var text in RemovedComments) Seq.LogicLayerComments.Add(text);

        // restore connections
        foreach (var connection in Items2delete.OfType<IConnection>()) Diagram.AddConnection(connection);

        // refresh jumpdescription
        foreach (var connection in Cons2update)
            SequenceLogicLayerView.UpdateConnectionLink(connection, GetConnectionLabelButton);
    }

    /// <summary>
    /// Label factory passed to UpdateConnectionLink. Each call builds a new 10-point RadButton
    /// showing the given text and wired to the click handler from the constructor.
    /// </summary>
    private RadButton GetConnectionLabelButton(string content)
    {
        var button = new RadButton
        {
            Content = content,
            FontSize = 10
        };
        button.Click += ButtonClickEvent;
        return button;

    }
}
