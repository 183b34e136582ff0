/*
 * Contract for pages that can be asked to end an ongoing edit through InvokeEndEdit.
 */
namespace GarreZa;


internal interface IPageEndEdit
{
    void InvokeEndEdit();
}
