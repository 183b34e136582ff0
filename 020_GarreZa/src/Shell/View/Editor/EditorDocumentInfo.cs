/*
 * Carries the title, type id and element id that an EditorDocument copies in its constructor.
 * Private setters and a private constructor make Create the only way to fill them.
 */
namespace GarreZa.Shell.View.Editor
{
  public class EditorDocumentInfo
  {
    public string Title { get; private set; }

    public EditorElementTypeId TypeId { get; private set; }

    public EditorElementId ElementId { get; private set; }

    private EditorDocumentInfo(string title, EditorElementTypeId typeId, EditorElementId elementId)
    {
      Title = title;
      TypeId = typeId;
      ElementId = elementId;
    }

    public static EditorDocumentInfo Create(string title, EditorElementTypeId typeId, EditorElementId elementId)
    {
      return new(title, typeId, elementId);
    }
  }
}
