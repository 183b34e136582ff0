/*
 * Flex layout directions, with Row as 0 and Column as 1.
 */
namespace GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

public enum WellKnownContentFlexDirection
{
    Row,
    Column
}
