/*
 * Wraps an optional Issue as the reply to an editor command. New passes a given Maybe through
 * unchanged, while Empty builds a reply whose Issue holds Nothing.
 */
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;

namespace GarreZa.Shell.View.Editor
{
  internal class EditorCommandResponse : IEditorCommandResponse
  {
    public Maybe<Issue> Issue { get; }


    private EditorCommandResponse(Maybe<Issue> issue)
    {
      Issue = issue;
    }

    public static EditorCommandResponse New(Maybe<Issue> issue)
    {
      return new(issue);
    }

    public static IEditorCommandResponse Empty()
    {
      return new EditorCommandResponse(Maybe.Nothing<Issue>());
    }
  }
}
