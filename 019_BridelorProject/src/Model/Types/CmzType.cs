/*
 * No member has the value 0, so default(CmzType) matches no named kind.
 */
namespace Bridelor.Project.Model.Types;

public enum CmzType
{
    Standard = 100,
    FatalFault = 200,
    GateFortressFault = 300,
    WarningFault = 400
}
