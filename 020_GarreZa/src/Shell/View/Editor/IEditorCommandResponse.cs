/*
 * Reply to an editor command, carrying an optional Issue when one occurred.
 */
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Shell.View.Editor
{
    public interface IEditorCommandResponse
    {
        Maybe<Issue> Issue { get; }
    }
}
