/*
 * Builds one ButtonComponent tag in this order: the @ref text, the base style lines with width and
 * height, Content, then an optional Click handler. When the inherited event-args callback is set,
 * MouseDown and MouseUp are both bound to it.
 */
using System;

namespace GarreZa.Hmi.Builder
{
    internal class ButtonBuilder : BlazorElementBuilder.ElementWithCallbackWithEventArgsBuilder
    {
        private string _content = string.Empty;
        private string _callback = string.Empty;

        internal void SetContent(string content)
        {
            _content = content;
        }

        private string GetContentString()
        {
            // Quotes in the content become &quot;, and a null content gives Content="".
            return "Content=\"" + TextToHtmlValue(_content) + "\"";
        }

        internal void SetClickCallback(string callback)
        {
            _callback = callback;
        }

        private string GetClickCallbackString()
        {
            // Without a callback, no Click attribute is written.
            if (string.IsNullOrEmpty(_callback))
            {
                return string.Empty;
            }
            return "\r\nClick=\"" + _callback + "\"";
        }

        protected override string GetCallbackWithEventArgsString()
        {
            if (String.IsNullOrEmpty(callbackWithEventArgs))
            {
                return string.Empty;
            }
            // Both mouse events name the same handler, so it receives both the press and the
            // release.
            return $"\r\nMouseDown=\"{callbackWithEventArgs}\"\r\n" +
                $"MouseUp=\"{callbackWithEventArgs}\"";
        }

        internal string Build()
        {
            return "<ButtonComponent " + _refAssignment + BuildBaseStyleValuesString() + GetContentString() + GetClickCallbackString() + GetCallbackWithEventArgsString() + "/>\n";
        }
    }
}
