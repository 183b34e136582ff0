/*
 * A WPF style selector for Telerik grid cells that colours each step row by its concrete step
 * type. It also uses a second palette when the step starts a decision path. SelectStyle sends step
 * items to GetStepStyle, which picks a family from the two decision-path flags and then a member
 * from the step's runtime type. Each of the twenty possible styles sits in its own field and is
 * built on first use by CreateCellStyle. Every built style, including DefaultStyle, is based on
 * the application resource "GridViewCellStyle". Non-step items and step types not listed in either
 * switch fall back to DefaultStyle.
 */
using Bridelor.Core;
using Telerik.Windows.Controls.GridView;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace GarreZa
{
    /// <summary>
    /// Selektor definuje stle pro zobrazeni cell
    /// </summary>
    public class StepStyleSelector : StyleSelector
    {
        #region Fields
        /// <summary>
        /// Filled lazily by DefaultStyle. It is shared by non-step items and by step types that
        /// neither switch matches.
        /// </summary>
        private Style? defaultStyle;
        #region BridelorCreatorStep
        /// <summary>
        /// Cache for ordinary steps, one field per concrete type. Each is filled on the first
        /// matching step in GetStepStyle and reused afterwards.
        /// </summary>
        private Style? styleBridelorCreatorStep;
        private Style? styleBridelorCreatorStepTimer;
        private Style? styleBridelorCreatorStepJump;
        private Style? styleBridelorCreatorStepDecision;
        private Style? styleBridelorCreatorStepLoop;
        private Style? styleBridelorCreatorStepCrossSequenceMasterGetter;
        private Style? styleBridelorCreatorStepCrossSequenceMasterSetter;
        private Style? styleBridelorCreatorStepCrossSequenceSlaveGetter;
        private Style? styleBridelorCreatorStepCrossSequenceSlaveSetter;
        private Style? styleBridelorCreatorStepJumpAbsolute;
        #endregion

        #region DecisionPath
        /// <summary>
        /// Cache for steps that start a decision path. These are kept apart from the fields above,
        /// so one step type can have two different looks.
        /// </summary>
        private Style? styleDecisionPathBridelorCreatorStep;
        private Style? styleDecisionPathBridelorCreatorStepTimer;
        private Style? styleDecisionPathBridelorCreatorStepJump;
        private Style? styleDecisionPathBridelorCreatorStepDecision;
        private Style? styleDecisionPathBridelorCreatorStepLoop;
        private Style? styleDecisionPathBridelorCreatorStepCrossSequenceMasterGetter;
        private Style? styleDecisionPathBridelorCreatorStepCrossSequenceMasterSetter;
        private Style? styleDecisionPathBridelorCreatorStepCrossSequenceSlaveGetter;
        private Style? styleDecisionPathBridelorCreatorStepCrossSequenceSlaveSetter;
        private Style? styleDecisionPathBridelorCreatorStepJumpAbsolute;
        #endregion
        #endregion

        #region methods
        /// <inheritdoc/>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // A null item also fails this type test and gets DefaultStyle.
            if (item is not BridelorCreatorStepBase)
            {
                return DefaultStyle;
            }

            var cellItem = (BridelorCreatorStepBase)item;
            // The cast above cannot fail, because of the type check. GetStepStyle decides both the
            // family and the type-specific style.
            return GetStepStyle(cellItem);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Defaultni styl
        /// </summary>
        public Style DefaultStyle
        {
            get
            {
                if (defaultStyle is null)
                {
                    // FindResource throws if "GridViewCellStyle" is not found. The style therefore
                    // needs Application.Current and that key to be available on first read.
                    defaultStyle = new(typeof(GridViewCell))
                    {
                        BasedOn = (Style)(Application.Current.FindResource("GridViewCellStyle"))
                    };
                    // A vertical gradient from the start colour at alpha 100 to an opaque colour,
                    // since Color.FromRgb sets alpha to 255.
                    defaultStyle.Setters.Add(new System.Windows.Setter(Control.BackgroundProperty,
                    new LinearGradientBrush
                    (
                        Color.FromArgb(100, 127, 81, 161),
                        Color.FromRgb(45, 46, 50),
                        90
                        )
                    ));
                }
                return defaultStyle;
            }
        }

        /// <summary>
        /// Returns a cached style for the step, building it on the first request for that family
        /// and type.
        /// </summary>
        private Style GetStepStyle(BridelorCreatorStepBase step)
        {
            // The two flags are checked before the type. A step of any type that starts either
            // decision path therefore uses the decision-path palette instead of its resource
            // brush.
            if (step.IsDecisionPath1StartStep || step.IsDecisionPath2StartStep)
            {
                // Arms are tested top to bottom, so a type that derives from an earlier listed
                // type would take the earlier arm. Each arm uses `field is null ? field =
                // CreateCellStyle(...) : field`, where the assignment yields the new style. For
                // example, the first decision-path Timer step builds and stores a style, and the
                // second receives that same instance. All arms start at the same alpha-40 colour
                // and end at a type-specific alpha-70 colour. Jump and JumpAbsolute, both Slave
                // types, and both Master types share colours but still get separate instances.
                return step switch
                {
                    BridelorCreatorStep => styleDecisionPathBridelorCreatorStep is null ? styleDecisionPathBridelorCreatorStep = CreateCellStyle(new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161), Color.FromRgb(45, 46, 50), 90)) : styleDecisionPathBridelorCreatorStep,
                    BridelorCreatorStepTimer => styleDecisionPathBridelorCreatorStepTimer is null ? styleDecisionPathBridelorCreatorStepTimer = CreateCellStyle(new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161), Color.FromArgb(70, 240, 230, 140), 90)) : styleDecisionPathBridelorCreatorStepTimer,
                    BridelorCreatorStepJump => styleDecisionPathBridelorCreatorStepJump is null ? styleDecisionPathBridelorCreatorStepJump = CreateCellStyle(new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161), Color.FromArgb(70, 14, 77, 146), 90)) : styleDecisionPathBridelorCreatorStepJump,
                    BridelorCreatorStepJumpAbsolute => styleDecisionPathBridelorCreatorStepJumpAbsolute is null ? styleDecisionPathBridelorCreatorStepJumpAbsolute = CreateCellStyle(new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161), Color.FromArgb(70, 14, 77, 146), 90)) : styleDecisionPathBridelorCreatorStepJumpAbsolute,
                    BridelorCreatorStepCrossSequenceSlaveSetter => styleDecisionPathBridelorCreatorStepCrossSequenceSlaveSetter is null ? styleDecisionPathBridelorCreatorStepCrossSequenceSlaveSetter = CreateCellStyle(new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161), Color.FromArgb(70, Colors.ForestGreen.R, Colors.ForestGreen.G, Colors.ForestGreen.B), 90)) : styleDecisionPathBridelorCreatorStepCrossSequenceSlaveSetter,
                    BridelorCreatorStepCrossSequenceSlaveGetter => styleDecisionPathBridelorCreatorStepCrossSequenceSlaveGetter is null ? styleDecisionPathBridelorCreatorStepCrossSequenceSlaveGetter = CreateCellStyle(new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161), Color.FromArgb(70, Colors.ForestGreen.R, Colors.ForestGreen.G, Colors.ForestGreen.B), 90)) : styleDecisionPathBridelorCreatorStepCrossSequenceSlaveGetter,
                    BridelorCreatorStepCrossSequenceMasterSetter => styleDecisionPathBridelorCreatorStepCrossSequenceMasterSetter is null ? styleDecisionPathBridelorCreatorStepCrossSequenceMasterSetter = CreateCellStyle(new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161), Color.FromArgb(70, 241, 151, 32), 90)) : styleDecisionPathBridelorCreatorStepCrossSequenceMasterSetter,
                    BridelorCreatorStepCrossSequenceMasterGetter => styleDecisionPathBridelorCreatorStepCrossSequenceMasterGetter is null ? styleDecisionPathBridelorCreatorStepCrossSequenceMasterGetter = CreateCellStyle(new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161), Color.FromArgb(70, 241, 151, 32), 90)) : styleDecisionPathBridelorCreatorStepCrossSequenceMasterGetter,
                    BridelorCreatorStepLoop => styleDecisionPathBridelorCreatorStepLoop is null ? styleDecisionPathBridelorCreatorStepLoop = CreateCellStyle(new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161), Color.FromArgb(70, 255, 20, 40), 90)) : styleDecisionPathBridelorCreatorStepLoop,
                    BridelorCreatorStepDecision => styleDecisionPathBridelorCreatorStepDecision is null ? styleDecisionPathBridelorCreatorStepDecision = CreateCellStyle(new LinearGradientBrush(Color.FromArgb(40, 127, 81, 161), Color.FromArgb(70, 127, 81, 161), 90)) : styleDecisionPathBridelorCreatorStepDecision,
                    _ => DefaultStyle,
                };
            }
            else
            {
                // Ordinary steps take their background from application resources.
                // StaticResourceExtension only carries the key here, and CreateCellStyle resolves
                // it immediately instead of through XAML.
                return step switch
                {
                    BridelorCreatorStep => styleBridelorCreatorStep is null ? styleBridelorCreatorStep = CreateCellStyle(new StaticResourceExtension { ResourceKey = "BridelorBrushBackgroundStep" }) : styleBridelorCreatorStep,
                    BridelorCreatorStepTimer => styleBridelorCreatorStepTimer is null ? styleBridelorCreatorStepTimer = CreateCellStyle(new StaticResourceExtension { ResourceKey = "BridelorBrushBackgroundTimer" }) : styleBridelorCreatorStepTimer,
                    BridelorCreatorStepJump => styleBridelorCreatorStepJump is null ? styleBridelorCreatorStepJump = CreateCellStyle(new StaticResourceExtension { ResourceKey = "BridelorBrushBackgroundJump" }) : styleBridelorCreatorStepJump,
                    BridelorCreatorStepJumpAbsolute => styleBridelorCreatorStepJumpAbsolute is null ? styleBridelorCreatorStepJumpAbsolute = CreateCellStyle(new StaticResourceExtension { ResourceKey = "BridelorBrushBackgroundJumpAbsolute" }) : styleBridelorCreatorStepJumpAbsolute,
                    BridelorCreatorStepCrossSequenceSlaveSetter => styleBridelorCreatorStepCrossSequenceSlaveSetter is null ? styleBridelorCreatorStepCrossSequenceSlaveSetter = CreateCellStyle(new StaticResourceExtension { ResourceKey = "BridelorBrushBackgroundReceiverSetter" }) : styleBridelorCreatorStepCrossSequenceSlaveSetter,
                    BridelorCreatorStepCrossSequenceSlaveGetter => styleBridelorCreatorStepCrossSequenceSlaveGetter is null ? styleBridelorCreatorStepCrossSequenceSlaveGetter = CreateCellStyle(new StaticResourceExtension { ResourceKey = "BridelorBrushBackgroundReceiverGetter" }) : styleBridelorCreatorStepCrossSequenceSlaveGetter,
                    BridelorCreatorStepCrossSequenceMasterSetter => styleBridelorCreatorStepCrossSequenceMasterSetter is null ? styleBridelorCreatorStepCrossSequenceMasterSetter = CreateCellStyle(new StaticResourceExtension { ResourceKey = "BridelorBrushBackgroundSenderSetter" }) : styleBridelorCreatorStepCrossSequenceMasterSetter,
                    BridelorCreatorStepCrossSequenceMasterGetter => styleBridelorCreatorStepCrossSequenceMasterGetter is null ? styleBridelorCreatorStepCrossSequenceMasterGetter = CreateCellStyle(new StaticResourceExtension { ResourceKey = "BridelorBrushBackgroundSenderGetter" }) : styleBridelorCreatorStepCrossSequenceMasterGetter,
                    BridelorCreatorStepLoop => styleBridelorCreatorStepLoop is null ? styleBridelorCreatorStepLoop = CreateCellStyle(new StaticResourceExtension { ResourceKey = "BridelorBrushBackgroundLoop" }) : styleBridelorCreatorStepLoop,
                    BridelorCreatorStepDecision => styleBridelorCreatorStepDecision is null ? styleBridelorCreatorStepDecision = CreateCellStyle(new StaticResourceExtension { ResourceKey = "BridelorBrushBackgroundDecision" }) : styleBridelorCreatorStepDecision,
                    _ => DefaultStyle,
                };
            }

            // A static local function, so it cannot touch the cached fields. Storing the result is
            // left to the caller's assignment expression.
            static Style CreateCellStyle(object background)
            {
                // Every step style is based on "GridViewCellStyle". FindResource throws when that
                // key is missing, just as in DefaultStyle.
                var style = new Style(typeof(GridViewCell)) { BasedOn = (Style)(Application.Current.FindResource("GridViewCellStyle")) };
                // A StaticResourceExtension is resolved with TryFindResource, which returns null
                // instead of throwing for a missing key. That null then becomes the setter value.
                // The lookup happens once, so replacing the resource later does not change a style
                // that is already cached. Any other object, such as the gradient brushes above, is
                // used as the background directly.
                style.Setters.Add(new Setter(Control.BackgroundProperty, background is StaticResourceExtension resource ? Application.Current.TryFindResource(resource.ResourceKey) : background));
                return style;
            }
        }
        #endregion
    }
}
