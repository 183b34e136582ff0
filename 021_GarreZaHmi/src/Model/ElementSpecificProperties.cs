/*
 * Declares the fixed catalogue of per-type element properties as static PropertyKey fields. Each
 * key is built from a constant Guid wrapped in a PropertyId, a value type given as the generic
 * argument, and a value passed at creation. UIDescriptionElementSpecificInfo maps the Id of every
 * key here to exactly one element type and refuses any key whose mapped type differs from the
 * element's own. The name prefix of each key (Button, CheckBox/Checkbox, Gauge, ImageView, Label,
 * Switch, RotarySwitch) matches the type it is mapped to. Keys are created once during static
 * initialisation and are shared by all elements, while values are set per element through its
 * SpecificInfo.
 */
using System.Collections.Generic;
using Calsavex.Shared.Property;

namespace GarreZa.Hmi.Model
{
    public static class ElementSpecificProperties
    {
        /// <summary>
        /// The only key mapped to Button, so a Button's SpecificInfo rejects every other key in
        /// this class.
        /// </summary>
        public static readonly PropertyKey ButtonContent = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("9ce3605d-a518-4638-9c78-01fd522f92e8")),
            string.Empty);

        /// <summary>
        /// The checkbox keys mix the CheckBox and Checkbox spellings, but all five map to the
        /// Checkbox element type. Font size is created with 16, while the other checkbox values
        /// start empty or false.
        /// </summary>
        public static readonly PropertyKey CheckBoxTextColor = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("e31fc8c7-b2e5-4740-8d7f-f8060a9fe3fd")),
            string.Empty);

        public static readonly PropertyKey CheckBoxFontSize = PropertyKey.Create<int>(
            new PropertyId(
                new Guid("21a63d26-18eb-4a6d-aa5f-33fd86d7da57")),
            16);

        public static readonly PropertyKey CheckboxValue = PropertyKey.Create<bool>(
            new PropertyId(
                new Guid("4f37d9e1-697f-47e4-a18f-f5e838592a3d")),
            false);

        public static readonly PropertyKey CheckboxCheckedText = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("10336bc8-164e-47d7-9c12-a2564e3b4672")),
            string.Empty);

        public static readonly PropertyKey CheckboxUncheckedText = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("2d14048f-edb7-4276-843c-54263abd2194")),
            string.Empty);

        /// <summary>
        /// Gauge is the largest group: fifteen keys, all mapped to the Gauge element type.
        /// </summary>
        public static readonly PropertyKey GaugeTextColor = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("a08f7710-e2da-465f-b990-6e44f163a26a")),
            string.Empty);

        public static readonly PropertyKey GaugeFontSize = PropertyKey.Create<int>(
            new PropertyId(
                new Guid("57765e20-d760-4c68-bb0a-81209010e7e1")),
            16);

        public static readonly PropertyKey GaugeText = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("098ac7da-898e-46ba-8116-4dac0959b914")),
            string.Empty);

        public static readonly PropertyKey GaugeShowValue = PropertyKey.Create<bool>(
            new PropertyId(
                new Guid("b6513052-74c9-4f86-b24b-40353888f194")),
            false);

        /// <summary>
        /// Min, max and current value are doubles that all start at 0, and nothing here checks that
        /// min stays below max or that current lies between them.
        /// </summary>
        public static readonly PropertyKey GaugeMinValue = PropertyKey.Create<double>(
            new PropertyId(
                new Guid("e644a474-00a5-4b7f-bb33-de0279dde8ab")),
            0);

        public static readonly PropertyKey GaugeMaxValue = PropertyKey.Create<double>(
            new PropertyId(
                new Guid("be58c449-a0ff-444f-be2a-14e3767b0f42")),
            0);

        public static readonly PropertyKey GaugeCurrentValue = PropertyKey.Create<double>(
            new PropertyId(
                new Guid("4130e096-11fa-4b61-adb9-98e71fdb2fd3")),
            0);

        /// <summary>
        /// The angles, step and tick position are int, while pointer length and radius are double,
        /// so Get&lt;T&gt; and Set&lt;T&gt; on these keys need the matching T.
        /// </summary>
        public static readonly PropertyKey GaugeStartAngle = PropertyKey.Create<int>(
            new PropertyId(
                new Guid("97f89c10-4444-4174-9454-95ef74493d46")),
            0);

        public static readonly PropertyKey GaugeEndAngle = PropertyKey.Create<int>(
            new PropertyId(
                new Guid("e1a34881-30d9-47c9-bae8-d907b7de59d8")),
            0);

        public static readonly PropertyKey GaugeStep = PropertyKey.Create<int>(
            new PropertyId(
                new Guid("fb9f8f02-c6e2-4e1f-8741-99752854aa20")),
            0);

        public static readonly PropertyKey GaugePointerLength = PropertyKey.Create<double>(
            new PropertyId(
                new Guid("9ae42598-ccf8-4d8e-af4e-e29808c1b6dc")),
            0);

        public static readonly PropertyKey GaugeMesauringUnit = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("b2b6e4f3-4893-4eab-af98-f412ecaa7536")),
            string.Empty);

        public static readonly PropertyKey GaugeTickPosition = PropertyKey.Create<int>(
            new PropertyId(
                new Guid("f27a6f45-d117-4ca3-8881-6a8a8d810767")),
            0);

        public static readonly PropertyKey GaugeRadius = PropertyKey.Create<double>(
            new PropertyId(
                new Guid("ef9a033c-c529-43e1-af71-fc324253d1b2")),
            0);

        /// <summary>
        /// Each range is a tuple of an integer start and end plus a colour string. The key is
        /// created with one empty list instance, made once by this static initialiser.
        /// </summary>
        public static readonly PropertyKey GaugeRanges = PropertyKey.Create<List<(int start, int end, string color)>>(
            new PropertyId(
                new Guid("6b95f8fd-dd53-49df-932d-22dbb164a12b")),
            new());

        /// <summary>
        /// The image view, label and switch groups follow the same pattern: text and colour strings
        /// start empty, font sizes start at 16, and states start false.
        /// </summary>
        public static readonly PropertyKey ImageViewPath = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("8ac5e597-2d43-4dee-96fd-224940b114c2")),
            string.Empty);

        public static readonly PropertyKey ImageViewAlternateText = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("05b8f6c1-2533-4b2c-add9-42191b43aa7c")),
            string.Empty);

        public static readonly PropertyKey LabelTextColor = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("d9dde706-e39c-401b-bf82-5b1909d9f9f6")),
            string.Empty);

        public static readonly PropertyKey LabelFontSize = PropertyKey.Create<int>(
            new PropertyId(
                new Guid("46afa969-e21a-4e9a-bf9c-113c26ff7b83")),
            16);

        public static readonly PropertyKey LabelText = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("144b468a-040b-49c9-a27e-094ffa788acd")),
            string.Empty);

        public static readonly PropertyKey SwitchTextColor = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("19a31f59-3426-4d3c-a1ce-87335af3d33a")),
            string.Empty);

        public static readonly PropertyKey SwitchFontSize = PropertyKey.Create<int>(
            new PropertyId(
                new Guid("ccb69bc0-c406-4bd7-b9fb-4e80d4acedfc")),
            16);

        public static readonly PropertyKey SwitchState = PropertyKey.Create<bool>(
            new PropertyId(
                new Guid("8dadf92c-58b1-41b3-8934-d4250a48b480")),
            false);

        public static readonly PropertyKey SwitchOnText = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("c79ae834-f749-4e89-abda-d2af6fbc1b6b")),
            string.Empty);

        public static readonly PropertyKey SwitchOffText = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("fb68fa03-8e7f-4142-9828-e1803b80f90d")),
            string.Empty);

        /// <summary>
        /// RotarySwitch has a state and on/off texts like Switch, but no font size or text colour
        /// keys, just as UIDescriptionRotarySwitch derives from the unlabelled element base.
        /// </summary>
        public static readonly PropertyKey RotarySwitchState = PropertyKey.Create<bool>(
            new PropertyId(
                new Guid("a87c8622-1a7a-486d-8237-927767ca0add")),
            false);

        public static readonly PropertyKey RotarySwitchOnText = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("ba5701e2-286c-46e7-94f4-13842a880151")),
            string.Empty);

        public static readonly PropertyKey RotarySwitchOffText = PropertyKey.Create<string>(
            new PropertyId(
                new Guid("e931a7b1-16e8-413d-bf64-9c7357db05ce")),
            string.Empty);
    }
}
