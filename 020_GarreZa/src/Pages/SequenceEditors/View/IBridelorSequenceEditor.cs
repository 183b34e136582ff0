using Bridelor.Core;

namespace GarreZa.Pages.SequenceEditors.View
{
    /// <summary>
    /// An editor of one sequence that the main window hosts in a document pane.
    /// </summary>
    public interface IBridelorSequenceEditor
    {
        BridelorCreatorSequence BridelorCreatorSequence { get; set; }

        void ClearResources();
    }
}
