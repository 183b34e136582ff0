/*
 * Declares a dialog description: a title, the component Type to show, named parameters and
 * options.
 */
namespace GarreZa.Hmi.Server.VelreNia.Dialog.Model;

public interface IDialog
{
    string Title { get; set; }
    Type Type { get; set; }
    
    Dictionary<string, object> Parameters { get; set; }
    
    IDialogOptions Options { get; set; }
}
