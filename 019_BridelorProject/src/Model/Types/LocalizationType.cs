/*
 * Internal is 0 and therefore the default; Custom is 100.
 */
namespace Bridelor.Project.Model.Types;

public enum LocalizationType
{
    Internal = 0,
    Custom = 100
}
