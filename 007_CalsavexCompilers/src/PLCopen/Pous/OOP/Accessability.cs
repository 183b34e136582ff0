/*
 * Access level of a member; every struct member gets Public.
 */
namespace Calsavex.Compilers.PLCopen.Pous.OOP;

public enum Accessability
{
    Public,
    Private,
    Protected
}
