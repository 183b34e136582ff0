namespace Calsavex.Connectivity;

/// <summary>A yes/no answer that may also be undetermined.</summary>
public enum TriBool
{
    False = 0,
    True = 1,
    Undefined = 2
}
