/*
 * Builds the flowchart shapes for each kind of sequence step and handles the ribbon and menu
 * buttons that add them to the diagram. Each builder takes an existing step, or creates a new one
 * in seq when given null, then places a shape through MakeShape at GetNextShapePosition and
 * applies the ID and details toggles. It then adds connectors from a per-shape list, sets the
 * flowchart geometry and links step and shape both ways through Tag, Shape and DiagramShapeID.
 * When the decision and cross-sequence builders create a new step, they also return companion
 * steps, shapes and connections. The click handlers pass the results to AddShapeToDiagram or
 * AddShapesToDiagram, and the auto-connect helpers choose a source shape and then either insert or
 * connect the new items.
 */
using Calsavex.Wpf.View;
using Bridelor.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;

namespace GarreZa.Pages.SequenceEditors.View
{
    public partial class SequenceLogicLayerView : UserControlBase, IBridelorSequenceEditor
    {
        /// <summary>
        /// Makes the jump shape.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns></returns>
        private Telerik.Windows.Controls.RadDiagramShape MakeJumpShape(BridelorCreatorStepBase? step)
        {
            // A null step means a new jump step is created in seq. A non-null step is used as
            // given and only receives a new shape, so the sequence itself is not changed.
            if (step is null)
            {
                step = seq.AddStepJump();
            }

            // The position comes from GetNextShapePosition, and MakeShape gets the 80x60 size and
            // fill colour; the connectors, geometry and links are added to the returned shape
            // afterwards.
            Point location = GetNextShapePosition();
            var shape = MakeShape(step, location, new Size(80, 60), Color.FromArgb(255, 69, 107, 226));

            // IsChecked is a bool?, so a null (indeterminate) toggle leaves the step untouched. An
            // unchecked toggle also leaves the step's current visibility as it is, because this
            // code only ever switches the ID and details labels on.
            if (RadRibbonToggleButtonStepID.IsChecked != null)
            {
                if ((bool)RadRibbonToggleButtonStepID.IsChecked)
                {
                    step.LogicLayerShowID = Visibility.Visible;
                }
            }
            if (RadRibbonToggleButtonMoreDetails.IsChecked != null)
            {
                if ((bool)RadRibbonToggleButtonMoreDetails.IsChecked)
                {
                    step.LogicLayerShowDetails = Visibility.Visible;
                }
            }

            // Add the connectors to each shape.
            foreach (var connectorInfo in HexagonShapeConnectors)
            {
                // Each connector copies its Offset and Name from HexagonShapeConnectors.
                // Connections choose connectors by these names through SourceConnectorPosition and
                // TargetConnectorPosition, such as "right" and "left".
                shape.Connectors.Add(new RadDiagramConnector
                {
                    Offset = connectorInfo.Point,
                    Name = connectorInfo.Name
                });
            }

            // The flowchart outline replaces the shape's default geometry. The connectors added
            // above keep their relative offsets on the new outline.
            shape.Geometry = ShapeFactory.GetShapeGeometry(FlowChartShapeType.PreparationShape);

            // The two-way link lets diagram code reach the step from shape.Tag and lets step code
            // reach the shape through Shape and DiagramShapeID. DiagramShapeID copies the Id the
            // shape has at this moment.
            shape.Tag = step;
            step.Shape = shape;
            step.DiagramShapeID = shape.Id;
            return shape;
        }

        /// <summary>
        /// Makes the jump absolute shape.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns></returns>
        private Telerik.Windows.Controls.RadDiagramShape MakeJumpAbsoluteShape(BridelorCreatorStepBase? step)
        {
            // Same null handling as the jump builder, but the new step comes from
            // seq.AddStepJumpAbsolute.
            if (step is null)
            {
                step = seq.AddStepJumpAbsolute();
            }

            Point location = GetNextShapePosition();
            var shape = MakeShape(step, location, new Size(80, 60), Color.FromArgb(255, 4, 50, 146));

            if (RadRibbonToggleButtonStepID.IsChecked != null)
            {
                if ((bool)RadRibbonToggleButtonStepID.IsChecked)
                {
                    step.LogicLayerShowID = Visibility.Visible;
                }
            }
            if (RadRibbonToggleButtonMoreDetails.IsChecked != null)
            {
                if ((bool)RadRibbonToggleButtonMoreDetails.IsChecked)
                {
                    step.LogicLayerShowDetails = Visibility.Visible;
                }
            }

            // Add the connectors to each shape.
            foreach (var connectorInfo in RightArrowShapeConnectors)
            {
                // Connector offsets and names come from RightArrowShapeConnectors, so they match
                // the off-page-connector outline set below.
                shape.Connectors.Add(new RadDiagramConnector
                {
                    Offset = connectorInfo.Point,
                    Name = connectorInfo.Name
                });
            }

            shape.Geometry = ShapeFactory.GetShapeGeometry(FlowChartShapeType.OffPageConnectionShape);

            // The step and its shape are linked in both directions, in the same way as for the
            // jump shape.
            shape.Tag = step;
            step.Shape = shape;
            step.DiagramShapeID = shape.Id;
            return shape;
        }

        /// <summary>
        /// Makes the loop shape.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns></returns>
        private Telerik.Windows.Controls.RadDiagramShape MakeLoopShape(BridelorCreatorStepBase? step)
        {
            // A null step creates a new repeater step in seq before its shape is built.
            if (step is null)
            {
                step = seq.AddStepRepeater();
            }

            Point location = GetNextShapePosition();
            var shape = MakeShape(step, location, new Size(80, 60), Color.FromArgb(255, 160, 20, 40));

            if (RadRibbonToggleButtonStepID.IsChecked != null)
            {
                if ((bool)RadRibbonToggleButtonStepID.IsChecked)
                {
                    step.LogicLayerShowID = Visibility.Visible;
                }
            }
            if (RadRibbonToggleButtonMoreDetails.IsChecked != null)
            {
                if ((bool)RadRibbonToggleButtonMoreDetails.IsChecked)
                {
                    step.LogicLayerShowDetails = Visibility.Visible;
                }
            }

            // Add the connectors to each shape.
            foreach (var connectorInfo in LoopShapeConnectors)
            {
                // Connector offsets and names come from LoopShapeConnectors, so they match the
                // begin-loop outline.
                shape.Connectors.Add(new RadDiagramConnector
                {
                    Offset = connectorInfo.Point,
                    Name = connectorInfo.Name
                });
            }

            shape.Geometry = ShapeFactory.GetShapeGeometry(FlowChartShapeType.BeginLoopShape);

            shape.Tag = step;
            step.Shape = shape;
            step.DiagramShapeID = shape.Id;
            return shape;

        }

        /// <summary>
        /// Makes the decision shapes.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns></returns>
        private IList<Telerik.Windows.Diagrams.Core.IDiagramItem> MakeDecisionShapes(BridelorCreatorStepBase? step)
        {
            // makeStepPaths is true only for a newly created decision. Only then are the two path
            // steps and the end step generated; an existing decision yields just its own shape.
            bool makeStepPaths = false;
            if (step is null)
            {
                step = seq.AddStepDecision();
                makeStepPaths = true;
            }

            Point location = GetNextShapePosition();
            // The decision shape is 100 tall, not 60, so lifting it by 20 puts its centre where a
            // 60-tall shape's centre would be. For example, a next position of Y 200 gives a top
            // at 180 and a centre at 230, which equals 200 + 30.
            location.Y = location.Y - 20;
            var shape = MakeShape(step, location, new Size(100, 100), Color.FromArgb(255, 127, 81, 161));

            if (RadRibbonToggleButtonStepID.IsChecked != null)
            {
                if ((bool)RadRibbonToggleButtonStepID.IsChecked)
                {
                    step.LogicLayerShowID = Visibility.Visible;
                }
            }
            if (RadRibbonToggleButtonMoreDetails.IsChecked != null)
            {
                if ((bool)RadRibbonToggleButtonMoreDetails.IsChecked)
                {
                    step.LogicLayerShowDetails = Visibility.Visible;
                }
            }

            // Add the connectors to each shape.
            foreach (var connectorInfo in RhombusShapeConnectors)
            {
                shape.Connectors.Add(new RadDiagramConnector
                {
                    Offset = connectorInfo.Point,
                    Name = connectorInfo.Name
                });
            }

            shape.Geometry = ShapeFactory.GetShapeGeometry(FlowChartShapeType.DecisionShape);

            shape.Tag = step;
            step.Shape = shape;
            step.DiagramShapeID = shape.Id;

            // The decision shape comes first in the returned list, before any generated path
            // items.
            var items = new List<IDiagramItem> { shape };
            if (makeStepPaths)
            {
                // MakeStepShape(null) creates a new step in seq for each of the three shapes, and
                // each is then renamed. With spacing s, path 1 sits at X + 100 + s + 30 and Y + s,
                // directly to the right of the decision.
                var shape1 = MakeStepShape(null);
                shape1.X = location.X + shape.Width + shapeSpace + 30;
                shape1.Y = location.Y + shapeSpace;
                (shape1.Tag as BridelorCreatorStepBase).Name = "Step Path 1";
                // Path 2 shares path 1's X and sits below the decision at Y + 100 + s, which lines
                // up with the decision's bottom connector.
                var shape2 = MakeStepShape(null);
                shape2.X = shape1.X;
                shape2.Y = location.Y + shape.Height + shapeSpace;
                (shape2.Tag as BridelorCreatorStepBase).Name = "Step Path 2";
                // The end step goes one path-shape width plus s + 30 further right, at path 1's
                // height, so both paths can join into it.
                var shape3 = MakeStepShape(null);
                shape3.X = shape1.X + shape1.Width + shapeSpace + 30;
                shape3.Y = location.Y + shapeSpace;
                (shape3.Tag as BridelorCreatorStepBase).Name = "Step End";
                (step as BridelorCreatorStepDecision).Path1 = (shape1.Tag as BridelorCreatorStepBase);
                (step as BridelorCreatorStepDecision).Path2 = (shape2.Tag as BridelorCreatorStepBase);
                // The list order is decision, path 1, path 2 and end, followed by the four
                // connections added below.
                items.AddRange(new[] { shape1, shape2, shape3 });
                // The decision's right connector feeds path 1 and its bottom connector feeds path
                // 2. Each connection carries a label built by GetConnectionLabelButton.
                items.Add(new RadDiagramConnection { Source = shape, Target = shape1, SourceConnectorPosition = "right", TargetConnectorPosition = "left", Content = GetConnectionLabelButton("Path1") });
                items.Add(new RadDiagramConnection { Source = shape, Target = shape2, SourceConnectorPosition = "bottom", TargetConnectorPosition = "left", Content = GetConnectionLabelButton("Path2") });
                // Both paths lead into the end step through their right-to-left connectors, which
                // closes the branch.
                items.Add(new RadDiagramConnection { Source = shape1, Target = shape3, SourceConnectorPosition = "right", TargetConnectorPosition = "left" });
                items.Add(new RadDiagramConnection { Source = shape2, Target = shape3, SourceConnectorPosition = "right", TargetConnectorPosition = "left" });
                // zone handling
                seq.AddDecisionSystemZones(step as BridelorCreatorStepDecision, shape1.Tag as BridelorCreatorStep, shape2.Tag as BridelorCreatorStep);

            }
            // Returns a single item for an existing decision, or eight items for a new one: four
            // shapes and four connections.
            return items;
        }

        /// <summary>
        /// Appends one zero for each zone id from 0 to the value returned by seq.GetMaxZoneId. For
        /// example, 3 appends four zeros, and a negative value appends none. The method only
        /// appends, so calling it on a step that already has zone values makes its list longer.
        /// </summary>
        private void AddZoneValues(BridelorCreatorStepBase bridelorCreatorStep)
        {
            int z = seq.GetMaxZoneId();
            for (int i = 0; i <= z; i++)
            {
                bridelorCreatorStep.ZoneValues.Add(0);
            }
        }
        /// <summary>
        /// Makes the cross sequence master shapes.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns></returns>
        private IList<IDiagramItem> MakeCrossSequenceMasterShapes(BridelorCreatorStepBase? step)
        {
            // makeConnected is true only for a newly created setter. Only then is a matching
            // getter step, shape and connection generated.
            bool makeConnected = false;
            List<RadDiagramShape> shapes = new List<RadDiagramShape>();
            if (step is null)
            {
                step = seq.AddStepCrossSequenceMasterSetter();
                // GetNewName picks the lowest free number, such as "CS Master Setter 1", or "CS
                // Master Setter 2" if 1 is taken.
                step.Name = GetNewName("CS Master Setter");
                makeConnected = true;
            }

            Point location = GetNextShapePosition();
            var shape = MakeShape(step, location, new Size(100, 60), Color.FromArgb(255, 241, 151, 32));

            if (RadRibbonToggleButtonStepID.IsChecked != null)
            {
                if ((bool)RadRibbonToggleButtonStepID.IsChecked)
                {
                    step.LogicLayerShowID = Visibility.Visible;
                }
            }
            if (RadRibbonToggleButtonMoreDetails.IsChecked != null)
            {
                if ((bool)RadRibbonToggleButtonMoreDetails.IsChecked)
                {
                    step.LogicLayerShowDetails = Visibility.Visible;
                }
            }

            // Add the connectors to each shape.
            foreach (var connectorInfo in RectangleShapeConnectors)
            {
                shape.Connectors.Add(new RadDiagramConnector
                {
                    Offset = connectorInfo.Point,
                    Name = connectorInfo.Name
                });
            }

            shape.Geometry = ShapeFactory.GetShapeGeometry(FlowChartShapeType.DocumentShape);

            shape.Tag = step;
            step.Shape = shape;
            step.DiagramShapeID = shape.Id;
            // The capacity of 3 covers the setter shape, the getter shape and the connection
            // between them.
            var items = new List<IDiagramItem>(3) { shape };
            if (makeConnected)
            {
                // The getter is constructed directly rather than through a seq.Add method, so it
                // must be added to seq.Steps by hand further down. Its ID is one above the value
                // returned by seq.GetNextStepId.
                var getterStep = new BridelorCreatorStepCrossSequenceMasterGetter() { ID = seq.GetNextStepId() + 1 };
                // The getter's name is built from the setter's, so "CS Master Setter 2" becomes
                // "CS Master Getter 2". Replace changes every occurrence of "Setter" in the name.
                getterStep.Name = step.Name.Replace("Setter", "Getter");
                // we have to add the zone values, that they work on startup
                AddZoneValues(getterStep);
                // Handle the cross sequence in both
                var csName = Bridelor.Core.StringExtensions.AddRandomString("CS_", 6);
                (step as BridelorCreatorStepCrossSequenceMasterSetter).CrossSequenceName = csName;
                (step as BridelorCreatorStepCrossSequenceMasterSetter).CrossSequenceID = getterStep.CrossSequenceID = Guid.NewGuid();
                // The getter joins seq.Steps only after its ID, name, zone values and shared
                // cross-sequence Guid are set. This happens before the system zones for the pair
                // are added.
                seq.Steps.Add(getterStep);
                // zone handling
                seq.AddCrossSequenceMasterSystemZones(step as BridelorCreatorStepCrossSequenceMasterSetter, getterStep);
                // The getter shape is placed one setter width plus shapeSpace to the right, at the
                // same Y, and does not use GetNextShapePosition. It has the same size and colour
                // as the setter.
                var shape2 = MakeShape(getterStep, new Point(location.X + shape.Width + shapeSpace, location.Y), new Size(100, 60), Color.FromArgb(255, 241, 151, 32));
                // The getter gets the same ID and details toggle handling as the setter, so the
                // two shapes look the same.
                if (RadRibbonToggleButtonStepID.IsChecked != null)
                {
                    if ((bool)RadRibbonToggleButtonStepID.IsChecked)
                    {
                        getterStep.LogicLayerShowID = Visibility.Visible;
                    }
                }
                if (RadRibbonToggleButtonMoreDetails.IsChecked != null)
                {
                    if ((bool)RadRibbonToggleButtonMoreDetails.IsChecked)
                    {
                        getterStep.LogicLayerShowDetails = Visibility.Visible;
                    }
                }

                // Add the connectors to each shape.
                foreach (var connectorInfo in RectangleShapeConnectors)
                {
                    shape2.Connectors.Add(new RadDiagramConnector
                    {
                        Offset = connectorInfo.Point,
                        Name = connectorInfo.Name
                    });
                }

                shape2.Geometry = ShapeFactory.GetShapeGeometry(FlowChartShapeType.DocumentShape);

                // The getter is linked to its own shape in the same way as the setter.
                shape2.Tag = getterStep;
                getterStep.Shape = shape2;
                getterStep.DiagramShapeID = shape2.Id;
                items.Add(shape2);
                // The setter's right connector feeds the getter's left connector, which joins the
                // pair visually.
                items.Add(new RadDiagramConnection { Source = shape, Target = shape2, SourceConnectorPosition = "right", TargetConnectorPosition = "left" });
                shapes.AddRange(new[] { shape, shape2 });
            }
            // Returns one shape for an existing step, or the setter shape, the getter shape and
            // their connection for a new pair.
            return items;
        }

        /// <summary>
        /// Makes the cross sequence slave shapes.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns></returns>
        private IList<IDiagramItem> MakeCrossSequenceSlaveShapes(BridelorCreatorStepBase? step)
        {
            // As in the master builder, makeConnected marks a newly created getter that needs a
            // setter partner generated.
            bool makeConnected = false;
            var shapes = new List<RadDiagramShape>();
            if (step is null)
            {
                step = seq.CreateStepCrossSeqSlave();
                // The name gets the lowest free number, for example "CS Slave Getter 1".
                step.Name = GetNewName("CS Slave Getter");
                makeConnected = true;
            }

            Point location = GetNextShapePosition();
            var shape = MakeShape(step, location, new Size(100, 60), Color.FromArgb(255, 34, 139, 34));

            if (RadRibbonToggleButtonStepID.IsChecked != null)
            {
                if ((bool)RadRibbonToggleButtonStepID.IsChecked)
                {
                    step.LogicLayerShowID = Visibility.Visible;
                }
            }
            if (RadRibbonToggleButtonMoreDetails.IsChecked != null)
            {
                if ((bool)RadRibbonToggleButtonMoreDetails.IsChecked)
                {
                    step.LogicLayerShowDetails = Visibility.Visible;
                }
            }

            // Add the connectors to each shape.
            foreach (var connectorInfo in RectangleShapeConnectors)
            {
                shape.Connectors.Add(new RadDiagramConnector
                {
                    Offset = connectorInfo.Point,
                    Name = connectorInfo.Name
                });
            }

            shape.Geometry = ShapeFactory.GetShapeGeometry(FlowChartShapeType.DocumentShape);

            shape.Tag = step;
            step.Shape = shape;
            step.DiagramShapeID = shape.Id;

            var items = new List<IDiagramItem>(3) { shape };
            if (makeConnected)
            {
                // The setter is constructed directly, with an ID one above the value from
                // seq.GetNextStepId, and is added to seq.Steps by hand below.
                var setterStep = new BridelorCreatorStepCrossSequenceSlaveSetter() { ID = seq.GetNextStepId() + 1 };
                // The setter's name mirrors the getter's, so "CS Slave Getter 1" becomes "CS Slave
                // Setter 1".
                setterStep.Name = step.Name.Replace("Getter", "Setter");
                // we have to add the zone values, that they work on startup
                AddZoneValues(setterStep);
                (step as BridelorCreatorStepCrossSequenceSlaveGetter).CrossSequenceID = setterStep.CrossSequenceID = Guid.NewGuid();

                // Only the shared Guid links this pair, and no CrossSequenceName is set here,
                // unlike in the master builder. The setter is added to the sequence before the
                // slave system zones are created.
                seq.Steps.Add(setterStep);
                // zone handling
                seq.AddCrossSequenceSlaveSystemZones(step as BridelorCreatorStepCrossSequenceSlaveGetter, setterStep);

                // The setter shape sits to the right of the getter at the same height, one getter
                // width plus shapeSpace away.
                var shape2 = MakeShape(setterStep, new Point(location.X + shape.Width + shapeSpace, location.Y), new Size(100, 60), Color.FromArgb(255, 34, 139, 34));

                if (RadRibbonToggleButtonStepID.IsChecked != null)
                {
                    if ((bool)RadRibbonToggleButtonStepID.IsChecked)
                    {
                        setterStep.LogicLayerShowID = Visibility.Visible;
                    }
                }
                if (RadRibbonToggleButtonMoreDetails.IsChecked != null)
                {
                    if ((bool)RadRibbonToggleButtonMoreDetails.IsChecked)
                    {
                        setterStep.LogicLayerShowDetails = Visibility.Visible;
                    }
                }

                // Add the connectors to each shape.
                foreach (var connectorInfo in RectangleShapeConnectors)
                {
                    shape2.Connectors.Add(new RadDiagramConnector
                    {
                        Offset = connectorInfo.Point,
                        Name = connectorInfo.Name
                    });
                }
                shape2.Geometry = ShapeFactory.GetShapeGeometry(FlowChartShapeType.DocumentShape);

                shape2.Tag = setterStep;
                setterStep.Shape = shape2;
                setterStep.DiagramShapeID = shape2.Id;
                // The items are ordered getter shape, setter shape, then the right-to-left
                // connection between them.
                items.Add(shape2);
                items.Add(new RadDiagramConnection { Source = shape, Target = shape2, SourceConnectorPosition = "right", TargetConnectorPosition = "left" });
                shapes.AddRange(new[] { shape, shape2 });
            }
            return items;
        }

        /// <summary>
        /// Tries "v 1" first and counts up until no step in seq.Steps has exactly that name. For
        /// example, with "X 1" and "X 2" taken, it returns "X 3". If only "X 2" exists, it returns
        /// "X 1". The comparison uses string ==, so it is case-sensitive.
        /// </summary>
        private string GetNewName(string v)
        {
            int counter = 1;
            var newName = $"{v} {counter}";

            // Each check scans every step, so the cost grows with the number of names already
            // taken.
            if (seq.Steps.Any(d => d.Name == newName))
            {
                counter++;
                newName = $"{v} {counter}";
                while (seq.Steps.Any(d => d.Name == newName))
                {
                    counter++;
                    newName = $"{v} {counter}";
                }
            }
            return newName;
        }

        /// <summary>
        /// Formattings the connection.
        /// </summary>
        /// <param name="connectionStart">The connection start.</param>
        private static void FormattingConnection(IConnection connectionStart)
        {
            (connectionStart as RadDiagramConnection).ConnectionType = ConnectionType.Bezier;
            (connectionStart as RadDiagramConnection).BezierTension = 1.0;
            (connectionStart as RadDiagramConnection).TargetCapType = CapType.Arrow2;
            (connectionStart as RadDiagramConnection).TargetCapSize = new Size(6, 6);
            (connectionStart as RadDiagramConnection).StrokeThickness = 2;
        }

        /// <summary>
        /// Handles the Click event of the RadRibbonButtonAutoFit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void RadRibbonButtonAutoFit_Click(object sender, RoutedEventArgs e)
        {
            // do a security prompt
            string caption = "Auto Layout";
            // The user must confirm, because the layout moves every shape in the diagram. Only a
            // Cancel result stops the layout, and closing this OKCancel box with its close button
            // also returns Cancel.
            string sCaption = "Do you really want to relayout the diagram.";
            MessageBoxResult result = MessageBox.Show(sCaption, caption, MessageBoxButton.OKCancel, MessageBoxImage.Information);
            if (result == MessageBoxResult.Cancel)
            {
                return;
            }
            // These tree settings, growing to the right with 20-unit separations and animated
            // moves, are the ones passed to Layout below.
            var treeLayoutSettings = new TreeLayoutSettings();
            treeLayoutSettings.AnimateTransitions = true;
            treeLayoutSettings.HorizontalSeparation = 20.0;

            treeLayoutSettings.TreeLayoutType = TreeLayoutType.TreeRight;

            treeLayoutSettings.VerticalSeparation = 20.0;
            treeLayoutSettings.KeepComponentsInOneRadialLayout = true;

            var SugiyamaSettings = new SugiyamaSettings()
            {
                HorizontalDistance = 30,
                VerticalDistance = 30,
                Orientation = Telerik.Windows.Diagrams.Core.Orientation.Vertical,
                TotalMargin = new Size(20, 20),
                ShapeMargin = new Size(10, 10)
            };

            // Runs the tree layout over the whole of RadDiagramMain with the settings above.
            RadDiagramMain.Layout(LayoutType.Tree, treeLayoutSettings);
        }

        /// <summary>
        /// Handles the Click event of the RadRibbonButtonAddStep control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void RadRibbonButtonAddStep_Click(object sender, RoutedEventArgs e)
        {
            // Passing null makes MakeStepShape create a new step in seq, and the single shape then
            // goes to AddShapeToDiagram.
            var shape = MakeStepShape(null);
            AddShapeToDiagram(shape, true);
        }

        /// <summary>
        /// Handles the Click event of the RadRibbonButtonAddTimer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void RadRibbonButtonAddTimer_Click(object sender, RoutedEventArgs e)
        {
            var shape = MakeTimerShape(null);
            AddShapeToDiagram(shape, true);
        }

        /// <summary>
        /// Handles the Click event of the RadRibbonButtonAddDecision control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void RadRibbonButtonAddDecision_Click(object sender, RoutedEventArgs e)
        {
            // The decision builder returns several items, so they go through AddShapesToDiagram
            // rather than AddShapeToDiagram.
            var shapes = MakeDecisionShapes(null);
            AddShapesToDiagram(shapes, true);
        }

        /// <summary>
        /// Handles the Click event of the RadRibbonButtonAddConditionalJump control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void RadRibbonButtonAddConditionalJump_Click(object sender, RoutedEventArgs e)
        {
            // This button builds its shape with MakeJumpShape, which creates a new jump step in
            // seq.
            var shape = MakeJumpShape(null);
            AddShapeToDiagram(shape, true);
        }

        /// <summary>
        /// Handles the Click event of the RadMenuItemAddMasterStep control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RadRoutedEventArgs"/> instance containing the event data.</param>
        private void RadMenuItemAddMasterStep_Click(object sender, RadRoutedEventArgs e)
        {
            // Adds a new master setter and getter pair, with their connection, to the diagram in
            // one call.
            var shapes = MakeCrossSequenceMasterShapes(null);
            AddShapesToDiagram(shapes, true);
        }

        /// <summary>
        /// Handles the Click event of the RadMenuItemAddSlaveStep control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RadRoutedEventArgs"/> instance containing the event data.</param>
        private void RadMenuItemAddSlaveStep_Click(object sender, RadRoutedEventArgs e)
        {
            // Adds a new slave getter and setter pair, with their connection, to the diagram in
            // one call.
            var shapes = MakeCrossSequenceSlaveShapes(null);
            AddShapesToDiagram(shapes, true);
        }

        /// <summary>
        /// Handles the Click event of the RadRibbonButtonAddLoop control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void RadRibbonButtonAddLoop_Click(object sender, RoutedEventArgs e)
        {
            // A null step makes MakeLoopShape create a new repeater step in seq before the shape
            // is added.
            var shape = MakeLoopShape(null);
            AddShapeToDiagram(shape, true);
        }

        /// <summary>
        /// Sets the first step if empty.
        /// </summary>
        /// <param name="shape">The shape.</param>
        private void SetFirstStepIfEmpty(RadDiagramShape shape)
        {
            // This check must run before the shape is added to RadDiagramMain; otherwise the
            // diagram already holds a shape and the start flag is never set. Only a Tag of type
            // BridelorCreatorStepBase is marked.
            if (!RadDiagramMain.Shapes.OfType<RadDiagramShape>().Any())
            {
                if (shape.Tag is BridelorCreatorStepBase step)
                {
                    step.IsStartShape = true;
                }
            }
        }

        /// <summary>
        /// Automatics the connect shape if active.
        /// </summary>
        /// <param name="shape">The shape.</param>
        private void AutoConnectShapeIfActive(IDiagramItem shape)
        {
            // Wraps the single item in a one-element list so that the list overload handles both
            // cases.
            AutoConnectShapeIfActive(new List<IDiagramItem>() { shape });
        }

        /// <summary>
        /// Automatics the connect shape if active.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        private void AutoConnectShapeIfActive(IEnumerable<IDiagramItem> shapes)
        {
            // A null or false toggle means the new items are left unconnected.
            if (RadRibbonToggleButtonAutoConnect.IsChecked != null)
            {
                if ((bool)RadRibbonToggleButtonAutoConnect.IsChecked)
                {
                    // Insert mode takes priority. If GetSrcShapeToInsert finds a shape,
                    // AutoInsertShapes handles all the new items, and the plain connect path below
                    // is skipped.
                    var srcShape = GetSrcShapeToInsert();
                    if (srcShape is not null)
                    {
                        AutoInsertShapes(srcShape, shapes);
                        return;
                    }
                    // Without an insert source, a connect source is looked up instead. The target
                    // is the first new RadDiagramShape that has no incoming links.
                    srcShape = GetSrcShapeToConnect();
                    // a helpler to have a source the first time to autoconnect
                    var tgtShape = shapes.OfType<RadDiagramShape>().FirstOrDefault(shape => !shape.IncomingLinks.Any());
                    // If either the source or the target is missing, no connection is made and the
                    // items stay unconnected.
                    if (srcShape is not null && tgtShape is not null)
                    {
                        AutoConnectLastShape(srcShape, tgtShape);
                    }
                }
            }
        }

    }
}
