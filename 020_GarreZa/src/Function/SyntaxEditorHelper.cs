/*
 * Replaces a syntax editor's colouring with a fixed palette, giving each of ten classification
 * types its own solid text colour. Classifications not listed receive no definition of their own.
 */
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.SyntaxEditor.UI;
using Telerik.Windows.SyntaxEditor.Core.Tagging;

namespace GarreZa.Function;

internal static class SyntaxEditorHelper
{
    public static void SetEditorStyle(RadSyntaxEditor editor)
    {
        // Clearing first lets repeated calls on the same editor leave exactly these ten
        // definitions rather than adding duplicates.
        editor.TextFormatDefinitions.Clear();

        editor.TextFormatDefinitions.AddLast(ClassificationTypes.Literal, TextColor(Colors.LightGray));
        editor.TextFormatDefinitions.AddLast(ClassificationTypes.ExcludedCode, TextColor(Colors.LightGray));
        editor.TextFormatDefinitions.AddLast(ClassificationTypes.Keyword, TextColor(Colors.CornflowerBlue));
        editor.TextFormatDefinitions.AddLast(ClassificationTypes.PreprocessorKeyword, TextColor(Colors.Khaki));
        editor.TextFormatDefinitions.AddLast(ClassificationTypes.Operator, TextColor(Colors.DarkGray));
        editor.TextFormatDefinitions.AddLast(ClassificationTypes.CharacterLiteral, TextColor(Colors.LightGreen));
        editor.TextFormatDefinitions.AddLast(ClassificationTypes.Comment, TextColor(Colors.LightGreen));
        editor.TextFormatDefinitions.AddLast(ClassificationTypes.Identifier, TextColor(Colors.LightGray));
        editor.TextFormatDefinitions.AddLast(ClassificationTypes.StringLiteral, TextColor(Colors.DarkRed));
        editor.TextFormatDefinitions.AddLast(ClassificationTypes.NumberLiteral, TextColor(Colors.Khaki));
    }

    /// <summary>
    /// Each call creates a new SolidColorBrush, so no brush instance is shared between the
    /// definitions.
    /// </summary>
    private static TextFormatDefinition TextColor(Color color)
    {
        return new TextFormatDefinition(new SolidColorBrush(color));
    }
}
