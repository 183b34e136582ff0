/*
 * Attribute that tags a property with the Type of the editor control meant to edit it, and stores
 * that type as given.
 */
using System;

namespace GarreZa.Controls.PropertyGrid.Editor
{
    [AttributeUsage(AttributeTargets.Property)]
    internal class CustomEditorAttribute : Attribute
    {
        public CustomEditorAttribute(Type editorType)
        {
            EditorType = editorType;
        }

        public Type EditorType { get; }
    }
}
