/*
 * Lists the page layout kinds: fixed and grid.
 */
namespace GarreZa.Hmi.Model;

public enum HmiPageTypes
{
    Fixed = 1000,
    Grid = 2000
}
