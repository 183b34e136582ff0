/*
 * Button behaviours, numbered in steps of 100 with None at 0.
 */
namespace Bridelor.Project.Model.Types;

public enum ButtonMode
{
    None = 0,
    PushButton = 100,
    Toggle = 200
}
