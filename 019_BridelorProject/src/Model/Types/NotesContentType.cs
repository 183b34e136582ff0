/*
 * Notes content formats Rtf (10) and Md (20); the default value 0 matches neither member.
 */
namespace Bridelor.Project.Model.Types;

public enum NotesContentType
{
    Rtf = 10,
    Md = 20,
}
