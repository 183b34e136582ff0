/*
 * Chooses a cell style for grid items by the kind of step each item is. Items that are not steps
 * get a shared default gradient style. Steps whose decision-path start flags are true get a faint
 * two-colour gradient for their step kind, and all other steps get a background brush looked up in
 * the application resources by key. Each style is built on its first request, based on the
 * application's GridViewCellStyle resource. It is then cached in its own field and returned for
 * every later cell of that kind, so each kind shares one Style object.
 */
using Bridelor.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace GarreZa;

/// <summary>
/// Provides a mechanism for selecting a style based on the type of step the item represents.
/// </summary>
public class StepNameStyleSelector : StyleSelector
{
    /// <summary>
    /// These fields cache the styles: defaultStyle, ten fields for ordinary steps and ten prefixed
    /// styleDecisionPath for decision-path start steps. Each field stays null until its style is
    /// first requested. After that it holds the same Style for the lifetime of this selector
    /// instance.
    /// </summary>
    private Style? defaultStyle = null;
    private Style? styleBridelorCreatorStep = null;
    private Style? styleBridelorCreatorStepTimer = null;
    private Style? styleBridelorCreatorStepJump = null;
    private Style? styleBridelorCreatorStepDecision = null;
    private Style? styleBridelorCreatorStepLoop = null;
    private Style? styleBridelorCreatorStepCrossSequenceMasterGetter = null;
    private Style? styleBridelorCreatorStepCrossSequenceMasterSetter = null;
    private Style? styleBridelorCreatorStepCrossSequenceSlaveGetter = null;
    private Style? styleBridelorCreatorStepCrossSequenceSlaveSetter = null;
    private Style? styleBridelorCreatorStepJumpAbsolute = null;
    private Style? styleDecisionPathBridelorCreatorStep = null;
    private Style? styleDecisionPathBridelorCreatorStepTimer = null;
    private Style? styleDecisionPathBridelorCreatorStepJump = null;
    private Style? styleDecisionPathBridelorCreatorStepDecision = null;
    private Style? styleDecisionPathBridelorCreatorStepLoop = null;
    private Style? styleDecisionPathBridelorCreatorStepCrossSequenceMasterGetter = null;
    private Style? styleDecisionPathBridelorCreatorStepCrossSequenceMasterSetter = null;
    private Style? styleDecisionPathBridelorCreatorStepCrossSequenceSlaveGetter = null;
    private Style? styleDecisionPathBridelorCreatorStepCrossSequenceSlaveSetter = null;
    private Style? styleDecisionPathBridelorCreatorStepJumpAbsolute = null;

    /// <summary>
    /// WPF calls this for each item it styles. The container argument is never read, so the choice
    /// depends on the item alone. Anything that is not a step, including a null item, receives
    /// DefaultStyle.
    /// </summary>
    public override Style SelectStyle(object item, DependencyObject container)
    {
        if (item is not BridelorCreatorStepBase)
        {
            return DefaultStyle;
        }
        // The cast cannot fail, because the check above has already returned for every other type.
        BridelorCreatorStepBase step = (BridelorCreatorStepBase)item;
        return GetStepStyle(step);
    }
    
    /// <summary>
    /// This is the lazily built fallback style. GetStepStyle also uses it when a step matches none
    /// of the tested kinds. Reading the property is enough to create and cache the style.
    /// </summary>
    public Style DefaultStyle
    {
        get 
        { 
            // Null means the style is not built yet, so the construction below runs only once per
            // selector instance, on the first read.
            if (defaultStyle == null)
            {
                // FindResource throws when the GridViewCellStyle key cannot be found, so building
                // any style needs that resource loaded in the application. The style's target type
                // must also be compatible with the target type of the style it is based on.
                defaultStyle = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                {
                    BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                };
                // The gradient runs vertically (angle 90 degrees, top to bottom). It starts at a
                // semi-transparent colour and ends at an opaque one. Here the start alpha is 100
                // of 255, about 39 percent opacity. The decision-path styles use alpha 40 for the
                // same start colour, about 16 percent.
                defaultStyle.Setters.Add(new Setter(Control.BackgroundProperty, new LinearGradientBrush(Color.FromArgb(100, 127, 81, 161),
                                                                                                          Color.FromRgb(45, 46, 50), 
                                                                                                          90.0f)));
                // The border brush is bound to IsOperandSelectedHeaderBorderBrush on the cell's
                // data context, so each row can supply its own border colour. The path is a plain
                // string, so renaming that property gives no compile error.
                defaultStyle.Setters.Add(new Setter(Control.BorderBrushProperty, new Binding("IsOperandSelectedHeaderBorderBrush")));
            }                  
            return defaultStyle;
        }
    }

    /// <summary>
    /// The method makes two passes over the same list of step types: one for decision-path start
    /// steps and one for all other steps. In each pass the first matching is test returns.
    /// Reordering the tests can therefore change the result for a step that matches more than one
    /// of the tested types.
    /// </summary>
    private Style GetStepStyle(BridelorCreatorStepBase step)
    {
        // Each flag is compared with true, so only an explicit true selects this branch. Either
        // flag alone is enough: path 1 false and path 2 true still gives a decision-path style.
        if(step.IsDecisionPath1StartStep == true || step.IsDecisionPath2StartStep == true)
        {
            if (step is BridelorCreatorStep)
            {
                // The style is built on the first matching cell and then reused. Add all setters
                // before the style is returned, because WPF seals a Style once it is applied and
                // later changes to its Setters throw.
                if (styleDecisionPathBridelorCreatorStep == null)
                {
                    styleDecisionPathBridelorCreatorStep = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                    {
                        BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                    };
                    // This uses the same start and end colours as the default style, but the start
                    // alpha is 40 instead of 100. It is the only decision-path style that also
                    // binds the border brush.
                    styleDecisionPathBridelorCreatorStep.Setters.Add(new Setter(Control.BackgroundProperty, new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161),
                                                                                                                       Color.FromRgb(45, 46, 50), 
                                                                                                                       90.0f)));
                    styleDecisionPathBridelorCreatorStep.Setters.Add(new Setter(Control.BorderBrushProperty, new Binding("IsOperandSelectedHeaderBorderBrush")));
                }               
                return styleDecisionPathBridelorCreatorStep;
            }
            if (step is BridelorCreatorStepTimer)
            {
                if (styleDecisionPathBridelorCreatorStepTimer == null)
                {
                    styleDecisionPathBridelorCreatorStepTimer = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                    {
                        BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                    };
                    // Each remaining decision-path style uses the same start colour at alpha 40
                    // and its own end colour at alpha 70, about 27 percent opacity. None of them
                    // sets a border, so the border comes from the base GridViewCellStyle.
                    styleDecisionPathBridelorCreatorStepTimer.Setters.Add(new Setter(Control.BackgroundProperty, new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161),
                                                                                                                      Color.FromArgb(70, 240, 230, 140),
                                                                                                                      90.0f)));
                }

                return styleDecisionPathBridelorCreatorStepTimer;
            }
            if (step is BridelorCreatorStepJump)
            {
                if (styleDecisionPathBridelorCreatorStepJump == null)
                {
                    styleDecisionPathBridelorCreatorStepJump = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                    {
                        BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                    };
                    styleDecisionPathBridelorCreatorStepJump.Setters.Add(new Setter(Control.BackgroundProperty, new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161),
                                                                                                                      Color.FromArgb(70, 14, 77, 146),
                                                                                                                      90.0f)));
                }

                return styleDecisionPathBridelorCreatorStepJump;
            }
            // These are exactly the same colours as the jump style above, but the style is cached
            // in a separate field. The two kinds look alike while holding separate Style objects.
            if (step is BridelorCreatorStepJumpAbsolute)
            {
                if (styleDecisionPathBridelorCreatorStepJumpAbsolute == null)
                {
                    styleDecisionPathBridelorCreatorStepJumpAbsolute = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                    {
                        BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                    };
                    styleDecisionPathBridelorCreatorStepJumpAbsolute.Setters.Add(new Setter(Control.BackgroundProperty, new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161),
                                                                                                                      Color.FromArgb(70, 14, 77, 146),
                                                                                                                      90.0f)));
                }

                return styleDecisionPathBridelorCreatorStepJumpAbsolute;
            }
            if (step is BridelorCreatorStepCrossSequenceSlaveSetter)
            {
                if (styleDecisionPathBridelorCreatorStepCrossSequenceSlaveSetter == null)
                {
                    styleDecisionPathBridelorCreatorStepCrossSequenceSlaveSetter = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                    {
                        BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                    };
                    // The end colour takes the RGB channels of ForestGreen with alpha 70, because
                    // the named colour itself is fully opaque. The slave getter below uses the
                    // same colours.
                    styleDecisionPathBridelorCreatorStepCrossSequenceSlaveSetter.Setters.Add(new Setter(Control.BackgroundProperty, new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161),
                                                                                                                      Color.FromArgb(70, Colors.ForestGreen.R, Colors.ForestGreen.G, Colors.ForestGreen.B),
                                                                                                                      90.0f)));
                }

                return styleDecisionPathBridelorCreatorStepCrossSequenceSlaveSetter;
            }
            if (step is BridelorCreatorStepCrossSequenceSlaveGetter)
            {
                if (styleDecisionPathBridelorCreatorStepCrossSequenceSlaveGetter == null)
                {
                    styleDecisionPathBridelorCreatorStepCrossSequenceSlaveGetter = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                    {
                        BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                    };
                    styleDecisionPathBridelorCreatorStepCrossSequenceSlaveGetter.Setters.Add(new Setter(Control.BackgroundProperty, new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161),
                                                                                                                      Color.FromArgb(70, Colors.ForestGreen.R, Colors.ForestGreen.G, Colors.ForestGreen.B),
                                                                                                                      90.0f)));
                }

                return styleDecisionPathBridelorCreatorStepCrossSequenceSlaveGetter;
            }
            if (step is BridelorCreatorStepCrossSequenceMasterSetter)
            {
                if (styleDecisionPathBridelorCreatorStepCrossSequenceMasterSetter == null)
                {
                    styleDecisionPathBridelorCreatorStepCrossSequenceMasterSetter = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                    {
                        BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                    };
                    // The master setter and master getter share these end colours, just as the two
                    // slave kinds share theirs.
                    styleDecisionPathBridelorCreatorStepCrossSequenceMasterSetter.Setters.Add(new Setter(Control.BackgroundProperty, new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161),
                                                                                                                      Color.FromArgb(70, 241, 151, 32),
                                                                                                                      90.0f)));
                }

                return styleDecisionPathBridelorCreatorStepCrossSequenceMasterSetter;
            }
            if (step is BridelorCreatorStepCrossSequenceMasterGetter)
            {
                if (styleDecisionPathBridelorCreatorStepCrossSequenceMasterGetter == null)
                {
                    styleDecisionPathBridelorCreatorStepCrossSequenceMasterGetter = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                    {
                        BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                    };
                    styleDecisionPathBridelorCreatorStepCrossSequenceMasterGetter.Setters.Add(new Setter(Control.BackgroundProperty, new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161),
                                                                                                                      Color.FromArgb(70, 241, 151, 32),
                                                                                                                      90.0f)));
                }

                return styleDecisionPathBridelorCreatorStepCrossSequenceMasterGetter;
            }
            if (step is BridelorCreatorStepLoop)
            {
                if (styleDecisionPathBridelorCreatorStepLoop == null)
                {
                    styleDecisionPathBridelorCreatorStepLoop = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                    {
                        BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                    };
                    styleDecisionPathBridelorCreatorStepLoop.Setters.Add(new Setter(Control.BackgroundProperty, new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161),
                                                                                                                      Color.FromArgb(70, 255, 20, 40),
                                                                                                                      90.0f)));
                }

                return styleDecisionPathBridelorCreatorStepLoop;
            }
            if (step is BridelorCreatorStepDecision)
            {
                if (styleDecisionPathBridelorCreatorStepDecision == null)
                {
                    styleDecisionPathBridelorCreatorStepDecision = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                    {
                        BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                    };
                    // The start and end colours have the same RGB values and differ only in alpha,
                    // 40 against 70. The decision style is therefore a single hue whose opacity
                    // changes down the cell.
                    styleDecisionPathBridelorCreatorStepDecision.Setters.Add(new Setter(Control.BackgroundProperty, new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161),
                                                                                                                      Color.FromArgb(70, 127, 81, 161),
                                                                                                                      90.0f)));
                }

                return styleDecisionPathBridelorCreatorStepDecision;
            }
            // A decision-path start step of any type not tested above gets DefaultStyle. It never
            // reaches the ordinary-step tests below.
            return DefaultStyle;
        }
        // For ordinary steps, each style takes its background from an application resource that is
        // looked up once, by key, when the style is built.
        if (step is BridelorCreatorStep)
        {
            if (styleBridelorCreatorStep == null)
            {
                styleBridelorCreatorStep = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                {
                    BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                };
                // TryFindResource returns null instead of throwing when the key is missing. The
                // brush is read only when the style is first built, so replacing the resource
                // later does not change an already cached style.
                styleBridelorCreatorStep.Setters.Add(new Setter(Control.BackgroundProperty, Application.Current.TryFindResource("BridelorBrushBackgroundStep")));
            }
            return styleBridelorCreatorStep;
        }
        if (step is BridelorCreatorStepTimer)
        {
            if (styleBridelorCreatorStepTimer == null)
            {
                styleBridelorCreatorStepTimer = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                {
                    BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                };
                styleBridelorCreatorStepTimer.Setters.Add(new Setter(Control.BackgroundProperty, Application.Current.TryFindResource("BridelorBrushBackgroundTimer")));
            }

            return styleBridelorCreatorStepTimer;
        }
        if(step is BridelorCreatorStepJump)
        {
            if (styleBridelorCreatorStepJump == null)
            {
                styleBridelorCreatorStepJump = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                {
                    BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                };
                styleBridelorCreatorStepJump.Setters.Add(new Setter(Control.BackgroundProperty, Application.Current.TryFindResource("BridelorBrushBackgroundJump")));
            }

            return styleBridelorCreatorStepJump;
        }
        // Absolute jumps have their own cache field and their own resource key, so their brush can
        // differ from the jump brush.
        if (step is BridelorCreatorStepJumpAbsolute)
        {
            if (styleBridelorCreatorStepJumpAbsolute == null)
            {
                styleBridelorCreatorStepJumpAbsolute = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                {
                    BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                };
                styleBridelorCreatorStepJumpAbsolute.Setters.Add(new Setter(Control.BackgroundProperty, Application.Current.TryFindResource("BridelorBrushBackgroundJumpAbsolute")));
            }

            return styleBridelorCreatorStepJumpAbsolute;
        }
        // The slave kinds read the Receiver brush keys and the master kinds read the Sender keys.
        // These keys are fixed strings and must match the resource dictionary entries exactly.
        if (step is BridelorCreatorStepCrossSequenceSlaveSetter)
        {
            if (styleBridelorCreatorStepCrossSequenceSlaveSetter == null)
            {
                styleBridelorCreatorStepCrossSequenceSlaveSetter = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                {
                    BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                };
                styleBridelorCreatorStepCrossSequenceSlaveSetter.Setters.Add(new Setter(Control.BackgroundProperty, Application.Current.TryFindResource("BridelorBrushBackgroundReceiverSetter")));
            }

            return styleBridelorCreatorStepCrossSequenceSlaveSetter;
        }
        if (step is BridelorCreatorStepCrossSequenceSlaveGetter)
        {
            if (styleBridelorCreatorStepCrossSequenceSlaveGetter == null)
            {
                styleBridelorCreatorStepCrossSequenceSlaveGetter = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                {
                    BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                };
                styleBridelorCreatorStepCrossSequenceSlaveGetter.Setters.Add(new Setter(Control.BackgroundProperty, Application.Current.TryFindResource("BridelorBrushBackgroundReceiverGetter")));
            }

            return styleBridelorCreatorStepCrossSequenceSlaveGetter;
        }
        if (step is BridelorCreatorStepCrossSequenceMasterSetter)
        {
            if (styleBridelorCreatorStepCrossSequenceMasterSetter == null)
            {
                styleBridelorCreatorStepCrossSequenceMasterSetter = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                {
                    BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                };
                styleBridelorCreatorStepCrossSequenceMasterSetter.Setters.Add(new Setter(Control.BackgroundProperty, Application.Current.TryFindResource("BridelorBrushBackgroundSenderSetter")));
            }

            return styleBridelorCreatorStepCrossSequenceMasterSetter;
        }
        if (step is BridelorCreatorStepCrossSequenceMasterGetter)
        {
            if (styleBridelorCreatorStepCrossSequenceMasterGetter == null)
            {
                styleBridelorCreatorStepCrossSequenceMasterGetter = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                {
                    BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                };
                styleBridelorCreatorStepCrossSequenceMasterGetter.Setters.Add(new Setter(Control.BackgroundProperty, Application.Current.TryFindResource("BridelorBrushBackgroundSenderGetter")));
            }

            return styleBridelorCreatorStepCrossSequenceMasterGetter;
        }
        if (step is BridelorCreatorStepLoop)
        {
            if (styleBridelorCreatorStepLoop == null)
            {
                styleBridelorCreatorStepLoop = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                {
                    BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                };
                styleBridelorCreatorStepLoop.Setters.Add(new Setter(Control.BackgroundProperty, Application.Current.TryFindResource("BridelorBrushBackgroundLoop")));
            }

            return styleBridelorCreatorStepLoop;
        }
        if (step is BridelorCreatorStepDecision)
        {
            if (styleBridelorCreatorStepDecision == null)
            {
                styleBridelorCreatorStepDecision = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell))
                {
                    BasedOn = (Style)Application.Current.FindResource("GridViewCellStyle")
                };
                styleBridelorCreatorStepDecision.Setters.Add(new Setter(Control.BackgroundProperty, Application.Current.TryFindResource("BridelorBrushBackgroundDecision")));
            }

            return styleBridelorCreatorStepDecision;
        }

        // A step that is not a decision-path start and matches none of the tested types gets
        // DefaultStyle. Unlike the ordinary styles, that style uses a gradient and a border
        // binding.
        return DefaultStyle;
    }
}
