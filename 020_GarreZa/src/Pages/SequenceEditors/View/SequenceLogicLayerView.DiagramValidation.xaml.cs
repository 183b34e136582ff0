/*
 * Validates a sequence diagram and renumbers its steps for the sequence editor view.
 * ValidateDiagramAndSortSteps first calls SortingSystemLayer, which resets the decision
 * bookkeeping and walks outgoing connections recursively from the start shape through
 * SetTargetShapeStepNewID. That walk gives each reached step a NewID, marks where decision paths
 * begin and merge, and then sorts the step list. The validation pass then walks the diagram again
 * from the start shape and collects shapes that fail ShapeIsValidConnected or are never reached.
 * SetShapeStyle draws those shapes as errors with a callout and gives every other shape start,
 * end-of-cycle or default styling. The renumbering shares newSortID, the recursion counter and
 * four decision stacks, all fields of the partial class.
 */
namespace GarreZa.Pages.SequenceEditors.View {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;
	using Telerik.Windows.Controls;
	using Telerik.Windows.Diagrams.Core;

	using Bridelor.Core;



	public partial class SequenceLogicLayerView : IBridelorSequenceEditor {

		/// <summary>
		/// Runs the whole check unless doNotValidate is set: numbering first, then a reachability
		/// walk, then styling. A shape is an error if it fails ShapeIsValidConnected or cannot be
		/// reached from the start shape over outgoing connections. If no shape carries a start
		/// step, the walk never starts and every shape ends up red.
		/// </summary>
		private void ValidateDiagramAndSortSteps() {
			if (this.doNotValidate) {
				return;
			}

			SortingSystemLayer();

			// Error texts are reset before the walk, so a callout further down only shows text
			// that was set during this run.
			foreach (BridelorCreatorStepBase sT_base in this.seq.Steps) {
				sT_base.ShapeErrorText = string.Empty;
			}

			List<RadDiagramShape> allErrorshapes = new List<RadDiagramShape>(this.RadDiagramMain.Shapes.OfType<RadDiagramShape>().Count());

			List<RadDiagramShape> allShapes = this.RadDiagramMain.Shapes.OfType<RadDiagramShape>().ToList();

			RadDiagramShape actShape = allShapes.FirstOrDefault(s => { return (s.Tag is BridelorCreatorStepBase tag && tag.IsStartShape); });
			// The visited set and the pending stack together form an iterative depth-first walk.
			// The stack holds the extra branches of shapes with more than one successor, and the
			// visited check at the loop head skips shapes reached twice, which also stops cycles.
			HashSet<RadDiagramShape> alreadyProcessed = new HashSet<RadDiagramShape>(2 * allShapes.Count);
			Stack<RadDiagramShape> processLater = new Stack<RadDiagramShape>(allShapes.Count);

			while (actShape != null) {
				// A shape that was already visited is dropped. The walk resumes with the latest
				// pending branch, or ends when nothing is pending.
				if (alreadyProcessed.TryGetValue(actShape, out RadDiagramShape _)) {
					if (processLater.Any()) {
						actShape = processLater.Pop();
					} else {
						actShape = null;
					}
					continue;
				}
				alreadyProcessed.Add(actShape);

				var shapeIsValidConnected = ShapeIsValidConnected(actShape);
				if (!shapeIsValidConnected) {
					allErrorshapes.Add(actShape);
				}

				// Self-connections are ignored, so a shape whose only link points back to itself
				// counts as having no successors.
				List<RadDiagramShape> connectedShapes = this.RadDiagramMain.GetOutgoingConnectionsForShape(actShape)
					.Where(x => x.Target is RadDiagramShape shape && shape != actShape)
					.Select(x => x.Target as RadDiagramShape)
					.ToList();
				// A shape without successors ends this branch, and the walk moves on to the next
				// pending shape.
				if (connectedShapes.Any() == false) {
					if (processLater.Any()) {
						actShape = processLater.Pop();
					} else {
						actShape = null;
					}
					continue;
				}

				//processing decision and loop macro shape
				if (shapeIsValidConnected && connectedShapes.Count == 2) {
					// For a valid shape with exactly two successors, the step type picks the
					// branch to follow directly. A decision follows its Path1 shape, a jump
					// follows the target that is not its JumpStep, and a loop follows its
					// LoopingStep. Any other tag, or no match, falls back to the first connection.
					// The choice only affects the visiting order, since the other branch is pushed
					// below.
					if (actShape.Tag != null) {
						if (!(actShape.Tag is BridelorCreatorStepDecision decision)) {
							switch (actShape.Tag) {
								case BridelorCreatorStepJump jump:
									actShape = connectedShapes.FirstOrDefault(cs => cs.Tag != jump.JumpStep);
									break;
								case BridelorCreatorStepLoop loop:
									actShape = connectedShapes.SingleOrDefault(cs => cs.Tag == loop.LoopingStep);
									break;
								default:
									actShape = null;
									break;
							}
						} else {
							actShape = connectedShapes.SingleOrDefault(cs => cs.Tag == decision.Path1);
						}
						if (actShape == null) {
							actShape = connectedShapes.First();
						}
					} else {
						actShape = connectedShapes.First();
					}
				} else {
					actShape = connectedShapes.First();
				}
				// Every successor not followed now is queued once; a shape already on the stack is
				// not pushed again.
				connectedShapes.Remove(actShape);
				foreach (RadDiagramShape radDiagramShape in connectedShapes) {
					if (!processLater.Contains(radDiagramShape)) {
						processLater.Push(radDiagramShape);
					}
				}
			}
			// Any shape the walk never reached cannot be reached from the start, so it is also an
			// error.
			var notProcessed = allShapes.Except(alreadyProcessed).ToList();
			allErrorshapes.AddRange(notProcessed);

			// Each error shape gets the red border and its step is flagged. When the step has an
			// error text, a callout with that text is shown below the shape and closes on its own.
			foreach (RadDiagramShape shapeError in allErrorshapes) {
				this.SetShapeStyle(shapeError, ShapeStyle.errorShape);
				if (shapeError.Tag is BridelorCreatorStepBase sT_base) {
					sT_base.ShapeError = true;
					if (!string.IsNullOrWhiteSpace(sT_base.ShapeErrorText)) {
						RadCallout callout = new RadCallout {
							Background = Brushes.DarkRed,
							Content = new System.Windows.Controls.TextBlock {
								Text = sT_base.ShapeErrorText
							},
							CalloutType = CalloutType.RoundedRectangle,
							ArrowAnchorPoint = new Point { X = 0.5, Y = -0.3 }
						};

						CalloutPopupSettings settings = new CalloutPopupSettings {
							Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom,
							ShowAnimationDuration = 0.1,
							ShowAnimationDelay = 0.1,
							ShowAnimationType = CalloutAnimation.FadeAndReveal,
							AutoClose = true
						};

						CalloutPopupService.Show(callout, shapeError, settings);

					}
				}
			}
			// The remaining shapes lose the error flag. Start styling wins over end-of-cycle, and
			// shapes without a step tag get the default look.
			foreach (RadDiagramShape radDiagramShape in allShapes.Except(allErrorshapes)) {
				if (radDiagramShape.Tag is BridelorCreatorStepBase sT_base) {
					sT_base.ShapeError = false;
					if (sT_base.IsStartShape) {
						this.SetShapeStyle(radDiagramShape, ShapeStyle.startShape);
					} else if (sT_base.EndOfCycle) {
						this.SetShapeStyle(radDiagramShape, ShapeStyle.endOfCycleShape);
					} else {
						this.SetShapeStyle(radDiagramShape, ShapeStyle.defaultShape);
					}
				} else {
					this.SetShapeStyle(radDiagramShape, ShapeStyle.defaultShape);
				}
			}

		}

		/// <summary>
		/// Assigns NewID values in traversal order from the start shape, then reorders seq.Steps
		/// with StepBaseIdNewComparer. The start shape is the one whose Id matches the
		/// DiagramShapeID of the first start step in BridelorCreatorSequence.Steps. If no shape
		/// matches, or no step is marked as start, the first shape in the diagram is used. Steps
		/// that are never reached keep NewID -1.
		/// </summary>
		private void SortingSystemLayer() {
			if (!this.RadDiagramMain.Shapes.OfType<RadDiagramShape>().Any()) {
				return;
			}

			RadDiagramShape startShape = null;
			var startStep = this.BridelorCreatorSequence.Steps.Where(s => { return s.IsStartShape; }).ToList();
			if (startStep.Count > 0) {
				startShape = this.RadDiagramMain.Shapes.OfType<RadDiagramShape>().SingleOrDefault(sh => sh.Id == startStep[0].DiagramShapeID);

				if (startShape == null) {
					if (this.RadDiagramMain.Shapes.OfType<RadDiagramShape>().Count() == 0) {
						return;
					}
					startShape = this.RadDiagramMain.Shapes.OfType<RadDiagramShape>().First();
				}
			} else {
				startShape = this.RadDiagramMain.Shapes.OfType<RadDiagramShape>().First();
			}

			if (startShape != null) {
				foreach (BridelorCreatorStepBase seq_Step in seq.Steps) {
					seq_Step.NewID = -1;
				}
				// The start step always gets 1; every step the recursion reaches takes the next
				// value.
				newSortID = 1;
				if (startShape.Tag is BridelorCreatorStepBase sT_Tag) {
					sT_Tag.NewID = newSortID++;
				}

				// The four decision stacks are created on first use and after that only cleared,
				// together with the per-step decision flags, so nothing from an earlier run
				// carries into this one.
				if (decisionPath1 == null) {
					decisionPath1 = new Stack<bool>();
				}
				if (decisionPath2 == null) {
					decisionPath2 = new Stack<bool>();
				}
				if (decisionsPath1 == null) {
					decisionsPath1 = new Stack<BridelorCreatorStepBase>();
				}
				if (decisionsPath2 == null) {
					decisionsPath2 = new Stack<BridelorCreatorStepBase>();
				}
				foreach (BridelorCreatorStepBase seq_Step in seq.Steps) {
					seq_Step.DecisionEndStep = null;
					seq_Step.IsDecisionPath1EndStep = false;
					seq_Step.IsDecisionPath2EndStep = false;
					seq_Step.IsDecisionPath1StartStep = false;
					seq_Step.IsDecisionPath2StartStep = false;
				}
				decisionPath1.Clear();
				decisionPath2.Clear();
				decisionsPath1.Clear();
				decisionsPath2.Clear();

				// The call counter limits the total number of calls in this run, not the recursion
				// depth.
				SetTargetShapeStepNewIDCounter = 0;
				SetTargetShapeStepNewID(startShape);
				seq.Steps.Sort(new StepBaseIdNewComparer());
			}
		}

		/// <summary>
		/// Numbers every target of this shape's outgoing connections, in the order set by
		/// OutgoingConnectionComparer, and recurses into each target. A step is renumbered each
		/// time it is reached, so a step reached over several paths keeps the value from its last
		/// visit. Calls past the 1024th in one run return at once, which bounds the work on cyclic
		/// diagrams.
		/// </summary>
		private void SetTargetShapeStepNewID(RadDiagramShape radDiagramShape) {
			SetTargetShapeStepNewIDCounter++;
			if (SetTargetShapeStepNewIDCounter > 1024) {
				return;
			}

			var getAllOfCurrOutgoing = this.RadDiagramMain.GetOutgoingConnectionsForShape(radDiagramShape).Where(x => x.Target is RadDiagramShape).ToList();
			if (getAllOfCurrOutgoing.Count > 1) {
				getAllOfCurrOutgoing.Sort(new OutgoingConnectionComparer());
			}

			foreach (IConnection connection in getAllOfCurrOutgoing) {
				// A loop's connection back to its LoopingStep is not followed, so the back edge
				// cannot renumber the loop body.
				if (radDiagramShape.Tag is BridelorCreatorStepLoop loop && (connection.Target as RadDiagramShape).Tag == loop.LoopingStep) {
					continue;
				}

				// A jump shape with a single outgoing link follows nothing. Otherwise a jump
				// follows only connections whose target is none of JumpStep to JumpStep6, while
				// every other shape type follows all its connections.
				if (!(radDiagramShape.Tag is BridelorCreatorStepJump jump) || (
					radDiagramShape.OutgoingLinks.Count() != 1
					&& (connection.Target as RadDiagramShape).Tag != jump.JumpStep
					&& (connection.Target as RadDiagramShape).Tag != jump.JumpStep2
					&& (connection.Target as RadDiagramShape).Tag != jump.JumpStep3
					&& (connection.Target as RadDiagramShape).Tag != jump.JumpStep4
					&& (connection.Target as RadDiagramShape).Tag != jump.JumpStep5
					&& (connection.Target as RadDiagramShape).Tag != jump.JumpStep6
				)) {
					// Entering a decision branch pushes a pair of flags that tells which path is
					// open: true,false for Path1 and false,true for Path2. It also pushes the
					// decision onto the matching path stack, so a later merge can find it.
					if (radDiagramShape.Tag is BridelorCreatorStepDecision decision) {
						if (connection.Target is RadDiagramShape decisionTarget) {
							if (decision.Path1 != null) {
								if (decisionTarget.Tag == decision.Path1) {
									decision.Path1.IsDecisionPath1StartStep = true;
									decisionPath1.Push(true);
									decisionPath2.Push(false);
									decisionsPath1.Push(decision);
								}
							}
							if (decision.Path2 != null) {
								if (decisionTarget.Tag == decision.Path2) {
									decision.Path2.IsDecisionPath2StartStep = true;
									decisionPath1.Push(false);
									decisionPath2.Push(true);
									decisionsPath2.Push(decision);
								}
							}
						}
					}
					if (connection.Target is RadDiagramShape targetRadDiagramShape) {
						if (targetRadDiagramShape.Tag is BridelorCreatorStepBase targetT_Tag) {
							targetT_Tag.NewID = newSortID;
							newSortID++;

							// On path 1, the target counts as a merge point if some other step
							// also links to it by a plain connection; links labelled Jump, Jump1
							// to Jump6 or Loop do not count. This shape then becomes the path 1
							// end step and is tied to the open decision, and the flag pair is
							// popped. The method returns without recursing, which leaves the merge
							// step to be reached from path 2.
							if (decisionPath1.Count > 0) {
								if (decisionPath1.Peek()) {   // on path1
									foreach (BridelorCreatorStepBase seq_Step in seq.Steps) {
										if (radDiagramShape.Tag != seq_Step) {
											if (seq_Step.Shape is RadDiagramShape allstepDiaShape) {
												foreach (IConnection item in allstepDiaShape.OutgoingLinks) {
													if (item.Content is RadButton itemContentRadButton) {
														if (itemContentRadButton.Content.ToString() == "Jump"
														|| itemContentRadButton.Content.ToString() == "Jump1"
														|| itemContentRadButton.Content.ToString() == "Jump2"
														|| itemContentRadButton.Content.ToString() == "Jump3"
														|| itemContentRadButton.Content.ToString() == "Jump4"
														|| itemContentRadButton.Content.ToString() == "Jump5"
														|| itemContentRadButton.Content.ToString() == "Jump6"
														|| itemContentRadButton.Content.ToString() == "Loop"
														) {
															continue;
														}
													}
													if (item.Target is RadDiagramShape itemTargetRadDiagramShape) {
														if (itemTargetRadDiagramShape.Tag is BridelorCreatorStepBase itemTargetT_Tag) {
															if (targetT_Tag == itemTargetT_Tag) {

																if (radDiagramShape.Tag is BridelorCreatorStepBase shape_T_Tag) {
																	shape_T_Tag.DecisionEndStep = targetT_Tag;
																	shape_T_Tag.IsDecisionPath1EndStep = true;
																	shape_T_Tag.IsDecisionPath2EndStep = false;

																	if (decisionsPath1.Peek() is BridelorCreatorStepDecision) {
																		shape_T_Tag.DecisionRelated = decisionsPath1.Pop();
																	}

																}
																if (decisionPath1.Count > 0) {
																	decisionPath1.Pop();
																}
																if (decisionPath2.Count > 0) {
																	decisionPath2.Pop();
																}
																return;
															}
														}
													}
												}
											}
										}
									}
								}
							}
							// Path 2 runs the same check, but after closing the branch it jumps to
							// path2Done and still recurses, so the merge step and everything after
							// it are numbered from the end of path 2. Example, if the comparer
							// puts Path1 A before Path2 B and both link to M: A=2, M=3, and A
							// closes path 1 and returns. Then B=4, M=5, and B closes path 2 while
							// recursion goes on from M, so M sorts after both branches.
							if (decisionPath2.Count > 0) {
								if (decisionPath2.Peek()) {   // on path2
									foreach (BridelorCreatorStepBase seq_Step in seq.Steps) {
										if (radDiagramShape.Tag != seq_Step) {
											if (seq_Step.Shape is RadDiagramShape allstepDiaShape) {
												foreach (IConnection item in allstepDiaShape.OutgoingLinks) {
													if (item.Content is RadButton itemContentRadButton) {
														if (itemContentRadButton.Content.ToString() == "Jump"
														|| itemContentRadButton.Content.ToString() == "Jump1"
														|| itemContentRadButton.Content.ToString() == "Jump2"
														|| itemContentRadButton.Content.ToString() == "Jump3"
														|| itemContentRadButton.Content.ToString() == "Jump4"
														|| itemContentRadButton.Content.ToString() == "Jump5"
														|| itemContentRadButton.Content.ToString() == "Jump6"
														|| itemContentRadButton.Content.ToString() == "Loop"
														) {
															continue;
														}
													}
													if (item.Target is RadDiagramShape itemTargetRadDiagramShape) {
														if (itemTargetRadDiagramShape.Tag is BridelorCreatorStepBase itemTargetT_Tag) {
															if (targetT_Tag == itemTargetT_Tag) {

																if (radDiagramShape.Tag is BridelorCreatorStepBase shape_T_Tag) {
																	shape_T_Tag.DecisionEndStep = targetT_Tag;
																	shape_T_Tag.IsDecisionPath1EndStep = false;
																	shape_T_Tag.IsDecisionPath2EndStep = true;

																	if (decisionsPath2.Count > 0) {
																		if (decisionsPath2.Peek() != null) {
																			if (decisionsPath2.Peek() is BridelorCreatorStepDecision) {
																				shape_T_Tag.DecisionRelated = decisionsPath2.Pop();
																			}
																		}
																	}

																}
																if (decisionPath1.Count > 0) {
																	decisionPath1.Pop();
																}
																if (decisionPath2.Count > 0) {
																	decisionPath2.Pop();
																}
																goto path2Done;
															}
														}
													}
												}
											}
										}
									}
								}
							}

							// rekurzia
							path2Done:
							if (radDiagramShape.Id != targetRadDiagramShape.Id) {
								// The Id check just above stops a self-connection from recursing
								// into the same shape.
								try {
									SetTargetShapeStepNewID(targetRadDiagramShape);
								} catch (StackOverflowException) {
									foreach (RadDiagramShape allshape in this.RadDiagramMain.Shapes.OfType<RadDiagramShape>()) {
										this.SetShapeStyle(allshape, ShapeStyle.errorShape);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps a style to a border. The default is a transparent 1-pixel border, while start is
		/// yellow-green, end of cycle orange and error red, each 2 pixels wide. Any other value
		/// throws NotImplementedException.
		/// </summary>
		private void SetShapeStyle(RadDiagramShape shape, ShapeStyle style) {
			switch (style) {
				case ShapeStyle.defaultShape:
					shape.BorderBrush = Brushes.Transparent;
					shape.StrokeThickness = 1;
					break;
				case ShapeStyle.startShape:
					shape.BorderBrush = new SolidColorBrush(Colors.YellowGreen);
					shape.StrokeThickness = 2;
					break;
				case ShapeStyle.endOfCycleShape:
					shape.BorderBrush = new SolidColorBrush(Colors.Orange);
					shape.StrokeThickness = 2;
					break;
				case ShapeStyle.errorShape:
					shape.BorderBrush = new SolidColorBrush(Colors.Red);
					shape.StrokeThickness = 2;
					break;
				default:
					throw new NotImplementedException();
			}
		}
	}
}
