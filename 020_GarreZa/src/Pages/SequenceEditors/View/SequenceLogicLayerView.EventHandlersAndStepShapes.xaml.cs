using Calsavex.Wpf.View;
using PdfSharpCore.Pdf;
using Bridelor.Core;
using GarreZa.Pages.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Telerik.Windows.Controls;
using DrawingColor = System.Windows.Media.Color;
using Telerik.Windows.Diagrams.Core;
using Telerik.Windows.Controls.FileDialogs;
using Telerik.Windows.Data;
using UserControl = System.Windows.Controls.UserControl;
using Newtonsoft.Json.Serialization;
using System.Windows.Media.Animation;
using static Bridelor.Core.BridelorCreatorSequenceTypeLevel3Base;
using System.Media;
using PdfSharpCore.Drawing;
using PdfSharpCore.Drawing.Layout;
using PdfSharpCore.Utils;

namespace GarreZa.Pages.SequenceEditors.View
{
    /// <summary>
    /// Interaction logic for SequenceLogicLayerView.xaml
    /// </summary>
    public partial class SequenceLogicLayerView : UserControlBase, IBridelorSequenceEditor
    {
        #region Event Handlers

        private void RadDiagram_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            
            // The grid is set before selectedSteps is rebuilt below, so StepCommonPropertyChanged
            // uses the steps of this selection only once the loop has filled the list.
            SetPropertyGrid(e);
            // The Connect Steps button is turned off first and turned on again only when exactly
            // two steps are selected.
            RadRibbonButtonConnectSteps.IsEnabled = false;

            //set all Cross Sequence shapes Double Arrows to hide so we only see them for the shapes selected (selected shapes function below will set Cross shapes to visible)
            foreach(IBridelorCreatorStepCrossSequence crossItem in seq.Steps.OfType<IBridelorCreatorStepCrossSequence>())
            {
                (crossItem as BridelorCreatorStepBase).LogicLayerShowCrossSequenceIcon = Visibility.Hidden;
            }

            //multiple shapes could be selected, get selected shapes
            if (RadDiagramMain.SelectedItems != null && RadDiagramMain.SelectedItems.Any())
            {
                if (selectedShapes == null) selectedShapes = new List<RadDiagramShape>();
                if (selectedSteps == null) selectedSteps = new List<BridelorCreatorStepBase>();
                // The lists are reused and cleared rather than replaced, so code holding a
                // reference to them sees the new selection.
                selectedShapes.Clear();
                selectedSteps.Clear();

                foreach (object item in RadDiagramMain.SelectedItems)
                {
                    if (item is RadDiagramShape shape)
                    {
                        selectedShapes.Add(shape);

                        //find tag
                        if (shape.Tag is BridelorCreatorStepBase bridelorStep)
                        {
                            selectedSteps.Add(bridelorStep);
                        }
                    }
                }

                //Disable Connect Step Button if too many steps are selected as we cannot know which ones to connect
                if (selectedSteps.Count == 2)
                {
                    RadRibbonButtonConnectSteps.IsEnabled = true;
                }

                //If only one shape selected check if it is a Cross Sequence shape, then set LogicLayerShowCrossSequenceIcon to visible
                if (selectedSteps.Count == 1)
                {
                    //Master Getter selected so show visible
                    if (selectedSteps[0] is BridelorCreatorStepCrossSequenceMasterGetter gettei)
                    {
                        //get setter step
                        BridelorCreatorStepCrossSequenceMasterSetter? setteio = gettei.GetMasterSetterStep();
                        if (setteio != null)
                        {
                            // The partner's icon is shown only when the partner is actually drawn
                            // on this diagram; a partner with no shape is left alone.
                            if (setteio.Shape is RadDiagramShape)
                            {
                                gettei.LogicLayerShowCrossSequenceIcon = Visibility.Visible;
                                setteio.LogicLayerShowCrossSequenceIcon = Visibility.Visible;
                            }
                        }
                    }

                    //Master Setter selected so show visible
                    if (selectedSteps[0] is BridelorCreatorStepCrossSequenceMasterSetter setteri)
                    {
                        //get getter step
                        BridelorCreatorStepCrossSequenceMasterGetter? gettero = setteri.GetMasterGetterStep();
                        if (gettero != null)
                        {
                            if (gettero.Shape is RadDiagramShape)
                            {
                                setteri.LogicLayerShowCrossSequenceIcon = Visibility.Visible;
                                gettero.LogicLayerShowCrossSequenceIcon = Visibility.Visible;
                            }
                        }
                    }

                    //Slave Setter selected so show visible
                    if (selectedSteps[0] is BridelorCreatorStepCrossSequenceSlaveSetter slavesetteri)
                    {
                        //get getter step
                        BridelorCreatorStepCrossSequenceSlaveGetter? slavegettero = slavesetteri.GetSlaveGetterStep();
                        if (slavegettero != null)
                        {
                            if (slavegettero.Shape is RadDiagramShape)
                            {
                                slavesetteri.LogicLayerShowCrossSequenceIcon = Visibility.Visible;
                                slavegettero.LogicLayerShowCrossSequenceIcon = Visibility.Visible;
                            }
                        }
                    }

                    // Slave Getter selected
                    if (selectedSteps[0] is BridelorCreatorStepCrossSequenceSlaveGetter slavegetteri)
                    {
                        //get setter step
                        BridelorCreatorStepCrossSequenceSlaveSetter? slavesettero = slavegetteri.GetSlaveSetterStep();
                        if (slavesettero != null)
                        {
                            if (slavesettero.Shape is RadDiagramShape)
                            {
                                slavegetteri.LogicLayerShowCrossSequenceIcon = Visibility.Visible;
                                slavesettero.LogicLayerShowCrossSequenceIcon = Visibility.Visible;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Sets the property grid object to the selected item in the diagram
        /// </summary>
        private void SetPropertyGrid(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // This list holds only RadDiagramShape items, so selected connections are ignored when
            // deciding between the single and multi step grid.
            List<RadDiagramShape> shapes = RadDiagramMain.SelectedItems.OfType<RadDiagramShape>().ToList();

            if (Global.MainWindow != null && shapes.Count == 1) //only one item
            {
                if (shapes[0] != null)
                {
                    if (seq != null)
                    {
                        Global.MainWindow.SetPropertyGridObject(shapes[0].Tag as BridelorCreatorStepBase);
                    }
                }
                else
                {
                    Global.MainWindow.SetPropertyGridObject(null);
                }
            }
            else if (Global.MainWindow != null && shapes.Count > 1) //several items
            {
                if (seq != null)
                {
                    // collect the properties shared by all selected steps, differing values get defaults
                    stepCommonProperties = new BridelorLogicLayerCommonProperties();
                    // Every selected shape's Tag is assumed to be a step; a shape with another
                    // Tag, such as a text shape, would make firstStep or step null and throw on
                    // the property reads.
                    BridelorCreatorStepBase firstStep = shapes[0].Tag as BridelorCreatorStepBase;
                    stepCommonProperties.StepTimeoutDisable = firstStep.StepTimeoutDisable;
                    stepCommonProperties.StepTimeout = firstStep.StepTimeout;
                    stepCommonProperties.StepTimeoutAdditional = firstStep.StepTimeoutAdditional;
                    stepCommonProperties.GroupName = firstStep.GroupName;

                    // The first shape is compared against itself too; that pass never differs, so
                    // the result is the same as starting from the second shape.
                    foreach (RadDiagramShape shape in shapes)
                    {
                        BridelorCreatorStepBase step = shape.Tag as BridelorCreatorStepBase;
                        if (stepCommonProperties.StepTimeoutDisable != step.StepTimeoutDisable)
                        {
                            stepCommonProperties.StepTimeoutDisable = false;
                        }
                        if (stepCommonProperties.StepTimeout != step.StepTimeout)
                        {
                            // When steps disagree, fixed defaults are shown: 300 for StepTimeout,
                            // 5 for StepTimeoutAdditional, false for disable and an empty group
                            // name. These are written to all steps only when the user edits that
                            // field.
                            stepCommonProperties.StepTimeout = 300;
                        }
                        if (stepCommonProperties.StepTimeoutAdditional != step.StepTimeoutAdditional)
                        {
                            stepCommonProperties.StepTimeoutAdditional = 5;
                        }
                        if (stepCommonProperties.GroupName != step.GroupName)
                        {
                            stepCommonProperties.GroupName = "";
                        }
                    }

                    Global.MainWindow.SetPropertyGridObject(stepCommonProperties);
                    // A new common properties object is made on every multi selection and
                    // subscribed here; edits on it are copied to every step in selectedSteps by
                    // StepCommonPropertyChanged.
                    stepCommonProperties.PropertyChanged += StepCommonPropertyChanged;
                }
            }
            else
            {
                // Global.MainWindow is not null checked in this branch, unlike the two branches
                // above.
                Global.MainWindow.SetPropertyGridObject(null);
            }
        }

        private void RadDiagram_CommandExecuted(object sender, Telerik.Windows.Controls.Diagrams.CommandRoutedEventArgs e)
        {
            // The wait cursor set here is cleared at the end of this handler; an exception in
            // between would leave it showing.
            Global.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;

            if (e.Command is CompositeAsyncStateCommand command)
            {
                // Only the last command in the composite is checked, so a connection end change
                // that is not the final sub command is not handled here.
                if (command.Commands.Last().Name == "Change Target")
                {
                    if (RadDiagramMain.SelectedItem is RadDiagramConnection connection)
                    {
                        bool jumpSource = false;
                        if (connection.Source is RadDiagramShape shape)
                        {
                            // Invalid links are removed before the label is updated, so the label
                            // reflects the links still left on the source shape.
                            ShapeRemoveInvalidLinks(shape);

                            if (connection.Target == null)
                            {
                                //removed link so empty out so can replace later if recreaetd with proper status
                                connection.Content = null;
                            }
                            else
                            {
                                // Jump shapes keep the label and style they got when they were
                                // added, so both updates are skipped for links that leave a jump.
                                if( shape is RadDiagramShape shapeSource && shapeSource.Tag is BridelorCreatorStepJump)
                                {
                                    //do not update link or style for the jump shape becase it is not a normal step shape, text should remain as drawn from addshape originally
                                    jumpSource = true;
                                }
                                else
                                {
                                    //not jump, update link text
                                    UpdateConnectionLink(connection, GetConnectionLabelButton);
                                }                               
                            }
                        }
                        if (!jumpSource)
                        {
                            UpdateConnectionStyle(connection);
                        }
                    }
                }

                if (command.Commands.Last().Name == "Change Source")
                {
                    if (RadDiagramMain.SelectedItem is RadDiagramConnection connection)
                    {
                        // On a source change every shape is checked, because the old source is no
                        // longer known from the connection.
                        foreach (var shapeChange in RadDiagramMain.Shapes.OfType<RadDiagramShape>())
                        {
                            ShapeRemoveInvalidLinks(shapeChange);
                        }
                        if (connection.Source == null)
                        {
                            //removed link so empty out so can replace later if recreaetd with proper status
                            connection.Content = null;
                        }
                        else
                        {
                            UpdateConnectionLink(connection, GetConnectionLabelButton);
                        }

                        UpdateConnectionStyle(connection);
                    }
                }
            }

            // Update Seq.Steps list to maintain internal structures same as rad diagram.
            ValidateDiagramAndSortSteps();
            // The layout is saved after every diagram command and after sorting, so DiagramXML
            // always matches what is on screen.
            seq.DiagramXML = RadDiagramMain.Save();

            Global.MainWindow.Cursor = null;
        }

        private void RadDiagram_DiagramLayoutComplete(object sender, RoutedEventArgs e)
        {
            seq.DiagramXML = RadDiagramMain.Save();
            Global.MainWindow.Cursor = null;
        }

        internal static void RemoveStep(BridelorCreatorSequence seqStepParent, BridelorCreatorStepBase stepBase, RadDiagram diagram)
        {
            // Cross sequence steps come in setter and getter pairs, so removing one also removes
            // its partner's shape and step; otherwise a half pair would stay in the sequence.
            if (stepBase is BridelorCreatorStepCrossSequenceMasterSetter crosseqsetmaster)
            {
                if (crosseqsetmaster.GetMasterGetterStep() is BridelorCreatorStepCrossSequenceMasterGetter crosseqgetmaster)
                {
                    if (crosseqgetmaster.Shape is RadDiagramShape shape)
                    {
                        // The shape is removed from the diagram before its step leaves Steps, so
                        // no shape is left on the diagram without a step behind it.
                        diagram.RemoveShape(shape, false);
                    }

                    seqStepParent.Steps.Remove(crosseqgetmaster);
                }
            }
            else if (stepBase is BridelorCreatorStepCrossSequenceMasterGetter crosseqgetmaster)
            {
                if (crosseqgetmaster.GetMasterSetterStep() is BridelorCreatorStepCrossSequenceMasterSetter crosseqsetmasterpair)
                {
                    if (crosseqsetmasterpair.Shape is RadDiagramShape shape)
                    {
                        diagram.RemoveShape(shape, false);
                    }

                    seqStepParent.Steps.Remove(crosseqsetmasterpair);
                }
            }
            else if (stepBase is BridelorCreatorStepCrossSequenceSlaveSetter crosseqsetslave)
            {
                if (crosseqsetslave.GetSlaveGetterStep() is BridelorCreatorStepCrossSequenceSlaveGetter crosseqgetslave)
                {
                    if (crosseqgetslave.Shape is RadDiagramShape shape)
                    {
                        diagram.RemoveShape(shape, false);
                    }

                    seqStepParent.Steps.Remove(crosseqgetslave);
                }
            }
            else if (stepBase is BridelorCreatorStepCrossSequenceSlaveGetter crosseqgetslave)
            {
                if (crosseqgetslave.GetSlaveSetterStep() is BridelorCreatorStepCrossSequenceSlaveSetter crosseqsetslavepair)
                {
                    if (crosseqsetslavepair.Shape is RadDiagramShape shape)
                    {
                        diagram.RemoveShape(shape, false);
                    }

                    seqStepParent.Steps.Remove(crosseqsetslavepair);
                }
            }

            // The step itself is removed from Steps only; its own shape is not removed here.
            seqStepParent.Steps.Remove(stepBase);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Global.MainWindow.Cursor = null;

            //hide cross buttons if cannot be used
            switch (Global.ProductLevel)
            {
                case BridelorCreatorProductKeyLevel.Standard:
                    break;
                case BridelorCreatorProductKeyLevel.Professional:
                    break;
                default:
                    // Master cross sequence steps can only be added at Standard and Professional
                    // level; any other product level turns off the add button.
                    RadRibbonDropDownButtonAddMaster.IsEnabled = false;
                    break;
            }

            if (seq != null)
            {
                UpdateView();
            }
        }

        #endregion
        #region Functions

        // update common properties variables when any is updated
        public void StepCommonPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // iterate all steps to update
            foreach (BridelorCreatorStepBase item in selectedSteps)
            {
                // The property name picks the one field to copy, so editing one shared value never
                // overwrites the other fields, which may still differ between steps.
                if (e.PropertyName == "GroupName")
                {
                    item.GroupName = stepCommonProperties.GroupName;
                }
                else if (e.PropertyName == "StepTimeout")
                {
                    item.StepTimeout = stepCommonProperties.StepTimeout;
                }
                else if (e.PropertyName == "StepTimeoutAdditional")
                {
                    item.StepTimeoutAdditional = stepCommonProperties.StepTimeoutAdditional;
                }
                else if (e.PropertyName == "StepTimeoutDisable")
                {
                    item.StepTimeoutDisable = stepCommonProperties.StepTimeoutDisable;
                }
            }
        }
        #endregion
        public BridelorCreatorSequence BridelorCreatorSequence
        {
            get
            {
                return seq;
            }
            set
            {
                seq = value;
                if (seq != null)
                {
                    // The handler is added each time a sequence is set and never removed here, so
                    // setting the same sequence twice makes it run twice.
                    seq.PropertyChanged += BridelorCreatorSequence_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Called as export to PDF is started to prepend pages to the document for each logic layer diagram
        /// </summary>
        private void Seq_OnPdfExport(object sender, OnPdfExportEventArgs e)
        {
            // The returned pages are placed before the rest of the export.
            e.PrependBeforeExecute = ExportToPdf(e.Document, e.DocInfo.Margins);
        }

        private void BridelorCreatorSequence_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // While suspendPropertyChangedEvent is set, step changes do not trigger a resort,
            // which prevents repeated rebuilds during bulk updates.
            if (suspendPropertyChangedEvent == false)
            {
                // These properties change how steps connect, so the diagram must be checked and
                // the steps sorted again when any of them changes.
                if (e.PropertyName == "IsStartShape" ||
                    e.PropertyName == "EndOfCycle" ||
                    e.PropertyName == "Path1" ||
                    e.PropertyName == "Path2" ||
                    (e.PropertyName == "JumpStep") ||   //JumpStep NOT managed via Diagram with "Change Target" command in CommandExecuted 
                    e.PropertyName == "LoopingStep")    //LoopingStep NOT managed via Diagram with "Change Target" command in CommandExecuted 
                {
                    ValidateDiagramAndSortSteps();
                }
            }
        }

        /// <summary>
        /// test all shapes and match to proper steps to diagram or delete
        /// </summary>
        private void CheckAllShapesForSteps()
        {
            DiagramItemCollection itemsToDelete = new DiagramItemCollection();
            // run through each shape first to check if it matches a step in the steps list by ID
            foreach (var shape in RadDiagramMain.Shapes.OfType<RadDiagramShape>())
            {
                // SingleOrDefault throws if two steps carry the same DiagramShapeID, so shape IDs
                // must stay unique across seq.Steps or loading the diagram fails here.
                BridelorCreatorStepBase? step = seq.Steps.SingleOrDefault(s => s.DiagramShapeID == shape.Id);

                //store step object linked to as Tag if exists 
                shape.Tag = step;

                if (step != null)
                {
                    //this is a displayed step for the user so set step shape content
                    shape.ContentTemplate = (DataTemplate)Application.Current.Resources["ShapeContent"]; 
                    shape.Content = step;
                    shape.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
                    shape.VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch;
                }
                else
                {
                    //remove links to this shape being removed first (assuming only one so do not need render passed, could cause rendering errors)
                    itemsToDelete.AddRange(shape.IncomingLinks);
                    // Links are queued along with the shape so no connection is left pointing at a
                    // removed shape; everything is removed together after both loops so the Shapes
                    // collection is not changed while it is being enumerated.
                    itemsToDelete.AddRange(shape.OutgoingLinks);

                    //remove shape from canvas
                    itemsToDelete.Add(shape);
                }
            }

            // now run through all the text shapes
            foreach (var shape in RadDiagramMain.Shapes.OfType<RadDiagramTextShape>())
            {
                //see if we have a DiagramShapeid in our sequence list
                TextShapeContent? textShapeContent = seq.LogicLayerComments.SingleOrDefault(s => s.ShapeID == shape.Id);

                if (textShapeContent != null)
                {
                    //since found we want to use our style templates for display and links
                    shape.ContentTemplate = (DataTemplate)System.Windows.Application.Current.Resources["TextShapeContentTemplate"]; // assign template design for regular shapes
                    shape.Content = textShapeContent;   //assign proper content

                }
            }


            // remove all shapes marked to delete
            foreach (var item in itemsToDelete)
            {
                // Removing an item that was queued twice, as a link shared by two orphan shapes
                // would be, only removes it once; later Remove calls on a missing item have no
                // effect.
                RadDiagramMain.Items.Remove(item);
            }

            //when pulling in XML sometimes text shapes do not line up, so set these here (text shapes are not in steps list so we did not reacall this already to set these properties)
            foreach(RadDiagramTextShape shape in RadDiagramMain.Shapes.OfType<RadDiagramTextShape>())
            {
                shape.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                shape.VerticalContentAlignment = VerticalAlignment.Top;
            }
        }

        /// <summary>
        /// looks from each step in list to see if in rad diagram, if not add it as a shape, will typically run after for loop CheckAllShapesForSteps()
        /// </summary>
        private void CheckAllStepsForShapes()
        {
            foreach (var step in seq.Steps)
            {
                // if steps is not connected to a shape yet, add it (assuming it has no shapeID yet)
                // else validate existing shape ID's connect to proper object
                if (String.IsNullOrEmpty(step.DiagramShapeID) || //check not shapeid
                    RadDiagramMain.Shapes.OfType<RadDiagramShape>().SingleOrDefault(s => s.Id == step.DiagramShapeID) == null)//check shape id not found in diagram
                {
                    AddNewShape(step);
                }
                else
                {
                    //tell step about its shape
                    step.Shape = RadDiagramMain.Shapes.OfType<RadDiagramShape>().SingleOrDefault(s => s.Id == step.DiagramShapeID);
                }
            }
        }

        private void AddNewShape(BridelorCreatorStepBase? step)
        {
            // add new shape
            RadDiagramShape? shape = null;

            // using language items
            if (step != null)
            {
                LanguageServer.AddStepLanguageItems(seq, step);
            }

            switch (step)
            {
                // The when guards repeat the type pattern and add no filter; the order of cases
                // matters only if one step type derives from another, in which case the first
                // matching case wins.
                case BridelorCreatorStep when step is BridelorCreatorStep:
                    shape = MakeStepShape(step);
                    AddShapeToDiagram(shape, false);
                    break;
                case BridelorCreatorStepTimer when step is BridelorCreatorStepTimer:
                    shape = MakeTimerShape(step);
                    AddShapeToDiagram(shape, false);
                    break;
                case BridelorCreatorStepJump when step is BridelorCreatorStepJump:
                    shape = MakeJumpShape(step);
                    AddShapeToDiagram(shape, false);
                    break;
                case BridelorCreatorStepJumpAbsolute when step is BridelorCreatorStepJumpAbsolute:
                    shape = MakeJumpAbsoluteShape(step);
                    AddShapeToDiagram(shape, false);
                    break;
                // Cross sequence and decision steps create several diagram items at once, so they
                // go through AddShapesToDiagram and only the first shape is linked back to this
                // step below.
                case BridelorCreatorStepCrossSequenceSlaveSetter or BridelorCreatorStepCrossSequenceSlaveGetter:
                    IEnumerable<IDiagramItem> shapes1 = MakeCrossSequenceSlaveShapes(step);
                    AddShapesToDiagram(shapes1, false);
                    // First throws if the factory returns no RadDiagramShape, so the cross and
                    // decision factories must always return at least one shape.
                    shape = shapes1.OfType<RadDiagramShape>().First();//grab first step so it will align when cross shapes already on diagram
                    break;
                case BridelorCreatorStepCrossSequenceMasterSetter or BridelorCreatorStepCrossSequenceMasterGetter:
                    IEnumerable<IDiagramItem> shapes2 = MakeCrossSequenceMasterShapes(step);
                    AddShapesToDiagram(shapes2, false);
                    shape = shapes2.OfType<RadDiagramShape>().First();//grab first step so it will align when cross shapes already on diagram
                    break;
                case BridelorCreatorStepLoop when step is BridelorCreatorStepLoop:
                    shape = MakeLoopShape(step);
                    AddShapeToDiagram(shape, false);
                    break;
                case BridelorCreatorStepDecision when step is BridelorCreatorStepDecision:
                    IEnumerable<IDiagramItem> shapes3 = MakeDecisionShapes(step);
                    AddShapesToDiagram(shapes3, false);
                    shape = shapes3.OfType<RadDiagramShape>().First(); //grab first step so it will align when decision shapes already on diagram
                    break;
                default:
                    break;
            }
            if (shape != null)
            {
                // Shapes read back from XML lose this brush, so it is set again here even though
                // MakeShape already sets it.
                shape.Foreground = new SolidColorBrush(System.Windows.Media.Colors.White);

                // link Shape to step
                shape.Tag = step;

                // reverse link to step from shape so we know which step is linked 
                if (step != null)
                {
                    step.Shape = shape;
                }
                // This line runs even when step is null, so a null step reaching this point with a
                // shape would throw; only the default case leaves shape null.
                step.DiagramShapeID = shape.Id;
            }
        }

        private static RadDiagramShape MakeShape(BridelorCreatorStepBase step, System.Windows.Point position, System.Windows.Size size, DrawingColor color)
        {
            var diagram = new RadDiagramShape()
            {
                Width = size.Width,
                Height = size.Height,
                Position = position,
                UseDefaultConnectors = false,
                FontWeight = FontWeights.Bold,
                Background = new SolidColorBrush(color),
                Foreground = new SolidColorBrush(System.Windows.Media.Colors.White),
                ContentTemplate = (DataTemplate)System.Windows.Application.Current.Resources["ShapeContent"], // assign template design for regular shapes
                IsEditable = true,
                EditTemplate = (DataTemplate)System.Windows.Application.Current.Resources["ShapeEditTemplate"],
                Content = step,
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch,
            };

            return diagram;
        }

        private RadDiagramShape MakeStepShape(BridelorCreatorStepBase? step)
        {
            // create step
            if (step == null)
            {
                //create step when needed to pass
                step = BridelorSystemLayerHelper.AddStep(seq);
            }

            // pick position to apear next to other boxes and spaced properly
            System.Windows.Point position = GetNextShapePosition();

            // create shape 
            RadDiagramShape shape = MakeShape(step, position, new System.Windows.Size(100, 60), DrawingColor.FromRgb(120,120,120)); //gray

            // connections
            foreach (var connector in RectangleShapeConnectors)
            {
                // Only the connectors in RectangleShapeConnectors are added, because MakeShape
                // turns off the default connectors.
                shape.Connectors.Add(new Telerik.Windows.Controls.Diagrams.RadDiagramConnector() { Offset = connector.Point, Name = connector.Name });
            }

            //view toggle check to see if the properties for display are permitted to be displayed yet on start
            if (RadRibbonToggleButtonStepID.IsChecked != null)
            {
                if (RadRibbonToggleButtonStepID.IsChecked.Value == true)
                {
                    step.LogicLayerShowID = Visibility.Visible;
                }
            }            
            if (RadRibbonToggleButtonMoreDetails.IsChecked != null)
            {
                if (RadRibbonToggleButtonMoreDetails.IsChecked.Value == true)
                {
                    step.LogicLayerShowDetails = Visibility.Visible;
                }
            }

            // vischapes to full
            shape.Geometry = Telerik.Windows.Controls.Diagrams.ShapeFactory.GetShapeGeometry(Telerik.Windows.Controls.Diagrams.CommonShapeType.RoundedRectangleShape);

            // Link shape to step
            shape.Tag = step;

            step.Shape = shape;
            // The step and shape are linked both ways; AddNewShape sets the same links again after
            // this returns.
            step.DiagramShapeID = shape.Id;

            return shape;
        }

        /// <summary>
        /// get next postion based on connected shape, auto adds position from existing if found so we do not get overlap
        /// </summary>
        private System.Windows.Point GetNextShapePosition()
        {
            RadDiagramShape? sourceShape = GetSrcShapeToInsert();
            if (sourceShape == null)
            {
                //not found insert shape, see if we get source shape to return from a link instead
                sourceShape = GetSrcShapeToConnect();
            }

            if (sourceShape == null)
            {
                //found nothing so return default home position
                return new System.Windows.Point(20, 20);
            }
            else
            {
                //found source shape return place directly right of source
                return new System.Windows.Point(sourceShape.X + sourceShape.Width + shapeSpace, sourceShape.Y);
            }
        }

        private RadDiagramShape MakeTimerShape(BridelorCreatorStepBase? step)
        {
            bool autotimer = false;
            if (step == null)
            {
                //create step when needed to pass
                step = BridelorSystemLayerHelper.AddStepTimer(seq);
                // System zones are added only for a timer created here, not for one loaded with
                // the sequence, so reloading does not add the zones again.
                autotimer = true;
            }

            // pick position to apear next to other boxes and spaced properly
            System.Windows.Point position = GetNextShapePosition();

            // create shape 
            RadDiagramShape shape = MakeShape(step, position, new System.Windows.Size(60, 60), DrawingColor.FromArgb(255, 180, 180, 120));

            // The edit start handler has an empty body.
            shape.BeginEdit += ShapeStep_BeginEdit;

            //view toggle check to see if the properties for display are permitted to be displayed yet on start
            if (RadRibbonToggleButtonStepID.IsChecked != null)
            {
                if (RadRibbonToggleButtonStepID.IsChecked.Value == true)
                {
                    step.LogicLayerShowID = Visibility.Visible;
                }
            }
            if (RadRibbonToggleButtonMoreDetails.IsChecked != null)
            {
                if (RadRibbonToggleButtonMoreDetails.IsChecked.Value == true)
                {
                    step.LogicLayerShowDetails = Visibility.Visible;
                }
            }

            // connections
            foreach (var connector in TimerShapeConnectors)
            {
                // Timer shapes use their own connector set, TimerShapeConnectors, instead of the
                // rectangle one.
                shape.Connectors.Add(new Telerik.Windows.Controls.Diagrams.RadDiagramConnector() { Offset = connector.Point, Name = connector.Name });
            }

            // vischapes to full
            shape.Geometry = Telerik.Windows.Controls.Diagrams.ShapeFactory.GetShapeGeometry(Telerik.Windows.Controls.Diagrams.FlowChartShapeType.DelayShape);

            // Link shape to step
            shape.Tag = step;

            step.Shape = shape;
            step.DiagramShapeID = shape.Id;

            if (autotimer)
            {
                BridelorSystemLayerHelper.AddTimerSystemZones(seq, step as BridelorCreatorStepTimer);
            }

            return shape;
        }

        private void ShapeStep_BeginEdit(object sender, RadRoutedEventArgs e)
        {
        }
    }

}
