/*
 * Code-behind for a diagram editor in which each diagram shape stands for a step of the sequence
 * held in seq, with the step object kept in the shape's Tag. The constructor themes the controls
 * and limits zoom. It also blocks the diagram's Ctrl+Z/Ctrl+Y and wires ribbon buttons and menu
 * items as drag sources, with the diagram as the drop target. A drop builds one or more items
 * through the factory chosen by stepType and places the first shape at the pointer. UpdateView
 * reloads the stored diagram XML, reconciles shapes with steps, restores the clickable connection
 * labels, and then validates while two flags hold back reload-driven work. Delete, copy, cut and
 * paste keys run as commands on the diagram's undo/redo service.
 */
using Amarok.Events;
using Calsavex.Aspects;
using Calsavex.Wpf.View;
using GarreZa.Common;
using GarreZa.Pages.Helper;
using GarreZa.Pages.SequenceEditors.ViewModel;
using Bridelor.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Controls.Diagrams.Primitives;
using Telerik.Windows.DragDrop;
using VerticalAlignment = System.Windows.VerticalAlignment;
using Telerik.Windows.Diagrams.Core;
using System.Xml.Linq;
using Telerik.Windows.Controls.Diagrams.Extensions;
using Telerik.Windows.Controls.GridView;
using System.Windows.Documents;
using Telerik.Windows.Controls.Docking;

namespace GarreZa.Pages.SequenceEditors.View
{
    /// <summary>
    /// Interaction logic for SequenceLogicLayerView.xaml
    /// </summary>
    public partial class SequenceLogicLayerView : UserControlBase, IBridelorSequenceEditor
    {

        #region "Global Fields"

        /// <summary>
        /// Set at the start of UpdateView and cleared only after ValidateDiagramAndSortSteps has
        /// returned, so it spans the whole reload.
        /// </summary>
        private bool suspendPropertyChangedEvent;
        private int newSortID = 0;
        private List<RadDiagramShape> selectedShapes;
        private List<BridelorCreatorStepBase> selectedSteps;
        private BridelorCreatorStepType stepType;
        /// <summary>
        /// Names given to the undo/redo commands; only the delete, cut, paste and copy names are
        /// passed in this code.
        /// </summary>
        private const string cmdNameAddItems = "Add items programmatically";
        private const string cmdNameDeleteSelection = "Delete selection";
        private const string cmdNameCutItems = "Cut selection";
        private const string cmdNamePasteItems = "Paste items from clipboard";
        private const string cmdNameCopyItems = "Copy Selection";
        private const string cmdNameMoveItems = "Move items programmatically";
        private Stack<bool> decisionPath1;
        private Stack<bool> decisionPath2;
        private Stack<BridelorCreatorStepBase> decisionsPath1;
        private Stack<BridelorCreatorStepBase> decisionsPath2;
        private int SetTargetShapeStepNewIDCounter;
        /// <summary>
        /// The sequence being edited. UpdateView reads seq.DiagramXML and
        /// DrawLabelsAfterDiagramLoaded reads seq.Steps without a null check, so it must be set
        /// before either runs.
        /// </summary>
        private BridelorCreatorSequence seq;
        /// <summary>
        /// Set together with suspendPropertyChangedEvent in UpdateView but cleared just before
        /// ValidateDiagramAndSortSteps, so that call is not held back by it.
        /// </summary>
        private bool doNotValidate;
        private BridelorLogicLayerCommonProperties stepCommonProperties;
        private double shapeSpace = 20;
        #endregion

        #region "Constructor"
        public SequenceLogicLayerView()
        {
            InitializeComponent();
            this.Initialize<SequenceLogicLayerViewModel>();

            StyleManager.SetTheme(RadDiagramMain, new Expression_DarkTheme());
            StyleManager.SetTheme(RadRibbonView, new Expression_DarkTheme());
            // The toggle buttons start from the diagram's current grid visibility so they agree
            // with what is drawn.
            RadRibbonToggleButtonGrid.IsChecked = BackgroundGrid.GetIsGridVisible(RadDiagramMain);
            RadRibbonToggleButtonPageGrid.IsChecked = BackgroundPageGrid.GetIsGridVisible(RadDiagramMain);
            // DiagramConstants is set through the type, so this zoom range of 0.2 to 4 (20% to
            // 400%) applies to every diagram in the process, not only RadDiagramMain.
            Telerik.Windows.Diagrams.Core.DiagramConstants.MinimumZoom = 0.2;
            Telerik.Windows.Diagrams.Core.DiagramConstants.MaximumZoom = 4;
            // A class input binding applies to every RadDiagram instance; mapping Ctrl+Z and
            // Ctrl+Y to NotACommand makes those gestures run no command on any diagram.
            CommandManager.RegisterClassInputBinding(typeof(RadDiagram), new InputBinding(ApplicationCommands.NotACommand, new KeyGesture(Key.Z, ModifierKeys.Control)));
            CommandManager.RegisterClassInputBinding(typeof(RadDiagram), new InputBinding(ApplicationCommands.NotACommand, new KeyGesture(Key.Y, ModifierKeys.Control)));
            // All palette sources share one drag-start handler; the shape itself is created only
            // when the drop lands on RadDiagramMain.
            DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddStep, OnDragInitialize);
            DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddTimer, OnDragInitialize);
            DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddDecision, OnDragInitialize);
            DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddJumpCond, OnDragInitialize);
            DragDropManager.AddDragInitializeHandler(RadRibbonButtonAddLoop, OnDragInitialize);
            DragDropManager.AddDragInitializeHandler(RadMenuItemAddMasterStep, OnDragInitialize);
            DragDropManager.AddDragInitializeHandler(RadMenuItemAddSlaveStep, OnDragInitialize);
            DragDropManager.AddDropHandler(RadDiagramMain, OnDiagramDrop);
            AddHotKeys();
        }

        private void AddHotKeys()
        {
            try
            {
                // F3 and F4 are bound through this control's CommandBindings, so they act while
                // keyboard focus is inside this control.
                var connectStepsCommand = new RoutedCommand();
                connectStepsCommand.InputGestures.Add(new KeyGesture(Key.F3));
                CommandBindings.Add(new CommandBinding(connectStepsCommand, RadRibbonButtonConnectSteps_Click));

                var fitIntoViewCommand = new RoutedCommand();
                fitIntoViewCommand.InputGestures.Add(new KeyGesture(Key.F4));
                CommandBindings.Add(new CommandBinding(fitIntoViewCommand, RadRibbonButtonFitIntoView_Click));
            }
            catch (Exception)
            {
            }
        }
        #endregion

        private void OnDragInitialize(object sender, DragInitializeEventArgs args)
        {

            // Allowing every effect keeps the drop on the diagram from being refused for its
            // effect type.
            args.AllowedEffects = System.Windows.DragDropEffects.All;
            // The match is on the exact type, so a subclass of RadRibbonButton takes the menu-item
            // branch.
            if (args.OriginalSource.GetType() == typeof(RadRibbonButton))
            {
                var radButton = args.OriginalSource as RadRibbonButton;
                var img = radButton.LargeImage;
                args.DragVisual = new Image()
                {
                    Source = img,
                    Width = 40,
                    Height = 40
                };
            }
            else
            {
                // Menu items (master and slave step) have no large image of their own, so the drag
                // visual uses the large image of the drop-down button that contains them.
                var radButton = args.OriginalSource as RadMenuItem;
                var img = radButton.GetVisualParent<RadRibbonDropDownButton>().LargeImage;
                args.DragVisual = new Image()
                {
                    Source = img,
                    Width = 40,
                    Height = 40
                };
            }
        }

        private void OnDiagramDrop(object sender, System.Windows.DragEventArgs e)
        {
            e.Handled = true;
            var shapes = new List<IDiagramItem>();

            // stepType picks the factory. Decision and the two cross-sequence types return several
            // items, hence AddRange; any other value falls back to a plain step.
            switch (stepType)
            {
                case BridelorCreatorStepType.Step:
                    shapes.Add(MakeStepShape(null));
                    break;
                case BridelorCreatorStepType.Timer:
                    shapes.Add(MakeTimerShape(null));
                    break;
                case BridelorCreatorStepType.Decision:
                    shapes.AddRange(MakeDecisionShapes(null));
                    break;
                case BridelorCreatorStepType.Jump:
                    shapes.Add(MakeJumpShape(null));
                    break;
                case BridelorCreatorStepType.JumpAbsolute:
                    shapes.Add(MakeJumpAbsoluteShape(null));
                    break;
                case BridelorCreatorStepType.Loop:
                    shapes.Add(MakeLoopShape(null));
                    break;
                case BridelorCreatorStepType.CrossSequence:
                    shapes.AddRange(MakeCrossSequenceMasterShapes(null));
                    break;
                case BridelorCreatorStepType.CrossSequenceSlave:
                    shapes.AddRange(MakeCrossSequenceSlaveShapes(null));
                    break;
                default:
                    shapes.Add(MakeStepShape(null));
                    break;
            }

            // Only the first RadDiagramShape is moved to the drop point; the other items from a
            // multi-item factory are not repositioned here.
            var shape = shapes.OfType<RadDiagramShape>().First();
            // GetTransformedPoint turns the control-relative mouse point into diagram coordinates,
            // allowing for pan and zoom; at zoom 2 with no pan, a pointer at (200,100) gives
            // (100,50).
            var position = RadDiagramMain.GetTransformedPoint(e.GetPosition(RadDiagramMain));
            shape.Position = new Point(position.X, position.Y);
            AddShapesToDiagram(shapes, true);
        }

        /// <summary>
        /// Finds a shape that is still open for a new outgoing link. Links whose Content is a
        /// RadButton (the Path/Loop/Jump labels) are ignored, so a decision whose only outgoing
        /// links are labelled Path1 and Path2 still qualifies. Selected shapes are tried first,
        /// then all shapes in diagram order; the result is null if none qualifies or the diagram is
        /// empty.
        /// </summary>
        private RadDiagramShape GetSrcShapeToConnect()
        {
            var shapeToconnect = RadDiagramMain.SelectedItems.OfType<RadDiagramShape>().FirstOrDefault(s => !s.OutgoingLinks.Where(l => !(l.Content is RadButton)).Any());
            if (shapeToconnect == null)
                shapeToconnect = RadDiagramMain.Shapes.OfType<RadDiagramShape>().FirstOrDefault(s => !s.OutgoingLinks.Where(l => !(l.Content is RadButton)).Any());
            return shapeToconnect;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete, copy and cut act only when something is selected and no shape or connection
            // is in text edit mode. Each runs through the undo/redo service so it can be undone as
            // one command.
            if (RadDiagramMain.SelectedItems.Any() && !RadDiagramMain.Shapes.Any(s => s.IsInEditMode) && !RadDiagramMain.Connections.Any(s => s.IsInEditMode))
            {
                // Each branch returns after running its command, but e.Handled stays false, so the
                // key event keeps routing afterwards.
                if (e.Key == Key.Delete)
                {
                    RadDiagramMain.UndoRedoService.ExecuteCommand(new DeleteItemsCommand(cmdNameDeleteSelection, RadDiagramMain, seq, ConnectionLabel_Click));
                    return;
                }
                // Either Ctrl key counts, read from the live keyboard state.
                if (e.Key == Key.C && AnyCtrlKeyDown())
                {
                    RadDiagramMain.UndoRedoService.ExecuteCommand(new CopyCommand(cmdNameCopyItems, RadDiagramMain));
                    return;
                }
                if (e.Key == Key.X && AnyCtrlKeyDown())
                {
                    RadDiagramMain.UndoRedoService.ExecuteCommand(new CutCommand(cmdNameCutItems, RadDiagramMain, seq, ConnectionLabel_Click));
                    return;
                }
            }
            // Paste needs no selection, only that no shape or connection is being edited; Ctrl+V
            // does nothing here while ClipBoardLogicLayerHelper.ItemsInClipBoard is empty.
            if (!RadDiagramMain.Shapes.Any(s => s.IsInEditMode))
            {
                if (!RadDiagramMain.Connections.Any(s => s.IsInEditMode))
                {
                    if (e.Key == Key.V && AnyCtrlKeyDown())
                    {
                        if (ClipBoardLogicLayerHelper.ItemsInClipBoard.Any())
                        {
                            RadDiagramMain.UndoRedoService.ExecuteCommand(new PasteCommand(cmdNamePasteItems, RadDiagramMain, seq, ConnectionLabel_Click));
                            return;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Reads the physical key state at call time rather than the modifiers carried by the
        /// event.
        /// </summary>
        private static bool AnyCtrlKeyDown()
        {
            return Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftCtrl);
        }

        public void UpdateView()
        {
            doNotValidate = suspendPropertyChangedEvent = true;

            // With null or empty DiagramXML, the existing items are kept and only the
            // reconciliation steps below run. Clearing first keeps Load from adding to the old
            // items.
            if (!string.IsNullOrEmpty(seq.DiagramXML))
            {
                RadDiagramMain.Items.Clear();
                RadDiagramMain.Load(seq.DiagramXML);
                RadDiagramMain.IsZoomEnabled = true;
            }

            // DrawLabelsAfterDiagramLoaded comes after the two Check calls because it reads each
            // shape's Tag as its step, and the template pass covers every shape present by then.
            CheckAllStepsForShapes();
            CheckAllShapesForSteps();
            CheckAllShapesForEditableTemplates();
            DrawLabelsAfterDiagramLoaded();
            doNotValidate = false;
            ValidateDiagramAndSortSteps();
            suspendPropertyChangedEvent = false;
            // The final active tool is PointerTool; ConnectorTool is assigned first, so the
            // property changes twice.
            RadDiagramMain.ActiveTool = MouseTool.ConnectorTool;
            RadDiagramMain.ActiveTool = MouseTool.PointerTool;
        }

        private void CheckAllShapesForEditableTemplates()
        {
            // Every RadDiagramShape and RadDiagramTextShape is made editable with its template
            // from application resources. A missing key gives a null template, while a resource of
            // another type makes the cast throw.
            foreach (var shape in RadDiagramMain.Shapes.OfType<RadDiagramShape>())
            {
                shape.IsEditable = true;
                shape.EditTemplate = (DataTemplate)Application.Current.Resources["ShapeEditTemplate"];
            }
            foreach (var shape in RadDiagramMain.Shapes.OfType<RadDiagramTextShape>())
            {
                shape.IsEditable = true;
                shape.EditTemplate = (DataTemplate)Application.Current.Resources["TextShapeEditTemplate"];
            }
        }

        /// <summary>
        /// Two passes restore connection labels. The first labels connections between two
        /// step-tagged shapes by the role the target plays for the source. The second labels jump
        /// connections by their stored connection ids, and because it runs later it overwrites any
        /// label the first pass gave.
        /// </summary>
        private void DrawLabelsAfterDiagramLoaded()
        {
            var connections = RadDiagramMain.Connections;
            foreach (var connection in connections)
            {
                // Connections whose ends are not both shapes carrying step Tags get no label.
                if (connection.Target is RadDiagramShape tgtShape)
                {
                    if (connection.Source is RadDiagramShape srcShape)
                    {
                        if (tgtShape.Tag is BridelorCreatorStepBase tgtStep)
                        {
                            if (srcShape.Tag is BridelorCreatorStepBase srcStep)
                            {
                                if (srcStep is BridelorCreatorStepDecision d)
                                {
                                    // The else-if means that when Path1 and Path2 are the same
                                    // step, the connection is labelled only Path1; a target that
                                    // is neither path gets no label.
                                    if (tgtStep == d.Path1)
                                    {
                                        connection.Content = GetConnectionLabelButton("Path1");
                                    }
                                    else if (tgtStep == d.Path2)
                                    {
                                        connection.Content = GetConnectionLabelButton("Path2");
                                    }
                                }
                                else if (srcStep is BridelorCreatorStepLoop l)
                                {
                                    if (tgtStep == l.LoopingStep)
                                    {
                                        connection.Content = GetConnectionLabelButton("Loop");
                                    }
                                }
                                else if (srcStep is BridelorCreatorStepJump j)
                                {
                                    // A jump slot is matched by target only when it has no stored
                                    // connection id. The slots are checked in turn and a later
                                    // match overwrites: if JumpStep and JumpStep2 are the same
                                    // step with both ids empty, the connection ends up labelled
                                    // Jump2.
                                    if (string.IsNullOrEmpty(j.JumpStepConnectionId1))
                                    {
                                        if (tgtStep == j.JumpStep)
                                        {
                                            connection.Content = GetConnectionLabelButton("Jump1");
                                        }
                                    }
                                    if (string.IsNullOrEmpty(j.JumpStepConnectionId2))
                                    {
                                        if (tgtStep == j.JumpStep2)
                                        {
                                            connection.Content = GetConnectionLabelButton("Jump2");
                                        }
                                    }
                                    if (string.IsNullOrEmpty(j.JumpStepConnectionId3))
                                    {
                                        if (tgtStep == j.JumpStep3)
                                        {
                                            connection.Content = GetConnectionLabelButton("Jump3");
                                        }
                                    }
                                    if (string.IsNullOrEmpty(j.JumpStepConnectionId4))
                                    {
                                        if (tgtStep == j.JumpStep4)
                                        {
                                            connection.Content = GetConnectionLabelButton("Jump4");
                                        }
                                    }
                                    if (string.IsNullOrEmpty(j.JumpStepConnectionId5))
                                    {
                                        if (tgtStep == j.JumpStep5)
                                        {
                                            connection.Content = GetConnectionLabelButton("Jump5");
                                        }
                                    }
                                    if (string.IsNullOrEmpty(j.JumpStepConnectionId6))
                                    {
                                        if (tgtStep == j.JumpStep6)
                                        {
                                            connection.Content = GetConnectionLabelButton("Jump6");
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            // Slots with a stored id are resolved by connection Id, independent of the
            // connection's target step.
            foreach (var stepJump in seq.Steps.OfType<BridelorCreatorStepJump>())
            {
                if (!string.IsNullOrEmpty(stepJump.JumpStepConnectionId1))
                {
                    // Single throws if no connection, or more than one, carries this id.
                    var connection = RadDiagramMain.Connections.Single(d => d.Id == stepJump.JumpStepConnectionId1);
                    connection.Content = GetConnectionLabelButton("Jump1");
                }
                if (!string.IsNullOrEmpty(stepJump.JumpStepConnectionId2))
                {
                    var connection = RadDiagramMain.Connections.Single(d => d.Id == stepJump.JumpStepConnectionId2);
                    connection.Content = GetConnectionLabelButton("Jump2");
                }
                if (!string.IsNullOrEmpty(stepJump.JumpStepConnectionId3))
                {
                    var connection = RadDiagramMain.Connections.Single(d => d.Id == stepJump.JumpStepConnectionId3);
                    connection.Content = GetConnectionLabelButton("Jump3");
                }
                if (!string.IsNullOrEmpty(stepJump.JumpStepConnectionId4))
                {
                    var connection = RadDiagramMain.Connections.Single(d => d.Id == stepJump.JumpStepConnectionId4);
                    connection.Content = GetConnectionLabelButton("Jump4");
                }
                if (!string.IsNullOrEmpty(stepJump.JumpStepConnectionId5))
                {
                    var connection = RadDiagramMain.Connections.Single(d => d.Id == stepJump.JumpStepConnectionId5);
                    connection.Content = GetConnectionLabelButton("Jump5");
                }
                if (!string.IsNullOrEmpty(stepJump.JumpStepConnectionId6))
                {
                    var connection = RadDiagramMain.Connections.Single(d => d.Id == stepJump.JumpStepConnectionId6);
                    connection.Content = GetConnectionLabelButton("Jump6");
                }
            }
        }

        /// <summary>
        /// Labels are clickable buttons wired to ConnectionLabel_Click. The RadButton content is
        /// also how GetSrcShapeToConnect tells labelled connections from plain ones.
        /// </summary>
        private RadButton GetConnectionLabelButton(string content)
        {
            var button = new RadButton
            {
                Content = content,
                FontSize = 10,
            };
            button.Click += ConnectionLabel_Click;
            return button;
        }

        private void DiagramClearSelection()
        {
            // ToList takes a snapshot, so changes to SelectedItems while items are deselected do
            // not disturb the loop.
            foreach (var item in RadDiagramMain.SelectedItems.OfType<IDiagramItem>().ToList())
            {
                item.IsSelected = false;
            }
        }
    }
}
