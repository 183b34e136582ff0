/*
 * Builds a fixed documentation page about the HMI screens of the standard: a level-1 title, then
 * one paragraph that alternates headings, a shared block of placeholder text and images from
 * relative resource paths. Nothing here reads project data, so every call yields the same content.
 * VelreNiaFull passes the root heading level to CreateParagraphPlant, which derives two heading
 * depths from it. CreateTestText supplies the text repeated under each heading.
 */
using Calsavex.Documentation.Document;
using Calsavex.Documentation.Document.Builder;
using Calsavex.Documentation.Document.Elements;

namespace Bridelor.Documentation.DocumentHelper;

/// <summary>
/// Holds only static members, so no state is kept between calls.
/// </summary>
internal class VelreNiaDocumentation
{
    /// <summary>
    /// The page has one level-1 heading followed by a paragraph whose own top-level headings start
    /// at level 2, below the page title.
    /// </summary>
    internal static PageBuilder VelreNiaFull()
    {
        PageBuilder page = new PageBuilder();
        page.AddDocumentElement(Header.Create(1, "Bridelor Standard"));
        // The paragraph is built before it is added, so the page holds the finished element rather
        // than the builder.
        page.AddDocumentElement(CreateParagraphPlant(2).Build());
        return page;
    }
    
    #region .Plant
    private static ParagraphBuilder CreateParagraphPlant(int headerLevelRoot)
    {
        ParagraphBuilder paragraphBuilder = new ParagraphBuilder();
        // With a root of 2, sections get level-2 headings and their subsections level 3.
        int level = headerLevelRoot;
        int subSequenceLevel = headerLevelRoot + 1;
        // The text is created once and reused under every heading.
        string text = CreateTestText();
                
        // Headings are flat elements, so nesting comes only from the order of adds: "HMI Status
        // and Error" belongs under this section, and the last three sub-level headings belong
        // under "HMI Sequence Controls".
        paragraphBuilder.AddDocumentElement(Header.Create(level, "HMI Overview"));
        paragraphBuilder.AddDocumentElement(TextElement.Create(text));
        // Image paths are relative and use backslash separators. The LogicLayer image is reused
        // under four different headings below.
        paragraphBuilder.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_SystemLayer_Image.png", "HMI Overview"));
        paragraphBuilder.AddDocumentElement(Header.Create(subSequenceLevel, "HMI Status and Error"));
        paragraphBuilder.AddDocumentElement(TextElement.Create(text));
        paragraphBuilder.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_LogicLayer_Image.png", "HMI Status and Error"));
        paragraphBuilder.AddDocumentElement(Header.Create(level, "HMI Hardware Zone Controls"));
        paragraphBuilder.AddDocumentElement(TextElement.Create(text));
        // Here the second argument ("Plant") differs from the heading text, unlike the other
        // images, whose second argument matches their heading.
        paragraphBuilder.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Plant_Image.png", "Plant"));
        paragraphBuilder.AddDocumentElement(Header.Create(level, "HMI Sequence Controls"));
        paragraphBuilder.AddDocumentElement(TextElement.Create(text));
        paragraphBuilder.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_Image.png", "Sequence"));
        paragraphBuilder.AddDocumentElement(Header.Create(subSequenceLevel, "HMI Manual Buttons"));
        paragraphBuilder.AddDocumentElement(TextElement.Create(text));
        paragraphBuilder.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_LogicLayer_Image.png", "HMI Manual Buttons"));
        paragraphBuilder.AddDocumentElement(Header.Create(subSequenceLevel, "HMI Parameter"));
        paragraphBuilder.AddDocumentElement(TextElement.Create(text));
        paragraphBuilder.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_LogicLayer_Image.png", "HMI Parameter"));
        paragraphBuilder.AddDocumentElement(Header.Create(subSequenceLevel, "HMI Step Time Monitoring"));
        paragraphBuilder.AddDocumentElement(TextElement.Create(text));
        paragraphBuilder.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_LogicLayer_Image.png", "HMI Step Time Monitoring"));
        return paragraphBuilder;
    }
    #endregion
    
    /// <summary>
    /// The literal is verbatim, so its line breaks and the leading spaces on each continuation line
    /// are part of the returned text.
    /// </summary>
    private static string CreateTestText()
    {
        return @"Lorem ipsum dolor sit amet, consetetur sadipscing elitr, sed diam nonumy eirmod tempor invidunt ut labore et dolore magna
                        aliquyam erat, sed diam voluptua. At vero eos et accusam et justo duo dolores et ea rebum. Stet clita kasd gubergren, no sea takimata sanctus est Lorem ipsum dolor
                        sit amet. Lorem ipsum dolor sit amet, consetetur sadipscing elitr, sed diam nonumy eirmod tempor invidunt ut labore et dolore magna aliquyam erat, sed diam voluptua.
                        At vero eos et accusam et justo duo dolores et ea rebum. Stet clita kasd gubergren, no sea takimata sanctus est Lorem ipsum dolor sit amet. Lorem ipsum dolor sit amet,
                        consetetur sadipscing elitr, sed diam nonumy eirmod tempor invidunt ut labore et dolore magna aliquyam erat, sed diam voluptua. At vero eos et accusam et justo duo dolores et ea rebum.
                        Stet clita kasd gubergren, no sea takimata sanctus est Lorem ipsum dolor sit amet.
                        Duis autem vel eum iriure dolor in hendrerit in vulputate velit esse molestie consequat, vel illum dolore eu feugiat nulla facilisis at vero eros et accumsan
                        et iusto odio dignissim qui blandit praesent luptatum zzril delenit augue duis dolore te feugait nulla facilisi. Lorem ipsum dolor sit amet, consectetuer adipiscing elit, sed diam nonummy
                        nibh euismod tincidunt ut laoreet dolore magna aliquam erat volutpat.
                        Ut wisi enim ad minim veniam, quis nostrud exerci tation ullamcorper suscipit lobortis nisl ut aliquip ex ea commodo consequat. Duis autem vel eum iriure
                        dolor in hendrerit in vulputate velit esse molestie consequat, vel illum dolore eu feugiat nulla facilisis at vero eros et accumsan et iusto odio dignissim qui blandit praesent
                        luptatum zzril delenit augue duis dolore te feugait nulla facilisi.
                        Nam liber tempor cum soluta nobis eleifend option congue nihil imperdiet doming id quod mazim placerat facer possim assum. Lorem";
    }
}
