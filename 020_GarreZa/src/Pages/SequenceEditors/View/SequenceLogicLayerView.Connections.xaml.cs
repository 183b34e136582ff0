/*
 * Keeps the sequence diagram's links and the step model consistent with each other. When the user
 * attaches a link, UpdateConnectionLink or UpdateJumpTarget writes the target into a slot of the
 * source step: a decision path, the loop target or a jump slot. It also labels the link with a
 * button made by a supplied delegate, and dragging a jump link's end away clears its slot.
 * Clicking a label either swaps a decision's or loop's paths or, for a conditional jump, asks for
 * an input zone and stores the slot's operand code in it. ShapeIsValidConnected and
 * ShapeRemoveInvalidLinks check and repair a shape's links against its step, and
 * suspendPropertyChangedEvent is raised around model edits made from diagram events.
 */
using Calsavex.Wpf.View;
using Calsavex.Wpf.ViewModel;
using Bridelor.Core;
using GarreZa.Pages.Parameters.View;
using GarreZa.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using Telerik.Windows.Diagrams.Core;
using static GarreZa.Pages.SequenceEditors.View.SequenceLogicLayerView;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using UserControl = System.Windows.Controls.UserControl;
using GarreZa.Pages.Parameters.ViewModel;

namespace GarreZa.Pages.SequenceEditors.View
{
    /// <summary>
    /// Interaction logic for SequenceLogicLayerView.xaml
    /// </summary>
    public partial class SequenceLogicLayerView : UserControlBase, IBridelorSequenceEditor
    {
        /// <summary>
        /// Checks a shape's outgoing links against the rule for its step type, testing decision,
        /// absolute jump, conditional jump and loop in that order, then any other step; the first
        /// type that matches decides the result.
        /// </summary>
        private bool ShapeIsValidConnected(Telerik.Windows.Controls.RadDiagramShape shape)
        {
            if (shape.Tag is not BridelorCreatorStepBase step)
            {
                return false;
            }

            var outgoingConnections = new List<BridelorCreatorStepBase>();
            // Collects the step of each link's target; links whose target is not a step-tagged
            // shape are ignored, so a dangling link neither helps nor hurts.
            foreach (var connection in this.RadDiagramMain.GetOutgoingConnectionsForShape(shape))
            {
                if (connection.Target is RadDiagramShape target && target.Tag is not null && target.Tag is BridelorCreatorStepBase targetStep)
                {
                    // A second link to a target already seen makes the shape invalid unless the
                    // source shape's tag is a conditional jump, whose slots may share a target.
                    // Example: a decision with two links to step B fails here before its paths are
                    // checked.
                    if (outgoingConnections.Contains(targetStep) && connection.Source is RadDiagramShape jumpShape && jumpShape.Tag is not BridelorCreatorStepJump)
                    {
                        return false;
                    }

                    outgoingConnections.Add(targetStep);
                }
            }

            if (step is BridelorCreatorStepDecision decisionStep)
            {
                // Valid only with exactly two counted targets that are Path1 and Path2. Example:
                // Path1 = B and Path2 = C with links to B and C passes; if Path2 is still null,
                // Contains(null) is false and the check fails.
                return outgoingConnections.Count == 2 && outgoingConnections.Contains(decisionStep.Path1) && outgoingConnections.Contains(decisionStep.Path2);
            }

            if (step is BridelorCreatorStepJumpAbsolute absoluteJumpStep)
            {
                // Needs a single counted link, and it must reach the stored JumpStep.
                return outgoingConnections.Count == 1 && outgoingConnections.Contains(absoluteJumpStep.JumpStep);
            }

            if (step is BridelorCreatorStepJump jumpStep)
            {
                // Checks the links of the shape stored on the step rather than the shape argument,
                // and counts label content rather than slot fields.
                if (jumpStep.Shape != null && jumpStep.Shape is RadDiagramShape target)
                {
                    // Requires exactly one unlabelled link and between one and six labelled ones.
                    // Example: one unlabelled plus three labelled passes; two unlabelled, or one
                    // unlabelled alone, fails.
                    var hasEmptyPath = target.OutgoingLinks.Where(s => s.Content == null).Count() == 1;
                    if (hasEmptyPath)
                    {
                        var hasTruePath = target.OutgoingLinks.Where(s => s.Content != null).Count();
                        if (hasTruePath > 0 && hasTruePath < 7)
                        {
                            return true;
                        }

                        return false;
                    }
                    else { 
                        return false;
                    }
                }

                return false;
            }

            if (step is BridelorCreatorStepLoop loopStep)
            {
                // When the loop has exactly two incoming links and the sources of both, in list
                // order, end a decision path, the step gets an error text and is invalid.
                if (shape.IncomingLinks.Count() == 2 && shape.IncomingLinks.ToList()[0].Source is RadDiagramShape ds && ds.Tag is BridelorCreatorStepBase rb && (rb.IsDecisionPath1EndStep || rb.IsDecisionPath2EndStep))
                {
                    if (shape.IncomingLinks.ToList()[1].Source is RadDiagramShape db && db.Tag is BridelorCreatorStepBase jb && (jb.IsDecisionPath1EndStep || jb.IsDecisionPath2EndStep))
                    {
                        loopStep.ShapeErrorText =
                            "The end of the decision paths are not allowed on a repeater step!" + Environment.NewLine +
                            "Please use an empty step as a decision end step.";

                        return false;
                    }

                }
                // Otherwise valid with fewer than three counted targets, one of them the
                // LoopingStep; a null LoopingStep never matches because counted targets are
                // non-null.
                if (outgoingConnections.Count < 3 && outgoingConnections.Contains(loopStep.LoopingStep))
                {
                    return true;
                }

                return false;
            }


            // Any other step may have at most one counted target.
            return outgoingConnections.Count < 2;
        }

        /// <summary>
        /// Clears a decision path or loop target that no outgoing link reaches any more; other step
        /// types are left as they are.
        /// </summary>
        private static void ShapeRemoveInvalidLinks(RadDiagramShape shape)
        {
            // The query is lazy, so each Contains below re-reads the current outgoing links; only
            // non-null tags of shape targets are kept, so a null path or target is never found and
            // is simply set to null again.
            var validLinksForShape = shape.OutgoingLinks.Where(x => x.Target is RadDiagramShape target && target.Tag is not null).Select(x => ((RadDiagramShape)x.Target).Tag);

            if (shape.Tag is BridelorCreatorStepDecision decisionStep)
            {
                if (!validLinksForShape.Contains(decisionStep.Path1))
                {
                    decisionStep.Path1 = null;
                }

                if (!validLinksForShape.Contains(decisionStep.Path2))
                {
                    decisionStep.Path2 = null;
                }
            }
            else if (shape.Tag is BridelorCreatorStepLoop loopStep)
            {
                if (!validLinksForShape.Contains(loopStep.LoopingStep))
                {
                    loopStep.LoopingStep = null;
                }
            }
        }

        /// <summary>
        /// Marks a link red when either end is unattached or when it leads back to its own shape,
        /// and light grey otherwise; a new brush is made on each call.
        /// </summary>
        private void UpdateConnectionStyle(RadDiagramConnection radDiagramConnection)
        {
            if (radDiagramConnection.Source == null || radDiagramConnection.Target == null || radDiagramConnection.Source == radDiagramConnection.Target)
            {
                radDiagramConnection.Stroke = new SolidColorBrush(Colors.Red);
            }
            else
            {
                radDiagramConnection.Stroke = new SolidColorBrush(Colors.LightGray);
            }
        }

        /// <summary>
        /// Handles the end of a user's drag on a connection end; Detaching and Moving need no work.
        /// </summary>
        private void RadDiagram_ConnectionManipulationCompleted(object sender, Telerik.Windows.Controls.Diagrams.ManipulationRoutedEventArgs e)
        {
            switch (e.ManipulationStatus)
            {
                case ManipulationStatus.Attaching:
                    // The dropped-on shape becomes the target before any slot is updated, since
                    // both helpers read the step from the target's Tag.
                    e.Connection.Target = e.Shape;
                    // The flag stays raised while the step model is edited and is cleared before
                    // the break.
                    suspendPropertyChangedEvent = true;
                    var resued = false;
                    // A link that already carries a button label is being re-attached, so its
                    // named slot is pointed at the new target instead of a fresh slot being
                    // assigned.
                    if (e.Connection.Content != null
                      && e.Connection.Content is Telerik.Windows.Controls.RadButton content)
                    {
                        UpdateJumpTarget(content, e.Connection);
                        resued = true;
                    }

                    if (!resued)
                    {
                        // A new link is added to the diagram, given the first free slot and a
                        // label, then coloured.
                        this.RadDiagramMain.AddConnection(e.Connection, false);
                        UpdateConnectionLink(e.Connection, GetConnectionLabelButton);
                        if (e.Connection is RadDiagramConnection radDiagramConnection)
                        {
                            UpdateConnectionStyle(radDiagramConnection);
                        }
                    }
                    suspendPropertyChangedEvent = false;

                    break;
                case ManipulationStatus.Detaching:
                case ManipulationStatus.Moving:
                    break;
                case ManipulationStatus.Moved:
                    // When a jump link's target end has been dragged off into empty space, the
                    // slot named by its label is cleared; "Jump" and "Jump1" both name the first
                    // slot.
                    if (e.Connection.Content is RadButton btn && e.Connection.Source != null && e.Connection.Target == null && e.Connection.Source is RadDiagramShape srcShape && srcShape.Tag is BridelorCreatorStepJump jump && btn.Content is string jumpName)
                    {
                        switch (jumpName)
                        {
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
                    }

                    break;
            }
        }

        /// <summary>
        /// Points the jump slot or path named by the button text at the new target; for a jump slot
        /// it also records the connection Id, which ties that slot to this link.
        /// </summary>
        private static void UpdateJumpTarget(RadButton btn,  IConnection connection)
        {
            // Acts only when both ends are shapes tagged with steps.
            if (connection.Target is RadDiagramShape targetShape && connection.Source is RadDiagramShape sourceShape && targetShape.Tag is BridelorCreatorStepBase targetStep && sourceShape.Tag is BridelorCreatorStepBase sourceStep)
            {
                // Except for a conditional jump, whose slots may share a target, this does nothing
                // when another link from the same source already reaches this target.
                if(!(sourceStep is BridelorCreatorStepJump) && sourceShape.OutgoingLinks.Any(x=> x != connection && x.Target == targetShape))
                {
                    return;
                }
                // An unknown label hits the default and leaves every slot unchanged.
                if (sourceStep is BridelorCreatorStepJump jumpShape)
                {
                    if (btn.Content is string content)
                    {
                        switch (content)
                        {
                            case "Jump":
                            case "Jump1":
                                jumpShape.JumpStep = targetStep;
                                jumpShape.JumpStepConnectionId1 = connection.Id;
                                break;
                            case "Jump2":
                                jumpShape.JumpStep2 = targetStep;
                                jumpShape.JumpStepConnectionId2 = connection.Id;
                                break;
                            case "Jump3":
                                jumpShape.JumpStep3 = targetStep;
                                jumpShape.JumpStepConnectionId3 = connection.Id;
                                break;
                            case "Jump4":
                                jumpShape.JumpStep4 = targetStep;
                                jumpShape.JumpStepConnectionId4 = connection.Id;
                                break;
                            case "Jump5":
                                jumpShape.JumpStep5 = targetStep;
                                jumpShape.JumpStepConnectionId5 = connection.Id;
                                break;
                            case "Jump6":
                                jumpShape.JumpStep6 = targetStep;
                                jumpShape.JumpStepConnectionId6 = connection.Id;
                                break;
                            default:
                                return;
                        }
                    }
                }
                else if (sourceStep is BridelorCreatorStepDecision decisionStep && btn.Content is string pathName)
                {
                    // Only the labels Path1 and Path2 change a path; any other text is ignored.
                    if (pathName == "Path1")
                    {
                        decisionStep.Path1 = targetStep;
                    }
                    else if (pathName == "Path2")
                    {
                        decisionStep.Path2 = targetStep;
                    }
                }
                else if (sourceStep is BridelorCreatorStepLoop loopStep)
                {
                    // A loop takes the new target whatever the label says, and other step types
                    // fall through unchanged.
                    loopStep.LoopingStep = targetStep;
                }
            }
        }

        /// <summary>
        /// When another link from the same source still reaches the same target, hands the removed
        /// link's label to the first such link. Example: a decision has two links to B and one is
        /// labelled Path1; removing that one moves the Path1 button onto the other.
        /// </summary>
        internal static void RemoveConnectionLinks(Telerik.Windows.Controls.RadDiagram diagram, IConnection connection)
        {
            if (connection.Target is RadDiagramShape targetShape && connection.Source is RadDiagramShape sourceShape && targetShape.Tag is BridelorCreatorStepBase targetStep && sourceShape.Tag is BridelorCreatorStepBase sourceStep)
            {
                var connections =
                    diagram.GetOutgoingConnectionsForShape(sourceShape)
                        .Where(x => x != connection && x.Target == targetShape)
                        .ToList();

                if (connections.Any())
                {
                    // Conditional jumps keep one label per link, so nothing is moved for them.
                    if (connection.Source is RadDiagramShape jumpSrc && jumpSrc.Tag is BridelorCreatorStepJump)
                    {
                        return;
                    }
                    // pass the connection content on to the remaining connection
                    if (connection.Content != null)
                    {
                        connections.First().Content = connection.Content;
                    }
                }
            }
        }

        /// <summary>
        /// Gives a newly attached link the first free slot of its source step and a label that
        /// contentCreaton builds from the slot name.
        /// </summary>
        internal static void UpdateConnectionLink(IConnection connection, ConnectionContentCreaton contentCreaton)
        {
            if (connection.Target is RadDiagramShape targetShape && connection.Source is RadDiagramShape sourceShape && targetShape.Tag is BridelorCreatorStepBase targetStep && sourceShape.Tag is BridelorCreatorStepBase sourceStep)
            {
                // A parallel link to a target the source already reaches is left untouched, except
                // when it comes from a conditional jump.
                if (!(sourceStep is BridelorCreatorStepJump) && sourceShape.OutgoingLinks.Any(x => x != connection && x.Target == targetShape))
                {
                    return;
                }
                if (sourceStep is BridelorCreatorStepDecision decisionShape)
                {
                    // Path1 is filled before Path2; once both are set, the link gets no slot and
                    // keeps its content.
                    if (decisionShape.Path1 is null)
                    {
                        decisionShape.Path1 = targetStep;
                        connection.Content = contentCreaton("Path1");
                    }
                    else if (decisionShape.Path2 is null)
                    {
                        decisionShape.Path2 = targetStep;
                        connection.Content = contentCreaton("Path2");
                    }
                }
                else if (sourceStep is BridelorCreatorStepLoop loopShape)
                {
                    // A loop has a single labelled target, so later links stay unlabelled.
                    if (loopShape.LoopingStep is null)
                    {
                        loopShape.LoopingStep = targetStep;
                        connection.Content = contentCreaton("Loop");
                    }
                }
                else if (sourceStep is BridelorCreatorStepJump jumpShape)
                {
                    // The first link of a conditional jump stays unlabelled and serves as its one
                    // unlabelled path.
                    if (sourceShape.OutgoingLinks.Count() == 1)
                    {
                        return;
                    }

                    // If no other unlabelled link exists, this one becomes the unlabelled path
                    // instead of taking a slot. Example: with link A unlabelled, a new link B
                    // passes both checks and becomes Jump1, and a later link C becomes Jump2.
                    if (!sourceShape.OutgoingLinks.Where(c=>c.Content == null && c.Id != connection.Id).Any())
                    {
                        return;
                    }

                    // Slots fill in order from 1 to 6, each storing the target step and this
                    // link's Id; once all six are taken, a further link gets neither.
                    if (jumpShape.JumpStep is null)
                    {
                        jumpShape.JumpStep = targetStep;
                        jumpShape.JumpStepConnectionId1 = connection.Id;
                        connection.Content = contentCreaton("Jump1");
                    }
                    else if (jumpShape.JumpStep2 is null)
                    {
                        jumpShape.JumpStep2 = targetStep;
                        jumpShape.JumpStepConnectionId2 = connection.Id;
                        connection.Content = contentCreaton("Jump2");
                    }
                    else if (jumpShape.JumpStep3 is null)
                    {
                        jumpShape.JumpStep3 = targetStep;
                        jumpShape.JumpStepConnectionId3 = connection.Id;
                        connection.Content = contentCreaton("Jump3");
                    }
                    else if (jumpShape.JumpStep4 is null)
                    {
                        jumpShape.JumpStep4 = targetStep;
                        jumpShape.JumpStepConnectionId4 = connection.Id;
                        connection.Content = contentCreaton("Jump4");
                    }
                    else if (jumpShape.JumpStep5 is null)
                    {
                        jumpShape.JumpStep5 = targetStep;
                        jumpShape.JumpStepConnectionId5 = connection.Id;
                        connection.Content = contentCreaton("Jump5");
                    }
                    else if (jumpShape.JumpStep6 is null)
                    {
                        jumpShape.JumpStep6 = targetStep;
                        jumpShape.JumpStepConnectionId6 = connection.Id;
                        connection.Content = contentCreaton("Jump6");
                    }
                }
                else if (sourceStep is BridelorCreatorStepJumpAbsolute jumpAbsoluteStep)
                {
                    // An absolute jump records only its first target and adds no label.
                    if (jumpAbsoluteStep.JumpStep is null)
                    {
                        jumpAbsoluteStep.JumpStep = targetStep;
                    }
                }
                else
                {
                    // Links from other steps carry no label.
                    connection.Content = null;
                }
            }
        }

        /// <summary>
        /// Runs when a link's label button is clicked; the button's parent is the link.
        /// </summary>
        private void ConnectionLabel_Click(object sender, EventArgs e)
        {
            var content = sender as RadButton;
            if (content is not null && content.Parent is RadDiagramConnection connection)
            {
                var source = connection.Source as RadDiagramShape;
                if (source != null)
                {
                    // A conditional jump's label opens a zone picker, while a label from any other
                    // source swaps paths.
                    if (source.Tag is BridelorCreatorStepJump srcShape)
                    {
                        var path = connection.Content as RadButton;
                        if (path is not null)
                        {
                            // update zone

                            var window = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent("Select input zone for conditional jump", "");
                            var selectionView = new SelectZoneInView();
                            selectionView.Zones = srcShape.ParentSequence.AllInputZones;
                            var wnd = new ContainerWindow(window, selectionView) { Owner = Global.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                            // The OK button starts disabled.
                            wnd.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);

                            var selectionResult = wnd.ShowDialog();

                            // Only an accepted dialog changes zone values.
                            if (selectionResult.HasValue && selectionResult.Value)
                            {
                                if (path.Content is string content2)
                                {
                                    // Each label maps to an operand code: "Jump" to 13, and
                                    // "Jump1" through "Jump6" to 21 through 26. The code is first
                                    // cleared from every zone of ParentSequence.Zones that holds
                                    // it, then written at the chosen zone's ZoneValueIndex.
                                    switch (content2)
                                    {
                                        case "Jump":
                                            ResetCurrentOperand(srcShape, 13);
                                            // The cast throws if the selected zone is not a
                                            // BridelorCreatorZoneBase.
                                            srcShape.ZoneValues[((BridelorCreatorZoneBase)selectionView.SelectedZoneIn).ZoneValueIndex] = 13;
                                            break;
                                        case "Jump1":
                                            ResetCurrentOperand(srcShape, 21);
                                            srcShape.ZoneValues[((BridelorCreatorZoneBase)selectionView.SelectedZoneIn).ZoneValueIndex] = 21;
                                            break;
                                        case "Jump2":
                                            ResetCurrentOperand(srcShape, 22);
                                            srcShape.ZoneValues[((BridelorCreatorZoneBase)selectionView.SelectedZoneIn).ZoneValueIndex] = 22;
                                            break;
                                        case "Jump3":
                                            ResetCurrentOperand(srcShape, 23);
                                            srcShape.ZoneValues[((BridelorCreatorZoneBase)selectionView.SelectedZoneIn).ZoneValueIndex] = 23;
                                            break;
                                        case "Jump4":
                                            ResetCurrentOperand(srcShape, 24);
                                            srcShape.ZoneValues[((BridelorCreatorZoneBase)selectionView.SelectedZoneIn).ZoneValueIndex] = 24;
                                            break;
                                        case "Jump5":
                                            ResetCurrentOperand(srcShape, 25);
                                            srcShape.ZoneValues[((BridelorCreatorZoneBase)selectionView.SelectedZoneIn).ZoneValueIndex] = 25;
                                            break;
                                        case "Jump6":
                                            ResetCurrentOperand(srcShape, 26);
                                            srcShape.ZoneValues[((BridelorCreatorZoneBase)selectionView.SelectedZoneIn).ZoneValueIndex] = 26;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Path swapping runs with the flag raised, and ValidateDiagramAndSortSteps
                        // is called after the flag is cleared.
                        suspendPropertyChangedEvent = true;
                        ShapeSwitchPaths(source);
                        suspendPropertyChangedEvent = false;
                        ValidateDiagramAndSortSteps();
                    }
                }
            }
        }

        /// <summary>
        /// Sets to 0 every zone value of the jump that equals the given code; when there is no
        /// ParentSequence, nothing changes.
        /// </summary>
        private void ResetCurrentOperand(BridelorCreatorStepJump jump, int operandToReset)
        {
            if (jump.ParentSequence is not null)
            {
                foreach (var zone in jump.ParentSequence.Zones)
                {
                    if (jump.ZoneValues[zone.ZoneValueIndex] == operandToReset)
                    {
                        jump.ZoneValues[zone.ZoneValueIndex] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the two outgoing paths of a decision or loop, or flips the label of a lone
        /// decision link.
        /// </summary>
        private void ShapeSwitchPaths(RadDiagramShape shape)
        {
            if (shape.Tag is BridelorCreatorStepBase stepShape)
            {
                var outConnections = RadDiagramMain.GetOutgoingConnectionsForShape(shape).ToList();
                if (outConnections.Count == 2)
                {
                    // The swap runs only when the shape passes ShapeIsValidConnected or is a
                    // conditional jump.
                    if (ShapeIsValidConnected(shape) || stepShape is BridelorCreatorStepJump)
                    {
                        // The two link labels are exchanged first, so for a loop the label already
                        // sits on the new looping link when its target is read below.
                        var conId = outConnections[0].Content;
                        outConnections[0].Content = outConnections[1].Content;
                        outConnections[1].Content = conId;

                        if (stepShape is BridelorCreatorStepDecision decisionStep)
                        {
                            var path = decisionStep.Path1;
                            decisionStep.Path1 = decisionStep.Path2;
                            decisionStep.Path2 = path;
                        }
                        else if (stepShape is BridelorCreatorStepLoop loopStep)
                        {
                            // SingleOrDefault expects at most one labelled link; with none,
                            // LoopingStep becomes null.
                            loopStep.LoopingStep = ((RadDiagramShape)outConnections.SingleOrDefault(x => x.Content != null)?.Target)?.Tag as BridelorCreatorStepBase;
                        }
                        else
                        {
                            // Only decisions and loops are swapped; any other step reaching this
                            // point, a conditional jump included, throws.
                            throw new NotImplementedException();
                        }                      
                    }
                }
                else if (outConnections.Count == 1)
                {
                    // A lone link without a button label is left alone.
                    if (outConnections[0].Content is RadButton content)
                    {
                        if (stepShape is BridelorCreatorStepDecision decision)
                        {
                            if (content.Content is string str)
                            {
                                // Any label text other than Path1 becomes Path1. Example: a single
                                // link labelled Path1 to B, with Path1 = B and Path2 = null, ends
                                // up labelled Path2 with Path1 = null and Path2 = B.
                                if (str == "Path1")
                                {
                                    content.Content = "Path2";
                                }
                                else
                                {
                                    content.Content = "Path1";
                                }
                                var path = decision.Path1;
                                decision.Path1 = decision.Path2;
                                decision.Path2 = path;
                            }
                        }
                        else if(stepShape is BridelorCreatorStepLoop)
                        {
                        }
                        else
                        {
                            // Steps other than decision and loop throw here too, while a loop's
                            // lone link is left as it is.
                            throw new NotImplementedException();
                        }
                    }
                }
            }
        }
    }
}
