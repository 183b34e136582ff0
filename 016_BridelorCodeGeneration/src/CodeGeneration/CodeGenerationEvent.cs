/*
 * Declares an empty internal class that holds no data or behavior.
 */
namespace Bridelor.CodeGeneration.CodeGeneration
{
    internal class CodeGenerationEvent
    {
    }
}
