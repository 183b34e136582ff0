using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Bridelor.Core.BridelorCreatorTypes.HMIPage
{
    /// <summary>A page of the legacy HMI designer: its diagram and the bindings of its shapes.</summary>
    public class HMIPageItem : BridelorCreatorNotifyBase
    {
        public string Name { get => Get<string>(); set => Set(value); }

        /// <summary>Layout of the page as written by the diagram control.</summary>
        public string DiagramXML { get => Get<string>(); set => Set(value); }

        public ObservableCollection<HMIBindItem> ShapeBinds { get; } = new();
    }

    /// <summary>Binding of one shape of an HMI page to a project item.</summary>
    public class HMIBindItem : BridelorCreatorNotifyBase
    {
        public enum ShapeType { Lamp, Label, Button, TextBox, SwitchingImage }

        public string ShapeId { get => Get<string>(); set => Set(value); }
        public ShapeType Type { get => Get<ShapeType>(); set => Set(value); }

        /// <summary>The project item the shape shows or switches.</summary>
        public object Tag { get => Get<object>(); set => Set(value); }

        /// <summary>Colours of the shape (System.Windows.Media.Color values).</summary>
        public object Background { get => Get<object>(); set => Set(value); }
        public object Foreground { get => Get<object>(); set => Set(value); }

        /// <summary>Pictures of a switching image for on and off (bitmaps).</summary>
        public object ImageOn { get => Get<object>(); set => Set(value); }
        public object ImageOff { get => Get<object>(); set => Set(value); }

        /// <summary>A switching image currently shows its on picture.</summary>
        public bool BrushBackgroundOn { get => Get<bool>(); set => Set(value); }

        /// <summary>The shape shows a boolean state.</summary>
        [JsonIgnore]
        public bool IsBooleanShape => Type is ShapeType.Lamp or ShapeType.Button or ShapeType.SwitchingImage;
    }
}
