/*
 * Holds a header's title and save-state text as required strings, exposes a PropertyChanged event
 * for binding, and renders as its title.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Calsavex.Aspects.Metalama.Notification;

namespace GarreZa.Shell.View;

[ExcludeFromCodeCoverage]
internal class HeaderPane : INotifyPropertyChanged {

    public event PropertyChangedEventHandler? PropertyChanged;

    [Notify]
    public required string SaveState { get; set; }

    [Notify]
    public required string Title { get; set; }

    public override string ToString() {
        return Title;
    }
}
