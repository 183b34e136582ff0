/*
 * Declares a simple class holding one string property initialised empty.
 */
namespace Calsavex.Aspects;

public class TestClass
{
    public string Test { get; set; } = string.Empty;
}
