/*
 * Renders generated PLC code as one documentation page under a level-1 "PLC Code" header. It walks
 * each plant, then each of its hardware zones, then each zone's sequences, and appends code blocks
 * for the items found at each level. ToCodeElements flattens a list of tuples into global variable
 * list blocks followed by POU blocks. CreateGvl and CreatePou each wrap one item's code text in a
 * syntax-highlighted block titled with the item's name.
 */
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.CodeGeneration.CodeGeneration.GenerationResult;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Ids;
using Calsavex.Documentation.Document.Builder;
using Calsavex.Documentation.Document;
using Calsavex.Documentation.Document.Elements;

namespace Bridelor.Documentation.DocumentHelper;

internal static class PlcCodeDynamicDocumentation
{
    internal static PageBuilder CreateDynamicCodeDocumentation(CodeGenerationResult<CodeGenerationObjectsGlobal> resultCode)
    {
        PageBuilder pageBuilder = new PageBuilder();
        pageBuilder.AddDocumentElement(Header.Create(1, "PLC Code"));
        // Output order per plant: the plant's own items, then for each hardware zone its items
        // followed by those of its sequences.
        foreach (var plantItem in resultCode.Result.Plants)
        {
            foreach (IDocumentElement plantElement in ToCodeElements(plantItem.Value.Items)) 
                pageBuilder.AddDocumentElement(plantElement);

            foreach (var hwzItem in plantItem.Value.HwZones)
            {
                foreach (IDocumentElement hwzElement in ToCodeElements(hwzItem.Value.Items)) 
                    pageBuilder.AddDocumentElement(hwzElement);
                
                foreach (var sequenceItem in hwzItem.Value.Sequences)
                {
                    foreach (IDocumentElement sequenceElement in ToCodeElements(sequenceItem.Value.Items)) 
                        pageBuilder.AddDocumentElement(sequenceElement);
                }
            }
        }
        return pageBuilder;
    }

    private static List<IDocumentElement> ToCodeElements(List<(FolderBuilder plcFolder, List<PouBuilder> pous, List<IPlcVariableCollection> gvls)> items)
    {
        List<IDocumentElement> elements = new List<IDocumentElement>();
        
        // Items are gathered across all tuples before any are rendered, so every GVL precedes
        // every POU. For example, [(A, [p1], [g1]), (B, [p2], [g2])] yields g1, g2, p1, p2.
        List<IPlcVariableCollection> gvls = new List<IPlcVariableCollection>();
        List<PouBuilder> pous = new List<PouBuilder>();
        foreach ((FolderBuilder plcFolder, List<PouBuilder> pous, List<IPlcVariableCollection> gvls) item in items)
        {
            gvls.AddRange(item.gvls);
            pous.AddRange(item.pous);
        }

        foreach (IPlcVariableCollection gvl in gvls) elements.Add(ToDocumentElement(gvl));
        foreach (PouBuilder pou in pous) elements.Add(ToDocumentElement(pou));
        return elements;
    }

    /// <summary>
    /// The overload is picked by static type, so the two loops above route GVLs and POUs to
    /// different builders.
    /// </summary>
    private static IDocumentElement ToDocumentElement(PouBuilder pou) => CreatePou(pou);
    private static IDocumentElement ToDocumentElement(IPlcVariableCollection variable) => CreateGvl(variable);
    
    /// <summary>
    /// Callers never pass a level, so each block header is level 1, the same level as the page's
    /// "PLC Code" header.
    /// </summary>
    private static IDocumentElement CreateGvl(IPlcVariableCollection variableList, int level = 1)
    {
        SyntaxHighlightTextBuilder syntaxBuilder = new SyntaxHighlightTextBuilder();
        syntaxBuilder.SetHeader(Header.Create(level, variableList.Name));
        // Highlighting uses the library's CSharp setting, the same as for POU blocks.
        syntaxBuilder.SetLanguage(SyntaxHighlightLanguage.CSharp);
        
        System.Text.StringBuilder sb = new();
        // The GVL's text comes from ToCodeAsText, while POUs below use ToPlcOpenCode.
        sb.Append(variableList.ToCodeAsText());
        syntaxBuilder.SetText(sb.ToString());
        return syntaxBuilder.Build();
    }

    private static IDocumentElement CreatePou(PouBuilder pou, int level = 1)
    {
        SyntaxHighlightTextBuilder syntaxBuilder = new SyntaxHighlightTextBuilder();
        syntaxBuilder.SetHeader(Header.Create(level, pou.Name));
        syntaxBuilder.SetLanguage(SyntaxHighlightLanguage.CSharp);
        
        System.Text.StringBuilder sb = new();
        sb.Append(pou.ToPlcOpenCode());
        syntaxBuilder.SetText(sb.ToString());
        return syntaxBuilder.Build();
    }
}
