/*
 * Turns an element's layout and style values into attribute text for a Razor component tag.
 * Setters store each value, already wrapped in double quotes, in a dictionary keyed by attribute
 * name, and a later call replaces an earlier value. Custom arguments go into a second dictionary
 * exactly as given. Derived builders first fill the values, through SetBaseStyleValues or the
 * individual setters, and then call BuildArguments, BuildBaseStyleValuesString or
 * BuildFontValuesString, which write "Name=value" lines in a fixed order. Derived builders also
 * read _refAssignment and place it right after the tag name.
 */
using GarreZa.Hmi.Model;
using System.Collections.Generic;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Globalization;

namespace GarreZa.Hmi.Builder
{
    internal class BaseBuilder
    {
        /// <summary>
        /// Each constant is written verbatim as the attribute name in front of "=", so renaming one
        /// changes the generated markup.
        /// </summary>
        private const string ArgumentStringId = "Id";
        private const string ArgumentStringX = "X"; 
        private const string ArgumentStringY = "Y";
        private const string ArgumentStringWidth = "Width";
        private const string ArgumentStringZIndex = "ZIndex"; 
        private const string ArgumentStringHeight = "Height";
        private const string ArgumentStringColor = "Color";
        private const string ArgumentStringBackgroundColor = "BackgroundColor";
        private const string ArgumentStringPadding = "Padding";
        private const string ArgumentStringMargin = "Margin";
        private const string ArgumentStringOutlineWidth = "OutlineWidth";
        private const string ArgumentStringOutlineStyle = "OutlineStyle";
        private const string ArgumentStringOutlineColor = "OutlineColor";
        private const string ArgumentStringBorderWidth = "BorderWidth";
        private const string ArgumentStringBorderStyle = "BorderStyle";
        private const string ArgumentStringBorderColor = "BorderColor";
        private const string ArgumentStringFontSize = "FontSize";
        private const string ArgumentStringFontFamily = "FontFamily";

        /// <summary>
        /// Maps an attribute name to its value text with the quotes included, e.g. "Width" to
        /// "\"100\""; ArgumentToHtmlValue reads from it.
        /// </summary>
        private Dictionary<string, string> _arguments = new Dictionary<string, string>();
        /// <summary>
        /// Values here are written as stored, with no quotes added, and they always come after
        /// every base attribute.
        /// </summary>
        private Dictionary<string, string> _customArguments = new Dictionary<string, string>();

        protected string _refAssignment = string.Empty;

        internal void SetReferenceItem(string reName)
        {
            // For reName "btn1" this gives "@ref=btn1 "; the trailing space keeps it apart from
            // the attribute text that follows.
            _refAssignment = "@ref=" + reName + " ";
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a key that is already present, whether it
        /// came from this array or from an earlier call; pairs added before the duplicate stay in
        /// place.
        /// </summary>
        internal virtual void AddCustomArgument((string key, string value)[] arguments)
        {
            foreach(var (key, value) in arguments)
            {
                _customArguments.Add(key, value);
            }
        }

        /// <summary>
        /// Color, FontSize, FontFamily and Id are not set here; Color and the font values have
        /// their own internal setters, which a derived builder calls separately.
        /// </summary>
        internal virtual void SetBaseStyleValues(UIDescriptionElement element)
        {
            SetXPosition(element.X);
            SetYPosition(element.Y);
            SetWidth(element.Width);
            SetHeight(element.Height);
            SetBackgroundColor(element.BackgroundColor);
            SetPadding(element.Padding);
            SetMargin(element.Margin);
            SetOutlineWidth(element.OutlineWidth);
            SetOutlineStyle(element.OutlineStyle);
            SetOutlineColor(element.OutlineColor);
            SetBorderWidth(element.BorderWidth);
            SetBorderStyle(element.BorderStyle);
            SetBorderColor(element.BorderColor);
            SetZIndex(element.ZIndex);
        }

        private void SetId(UIDescriptionElementId id)
        {
            SetArgument(ArgumentStringId, $"\"new({id.Guid})\"");
        }

        private void SetXPosition(int xPosition)
        {
            // Each integer setter stores the number in quotes, e.g. 12 becomes "\"12\"", which
            // ArgumentToHtmlValue later writes as X="12".
            SetArgument(ArgumentStringX, $"\"{xPosition}\"");
        }

        private void SetYPosition(int yPosition)
        {
            SetArgument(ArgumentStringY, $"\"{yPosition}\"");
        }

        private void SetWidth(int width)
        {
            SetArgument(ArgumentStringWidth, $"\"{width}\"");
        }

        private void SetZIndex(int zIndex)
        {
            SetArgument(ArgumentStringZIndex, $"\"{zIndex}\"");
        }

        private void SetHeight(int height)
        {
            SetArgument(ArgumentStringHeight, $"\"{height}\"");
        }

        internal void SetColor(string color)
        {
            // A null color concatenates as empty text, which gives Color="".
            SetArgument(ArgumentStringColor, "\"" + color + "\"");
        }

        private void SetBackgroundColor(string backgroundColor)
        {
            SetArgument(ArgumentStringBackgroundColor, "\"" + backgroundColor + "\"");
        }

        private void SetPadding(int padding)
        {
            SetArgument(ArgumentStringPadding, $"\"{padding}\"");
        }

        private void SetMargin(int margin)
        {
            SetArgument(ArgumentStringMargin, $"\"{margin}\"");
        }

        private void SetOutlineWidth(int outlineWidth)
        {
            SetArgument(ArgumentStringOutlineWidth, $"\"{outlineWidth}\"");
        }

        private void SetOutlineStyle(string outlineStyle)
        {
            SetArgument(ArgumentStringOutlineStyle, $"\"{outlineStyle}\"");
        }

        private void SetOutlineColor(string outlineColor)
        {
            SetArgument(ArgumentStringOutlineColor, $"\"{outlineColor}\"");
        }

        private void SetBorderWidth(int borderWidth)
        {
            SetArgument(ArgumentStringBorderWidth, $"\"{borderWidth}\"");
        }

        private void SetBorderStyle(string borderStyle)
        {
            SetArgument(ArgumentStringBorderStyle, $"\"{borderStyle}\"");
        }

        private void SetBorderColor(string borderColor)
        {
            SetArgument(ArgumentStringBorderColor, $"\"{borderColor}\"");
        }

        internal void SetFontSize(int fontSize)
        {
            SetArgument(ArgumentStringFontSize, $"\"{fontSize}\"");
        }

        internal void SetFontFamily(string fontFamily)
        {
            SetArgument(ArgumentStringFontFamily, $"\"{fontFamily}\"");
        }

        /// <summary>
        /// Inserts a new key or overwrites an existing one, so setters may be called repeatedly and
        /// in any order; the last value wins.
        /// </summary>
        private void SetArgument(string key, string value)
        {
            if (_arguments.ContainsKey(key) == false)
            {
                _arguments.Add(key, value);
            }
            else
            {
                _arguments[key] = value;
            }
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", so this yields "true" or "false" as written in
        /// markup.
        /// </summary>
        protected string BoolToLowerCase(bool value) => value.ToString().ToLower();

        /// <summary>
        /// A quote in a text is written as &amp;quot;, which Razor decodes back, so it cannot end the
        /// attribute value early.
        /// </summary>
        protected string TextToHtmlValue(string text) => text?.Replace("\"", "&quot;");

        /// <summary>
        /// FontSize goes on its own line and FontFamily follows without a line break. An unset
        /// value contributes empty text, so with neither value set only a line break remains.
        /// </summary>
        protected string BuildFontValuesString()
        {
            var sb = new StringBuilder();
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringFontSize));
            sb.Append(ArgumentToHtmlValue(ArgumentStringFontFamily));
            return sb.ToString();
        }

        /// <summary>
        /// Width and Height are appended after everything BuildArguments writes, including the
        /// custom arguments.
        /// </summary>
        protected string BuildBaseStyleValuesString()
        {
            var sb = BuildArguments();
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringWidth));
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringHeight));
            return sb.ToString();
        }

        /// <summary>
        /// The invariant culture keeps a period as the decimal separator, so 0.5 is written "0.5"
        /// even where the current culture would write "0,5".
        /// </summary>
        protected string GetCultureInvariantStringForDouble(double input)
        {
            return $"{input.ToString(CultureInfo.InvariantCulture)}";
        }

        /// <summary>
        /// An unset key yields empty text rather than an attribute; a set key yields the name and
        /// its stored value, e.g. Width="100".
        /// </summary>
        private string ArgumentToHtmlValue(string argumentKey)
        {
            if (_arguments.ContainsKey(argumentKey) == false)
            {
                return string.Empty;
            }
            else
            {
                return argumentKey + "=" + _arguments[argumentKey];
            }
        }

        protected StringBuilder BuildArguments()
        {
            var sb = new StringBuilder();

            sb.AppendLine();

            // X and Y share one line, separated by a space, e.g. X="10" Y="20".
            var xy = ArgumentToHtmlValue(ArgumentStringX) + " " + ArgumentToHtmlValue(ArgumentStringY);

            if (string.IsNullOrEmpty(xy) == false)
            {
                sb.AppendLine(xy);
            }

            // Each remaining attribute takes its own line; one that was never set leaves an empty
            // line, which is only whitespace in the markup.
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringColor));
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringBackgroundColor));
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringPadding));
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringMargin));
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringOutlineWidth));
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringOutlineStyle));
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringOutlineColor));
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringBorderWidth));
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringBorderStyle));
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringBorderColor));
            sb.AppendLine(ArgumentToHtmlValue(ArgumentStringZIndex));

            foreach(var customArgument in _customArguments)
            {
                sb.AppendLine($"{customArgument.Key}={customArgument.Value}");
            }

            // The builder is returned unfinished so that callers such as
            // BuildBaseStyleValuesString can append further lines.
            return sb;
        }
    }
}
