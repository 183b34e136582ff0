/*
 * Header levels H1 to H3, and hierarchy levels with explicit values spaced by thousands.
 */
namespace Bridelor.CodeGeneration.Common;

public enum CodeHeaderType
{
    H1,
    H2,
    H3
}

internal enum HierachyType
{
    None = 0,
    Plant = 1000,
    HwZone = 2000,
    Sequence = 3000
}
