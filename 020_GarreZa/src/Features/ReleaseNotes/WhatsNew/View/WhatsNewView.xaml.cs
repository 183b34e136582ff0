using GarreZa.Features.ReleaseNotes.Storage;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Features.ReleaseNotes.WhatsNew.View;

/// <summary>
/// Shows the new features of the running studio version.
/// </summary>
public partial class WhatsNewView : EditorElementUserControl
{
    public WhatsNewView()
    {
        InitializeComponent();
        ItemsControlReleaseNotes.ItemsSource = ReleaseNotesHelper.GetReleaseNotes(Global.CurrentAppVersion);
    }
}
