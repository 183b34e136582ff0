/*
 * Pairs a driver id, fixed once initialized, with a settable name.
 */
namespace GarreZa.Driver;
internal class BridelorDriver
{
    public BridelorDriverId MyProperty { get; init; }
    public string        Name       { get; set; }
}
