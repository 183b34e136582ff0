/*
 * Declares dialog layout options. Width and Height are strings rather than numbers and may be
 * null.
 */
namespace GarreZa.Hmi.Server.VelreNia.Dialog.Model;

public interface IDialogOptions
{
    string? Width { get; set; }
    
    string? Height { get; set; }
    
    bool Resizable { get; set; }
    
    bool Draggable { get; set; }
    
    bool AutoFocusFirstElement { get; set; }
}
