/*
 * Stores the type-specific properties of one element and guards every access to them. Get<T> and
 * Set<T> first check that the _allowedTypes table maps the key's Id to this object's ElementType,
 * then pass through to the untyped Get and Set of the PropertyBasedEntity base. Because of that
 * check, ElementType must be set before any value is read or stored, or keys for the intended type
 * will be refused. The storage id simply mirrors ElementId and is excluded from JSON.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;

namespace GarreZa.Hmi.Model
{
    public class UIDescriptionElementSpecificInfo : PropertyBasedEntity
    {
        [JsonIgnore] public override IGuidBasedId InternalStorageId => (IGuidBasedId)ElementId;

        [JsonProperty]
        public UIDescriptionElementId ElementId { get; set; }

        [JsonProperty]
        public UIDescriptionElementTypes ElementType { get; set; }

        [JsonProperty] public string Version { get; }


        /// <summary>
        /// A key missing from the table, or mapped to a different type, is refused. For example,
        /// LabelText is allowed when ElementType is Label but returns false when it is Button.
        /// </summary>
        private bool IsKeyAllowed(PropertyKey key)
        {
            if (_allowedTypes.ContainsKey(key.Id))

                return _allowedTypes[key.Id].Equals(ElementType);

            return false;
        }

        /// <summary>
        /// Throws ArgumentException before touching storage if the key is refused. Otherwise it
        /// returns the base's value for typeof(T) cast to T; for example, Get&lt;int&gt;(GaugeStep)
        /// passes on a Gauge and throws on a Label.
        /// </summary>
        public T Get<T>(PropertyKey key)
        {
            if (!IsKeyAllowed(key))
                throw new ArgumentException($"Property is not allowed for type {ElementType}");

            return (T)Get(typeof(T), key);
        }

        /// <summary>
        /// Uses the same guard as Get&lt;T&gt;. This method takes the value first and the key
        /// second, while the base Set it calls takes the key first; the value's type is not checked
        /// against the key here.
        /// </summary>
        public void Set<T>(T value, PropertyKey key)
        {
            if (!IsKeyAllowed(key))
                throw new ArgumentException($"Property is not allowed for type {ElementType}");

            Set(key, value);
        }


        #region var

        /// <summary>
        /// Maps each key's Id to the one element type allowed to use it. All 34 keys in
        /// ElementSpecificProperties appear exactly once, so no key serves two types. A new key
        /// must be added here as well, or every Get and Set with it throws. The table is built per
        /// instance through Add, so listing the same key twice would throw when the object is
        /// created.
        /// </summary>
        private Dictionary<PropertyId, UIDescriptionElementTypes> _allowedTypes = new()
        {
            { ElementSpecificProperties.ButtonContent.Id, UIDescriptionElementTypes.Button },

            { ElementSpecificProperties.CheckboxValue.Id, UIDescriptionElementTypes.Checkbox },
            { ElementSpecificProperties.CheckboxCheckedText.Id, UIDescriptionElementTypes.Checkbox },
            { ElementSpecificProperties.CheckboxUncheckedText.Id, UIDescriptionElementTypes.Checkbox },
            { ElementSpecificProperties.CheckBoxFontSize.Id, UIDescriptionElementTypes.Checkbox },
            { ElementSpecificProperties.CheckBoxTextColor.Id, UIDescriptionElementTypes.Checkbox },

            { ElementSpecificProperties.GaugeShowValue.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugeMinValue.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugeMaxValue.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugeStep.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugePointerLength.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugeMesauringUnit.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugeStartAngle.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugeEndAngle.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugeCurrentValue.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugeTickPosition.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugeText.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugeTextColor.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugeRadius.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugeFontSize.Id, UIDescriptionElementTypes.Gauge },
            { ElementSpecificProperties.GaugeRanges.Id, UIDescriptionElementTypes.Gauge },

            { ElementSpecificProperties.ImageViewPath.Id, UIDescriptionElementTypes.ImageView },
            { ElementSpecificProperties.ImageViewAlternateText.Id, UIDescriptionElementTypes.ImageView },

            { ElementSpecificProperties.LabelText.Id, UIDescriptionElementTypes.Label },
            { ElementSpecificProperties.LabelFontSize.Id, UIDescriptionElementTypes.Label },
            { ElementSpecificProperties.LabelTextColor.Id, UIDescriptionElementTypes.Label },

            { ElementSpecificProperties.SwitchOnText.Id, UIDescriptionElementTypes.Switch },
            { ElementSpecificProperties.SwitchOffText.Id, UIDescriptionElementTypes.Switch },
            { ElementSpecificProperties.SwitchState.Id, UIDescriptionElementTypes.Switch },
            { ElementSpecificProperties.SwitchFontSize.Id, UIDescriptionElementTypes.Switch },
            { ElementSpecificProperties.SwitchTextColor.Id, UIDescriptionElementTypes.Switch },

            { ElementSpecificProperties.RotarySwitchOffText.Id, UIDescriptionElementTypes.RotarySwitch },
            { ElementSpecificProperties.RotarySwitchOnText.Id, UIDescriptionElementTypes.RotarySwitch },
            { ElementSpecificProperties.RotarySwitchState.Id, UIDescriptionElementTypes.RotarySwitch },
        };

        #endregion
    }
}
