/*
 * An editor document is an editor element that also handles saving through OnSave.
 */
namespace GarreZa.Pages.EditorDocument
{
    interface IEditorDocument : IEditorElement
    {
        void OnSave();
    }
}
