/*
 * Cuts the diagram selection. It copies the selection, records the affected shapes and
 * connections, removes them from the diagram, and removes each shape's step from the sequence. The
 * recorded lists are kept so Undo can restore the steps, zones, shapes, connections and connection
 * labels, and Redo can remove them again. Items and Cons2update are set only by Execute, so Undo
 * and Redo rely on Execute having run first on the same instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Bridelor.Core;
using Telerik.Windows.Controls;
using Telerik.Windows.Diagrams.Core;

using GarreZa.Pages.SequenceEditors.View;

using ICommand = Telerik.Windows.Diagrams.Core.ICommand;

namespace GarreZa
{
    internal class CutCommand : ICommand

    {
        public string Name { get; set; }

        RadDiagram Diagram { get; }

        BridelorCreatorSequence Seq { get; }

        /// <summary>
        /// Holds the selected items, plus every unselected connection that touches one of them, so
        /// that those dangling connections are removed and restored along with the shapes.
        /// </summary>
        List<IDiagramItem> Items { get; set; }

        /// <summary>
        /// Selected connections whose source shape stays on the diagram; their links are removed on
        /// cut and rebuilt on undo.
        /// </summary>
        List<IConnection> Cons2update { get; set; }

        /// <summary>
        /// Click handler attached to every label button built by GetConnectionLabelButton when
        /// links are rebuilt on undo.
        /// </summary>
        RoutedEventHandler ButtonClickEvent { get; set; }

        public CutCommand(string name, RadDiagram diagram, BridelorCreatorSequence seq, RoutedEventHandler buttonClickEvent)
        {
            this.Seq = seq;
            this.Name = name;
            this.Diagram = diagram;
            this.ButtonClickEvent = buttonClickEvent;
        }

        public bool CanExecute(object state)
        {
            return true;
        }

        public void Execute(object state)
        {
            Diagram.Copy();
            Items = Diagram.SelectedItems.OfType<IDiagramItem>().ToList();
            ClipBoardLogicLayerHelper.ItemsInClipBoard.Clear();
            // The shared clipboard gets only the selected items, before the attached connections
            // are added to Items below.
            ClipBoardLogicLayerHelper.ItemsInClipBoard.AddRange(Items);

            // Add conns
            Items.AddRange(Diagram.Connections.Where(con =>
            {
                // Keeps an unselected connection when any item in the selection is its source or
                // target; selected connections are already in Items.
                return !con.IsSelected && Items.Where(shape =>
                    shape == con.Target || shape == con.Source).Any();
            }));

            // A connection qualifies only when its source is a RadDiagramShape that is not being
            // cut. For example, a selected link from an unselected shape S to a selected shape T
            // is kept here, because S remains.
            Cons2update = Diagram.SelectedItems.OfType<IConnection>().Where(x =>
                {
                    RadDiagramShape i = x.Source as RadDiagramShape;
                    return i != null && !Items.Contains(i);
                }).ToList();

            // CUT
            foreach (IConnection con in Cons2update)
            {
                // Links are detached before any connection or shape is removed, while the source
                // shape and connection are still on the diagram.
                SequenceLogicLayerView.RemoveConnectionLinks(Diagram, con);
            }
            foreach (var conn in Items.OfType<IConnection>())
            {
                // The false flag keeps the removal off the diagram's own undo history; this
                // command's Undo restores it instead.
                Diagram.RemoveConnection(conn, false);
            }
            // Connections are removed before shapes. Each shape's step is taken out of the
            // sequence before the shape leaves the diagram.
            foreach (var item in Items.OfType<RadDiagramShape>())
            {
                BridelorCreatorStepBase ctx = item.Tag as BridelorCreatorStepBase;
                if (ctx is not null)
                {
                    SequenceLogicLayerView.RemoveStep(Seq, ctx, Diagram);
                }
                Diagram.RemoveShape(item, false);
            }
        }

        /// <summary>
        /// Repeats the removal part of Execute with the stored lists, without copying again or
        /// changing the shared clipboard.
        /// </summary>
        public void Redo()
        {
            foreach (IConnection con in Cons2update)
            {
                SequenceLogicLayerView.RemoveConnectionLinks(Diagram, con);
            }
            foreach (var conn in Items.OfType<IConnection>())
            {
                Diagram.RemoveConnection(conn, false);
            }
            foreach (var item in Items.OfType<RadDiagramShape>())
            {
                BridelorCreatorStepBase ctx = item.Tag as BridelorCreatorStepBase;
                if (ctx is not null)
                {
                    SequenceLogicLayerView.RemoveStep(Seq, ctx, Diagram);
                }
                Diagram.RemoveShape(item, false);
            }
        }

        public void Undo(object state)
        {
            // Shapes are added back before connections so that every connection's source and
            // target exist when it is reattached.
            foreach (var item in Items.OfType<IShape>())
            {
                // This part of code seems strange, but undo will delete the step from the collection.
                // With this step we fill it back ;-)
                if (item is RadDiagramShape rdi && rdi.Tag is BridelorCreatorStepBase ctx)
                {
                    Seq.Steps.Add(ctx);
                    // A step with system zones also puts each of those zones back into the
                    // sequence's zone list.
                    if (ctx is BridelorCreatorStepWithSystemZone swz && swz.SystemZones.Any())
                    {
                        foreach (var zone in swz.SystemZones)
                        {
                            Seq.Zones.Add(zone);
                        }
                    }
                }
                Diagram.AddShape(item);
            }
            foreach (var conn in Items.OfType<IConnection>())
            {
                Diagram.AddConnection(conn, false);
            }
            foreach (IConnection con in Cons2update)
            {
                // Runs last, after the shapes and connections are back. GetConnectionLabelButton
                // is passed as the factory for any label buttons the update needs.
                SequenceLogicLayerView.UpdateConnectionLink(con, GetConnectionLabelButton);
            }
        }

        // Helper method
        Telerik.Windows.Controls.RadButton GetConnectionLabelButton(string content)
        {
            // Builds a 10-point RadButton showing the given text and wires the click handler
            // passed to the constructor, so every rebuilt label reacts the same way.
            var btn = new Telerik.Windows.Controls.RadButton()
            {
                Content = content,
                FontSize = 10,
            };
            btn.Click += ButtonClickEvent;
            return btn;
        }
    }
}
