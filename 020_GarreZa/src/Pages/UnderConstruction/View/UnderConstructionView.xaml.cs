using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Pages.UnderConstruction.View;

/// <summary>
/// The page of an editor the studio does not have yet.
/// </summary>
public partial class UnderConstructionView : EditorElementUserControl
{
    public UnderConstructionView()
    {
        InitializeComponent();
    }
}
