/*
 * Names the data format checked and read when editor content is dropped.
 */
namespace Calsavex.Controls.Wpf.Controls.DragNDropCommon;

public static class DragNDropDataFormats
{
    public static string Content { get; } = "Content";
}
