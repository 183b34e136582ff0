/*
 * Describes one HMI control (type, size, bound process value, text, extra options) and renders it
 * as a XAML element or as HTML with Razor bindings. In both outputs the handler name is
 * SetProzessValueFor followed by ProzessValue, and the Type string decides tag and event.
 */
namespace GarreZa.Hmi.Model {

    public class Control : BaseElement
    {
        public ControlId Id { get; set; } 
        public int CheckRate { get; set; }
        public string VersionNumber { get; set; } = "";
        public string LastChangedOffset { get; set; } = "";
        public Position Position { get; set; } = new Position();
        public Size Size { get; set; } = new Size();

        public string Type { get; set; } = "";
        public string UseOfObject { get; set; } = "";

        public string ProzessValue { get; set; } = "";
        public string ValueType { get; set; } = "";

        public string Text { get; set; } = "";

        //additional data
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();


        /// <summary>
        /// Emits a self-closing element; x:Name joins ProzessValue and UseOfObject, so "Temp" and
        /// "Input" give TempInput, and a Switch gets no Text attribute.
        /// </summary>
        public override string ToXaml()
        {

            return  $"<{Type} x:Name=\"{ProzessValue + UseOfObject}\"" +
                    $" {(CheckIfObjectHasAText() ? "Text=\"" + Text + "\"" : "") }"+
                    $" WidthRequest=\"{this.Size.Width}\" HeightRequest=\"{this.Size.Height}\"" +
                    $" {AddActionToControl()} {GetExtraOptions()}/>";
        }

        /// <summary>
        /// Only Switch and Button, matched case-sensitively, get an event attribute.
        /// </summary>
        private string AddActionToControl()
        {
            switch (Type)
            {
                case "Switch":
                    return "Toggled=\"SetProzessValueFor" + ProzessValue + "\"";
                case "Button":
                    return "Clicked=\"SetProzessValueFor" + ProzessValue + "\"";
                default:
                    return "";
            }
        }

        private bool CheckIfObjectHasAText()
        {
            if(Type == "Switch")
            {
                return false;
            }
            return true;
        }


        private string GetTag()
        {
            if(this.Type.ToLower() == "switch")
            {
                return "input type=\"checkbox\"";
            }
            return this.Type.ToLower();
        }
        public override string ToHtml()
        {
            return $"<{GetTag()} " +
                    $"style=\"width:{this.Size.Width}px;height:{this.Size.Height}px;\" {(this.Type == "Button" ? "class=\"btn btn-primary\"" : "")} {(this.UseOfObject.ToLower() != "input" ? "" : "@onclick=\"SetProzessValueFor" + ProzessValue + "\"")} {(this.GetTag() != this.Type.ToLower() ? "/" : "" )}" +
                    $">" +
                    $"{(this.UseOfObject.ToLower() == "input" || this.UseOfObject.ToLower() == "ui" ? this.Text : "@"+this.ProzessValue)}" +
                    $"{(this.GetTag()!= this.Type.ToLower() ? "" : "</" + GetTag() + ">" )}";
        }
    }
}
