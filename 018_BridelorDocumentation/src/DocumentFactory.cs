/*
 * Builds the project documentation as Markdown from a stored project and code-generation result,
 * writes it into a "Documentation" subfolder next to copied image resources, and can also render
 * it to PDF. SetProject and SetCode only store their arguments; ToMarkdown and ToPdf read them
 * later, so both setters must be called first. Pages are added in a fixed order: the optional
 * standard page, the project page, then the optional generated PLC code page. ToPdf calls
 * ToMarkdown, which creates the folder and writes the .md file, and then converts the same
 * Markdown to a PDF beside it.
 */
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.CodeGeneration.CodeGeneration.GenerationResult;
using Bridelor.Documentation.Converter;
using Bridelor.Documentation.DocumentHelper;
using Bridelor.Documentation.Template;
using Bridelor.Project.Model.ProjectItems;
namespace Bridelor.Documentation;
using Calsavex.Documentation.Document;
using Calsavex.Documentation.Document.Builder;
public class DocumentFactory
{
    /// <summary>
    /// Read by ToMarkdown for the title and the project page, so it must be set before any output
    /// call.
    /// </summary>
    private BridelorProject _bridelorProject;
    /// <summary>
    /// Only read when GenerateDynamicPlcCode is set, so it may stay unset when that page is not
    /// wanted.
    /// </summary>
    private CodeGenerationResult<CodeGenerationObjectsGlobal> _resultCode;

    /// <summary>
    /// Returns the factory so SetCode can follow in one chain; SetCode returns nothing and so ends
    /// the chain.
    /// </summary>
    public DocumentFactory SetProject(BridelorProject bridelorProject)
    {
        this._bridelorProject = bridelorProject;
        return this;
    }

    public void SetCode(CodeGenerationResult<CodeGenerationObjectsGlobal> resultCode)
    {
        this._resultCode = resultCode;
    }
    /// <summary>
    /// The table of contents is requested before any page is added, and the pages follow in the
    /// order they are added below.
    /// </summary>
    public async Task<string> ToMarkdown(string folderPath, DocumentationPdfConfig documentationPdfConfig)
    {
        var documentBuilder = new DocumentBuilder();
        documentBuilder.SetTitle("Documentation " + this._bridelorProject.Name);
        
        documentBuilder.SetSubtitle(@"<a href=""https://www.vendor.example/"" target=""_blank"">For software that never lets you down</a>");
        documentBuilder.AddTableOfContents();

        if (documentationPdfConfig.GenerateBridelorStandard)
        {
            documentBuilder.AddPage(BridelorStandardFallback.BridelorStructureFull());
        }

        documentBuilder.AddPage(BridelorProjectDocumentHelper.CreateFullProjectDocumentationPage(_bridelorProject, documentationPdfConfig));
        
        if (documentationPdfConfig.GenerateDynamicPlcCode)
        {
            documentBuilder.AddPage(PlcCodeDynamicDocumentation.CreateDynamicCodeDocumentation(_resultCode));
        }

        var markdown = documentBuilder.ToString();
        // The folder is created and the images are copied before the Markdown file is written, so
        // the file always lands in an existing folder; for a root of C:\out it goes to
        // C:\out\Documentation\projectDocumentation.md.
        File.WriteAllText(Path.Combine(CreateDocumentFolderWithContent(folderPath), "projectDocumentation.md"),
            markdown);
        return markdown;
    }
    private static string GetDocumentSubFolder(string rootFolderPath)
    {
        return Path.Combine(rootFolderPath, "Documentation");
    }
    /// <summary>
    /// The PDF path is built from the same subfolder that ToMarkdown creates, so the awaited
    /// ToMarkdown call must finish before the conversion writes there.
    /// </summary>
    public async Task ToPdf(string rootFolderPath, DocumentationPdfConfig documentationPdfConfig)
    {
        var folderPath = GetDocumentSubFolder(rootFolderPath);
        var pdfFilePath = Path.Combine(folderPath, "projectDocumentation.pdf");
        var markdown = await ToMarkdown(rootFolderPath, documentationPdfConfig);
        await MarkdownToPdf.ToPdf(pdfFilePath, new[] { markdown });
    }
    private static string CreateDocumentFolderWithContent(string rootFolderPath)
    {
        var folderPath = GetDocumentSubFolder(rootFolderPath);
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
        
        //Copy Image files...
        var documentationResourceImagePath = Path.Combine(folderPath, "Resource", "Image");
        if (!Directory.Exists(documentationResourceImagePath))
        {
            Directory.CreateDirectory(documentationResourceImagePath);
        }
        var applicationBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
        // Directory.GetFiles throws if the application directory has no Resource\Image folder,
        // which stops the whole export.
        var bridelorResourceImageFiles = Directory.GetFiles(Path.Combine(applicationBaseDirectory, "Resource", "Image"));
        foreach (var bridelorResourceImageFilePath in bridelorResourceImageFiles)
        {
            var fileName = Path.GetFileName(bridelorResourceImageFilePath);
            var targetFile = Path.Combine(documentationResourceImagePath, fileName);
            // An existing target file is replaced by the application's copy. Files in the target
            // that have no source counterpart are left in place.
            if (File.Exists(targetFile))
            {
                File.Delete(targetFile);
            }
            File.Copy(bridelorResourceImageFilePath, targetFile, true);
        }
        
        return folderPath;
    }


}
