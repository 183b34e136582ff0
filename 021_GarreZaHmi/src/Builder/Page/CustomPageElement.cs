/*
 * Pairs a UI description element with its unique name and a flag telling whether it has a process
 * value.
 */
using GarreZa.Hmi.Model;

namespace GarreZa.Hmi.Builder.Page;

internal class CustomPageElement
{
    internal UIDescriptionElement Item { get; init; }

    internal string UniqueName { get; init; }

    internal bool HasProcessValue { get; init; }
}
