/*
 * Code fragment contract: content lines go in and an ICodePart comes back, so calls can be
 * chained.
 */
namespace Bridelor.CodeGeneration.Plc.Code;

internal interface ICodePart
{
    ICodePart AddContent(params string[] contentLines);
    
}
