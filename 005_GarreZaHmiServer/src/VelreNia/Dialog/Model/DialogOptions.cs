/*
 * Carries dialog size as strings plus resize, drag and first-element focus flags, which the Radzen
 * adapter copies field by field.
 */
namespace GarreZa.Hmi.Server.VelreNia.Dialog.Model
{
    public class DialogOptions : IDialogOptions
    {
        public string Width { get; set; }
        public string Height { get; set; }

        public bool Resizable { get; set; }

        public bool Draggable { get; set; }

        public bool AutoFocusFirstElement { get; set; }

    }
}
