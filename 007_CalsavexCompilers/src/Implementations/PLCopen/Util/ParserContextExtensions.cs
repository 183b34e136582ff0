/*
 * Reports whether an ANTLR rule context has an error node among its direct children.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

namespace Calsavex.Compilers.Implementations.PLCopen.Util
{
    internal static class ParserContextExtensions
    {
        public static bool HasError(this ParserRuleContext context)
        {
            // Only direct children are inspected; error nodes deeper in the subtree are not found
            // here.
            for (int i = 0; i < context.ChildCount; i++)
            {
                if (context.GetChild(i) is IErrorNode)
                    return true;
            }
            return false;
        }
    }
}
