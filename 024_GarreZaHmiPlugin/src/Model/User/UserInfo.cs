/*
 * Internal user-information type that declares no members.
 */
namespace GarreZa.Hmi.Plugin.Model.User;

internal class UserInfo
{

}
