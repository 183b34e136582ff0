/*
 * Pastes the clipboard contents into a sequence diagram as an undoable command, and keeps the
 * diagram and its sequence's step and zone data in step with each other. Execute first refuses to
 * paste a cross-sequence step whose twin step is not also on the clipboard. It then clones each
 * step shape and creates a matching new step in the sequence, gives each cross-sequence pair a
 * fresh shared identifier, and clones text shapes and connections. All pasted items are placed
 * relative to the mouse and recorded in Items. Undo removes exactly those items and their step
 * data, and Redo puts the same objects back, so Execute must run before either of them.
 */
using System.Windows;
using System.Windows.Input;
using Bridelor.Core;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;
using ICommand = Telerik.Windows.Diagrams.Core.ICommand;
#pragma warning disable

namespace GarreZa.Pages.SequenceEditors.View;

/// <summary>
/// Command object that holds the target diagram, the sequence whose steps back the diagram's
/// shapes, and a click handler for connection label buttons.
/// </summary>
internal class PasteCommand(string name, RadDiagram diagram, BridelorCreatorSequence seq, RoutedEventHandler buttonClickEvent) : ICommand
{
    private RoutedEventHandler ButtonClickEvent { get; } = buttonClickEvent;
    private RadDiagram Diagram { get; } = diagram;
    private BridelorCreatorSequence Seq { get; } = seq;

    public string Name { get; set; } = name;

    /// <summary>
    /// The shapes, text shapes and connections created by the last Execute, in creation order. Undo
    /// and Redo act on this list, so it stays null until Execute has run.
    /// </summary>
    private List<IDiagramItem> Items { get; set; }

    #region ICommand Members

    /// <summary>
    /// Pasting is always allowed here; an empty clipboard just yields an empty Items list.
    /// </summary>
    public bool CanExecute(object state)
    {
        return true;
    }

    /// <summary>
    /// Re-adds the same shape, step and connection objects that Undo removed, rather than cloning
    /// again, so identifiers given out by Execute stay valid.
    /// </summary>
    public void Redo()
    {
        // Unselect all elements
        foreach (var item in Diagram.SelectedItems.OfType<IDiagramItem>().ToList())
        {
            item.IsSelected = false;
        }

        // Paste step boxes as far as they were removed when Undone (i.e. get the boxes back)
        // The steps are the unerwlying data of the boxes, see SequenceEditorPage.xaml.cs:ToolBox_ButtonClick
        foreach (var sh in Items.OfType<RadDiagramShape>())
        {
            // Only step boxes carry a step in Tag; for any other shape the data part is skipped
            // and only the visual shape is re-added.
            var sp = sh.Tag as BridelorCreatorStepBase;
            if (sp != null)
            {
                // Add the underwlying step data along with existing possible system zones
                Seq.Steps.Add(sp);
                // The step's own zones are put back into the sequence so that it holds both the
                // step and the zones Undo took away with it.
                if (sp is BridelorCreatorStepWithSystemZone stepWithZones && stepWithZones.SystemZones.Any())
                {
                    foreach (var zone in stepWithZones.SystemZones)
                    {
                        Seq.Zones.Add(zone);
                    }
                }
            }

            // Add the visual step box, carying the magical Tag thanks to which the step is discernible (for RadMessageBox stuff)
            Diagram.AddShape(sh, null, false);
        }

        // Select the pasted items again
        foreach (var item in Items)
        {
            item.IsSelected = true;
        }
        // Paste links back
        foreach (var con in Items.OfType<IConnection>())
        {
            // Connections are added after all shapes so that their source and target shapes are
            // already in the diagram.
            Diagram.AddConnection(con, false);
        }
    }

    /// <summary>
    /// Builds the paste from ClipBoardLogicLayerHelper.ItemsInClipBoard. If a cross-sequence twin
    /// check fails, it returns after the warning, before any item is added and with Items left
    /// empty.
    /// </summary>
    public void Execute(object state)
    {
        // A new list replaces the previous run's items, so Undo and Redo only ever touch the
        // latest paste.
        Items = new List<IDiagramItem>(ClipBoardLogicLayerHelper.ItemsInClipBoard.Count);

        // Only shapes whose Tag holds a step are cloned as steps, and Distinct keeps a shape that
        // is listed twice from being pasted twice.
        List<RadDiagramShape> shapesToClone = ClipBoardLogicLayerHelper.ItemsInClipBoard
            .OfType<RadDiagramShape>()
            .Where(x => x.Tag is BridelorCreatorStepBase)
            .Distinct()
            .ToList();

        List<RadDiagramTextShape> textShapesToClone = ClipBoardLogicLayerHelper.ItemsInClipBoard.OfType<RadDiagramTextShape>().Distinct().ToList();

        // Maps each original clipboard shape to its clone, so copied connections can be reattached
        // to the new shapes further down; the size given is only the starting capacity.
        Dictionary<RadDiagramShape, RadDiagramShape> clonedShapes = new(shapesToClone.Count * 3);

        // Runs before cloning so that start-shape flags are settled on the clipboard steps before
        // they are copied.
        CheckStartShapesBeforePaste(shapesToClone);

        // Deselect all elements
        foreach (var item in Diagram.SelectedItems.OfType<IDiagramItem>().ToList())
        {
            item.IsSelected = false;
        }

        // With an empty clipboard the offset stays (0,0) and the Min calls below are never
        // reached, since Min throws on an empty sequence.
        var paste = new Point(0, 0);
        if (ClipBoardLogicLayerHelper.ItemsInClipBoard.Any())
        {
            // Try to get mousepos in diagram
            var minPos = new Point();
            // The top-left corner of the bounding box around all clipboard items becomes the
            // anchor that is moved to the paste point.
            minPos.X = ClipBoardLogicLayerHelper.ItemsInClipBoard.Min(x => x.Bounds.Left);
            minPos.Y = ClipBoardLogicLayerHelper.ItemsInClipBoard.Min(y => y.Bounds.Top);

            paste = GetMousePosInDiagram(Diagram);
            // Offset = paste point minus anchor. Example: items with min Left 120 and min Top 40
            // and a paste point of (300,200) give an offset of (180,160), so a shape at (150,60)
            // lands at (330,220) and the group keeps its layout.
            paste.Offset(-minPos.X, -minPos.Y);
        }

        // Maps each old cross-sequence ID to a new Guid, so the pasted pairs are linked to each
        // other and not to the pairs they were copied from.
        Dictionary<Guid, Guid> crossSequencesMapOldNewIds = new ();

        // Clone shapes. Create new step inctances having new IDs, assign them unique cross sequence identifiers, where applicable.
        // Print a info when copying an incomplete pair of cross sequence steps
        List<BridelorCreatorStepBase> steps = new();
        // The original steps behind the shapes to clone, used only to check that every
        // cross-sequence step has its twin among them.
        List<BridelorCreatorStepBase> clipBoardSteps = new();
        foreach (var sh in shapesToClone)
        {
            clipBoardSteps.Add(((FrameworkElement)sh).Tag as BridelorCreatorStepBase);
        }

        // Each of the four cross-sequence kinds asks for its partner step and compares it by
        // reference with the clipboard steps. One missing partner aborts the whole paste, which
        // happens before anything has been added to the diagram or the sequence.
        foreach (var step in clipBoardSteps)
        {
            if (step is BridelorCreatorStepCrossSequenceMasterSetter setter)
            {
                var getter = setter.GetMasterGetterStep();
                if (!clipBoardSteps.Any(mg => mg == getter))
                {
                    BridelorMessageBox.ShowWarningMessage(
                        $"Please always copy cross-sequence steps along with their corresponding twin steps.{Environment.NewLine}{Environment.NewLine}The copying is aborted.");
                    return;
                }
            }

            if (step is BridelorCreatorStepCrossSequenceMasterGetter getter2)
            {
                var masterSetter = getter2.GetMasterSetterStep();
                if (!clipBoardSteps.Any(mg => mg == masterSetter))
                {
                    BridelorMessageBox.ShowWarningMessage(
                        $"Please always copy cross-sequence steps along with their corresponding twin steps.{Environment.NewLine}{Environment.NewLine}The copying is aborted.");
                    return;
                }
            }

            if (step is BridelorCreatorStepCrossSequenceSlaveGetter getter3)
            {
                var slaveSetter = getter3.GetSlaveSetterStep();
                if (!clipBoardSteps.Any(mg => mg == slaveSetter))
                {
                    BridelorMessageBox.ShowWarningMessage(
                        $"Please always copy cross-sequence steps along with their corresponding twin steps.{Environment.NewLine}{Environment.NewLine}The copying is aborted.");
                    return;
                }
            }

            if (step is BridelorCreatorStepCrossSequenceSlaveSetter setter2)
            {
                var getter = setter2.GetSlaveGetterStep();
                if (!clipBoardSteps.Any(mg => mg == getter))
                {
                    BridelorMessageBox.ShowWarningMessage(
                        $"Please always copy cross-sequence steps along with their corresponding twin steps.{Environment.NewLine}{Environment.NewLine}The copying is aborted.");
                    return;
                }
            }
        }

        // For each step shape: clone the visual, create a new step in Seq bound to it, add it to
        // the diagram, and record it for undo and for reattaching connections.
        foreach (var shape in shapesToClone)
        {
            var shapeClone = CloneShape(shape, paste);
            var stepToCopyFrom = ((FrameworkElement)shape).Tag as BridelorCreatorStepBase;
            var stepClone = AddNewStepsToShape(Seq, stepToCopyFrom, shapeClone);
            // Add throws on a duplicate key, which the Distinct above rules out.
            clonedShapes.Add(shape, shapeClone);
            Diagram.AddShape(shapeClone, addNewBoundShape: false);
            Items.Add(shapeClone);

            steps.Add(stepClone);
            // Each clone first takes its source's old CrossSequenceID. Only master setters and
            // slave getters register a new Guid for that ID, once per ID, so both steps of a pair
            // later resolve to the same new value.
            if (stepClone is BridelorCreatorStepCrossSequenceMasterSetter newMasterSetter)
            {
                if (stepToCopyFrom is BridelorCreatorStepCrossSequenceMasterSetter oldMasterSetter)
                {
                    newMasterSetter.CrossSequenceID = oldMasterSetter.CrossSequenceID;
                    if (!crossSequencesMapOldNewIds.ContainsKey(oldMasterSetter.CrossSequenceID))
                    {
                        crossSequencesMapOldNewIds.Add(oldMasterSetter.CrossSequenceID , Guid.NewGuid());
                    }
                }
            }
            if (stepClone is BridelorCreatorStepCrossSequenceSlaveGetter newSlaveGetter)
            {
                if (stepToCopyFrom is BridelorCreatorStepCrossSequenceSlaveGetter oldSlaveGetter)
                {
                    newSlaveGetter.CrossSequenceID = oldSlaveGetter.CrossSequenceID;
                    if (!crossSequencesMapOldNewIds.ContainsKey(oldSlaveGetter.CrossSequenceID))
                    {
                        crossSequencesMapOldNewIds.Add(oldSlaveGetter.CrossSequenceID, Guid.NewGuid());
                    }
                }
            }
            // Master getters and slave setters only copy the old ID. Their mapping comes from the
            // partner step with the same ID, whose presence the twin check above requires.
            if (stepClone is BridelorCreatorStepCrossSequenceMasterGetter newMasterGetter)
            {
                if (stepToCopyFrom is BridelorCreatorStepCrossSequenceMasterGetter oldMasterGetter)
                {
                    newMasterGetter.CrossSequenceID = oldMasterGetter.CrossSequenceID;
                }
            }
            if (stepClone is BridelorCreatorStepCrossSequenceSlaveSetter newSlaveSetter)
            {
                if (stepToCopyFrom is BridelorCreatorStepCrossSequenceSlaveSetter oldSlaveSetter)
                {
                    newSlaveSetter.CrossSequenceID = oldSlaveSetter.CrossSequenceID;
                }
            }
        }

        // Second pass: swaps every copied old ID for its new Guid. This runs only after all clones
        // exist, because a getter may come before its setter in shapesToClone.
        foreach (var step in steps)
        {
            if (step is BridelorCreatorStepCrossSequenceMasterSetter someStepSetter)
            {
                someStepSetter.CrossSequenceID = crossSequencesMapOldNewIds[someStepSetter.CrossSequenceID];
            }
            if (step is BridelorCreatorStepCrossSequenceMasterGetter someStepGetter)
            {
                someStepGetter.CrossSequenceID = crossSequencesMapOldNewIds[someStepGetter.CrossSequenceID];
            }
            if (step is BridelorCreatorStepCrossSequenceSlaveGetter someStepSlaveGetter)
            {
                someStepSlaveGetter.CrossSequenceID = crossSequencesMapOldNewIds[someStepSlaveGetter.CrossSequenceID];
            }
            if (step is BridelorCreatorStepCrossSequenceSlaveSetter someStepSlaveSetter)
            {
                someStepSlaveSetter.CrossSequenceID = crossSequencesMapOldNewIds[someStepSlaveSetter.CrossSequenceID];
            }
        }

        // Zones for a cross-sequence pair are created once per pair, from the setter side for
        // master pairs and from the getter side for slave pairs, after both steps carry their new
        // shared ID.
        foreach (var step in steps.OfType<BridelorCreatorStepCrossSequenceMasterSetter>())
        {
            BridelorSystemLayerHelper.AddCrossSequenceMasterSystemZones(Seq, step, step.GetMasterGetterStep());
        }
        foreach (var step in steps.OfType<BridelorCreatorStepCrossSequenceSlaveGetter>())
        {
            BridelorSystemLayerHelper.AddCrossSequenceSlaveSystemZones(Seq, step, step.GetSlaveSetterStep());
        }

        // Clone text shapes
        foreach (var sh in textShapesToClone)
        {
            // Text shapes are moved by the same offset as the steps, so they keep their place
            // relative to the pasted steps.
            var shClone = CloneShape(sh, paste);
            // A new TextShapeContent is built with the clone's Id, so the pasted text is tied to
            // the new shape and not to the original.
            string text = (sh.Content as TextShapeContent).Text;
            var tsc = new TextShapeContent()
            {
                Text = text,
                ShapeID = shClone.Id
            };
            shClone.Content = tsc;
            Diagram.AddShape(shClone, addNewBoundShape: false);
            Items.Add(shClone);
        }
        // Clone connections, attaching them to the cloned source and target shapes where present
        var conShapesToClone = ClipBoardLogicLayerHelper.ItemsInClipBoard.OfType<RadDiagramConnection>().ToList();
        // A connection whose source or target shape was not cloned keeps a null end and stays only
        // at its shifted start or end point.
        foreach (var con in conShapesToClone)
        {
            RadDiagramShape sourceClone = null;
            RadDiagramShape targetClone = null;

            // The lookup is by the original shape object, so only ends that point at a shape
            // copied in this paste get reattached.
            if (con.Source is RadDiagramShape sourceShape && clonedShapes.TryGetValue(sourceShape, out var sourceCloneLocal))
            {
                sourceClone = sourceCloneLocal;
            }

            if (con.Target is RadDiagramShape targetShape && clonedShapes.TryGetValue(targetShape, out var targetCloneLocal))
            {
                targetClone = targetCloneLocal;
            }

            RadDiagramConnection conClone = CloneConnection(con, sourceClone, targetClone, paste);
            Diagram.AddConnection(conClone, false);
            Items.Add(conClone);
        }

        // Selecting every pasted item lets the user move the whole pasted group at once; all
        // earlier selections were cleared above.
        foreach (var item in Items)
        {
            item.IsSelected = true;
        }
        // Make possible link labels available after paste of links
        foreach (var connection in Items.OfType<IConnection>())
        {
            // Passing GetConnectionLabelButton lets each pasted link build its label button, wired
            // to the click handler this command was given.
            SequenceLogicLayerView.UpdateConnectionLink(connection, GetConnectionLabelButton);
        }

    }

    /// <summary>
    /// Removes the pasted steps with their step data, then the connections, reversing Execute.
    /// </summary>
    public void Undo(object state)
    {
        // Remove added items
        foreach (var sh in Items.OfType<RadDiagramShape>())
        {
            //This removes the underwlying step data of the box, see SequenceEditorPage.xaml.cs:ToolBox_ButtonClick
            //  along with possible system zones
            var step = (sh.Tag as BridelorCreatorStepBase);
            if (step != null)
            {
                // RemoveStep is given the sequence and the diagram as well as the step, so the
                // step's data, including its zones, is removed along with it.
                SequenceLogicLayerView.RemoveStep(Seq, step, Diagram);
            }

            // The actual remove of the visual step box
            Diagram.RemoveShape(sh, false);
        }
        foreach (var con in Items.OfType<IConnection>())
        {
            Diagram.RemoveConnection(con, false);
        }
    }

    /// <summary>
    /// Allows a single start step: if a pasted step is marked as start and the diagram already has
    /// one, the start flag is cleared on the pasted steps. The flag is changed on the clipboard
    /// step objects themselves.
    /// </summary>
    private void CheckStartShapesBeforePaste(IEnumerable<RadDiagramShape> shapes)
    {
        // The cast is never null here, since Execute passes only shapes whose Tag is a step.
        if (shapes.Where(x => (x.Tag as BridelorCreatorStepBase).IsStartShape).Any())
        {
            // Unlike the check above, this uses a type test, because diagram shapes such as text
            // shapes may have no step in Tag.
            if (Diagram.Shapes.OfType<RadDiagramShape>().Where(x => (x.Tag is BridelorCreatorStepBase a) && a.IsStartShape).Any())
            {
                foreach (var shape in shapes.Where(x => (x.Tag as BridelorCreatorStepBase).IsStartShape))
                {
                    (shape.Tag as BridelorCreatorStepBase).IsStartShape = false;
                }
            }
        }
    }

    /// <summary>
    /// Factory for the small label button shown on a connection, wired to the click handler given
    /// to the constructor.
    /// </summary>
    private RadButton GetConnectionLabelButton(string content)
    {
        RadButton result = new()
        {
            Content = content,
            FontSize = 10
        };
        result.Click += ButtonClickEvent;
        return result;
    }

    #endregion ICommand Members

    /// <summary>
    /// Copies a step shape's geometry, size, rotation and brushes, shifted by offset. The new shape
    /// has no Tag or content; AddNewStepsToShape supplies those.
    /// </summary>
    internal static RadDiagramShape CloneShape(RadDiagramShape shapeToClone, Point offset)
    {
        RadDiagramShape result = new()
        {
            X = shapeToClone.X + offset.X,
            Y = shapeToClone.Y + offset.Y,
            Geometry = shapeToClone.Geometry?.CloneCurrentValue(),
            Width = shapeToClone.Width,
            Height = shapeToClone.Height,
            RotationAngle = shapeToClone.RotationAngle,
            IsEditable = shapeToClone.IsEditable,
            UseDefaultConnectors = false,
            Background = shapeToClone.Background?.Clone(),
            Foreground = shapeToClone.Foreground?.Clone(),
            FontWeight = shapeToClone.FontWeight,
            BorderBrush = shapeToClone.BorderBrush,
            Stroke = shapeToClone.Stroke?.Clone()
        };
        // Clears any connectors the new shape already has, then rebuilds the source's connectors
        // by name and offset, so connector positions on copied connections still line up.
        result.Connectors.Clear();
        foreach (var conn in shapeToClone.Connectors)
        {
            result.Connectors.Add(new RadDiagramConnector()
            {
                Offset = conn.Offset,
                Name = conn.Name
            });
        }
        return result;
    }

    /// <summary>
    /// Text shape version: copies layout, template and font settings, shifted by offset, and leaves
    /// the shape with no connectors.
    /// </summary>
    internal static RadDiagramTextShape CloneShape(RadDiagramTextShape shapeToClone, Point offset)
    {
        RadDiagramTextShape result = new()
        {
            X = shapeToClone.X + offset.X,
            Y = shapeToClone.Y + offset.Y,
            Width = shapeToClone.Width,
            Height = shapeToClone.Height,
            RotationAngle = shapeToClone.RotationAngle,
            IsEditable = shapeToClone.IsEditable,
            UseDefaultConnectors = false,
            Background = shapeToClone.Background?.Clone(),
            Foreground = shapeToClone.Foreground?.Clone(),
            FontWeight = shapeToClone.FontWeight,
            BorderBrush = shapeToClone.BorderBrush,
            Stroke = shapeToClone.Stroke?.Clone(),
            ContentTemplate = shapeToClone.ContentTemplate,
            EditTemplate = shapeToClone.EditTemplate,
            FontSize = shapeToClone.FontSize,
            HorizontalAlignment = shapeToClone.HorizontalAlignment,
            VerticalAlignment = shapeToClone.VerticalAlignment,
            HorizontalContentAlignment = shapeToClone.HorizontalContentAlignment,
            VerticalContentAlignment = shapeToClone.VerticalContentAlignment,
            FontStyle = shapeToClone.FontStyle,
            FontFamily = shapeToClone.FontFamily,
            FontStretch = shapeToClone.FontStretch
        };
        result.Connectors.Clear();
        return result;
    }

    /// <summary>
    /// Builds a copy of a connection moved by offset and attached to the given clone shapes, either
    /// of which may be null.
    /// </summary>
    internal static RadDiagramConnection CloneConnection(RadDiagramConnection conToClone, RadDiagramShape source, RadDiagramShape target, Point offset)
    {
        RadDiagramConnection conClone = new();
        // A serialize and restore round trip copies the general settings; the fields set below
        // then override what must differ for the pasted copy.
        conClone.SetFromSerializationInfo(conToClone.Serialize());

        // Every pasted connection becomes a Bezier curve, whatever type the source had.
        conClone.ConnectionType = ConnectionType.Bezier;
        conClone.StartPoint = new Point(conToClone.StartPoint.X + offset.X, conToClone.StartPoint.Y + offset.Y);
        conClone.EndPoint = new Point(conToClone.EndPoint.X + offset.X, conToClone.EndPoint.Y + offset.Y);

        conClone.SourceConnectorPosition = conToClone.SourceConnectorPosition;
        conClone.TargetConnectorPosition = conToClone.TargetConnectorPosition;

        conClone.Target = target;
        conClone.Source = source;

        conClone.IsModified = conToClone.IsModified;

        // Custom curve handles are copied only when the source was hand-edited and has both a
        // start and an end Bezier handle. Both are shifted by the same offset, so the curve keeps
        // its shape.
        if (conToClone.IsModified)
        {
            if (conToClone.ManipulationPoints.Any(x => x.Type == ManipulationPointType.BezierEndHandle))
            {
                if (conToClone.ManipulationPoints.Any(x => x.Type == ManipulationPointType.BezierStartHandle))
                {
                    Point hndStart = conToClone.ManipulationPoints.Single(x => x.Type == ManipulationPointType.BezierStartHandle).Position;
                    hndStart.Offset(offset.X, offset.Y);
                    Point hndEnd = conToClone.ManipulationPoints.Single(x => x.Type == ManipulationPointType.BezierEndHandle).Position;
                    hndEnd.Offset(offset.X, offset.Y);

                    conClone.SetBezierHandles(hndStart, hndEnd);
                }
            }
        }

        return conClone;
    }

    /// <summary>
    /// Creates a new step in seq of the same kind as stepToCopyFrom and binds it both ways to
    /// shapeNew, through Tag, Shape and DiagramShapeID. It copies the general step settings and
    /// returns the new step, and it throws ArgumentException for any other step kind.
    /// </summary>
    internal static BridelorCreatorStepBase AddNewStepsToShape(BridelorCreatorSequence seq, BridelorCreatorStepBase stepToCopyFrom, RadDiagramShape shapeNew)
    {
        BridelorCreatorStepBase creatorStep;
        // Each branch asks seq for a new step with its own ID instead of copying the source step,
        // so the copy never shares identity with the original.
        switch (stepToCopyFrom)
        {
            case BridelorCreatorStep step:
                creatorStep = seq.AddStep();
                shapeNew.Tag = creatorStep;
                creatorStep.Shape = shapeNew;
                creatorStep.DiagramShapeID = shapeNew.Id;
                break;
            // Cross-sequence steps get their step ID from GetNextStepId, which is also put into
            // the label passed to the Add method.
            case BridelorCreatorStepCrossSequenceMasterGetter:
                {
                    long stepIdCmg = seq.GetNextStepId();
                    creatorStep = seq.AddStepCrossSequenceMasterGetter(stepIdCmg, $"CrossSeq Master Getter {stepIdCmg}");
                    shapeNew.Tag = creatorStep;
                    creatorStep.Shape = shapeNew;
                    creatorStep.DiagramShapeID = shapeNew.Id;
                    break;
                }
            case BridelorCreatorStepCrossSequenceMasterSetter:
                {
                    long stepIdCms = seq.GetNextStepId();
                    creatorStep = seq.AddStepCrossSequenceMasterSetter(stepIdCms, $"CrossSeq Master Getter {stepIdCms}");
                    shapeNew.Tag = creatorStep;
                    creatorStep.Shape = shapeNew;
                    creatorStep.DiagramShapeID = shapeNew.Id;
                    break;
                }
            // A new slave getter keeps the same MasterSetter reference as its source.
            case BridelorCreatorStepCrossSequenceSlaveGetter stepToCopyFrom2CrossSlaveGetter:
                {
                    long stepIdCgs = seq.GetNextStepId();
                    creatorStep = seq.AddStepCrossSequenceSlaveGetter(stepIdCgs, $"CrossSeq Slave Getter {stepIdCgs}");
                    shapeNew.Tag = creatorStep;
                    creatorStep.Shape = shapeNew;
                    creatorStep.DiagramShapeID = shapeNew.Id;
                    (creatorStep as BridelorCreatorStepCrossSequenceSlaveGetter).MasterSetter = stepToCopyFrom2CrossSlaveGetter.MasterSetter;
                }
                break;
            case BridelorCreatorStepCrossSequenceSlaveSetter:
                {
                    long stepIdCss = seq.GetNextStepId();
                    creatorStep = seq.AddStepCrossSequenceSlaveSetter(stepIdCss, $"CrossSeq Slave Setter {stepIdCss}");
                    shapeNew.Tag = creatorStep;
                    creatorStep.Shape = shapeNew;
                    creatorStep.DiagramShapeID = shapeNew.Id;
                }
                break;
            // Decision, loop and timer steps get their system zones created here. Cross-sequence
            // zones are added later in Execute, once the paired IDs are known.
            case BridelorCreatorStepDecision:
                creatorStep = seq.AddStepDecision();
                shapeNew.Tag = creatorStep;
                creatorStep.Shape = shapeNew;
                creatorStep.DiagramShapeID = shapeNew.Id;
                BridelorSystemLayerHelper.AddDecisionSystemZones(seq, creatorStep as BridelorCreatorStepDecision);
                break;
            case BridelorCreatorStepJump:
                creatorStep = seq.AddStepJump();
                shapeNew.Tag = creatorStep;
                creatorStep.Shape = shapeNew;
                creatorStep.DiagramShapeID = shapeNew.Id;
                break;
            case BridelorCreatorStepJumpAbsolute:
                creatorStep = seq.AddStepJumpAbsolute();
                shapeNew.Tag = creatorStep;
                creatorStep.Shape = shapeNew;
                creatorStep.DiagramShapeID = shapeNew.Id;
                break;
            case BridelorCreatorStepLoop:
                creatorStep = seq.AddStepRepeater();
                shapeNew.Tag = creatorStep;
                creatorStep.Shape = shapeNew;
                creatorStep.DiagramShapeID = shapeNew.Id;
                BridelorSystemLayerHelper.AddRepeaterSystemZones(seq, creatorStep as BridelorCreatorStepLoop);
                break;
            case BridelorCreatorStepTimer:
                creatorStep = seq.AddStepTimer();
                shapeNew.Tag = creatorStep;
                creatorStep.Shape = shapeNew;
                creatorStep.DiagramShapeID = shapeNew.Id;
                BridelorSystemLayerHelper.AddTimerSystemZones(seq, creatorStep as BridelorCreatorStepTimer);
                break;
            default:
                throw new ArgumentException("Unsupported step type.", nameof(stepToCopyFrom));
        }

        // Shows the step object itself as the shape's content through the application-wide
        // "ShapeContent" template, and stops the box from being edited in place.
        shapeNew.HorizontalContentAlignment = HorizontalAlignment.Center;
        shapeNew.VerticalContentAlignment = VerticalAlignment.Center;
        shapeNew.ContentTemplate = (DataTemplate)Application.Current.Resources["ShapeContent"];
        shapeNew.Content = creatorStep;

        shapeNew.IsEditable = false;

        // The copied Name replaces whatever name the Add method gave the step, so the pasted step
        // keeps its source's name.
        creatorStep.Name = stepToCopyFrom.Name;
        creatorStep.GroupName = stepToCopyFrom.GroupName;
        creatorStep.HmiDisplayText = stepToCopyFrom.HmiDisplayText;
        creatorStep.StepTimeout = stepToCopyFrom.StepTimeout;
        creatorStep.StepTimeoutAdditional = stepToCopyFrom.StepTimeoutAdditional;
        creatorStep.StepTimeoutDisable = stepToCopyFrom.StepTimeoutDisable;



        return creatorStep;
    }

    /// <summary>
    /// Gets a clickable position in the diagram, primarily to paste shapes on it.
    /// The result is within the Diagram’s extent and aligned with the diagram’s grid.
    /// </summary>
    /// <param name="diagram">Instance of RadDiagram control for which the position is desired.</param>
    /// <returns>The most local position with respect to the diagram’s extant.</returns>
    internal static Point GetMousePosInDiagram(RadDiagram diagram)
    {
        // Turns the mouse position into a paste point inside the visible part of the diagram,
        // snapped to a 10-unit grid.
        Point mousePos = Mouse.GetPosition(diagram);

        // Where the mouse lies across the control, as a fraction of its size; it can fall outside
        // 0..1 when the mouse is off the control.
        double xRatio = (mousePos.X - diagram.Position.X) / diagram.ActualWidth;
        double yRatio = (mousePos.Y - diagram.Position.Y) / diagram.ActualHeight;
        // Clamping to 0.1..0.9 keeps the paste point away from the viewport's edges. For example,
        // 50 units into a 1000-wide control gives 0.05, which becomes 0.1.
        xRatio = Math.Min(xRatio, 0.9);
        xRatio = Math.Max(xRatio, 0.1);
        // Example for X: with viewport Left 13, Width 800 and a ratio of 0.5, the position is 413;
        // 413/10 = 41.3 rounds to 41, giving 410. Math.Round rounds a midpoint to the even number,
        // so 42.5 becomes 42.
        yRatio = Math.Min(yRatio, 0.9);
        yRatio = Math.Max(yRatio, 0.1);

        // NOTE: As there is a grid then snap mousePos to that grid using Round with desired precision
        return new Point(Math.Round((diagram.Viewport.Left + (diagram.Viewport.Width * xRatio)) / 10) * 10, Math.Round((diagram.Viewport.Top + (diagram.Viewport.Height * yRatio)) / 10) * 10);
    }
}
