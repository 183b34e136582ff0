/*
 * Builds a fixed reference page that describes the PLC code generated for a project, mixing
 * Markdown-style prose with Structured Text listings. GetPlcDocumentation calls
 * GetPlcDocumentationPage, which adds headers and the Build() results of several ParagraphBuilder
 * factories to one PageBuilder in a set order and then renders it with ToString. Each factory
 * fills a StringBuilder with literal lines. It then wraps the text either in a TextElement or in a
 * SyntaxHighlightTextBuilder that takes a header, the shared Language field and the text, and
 * returns a ParagraphBuilder. Nothing is read from a real project: placeholders such as <HWZ>,
 * <HardwareZoneName> and <SequenceName> are emitted verbatim. The read-only Language field is the
 * only shared state.
 */
using System.Text;
using Calsavex.Documentation.Document;
using Calsavex.Documentation.Document.Builder;
using Calsavex.Documentation.Document.Elements;

namespace Bridelor.Documentation.Markdown;

/// <summary>
/// Represents the code documentation being generated.
/// This is an abstract example of how the page is built.
/// How one builds this convient way: Builder Pattern.
/// </summary>
internal static class PlcCodeDocumentation
{
    /// <summary>
    /// Every SyntaxHighlightTextBuilder in this class reads this one field, so all code listings
    /// are tagged as Structured Text, and changing it changes the highlighting of every listing at
    /// once. It is static readonly, so it is set once during type initialisation and cannot be
    /// reassigned later.
    /// </summary>
    private static readonly SyntaxHighlightLanguage Language = SyntaxHighlightLanguage.StructuredText;

    /// <summary>
    /// Gets the documentation.
    /// </summary>
    /// <returns>The string documentation in required language and format.</returns>
    public static string GetPlcDocumentation()
    {
        // A new PageBuilder is built on every call and nothing is cached. Two calls therefore give
        // two independent pages with identical content, and callers may change the page returned
        // by GetPlcDocumentationPage without affecting later calls.
        var page = GetPlcDocumentationPage();
        // Rendering is left entirely to PageBuilder.ToString. The resulting string holds the
        // headers and blocks in the order GetPlcDocumentationPage added them, and no further
        // formatting happens in this class.
        return page.ToString();
    }

    /// <summary>
    /// Gets the page builder.
    /// </summary>
    /// <returns>The page builder.</returns>
    public static PageBuilder GetPlcDocumentationPage()
    {
        // The page is assembled only through the AddDocumentElement calls that follow. Their order
        // is the order of the sections in the page, so moving a call moves that section, and
        // adding a section means inserting a call at the desired position.
        var page = new PageBuilder();
        // The number passed to Header.Create follows one pattern in this class: 1 for the page
        // title, 2 for the major sections added here, and 3 for headings inside the empty-project
        // section and on the code listings. Keeping that pattern keeps a new section at the same
        // level as its neighbours.
        page.AddDocumentElement(Header.Create(1, "Generated PLC Code"));
        page.AddDocumentElement(Header.Create(2, "Variable Attributes"));
        // The helpers return builders rather than elements, so the caller calls Build() here and
        // the page receives the built element. The same applies to every helper call below.
        // Forgetting Build() would pass a builder where a document element is expected.
        page.AddDocumentElement(GetVariableAttributeGenerationConcept().Build());
        page.AddDocumentElement(Header.Create(2, "Overview PLC Code Parts"));
        // The GVL overview, the program overview and the call hierarchy are added back to back
        // under a single section header, with no header between them. Each starts with its own
        // bold caption inside its text to separate it from the others.
        page.AddDocumentElement(OverviewGvls().Build());
        page.AddDocumentElement(OverviewPous().Build());
        page.AddDocumentElement(OverviewCallHierarchy().Build());
        // The template section comes last. Its listings use the GVL and program names introduced
        // by the overview paragraphs above it.
        page.AddDocumentElement(Header.Create(2, "PLC Code Structure for an empty bridelor project"));
        // EmptyProject returns one ParagraphBuilder that already contains three level-3 headers
        // and seventeen code listings. The whole template therefore enters the page as a single
        // element.
        page.AddDocumentElement(EmptyProject().Build());

        // The page is returned unrendered, so a caller can add further elements before rendering.
        // GetPlcDocumentation is the caller in this class that renders it straight to text.
        return page;
    }

    /// <summary>
    /// Produces the prose that explains variable attributes. Unlike the code-listing helpers, it
    /// wraps plain text in a TextElement with no header or syntax language of its own;
    /// GetPlcDocumentationPage supplies the section header before it.
    /// </summary>
    private static ParagraphBuilder GetVariableAttributeGenerationConcept()
    {
        var concept = new StringBuilder();
        // An AppendLine with an empty string writes only a line terminator. The prose therefore
        // begins with an empty line that separates it from the header added just before it on the
        // page.
        concept.AppendLine("");
        // Each AppendLine ends the fragment with Environment.NewLine, so the text keeps the same
        // line breaks as these source lines. Several fragments end with a trailing space, which
        // only shows if a renderer joins the lines into one paragraph.
        concept.AppendLine("In PLC programming, variable attributes such as Read, Write, Retain, and Constant are essential ");
        concept.AppendLine("because they control how data can be accessed, modified, and stored, ensuring safety, security, and reliability. ");
        concept.AppendLine("Read/Write settings protect critical variables from unauthorized changes, Retain ensures important values persist after power loss,");
        concept.AppendLine("and Constant locks values that should never change during operation. These attributes also help maintain data integrity, ");
        concept.AppendLine("prevent accidental overwrites, and enforce proper access between program modules or external systems like HMIs. ");
        concept.AppendLine("Correctly setting attributes safeguards processes, protects equipment, and keeps operations predictable and consistent.");

        var information = new ParagraphBuilder();
        // The whole buffer becomes one TextElement, so the explanation is a single element inside
        // the returned paragraph rather than one element per line.
        information.AddDocumentElement(TextElement.Create(concept.ToString()));
        return information;
    }

    /// <summary>
    /// Gets the overview of the GVLs.
    /// </summary>
    /// <returns>paragraph with the overview</returns>
    public static ParagraphBuilder OverviewGvls()
    {
        // Lists the global variable list names in three groups: plant-wide ones, ones repeated per
        // hardware zone and ones repeated per sequence. The placeholders are wrapped in backticks
        // so that, in Markdown, <HWZ> and <Sequence> appear as inline code and are not read as
        // HTML tags. The ** around the caption makes it bold.
        var codeGvlOverview = new StringBuilder();
        codeGvlOverview.AppendLine("**Overview GVL's**");
        // AppendLine with no argument adds an empty line. In Markdown a blank line ends the
        // preceding paragraph or list, which keeps the caption, each list and each group caption
        // as separate blocks.
        codeGvlOverview.AppendLine();
        // The two leading spaces and the hyphen make each name a Markdown list item. The names are
        // literal and must match the GVL names used in the listings built by EmptyProject, for
        // example GVL_Global and GVL_Global_HMI in the GlobalUtilities program.
        codeGvlOverview.AppendLine("  - GVL_Global");
        codeGvlOverview.AppendLine("  - GVL_Global_HMI");
        codeGvlOverview.AppendLine("  - GVL_Global_Parameters");
        codeGvlOverview.AppendLine();
        // Group captions after the first are plain text, not bold. Only the opening caption of
        // each overview uses ** markup.
        codeGvlOverview.AppendLine("Gvl's per Hardware Zone");
        codeGvlOverview.AppendLine("  - GVL_`<HWZ>`");
        codeGvlOverview.AppendLine("  - GVL_`<HWZ>`_HMI");
        codeGvlOverview.AppendLine("  - GVL_`<HWZ>`_IOs");
        codeGvlOverview.AppendLine("  - GVL_`<HWZ>`_Parameters");
        codeGvlOverview.AppendLine();
        codeGvlOverview.AppendLine("Gvl's per Sequence");
        codeGvlOverview.AppendLine("  - GVL_`<Sequence>`");
        codeGvlOverview.AppendLine("  - GVL_`<Sequence>`_HMI");
        codeGvlOverview.AppendLine("  - GVL_`<Sequence>`_IOs");
        codeGvlOverview.AppendLine("  - GVL_`<Sequence>`_Functions");
        // The trailing blank line closes the last list, so the next paragraph added to the page
        // does not continue it.
        codeGvlOverview.AppendLine();

        // Wrapped the same way as the other overview helpers: one TextElement in a new
        // ParagraphBuilder, without a syntax language, so these names appear as prose rather than
        // as a highlighted listing.
        var codeGvlBlock = new ParagraphBuilder();
        codeGvlBlock.AddDocumentElement(TextElement.Create(codeGvlOverview.ToString()));
        return codeGvlBlock;
    }

    /// <summary>
    /// Gets the overview of the POUs.
    /// </summary>
    /// <returns>paragraph with the overview</returns>
    public static ParagraphBuilder OverviewPous()
    {
        // Lists program names in the same three groups as OverviewGvls: global, per hardware zone
        // and per sequence. The names match the calls written out in OverviewCallHierarchy and in
        // the empty-project listings. For example, Global_TCMZ and GlobalUtilities are the first
        // two calls in CreateEmptyProgramGlobalControl, so renaming one here without the others
        // makes the page inconsistent.
        var codePousOverview = new StringBuilder();
        codePousOverview.AppendLine("**Overview POU's**");
        codePousOverview.AppendLine();
        // Names in this first group have no placeholder. The groups below carry <HWZ> or
        // <Sequence> because those names are repeated for each zone or sequence.
        codePousOverview.AppendLine("  - Global_TCMZ");
        codePousOverview.AppendLine("  - GlobalControl");
        codePousOverview.AppendLine("  - GlobalHmiTextProcessing");
        codePousOverview.AppendLine("  - GlobalUtilities");
        codePousOverview.AppendLine("POU's per Hardware Zone");
        codePousOverview.AppendLine("  - `<HWZ>`_TCMZ");
        codePousOverview.AppendLine("  - `<HWZ>`");
        codePousOverview.AppendLine("  - `<HWZ>`_Hardware_Zone1_Control");
        codePousOverview.AppendLine();
        codePousOverview.AppendLine("POU's per Sequence");
        codePousOverview.AppendLine("  - `<Sequence>`");
        codePousOverview.AppendLine("  - `<Sequence>`_Functions");
        codePousOverview.AppendLine("  - `<Sequence>`_InputMapping");
        codePousOverview.AppendLine("  - `<Sequence>`_OutputMapping");
        codePousOverview.AppendLine();

        var codePousBlock = new ParagraphBuilder();
        codePousBlock.AddDocumentElement(TextElement.Create(codePousOverview.ToString()));
        return codePousBlock;
    }

    /// <summary>
    /// Gets the call hierarchy of the POUs.
    /// </summary>
    /// <returns>paragraph with the call hierarchy</returns>
    public static ParagraphBuilder OverviewCallHierarchy()
    {
        // Describes the call chain. GlobalControl is the entry point and calls Global_TCMZ and
        // GlobalUtilities, then one program per hardware zone. Each zone program calls its TCMZ
        // and Control programs and then, for each sequence, input mapping, the sequence itself and
        // output mapping. Some lines use the placeholders and others use numbered names such as
        // Sequence_1; both are literal text and no substitution takes place.
        var codePousOverview = new StringBuilder();
        codePousOverview.AppendLine("**Call Hierarchy POU's**");
        codePousOverview.AppendLine();
        codePousOverview.AppendLine("**Entry Point**");
        codePousOverview.AppendLine();
        codePousOverview.AppendLine("GlobalControl");
        // AppendLine("") and AppendLine() both write just a line terminator, so mixing them here
        // makes no difference to the output. Runs of two or three in a row simply give extra blank
        // lines in the raw text.
        codePousOverview.AppendLine("");
        codePousOverview.AppendLine("This program should be called from the 'MAIN' program of the Device.");
        codePousOverview.AppendLine("");
        codePousOverview.AppendLine("");
        codePousOverview.AppendLine("**POU GlobalControl**");
        codePousOverview.AppendLine();
        // Each call is written with a trailing semicolon so it reads like a Structured Text call
        // statement. This block is still plain prose in a TextElement, not a highlighted listing.
        codePousOverview.AppendLine("Global_TCMZ();");
        codePousOverview.AppendLine();
        codePousOverview.AppendLine("GlobalUtilities();");
        codePousOverview.AppendLine();
        // The '(n)' in this caption marks that the following call repeats once per hardware zone.
        // In the GlobalControl listing the same place holds a single <HardwareZoneName>(); call
        // for the one zone of an empty project.
        codePousOverview.AppendLine("**For (n) Hardware Zone**");
        codePousOverview.AppendLine();
        codePousOverview.AppendLine("`<HWZ>`();");
        codePousOverview.AppendLine("");
        codePousOverview.AppendLine("**POU `<HWZ>`**");
        codePousOverview.AppendLine();
        codePousOverview.AppendLine("Hardware_Zone1_TCMZ();");
        codePousOverview.AppendLine();
        codePousOverview.AppendLine("Hardware_Zone1_Control();");
        codePousOverview.AppendLine();
        codePousOverview.AppendLine("");
        codePousOverview.AppendLine("**For (n) Sequence**");
        codePousOverview.AppendLine();
        codePousOverview.AppendLine("`<Sequence>`();");
        codePousOverview.AppendLine();
        // The order input mapping, sequence, output mapping matches the three calls in
        // CreateEmptyProgramHwz. Within one call of the zone program, the sequence program
        // therefore runs between its two mapping programs.
        codePousOverview.AppendLine("Sequence_1_InputMapping();");
        codePousOverview.AppendLine();
        codePousOverview.AppendLine("Sequence_1();");
        codePousOverview.AppendLine();
        codePousOverview.AppendLine("Sequence_1_OutputMapping();");
        codePousOverview.AppendLine("");

        // Same wrapping as the other overviews: a single TextElement in a fresh ParagraphBuilder
        // with no header, so the call hierarchy forms one element under the shared section header.
        var codePousBlock = new ParagraphBuilder();
        codePousBlock.AddDocumentElement(TextElement.Create(codePousOverview.ToString()));
        return codePousBlock;
    }

    /// <summary>
    /// Builds the full listing of an empty project's template code in three groups, headed Plant,
    /// HWZ and Sequence, with the listings of each group in the order added here. Each helper
    /// builds a fresh ParagraphBuilder, and its Build() result is nested inside this one, so the
    /// returned paragraph holds headers and built listings, not builders. In the HWZ and Sequence
    /// groups each program listing directly follows its own declaration listing.
    /// </summary>
    public static ParagraphBuilder EmptyProject()
    {
        var parameterGlobal = new ParagraphBuilder();
        // The Plant group holds the listings of the three plant-wide programs: GlobalControl,
        // Global_TCMZ and GlobalUtilities.
        parameterGlobal.AddDocumentElement(Header.Create(3, "Plant"));
        parameterGlobal.AddDocumentElement(CreateEmptyProgramGlobalControl().Build());
        // For Global_TCMZ the program listing is added before the declaration listing, the reverse
        // of the order used for the other programs. Swapping these two calls changes only the
        // order on the page.
        parameterGlobal.AddDocumentElement(CreateEmptyProgramGlobal_TCMZ().Build());
        parameterGlobal.AddDocumentElement(CreateEmptyDeclarationGlobal_TCMZ().Build());
        parameterGlobal.AddDocumentElement(CreateEmptyDeclarationGlobalUtilities().Build());
        parameterGlobal.AddDocumentElement(CreateEmptyProgramGlobalUtilities().Build());
        // Listings in the HWZ and Sequence groups use <HardwareZoneName> and <SequenceName> as
        // placeholders, while the overview paragraphs use <HWZ> and <Sequence>.
        parameterGlobal.AddDocumentElement(Header.Create(3, "HWZ"));
        parameterGlobal.AddDocumentElement(CreateEmptyDeclarationHwz().Build());
        parameterGlobal.AddDocumentElement(CreateEmptyProgramHwz().Build());
        parameterGlobal.AddDocumentElement(CreateEmptyDeclarationHwzControl().Build());
        parameterGlobal.AddDocumentElement(CreateEmptyProgramHwzControl().Build());
        parameterGlobal.AddDocumentElement(Header.Create(3, "Sequence"));
        parameterGlobal.AddDocumentElement(CreateEmptyDeclarationSequence().Build());
        parameterGlobal.AddDocumentElement(CreateEmptyProgramSequence().Build());
        // CreateEmptyVariablesSequenceFunctions supplies the declaration listing of
        // <SequenceName>_Functions, as its header text shows. It is paired with the program
        // listing added on the next line.
        parameterGlobal.AddDocumentElement(CreateEmptyVariablesSequenceFunctions().Build());
        parameterGlobal.AddDocumentElement(CreateEmptyProgramSequenceFunctions().Build());
        parameterGlobal.AddDocumentElement(CreateEmptyDeclarationSequenceInputMapping().Build());
        parameterGlobal.AddDocumentElement(CreateEmptyProgramSequenceInputMapping().Build());
        parameterGlobal.AddDocumentElement(CreateEmptyDeclarationSequenceOutputMapping().Build());
        parameterGlobal.AddDocumentElement(CreateEmptyProgramSequenceOutputMapping().Build());
        return parameterGlobal;
    }


    /// <summary>
    /// Returns the declaration listing of &lt;SequenceName&gt;_Functions, which holds only a
    /// Structured Text line comment saying the declaration is empty. The local variable names are
    /// reused across many helpers whatever program they describe, so the header string is what
    /// identifies each listing.
    /// </summary>
    private static ParagraphBuilder CreateEmptyVariablesSequenceFunctions()
    {
        var codeDeclarationGlobalUtilities = new StringBuilder();
        codeDeclarationGlobalUtilities.AppendLine("// Declaration is currently EMPTY;");

        // SyntaxHighlightTextBuilder receives its header, language and text through separate
        // setters. Every helper in this class calls all three and only then calls Build().
        var codeDeclarationSection = new SyntaxHighlightTextBuilder();
        codeDeclarationSection.SetHeader(Header.Create(3, "PLC Code Program <SequenceName>_Functions Declaration"));
        codeDeclarationSection.SetLanguage(Language);
        var declarationCode = codeDeclarationGlobalUtilities.ToString();
        codeDeclarationSection.SetText(declarationCode);

        // The listing is wrapped in its own ParagraphBuilder so that this helper has the same
        // return type as the prose helpers. EmptyProject can then call Build() on every result the
        // same way.
        var codeBlockDeclarationSection = new ParagraphBuilder();
        codeBlockDeclarationSection.AddDocumentElement(codeDeclarationSection.Build());
        return codeBlockDeclarationSection;
    }

    private static ParagraphBuilder CreateEmptyProgramSequenceFunctions()
    {
        var codeProgramGlobalUtilities = new StringBuilder();
        // The inner quotes are escaped with backslashes in C#, so the emitted line reads {region
        // "Sequence Functions"} with plain double quotes.
        codeProgramGlobalUtilities.AppendLine("{region \"Sequence Functions\"}");
        // (* and *) open and close a Structured Text block comment, so everything between them is
        // commentary and not code.
        codeProgramGlobalUtilities.AppendLine("(*");
        codeProgramGlobalUtilities.AppendLine("Sequence Function Calls.");
        codeProgramGlobalUtilities.AppendLine("*)");
        codeProgramGlobalUtilities.AppendLine("{endregion}");

        var codeProgramSection = new SyntaxHighlightTextBuilder();
        codeProgramSection.SetHeader(Header.Create(3, "PLC Code Program <SequenceName>_Functions"));
        codeProgramSection.SetLanguage(Language);
        var programCode = codeProgramGlobalUtilities.ToString();
        codeProgramSection.SetText(programCode);

        var codeBlockProgramSection = new ParagraphBuilder();
        codeBlockProgramSection.AddDocumentElement(codeProgramSection.Build());
        return codeBlockProgramSection;
    }

    /// <summary>
    /// Produces the same single-comment text as the other empty declarations; only the header
    /// string, naming &lt;SequenceName&gt;_InputMapping, differs.
    /// </summary>
    private static ParagraphBuilder CreateEmptyDeclarationSequenceInputMapping()
    {
        var codeDeclarationGlobalUtilities = new StringBuilder();
        codeDeclarationGlobalUtilities.AppendLine("// Declaration is currently EMPTY;");

        var codeDeclarationSection = new SyntaxHighlightTextBuilder();
        codeDeclarationSection.SetHeader(Header.Create(3, "PLC Code Program <SequenceName>_InputMapping Declaration"));
        codeDeclarationSection.SetLanguage(Language);
        var declarationCode = codeDeclarationGlobalUtilities.ToString();
        codeDeclarationSection.SetText(declarationCode);

        var codeBlockDeclarationSection = new ParagraphBuilder();
        codeBlockDeclarationSection.AddDocumentElement(codeDeclarationSection.Build());
        return codeBlockDeclarationSection;
    }

    /// <summary>
    /// Builds the program body of &lt;SequenceName&gt;_InputMapping: two regions, each holding only
    /// a comment that says inputs which cannot be linked directly are wired here by hand, followed
    /// by a one-line block comment about the test phase. The body contains no statements, so
    /// calling this program from the zone program does nothing until code is added between the
    /// regions.
    /// </summary>
    private static ParagraphBuilder CreateEmptyProgramSequenceInputMapping()
    {
        var codeProgramGlobalUtilities = new StringBuilder();
        codeProgramGlobalUtilities.AppendLine("{region \"Description Input Mapping\"}");
        codeProgramGlobalUtilities.AppendLine("(*");
        // This literal, like the matching one further down, keeps trailing spaces inside the
        // string. They are copied into the listing unchanged.
        codeProgramGlobalUtilities.AppendLine("All Step Sequence Zone Inputs that cannot be directly linked are connected to the real world hardware in this section.      ");
        codeProgramGlobalUtilities.AppendLine("This must be done manually.");
        codeProgramGlobalUtilities.AppendLine("*)");
        codeProgramGlobalUtilities.AppendLine("{endregion}");
        codeProgramGlobalUtilities.AppendLine("{region \"Description Input Mapping Function\"}");
        codeProgramGlobalUtilities.AppendLine("(*");
        codeProgramGlobalUtilities.AppendLine("All Sequence Assembly Group Inputs that cannot be directly linked are connected to the real world hardware in this section. ");
        codeProgramGlobalUtilities.AppendLine("This must be done manually.");
        codeProgramGlobalUtilities.AppendLine("*)");
        codeProgramGlobalUtilities.AppendLine("{endregion}");
        // The (* on this line and the *) on the next form one block comment, so the line of
        // exclamation marks is commentary and not executable code.
        codeProgramGlobalUtilities.AppendLine("(* !!!!!!!!!!!!!! DO not comment in Mapping in TEST Phase !!!!!!!!!!!!!!!!!!!!");
        codeProgramGlobalUtilities.AppendLine("*)");

        var codeProgramSection = new SyntaxHighlightTextBuilder();
        codeProgramSection.SetHeader(Header.Create(3, "PLC Code Program <SequenceName>_InputMapping"));
        codeProgramSection.SetLanguage(Language);
        var programCode = codeProgramGlobalUtilities.ToString();
        codeProgramSection.SetText(programCode);

        var codeBlockProgramSection = new ParagraphBuilder();
        codeBlockProgramSection.AddDocumentElement(codeProgramSection.Build());
        return codeBlockProgramSection;
    }

    /// <summary>
    /// Produces the same single-comment text as the other empty declarations; only the header
    /// string, naming &lt;SequenceName&gt;_OutputMapping, differs.
    /// </summary>
    private static ParagraphBuilder CreateEmptyDeclarationSequenceOutputMapping()
    {
        var codeDeclarationGlobalUtilities = new StringBuilder();
        codeDeclarationGlobalUtilities.AppendLine("// Declaration is currently EMPTY;");

        var codeDeclarationSection = new SyntaxHighlightTextBuilder();
        codeDeclarationSection.SetHeader(Header.Create(3, "PLC Code Program <SequenceName>_OutputMapping Declaration"));
        codeDeclarationSection.SetLanguage(Language);
        var declarationCode = codeDeclarationGlobalUtilities.ToString();
        codeDeclarationSection.SetText(declarationCode);

        var codeBlockDeclarationSection = new ParagraphBuilder();
        codeBlockDeclarationSection.AddDocumentElement(codeDeclarationSection.Build());
        return codeBlockDeclarationSection;
    }

    /// <summary>
    /// Mirrors the input-mapping body with outputs in place of inputs: two comment-only regions and
    /// a closing one-line block comment. In the zone program this program is called after the
    /// sequence program, as CreateEmptyProgramHwz lists it.
    /// </summary>
    private static ParagraphBuilder CreateEmptyProgramSequenceOutputMapping()
    {
        var codeProgramGlobalUtilities = new StringBuilder();

        codeProgramGlobalUtilities.AppendLine("{region \"Description Output Mapping\"}");
        codeProgramGlobalUtilities.AppendLine("(*");
        codeProgramGlobalUtilities.AppendLine("All Step Sequence Zone Outputs that cannot be directly linked are connected to the real world hardware in this section.");
        codeProgramGlobalUtilities.AppendLine("This must be done manually.");
        codeProgramGlobalUtilities.AppendLine("*)");
        codeProgramGlobalUtilities.AppendLine("{endregion}");
        codeProgramGlobalUtilities.AppendLine("{region \"Description Output Mapping Function\"}");
        codeProgramGlobalUtilities.AppendLine("(*");
        codeProgramGlobalUtilities.AppendLine("All Sequence Assembly Group Outputs that cannot be directly linked are connected to the real world hardware in this section. ");
        codeProgramGlobalUtilities.AppendLine("This must be done manually.");
        codeProgramGlobalUtilities.AppendLine("*)");
        codeProgramGlobalUtilities.AppendLine("{endregion}");
        // As in the input mapping, this (* and the *) on the following line enclose the warning
        // text, so it is a comment and not a statement.
        codeProgramGlobalUtilities.AppendLine("(* !!!!!!!!!!!!!! DO not comment in Mapping in TEST Phase !!!!!!!!!!!!!!!!!!!!");
        codeProgramGlobalUtilities.AppendLine("*)");


        var codeProgramSection = new SyntaxHighlightTextBuilder();
        codeProgramSection.SetHeader(Header.Create(3, "PLC Code Program <SequenceName>_OutputMapping"));
        codeProgramSection.SetLanguage(Language);
        var programCode = codeProgramGlobalUtilities.ToString();
        codeProgramSection.SetText(programCode);

        var codeBlockProgramSection = new ParagraphBuilder();
        codeBlockProgramSection.AddDocumentElement(codeProgramSection.Build());
        return codeBlockProgramSection;
    }

    /// <summary>
    /// Declares the local variables of the sequence program. The names and bounds must stay in step
    /// with CreateEmptyProgramSequence, which passes aMatrix, aStep, aTemp, aPb, aEocSteps and
    /// aStepMonitoringFb to fbStandardBegin and fbStandardEnd. It also writes the results of the
    /// two fbErrorSetCtrl instances into aCmz[0] and aCmz[1] and hands aCmz to fbCmzFault.
    /// </summary>
    private static ParagraphBuilder CreateEmptyDeclarationSequence()
    {
        var codeDeclarationGlobalUtilities = new StringBuilder();
        codeDeclarationGlobalUtilities.AppendLine("VAR");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taMatrix: ARRAY[0..10] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taTemp: ARRAY[0..10] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taStep: ARRAY[0..10] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\taPb: ARRAY[0..0] OF BOOL;");
        // aCmz spans indices 0 and 1, one slot for each fbErrorSetCtrl instance whose M_ErrorSet
        // result the sequence program stores in aCmz[0] and aCmz[1]. Adding another monitored
        // fault needs both a larger upper bound here and another instance.
        codeDeclarationGlobalUtilities.AppendLine("\taCmz: ARRAY[0..1] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\tfbErrorSetCtrl0: FB_ErrorSetCtrl;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\tfbErrorSetCtrl1: FB_ErrorSetCtrl;");
        // aEocSteps is an INT array, unlike the BOOL arrays around it. It is passed whole to
        // fbStandardBegin under the parameter of the same name.
        codeDeclarationGlobalUtilities.AppendLine("\taEocSteps: ARRAY[0..0] OF INT;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\tfbCmzFault: FB_CmzFault;");
        codeDeclarationGlobalUtilities.AppendLine("\tfbStandardBegin: FB_SeqStandardBegin;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\tfbStandardEnd: FB_SeqStandardEnd;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        // The bounds of this array start at 1, while the other arrays here start at 0. The literal
        // also ends with two trailing spaces, which are copied into the listing.
        codeDeclarationGlobalUtilities.AppendLine("\taStepMonitoringFb: ARRAY[1..1] OF stStepMonitoringFB;  ");
        codeDeclarationGlobalUtilities.AppendLine("END_VAR");

        var codeDeclarationSection = new SyntaxHighlightTextBuilder();
        codeDeclarationSection.SetHeader(Header.Create(3, "PLC Code Program Sequence Declaration"));
        codeDeclarationSection.SetLanguage(Language);
        var declarationCode = codeDeclarationGlobalUtilities.ToString();
        codeDeclarationSection.SetText(declarationCode);

        var codeBlockDeclarationSection = new ParagraphBuilder();
        codeBlockDeclarationSection.AddDocumentElement(codeDeclarationSection.Build());
        return codeBlockDeclarationSection;
    }

    /// <summary>
    /// Builds the sequence program body in five commented sections, written in execution order.
    /// Standard Beginning calls fbStandardBegin; Decisions clears xDecision; Sequence Logic control
    /// holds only its description. Sequence Cmz latches two zone faults into aCmz and reduces them
    /// with fbCmzFault. Standard End saves the step counter and calls fbStandardEnd. The
    /// placeholders &lt;HardwareZoneName&gt; and &lt;SequenceName&gt; stay in the text.
    /// </summary>
    private static ParagraphBuilder CreateEmptyProgramSequence()
    {
        var codeProgramGlobalUtilities = new StringBuilder();
        codeProgramGlobalUtilities.AppendLine("**PLC Code Program Sequence**");
        codeProgramGlobalUtilities.AppendLine("//#######################################################################  Standard Beginning  #######################################################################");
        codeProgramGlobalUtilities.AppendLine("{region \"Description Standard Beginning \"}");
        codeProgramGlobalUtilities.AppendLine("(*");
        codeProgramGlobalUtilities.AppendLine("The Standard Beginning determines the step sequence start up conditions and");
        codeProgramGlobalUtilities.AppendLine("monitors the safe status of the step sequence to allow Automatic or Manual operation");
        codeProgramGlobalUtilities.AppendLine("*)");
        codeProgramGlobalUtilities.AppendLine("{endregion}");
        codeProgramGlobalUtilities.AppendLine("");
        // fbStandardBegin is bound to the zone HMI and interface structures, the sequence HMI and
        // interface structures, the zone's safety key-switch input and the sequence step counter,
        // plus the local arrays from CreateEmptyDeclarationSequence. Every name bound here must
        // exist in the matching GVLs or in that declaration.
        codeProgramGlobalUtilities.AppendLine("fbStandardBegin(");
        codeProgramGlobalUtilities.AppendLine("    refHwzHmi := GVL_<HardwareZoneName>_HMI.stHmiIf,");
        codeProgramGlobalUtilities.AppendLine("    refHwzIf := GVL_<HardwareZoneName>.stHwzIf,");
        codeProgramGlobalUtilities.AppendLine("    refSeqHmi := GVL_<SequenceName>_HMI.stHmiIf,");
        codeProgramGlobalUtilities.AppendLine("    refSeqIf := GVL_<SequenceName>.stSeqIf,");
        codeProgramGlobalUtilities.AppendLine("    xSeqSafetyModeOn := GVL_<HardwareZoneName>_IOs.xSafetyFunctionKeySwitch,");
        codeProgramGlobalUtilities.AppendLine("    iSeqStepcounter := GVL_<SequenceName>.iStepcounter,");
        codeProgramGlobalUtilities.AppendLine("    aSeqPb := aPb,");
        codeProgramGlobalUtilities.AppendLine("    aLampMatrix := aMatrix,");
        codeProgramGlobalUtilities.AppendLine("    aStepMatrix := aStep,");
        codeProgramGlobalUtilities.AppendLine("    aTempMatrix := aTemp,");
        codeProgramGlobalUtilities.AppendLine("    aEocSteps := aEocSteps);");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//###########################################################################  Decisions  ############################################################################");
        codeProgramGlobalUtilities.AppendLine("");
        // In the template xDecision is set to FALSE once per scan, ahead of the logic section. Any
        // step logic added later in this program sees FALSE unless it sets the flag itself.
        codeProgramGlobalUtilities.AppendLine("GVL_<SequenceName>.stSeqIf.xDecision := FALSE;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("");
        // In the empty template this section contains only its region comment. No sequence zone
        // statements exist between it and the Cmz section.
        codeProgramGlobalUtilities.AppendLine("//#####################################################################  Sequence Logic control  #####################################################################");
        codeProgramGlobalUtilities.AppendLine("{region \"Description Sequence Logic control\"}");
        codeProgramGlobalUtilities.AppendLine("(*");
        codeProgramGlobalUtilities.AppendLine("The Sequence Logic Control section of the PLC software provides the actual control and");
        codeProgramGlobalUtilities.AppendLine("monitoring of every individual machine movement/action within the step sequence.");
        codeProgramGlobalUtilities.AppendLine("This section is divided into 'Sequence Zones'.");
        codeProgramGlobalUtilities.AppendLine("A ‘Sequence zone’ is responsible for the control and monitoring of an individual action(e.g.Clamp Forward).");
        codeProgramGlobalUtilities.AppendLine("Therefore each step of a sequence can contain one or more 'Sequence Zones'.");
        codeProgramGlobalUtilities.AppendLine("Under the influence of the step counter, the 'Sequence Zone' will set relevant real world outputs and");
        codeProgramGlobalUtilities.AppendLine("monitor the corresponding real world inputs associated with the particular movement or operation.");
        codeProgramGlobalUtilities.AppendLine("*)");
        codeProgramGlobalUtilities.AppendLine("{endregion}");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//##########################################################################  Sequence Cmz  ##########################################################################");
        codeProgramGlobalUtilities.AppendLine("{region \"Description Sequence Cmz \"}");
        codeProgramGlobalUtilities.AppendLine("(*");
        codeProgramGlobalUtilities.AppendLine("The Sequence Constantly Monitored Zone (or ‘CMZ’) is similar to the TCMZ but");
        codeProgramGlobalUtilities.AppendLine("will contain only machine unsafe /fatal faults related to the individual step sequence.");
        codeProgramGlobalUtilities.AppendLine("*)");
        codeProgramGlobalUtilities.AppendLine("{endregion}");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("// Hardware Zone Fatal Fault (TCMZ)");
        // P_xAutoReset is set to TRUE before each M_ErrorSet call, on every scan. The method
        // result goes into aCmz[0], so element 0 carries the zone's fatal fault and element 1, two
        // lines below, carries the zone's gate fortress fault after masking.
        codeProgramGlobalUtilities.AppendLine("    fbErrorSetCtrl0.P_xAutoReset := TRUE;");
        // The reset input ORs the global fault reset flag, computed in GlobalUtilities, with the
        // sequence HMI reset button, so either source alone triggers the reset.
        codeProgramGlobalUtilities.AppendLine("    aCmz[0] := fbErrorSetCtrl0.M_ErrorSet(xError := GVL_<HardwareZoneName>.stHwzIf.xFatalFault, xReset:= GVL_Global.stGlobalIf.xFaultReset OR GVL_<SequenceName>_HMI.stHmiIf.xHmiPbFaultReset);");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("// Hardware Zone Gate Fortress Fault (TCMZ)");
        codeProgramGlobalUtilities.AppendLine("    fbErrorSetCtrl1.P_xAutoReset := TRUE;");
        // xGateFortressFaultTcmz is computed in <HardwareZoneName>_Control as xGateFortressFault
        // AND NOT xGateSectionConfirm. For example, in manual mode with a gate open and the
        // section confirmed, the fault is TRUE but the confirm is also TRUE, so the value fed here
        // is FALSE and no CMZ fault is latched for the gate.
        codeProgramGlobalUtilities.AppendLine("    aCmz[1] := fbErrorSetCtrl1.M_ErrorSet(xError := GVL_<HardwareZoneName>.stHwzIf.xGateFortressFaultTcmz, xReset:= GVL_Global.stGlobalIf.xFaultReset OR GVL_<SequenceName>_HMI.stHmiIf.xHmiPbFaultReset);");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//------------------------------------------------------------------------------- Cmz --------------------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("// FB call CMZ");
        // fbCmzFault receives the whole aCmz array, and its xFaultActive output writes
        // xSeqCmzFault. The next line stores the inverse in xNoCMZFault, so after these two
        // statements the flags hold opposite values. <HardwareZoneName>_Control reads xNoCMZFault
        // when deciding whether any sequence is ready to start.
        codeProgramGlobalUtilities.AppendLine("    fbCmzFault(aFaultMatrix := aCmz, xFaultActive => GVL_<SequenceName>.stSeqIf.xSeqCmzFault);");
        codeProgramGlobalUtilities.AppendLine("    GVL_<SequenceName>.stSeqIf.xNoCMZFault := NOT GVL_<SequenceName>.stSeqIf.xSeqCmzFault;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//##########################################################################  Standard End  ##########################################################################");
        codeProgramGlobalUtilities.AppendLine("{region \"Description Standard End \"}");
        codeProgramGlobalUtilities.AppendLine("(*");
        codeProgramGlobalUtilities.AppendLine("The Standard End section provides the logic which extracts fault information from");
        codeProgramGlobalUtilities.AppendLine("the step sequence fault matrix determining the nature of the fault and subsequent actions.");
        codeProgramGlobalUtilities.AppendLine("It also supervises control of the sequence step counter and provides the diagnostic  ‘link’ to the ‘HMI’ software.");
        codeProgramGlobalUtilities.AppendLine("*)");
        codeProgramGlobalUtilities.AppendLine("{endregion}");
        codeProgramGlobalUtilities.AppendLine("");
        // The current step counter is copied into iStepCounterLastCycle before fbStandardEnd runs.
        // On the next scan, code earlier in the program can compare the counter with the value it
        // held at this point.
        codeProgramGlobalUtilities.AppendLine("GVL_<SequenceName>.iStepCounterLastCycle := GVL_<SequenceName>.iStepCounter;");
        // fbStandardEnd receives the same aMatrix, aStep and aTemp arrays that fbStandardBegin got
        // at the start of the program, plus the end step, the HMI bit array and the step
        // monitoring data. All of these arrays are shared by both calls within one scan.
        codeProgramGlobalUtilities.AppendLine("fbStandardEnd(");
        codeProgramGlobalUtilities.AppendLine("    refSeqHmi:= GVL_<SequenceName>_HMI.stHmiIf,");
        codeProgramGlobalUtilities.AppendLine("    refSeqIf:=GVL_<SequenceName>.stSeqIf,");
        codeProgramGlobalUtilities.AppendLine("    iSeqEndStep:= GVL_<SequenceName>.iEndStep,");
        codeProgramGlobalUtilities.AppendLine("    iSeqStepCounter:= GVL_<SequenceName>.iStepCounter,");
        codeProgramGlobalUtilities.AppendLine("    aLampMatrix:= aMatrix,");
        codeProgramGlobalUtilities.AppendLine("    aStepMatrix:= aStep,");
        codeProgramGlobalUtilities.AppendLine("    aTempMatrix:= aTemp,");
        codeProgramGlobalUtilities.AppendLine("    aSeqHmiBits:= GVL_<SequenceName>_HMI.aHmi,");
        codeProgramGlobalUtilities.AppendLine("    aStepMonitoringMatrix:= GVL_<SequenceName>.aStepMonitoringMatrix,");
        codeProgramGlobalUtilities.AppendLine("    aStepMonitoringFb:= aStepMonitoringFb);");
        codeProgramGlobalUtilities.AppendLine("");

        var codeProgramSection = new SyntaxHighlightTextBuilder();
        codeProgramSection.SetHeader(Header.Create(3, "PLC Code Program Sequence"));
        codeProgramSection.SetLanguage(Language);
        var programCode = codeProgramGlobalUtilities.ToString();
        codeProgramSection.SetText(programCode);

        var codeBlockProgramSection = new ParagraphBuilder();
        codeBlockProgramSection.AddDocumentElement(codeProgramSection.Build());
        return codeBlockProgramSection;
    }

    /// <summary>
    /// Declares the local variables of &lt;HardwareZoneName&gt;_Control. Each matrix has one
    /// element, one slot per sequence or input in an empty project, except aLampTestMatrix, which
    /// has three. All loops in the program body share iIndex as their counter. fbRTrigPbEoc,
    /// fbTonGlobalRelease and fbTonStartUpAlarm are instances of the standard R_TRIG, TON and TOF
    /// blocks.
    /// </summary>
    private static ParagraphBuilder CreateEmptyDeclarationHwzControl()
    {
        var codeDeclarationGlobalUtilities = new StringBuilder();
        codeDeclarationGlobalUtilities.AppendLine("VAR");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\tiIndex: INT;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taFatalFault: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taAutoModeSelectMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taManualModeSelectMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taFaultResetMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taReleaseMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        // Three elements because the lamp-test section of the program fills indices 0 to 2 from
        // the global flag, the zone HMI and the zone hardware input, and its loop runs 0 TO 2.
        codeDeclarationGlobalUtilities.AppendLine("\taLampTestMatrix: ARRAY[0..2] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taAnySeqReady2StartMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taAllSeqReady2StartMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taAllSeqAutoRelMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taAllSeqEOCMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taAnySeqTimeOutMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taAnySeqEOCMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taAnySeqSingleStepMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taAnySeqCmzFaultMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taAnySeqInterlockFaultMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taAnySeqGhostModeOn: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        // An R_TRIG sets Q for one scan when CLK changes from FALSE to TRUE. The program applies
        // it to the HMI end-of-cycle button, so the toggle latch flips only once per press,
        // however long the button is held.
        codeDeclarationGlobalUtilities.AppendLine("\tfbRTrigPbEoc: R_TRIG;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        // A TON sets Q only after IN has stayed TRUE for the preset time PT and clears Q as soon
        // as IN drops. The program takes PT from timGlobalPresetDelay, which GlobalUtilities sets
        // to T#3000MS.
        codeDeclarationGlobalUtilities.AppendLine("\tfbTonGlobalRelease: TON;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\tfbTonStartUpAlarm: TOF;");
        codeDeclarationGlobalUtilities.AppendLine("END_VAR");

        var codeDeclarationSection = new SyntaxHighlightTextBuilder();
        codeDeclarationSection.SetHeader(Header.Create(3, "PLC Code Program <HardwareZoneName>_Control Declaration"));
        codeDeclarationSection.SetLanguage(Language);
        var declarationCode = codeDeclarationGlobalUtilities.ToString();
        codeDeclarationSection.SetText(declarationCode);

        var codeBlockDeclarationSection = new ParagraphBuilder();
        codeBlockDeclarationSection.AddDocumentElement(codeDeclarationSection.Build());
        return codeBlockDeclarationSection;
    }

    /// <summary>
    /// Builds the body of &lt;HardwareZoneName&gt;_Control. Each section fills a matrix and reduces
    /// it with a FOR loop to one flag in stHwzIf. "All" flags are preset TRUE, and the loop clears
    /// the flag and exits on the first failing entry. "Any" flags are set TRUE and the loop exits
    /// on the first set entry, while the ELSE branch writes FALSE. Later sections read flags
    /// computed by earlier ones in the same scan, so the section order matters.
    /// </summary>
    private static ParagraphBuilder CreateEmptyProgramHwzControl()
    {
        var codeProgramGlobalUtilities = new StringBuilder();
        codeProgramGlobalUtilities.AppendLine("//--------------------------------------------------------------------- Mode Selection AUTOMATIC ---------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description  Mode Selection AUTOMATIC\"}");
        // This literal and several later ones end with long runs of spaces inside the string. They
        // are emitted into the listing unchanged.
        codeProgramGlobalUtilities.AppendLine("    (*                                                                                                                                                                                                                                                                                                                                                                                 ");
        codeProgramGlobalUtilities.AppendLine("    Automatic is only enabled when all mode key-switches relevant to the hardware zone are selected to automatic.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}                                                                                                                                                                                                                                                                                                                                                                        ");
        // The matrix entry is TRUE only when the automatic key-switch input is on and the manual
        // one is off. A switch reporting both positions, or neither, therefore does not count as
        // automatic.
        codeProgramGlobalUtilities.AppendLine("    aAutoModeSelectMatrix[0] := GVL_<HardwareZoneName>_IOs.xAutomaticModeKeySwitch AND NOT GVL_<HardwareZoneName>_IOs.xManualModeKeySwitch;");
        // The flag is preset TRUE and then cleared by the loop. With the single entry FALSE, for
        // example with manual selected, the loop writes FALSE and exits; with it TRUE the preset
        // stands. With more entries, one FALSE entry is enough to clear the flag.
        codeProgramGlobalUtilities.AppendLine("    GVL_<HardwareZoneName>.stHwzIf.xAutomaticModeOn := TRUE;");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF NOT aAutoModeSelectMatrix[iIndex] THEN                                                                                                                                                                                                                                                                                                                                      ");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAutomaticModeOn := FALSE;");
        // EXIT leaves the FOR loop at once, so entries after the deciding one are not examined.
        // Every reduction loop in these listings relies on it.
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;                                                                                                                                                                                                                                                                                                                                                                           ");
        codeProgramGlobalUtilities.AppendLine("//---------------------------------------------------------------------- Mode Selection Manual -----------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Mode Selection Manual\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    Manual is enabled when any mode key-switches relevant to the hardware zone are selected to manual as shown below.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // Any-style reduction: a TRUE entry sets xManualModeOn and exits, while a FALSE entry
        // writes FALSE and continues. The final value is the OR of all entries. With entries
        // FALSE, TRUE, for example, the flag is written FALSE and then TRUE, and the loop stops.
        codeProgramGlobalUtilities.AppendLine("    aManualModeSelectMatrix[0] := GVL_<HardwareZoneName>_IOs.xManualModeKeySwitch AND NOT GVL_<HardwareZoneName>_IOs.xAutomaticModeKeySwitch;");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aManualModeSelectMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xManualModeOn := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xManualModeOn := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("//------------------------------------------------------------------  Auto / Manual Mode Selected  -------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Auto / Manual Mode Selected\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The following plc code determines if the status of the Hardware zone is in Automatic or in Manual mode.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // Only the two clear combinations change xAutomaticSelected and xManualSelected. If both
        // mode flags are on, or both off, neither branch runs, and the values written on an
        // earlier scan remain in the GVL.
        codeProgramGlobalUtilities.AppendLine("    IF GVL_<HardwareZoneName>.stHwzIf.xManualModeOn AND NOT  GVL_<HardwareZoneName>.stHwzIf.xAutomaticModeOn THEN");
        codeProgramGlobalUtilities.AppendLine("        GVL_<HardwareZoneName>.stHwzIf.xAutomaticSelected := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        GVL_<HardwareZoneName>.stHwzIf.xManualSelected := TRUE;");
        codeProgramGlobalUtilities.AppendLine("    ELSIF GVL_<HardwareZoneName>.stHwzIf.xAutomaticModeOn AND NOT  GVL_<HardwareZoneName>.stHwzIf.xManualModeOn THEN");
        codeProgramGlobalUtilities.AppendLine("        GVL_<HardwareZoneName>.stHwzIf.xAutomaticSelected := TRUE;");
        codeProgramGlobalUtilities.AppendLine("        GVL_<HardwareZoneName>.stHwzIf.xManualSelected := FALSE;");
        codeProgramGlobalUtilities.AppendLine("    END_IF");
        codeProgramGlobalUtilities.AppendLine("//------------------------------------------------------------------ Fault Reset Pushbutton Pressed ------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Fault Reset Pushbutton Pressed\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    Pressing any reset p/b  within the zone activates the reset p/b pressed flag.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // The zone reset input feeds an any-style loop, so with one entry xFaultResetPbPressed
        // simply follows the input. GlobalUtilities ORs this flag into
        // GVL_Global.stGlobalIf.xFaultReset, which the sequence program uses to reset its CMZ
        // latches.
        codeProgramGlobalUtilities.AppendLine("    aFaultResetMatrix[0] := GVL_<HardwareZoneName>_IOs.xFaultReset;");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aFaultResetMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xFaultResetPbPressed := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xFaultResetPbPressed := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("//###################################################################  Release Pushbutton Pressed  ###################################################################");
        codeProgramGlobalUtilities.AppendLine("{region \"Description Release Pushbutton Pressed \"}");
        codeProgramGlobalUtilities.AppendLine("(*");
        codeProgramGlobalUtilities.AppendLine("Pressing any release p/b  within the zone activates the release p/b pressed flag.");
        codeProgramGlobalUtilities.AppendLine("*)");
        codeProgramGlobalUtilities.AppendLine("{endregion}");
        codeProgramGlobalUtilities.AppendLine("");
        // xReleasePbPressed, computed here, is read twice more: later in this program by the gate
        // section confirm latch, and in GlobalUtilities, where it feeds the global release flag.
        codeProgramGlobalUtilities.AppendLine("aReleaseMatrix[0] := GVL_<HardwareZoneName>_IOs.xRelease;");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO                                                                                                                                                                                                                                                                                                                                                       ");
        codeProgramGlobalUtilities.AppendLine("        IF aReleaseMatrix[iIndex] THEN                                                                                                                                                                                                                                                                                                                                                 ");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xReleasePbPressed := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xReleasePbPressed := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//------------------------------------------------------------------ Any Step Sequences Ready2Start ------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Any Step Sequences Ready2Start\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The following plc code indicates if ANY sequence associated with that hardware zone is ready to start. i.e.");
        codeProgramGlobalUtilities.AppendLine("    has no interlock or CMZ fault active.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // A sequence counts as ready when both its no-CMZ-fault flag and its no-interlock-fault
        // flag are TRUE. xNoCMZFault is written by the sequence program, which runs after this
        // program in the zone program, so the value read here comes from the previous scan.
        codeProgramGlobalUtilities.AppendLine("    aAnySeqReady2StartMatrix[0] := GVL_<SequenceName>.stSeqIf.xNoCMZFault AND GVL_<SequenceName>.stSeqIf.xSeqNoInterlockFault;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aAnySeqReady2StartMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqReadyToStart := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqReadyToStart := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;                                                                                                                                                                                                                                                                                                                                                                           ");
        codeProgramGlobalUtilities.AppendLine("//-------------------------------------------------------------------------- Start-up Alarm --------------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Start-up Alarm\"}                                                                                                                                                                                                                                                                                                                                              ");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    To start all sequences associated with this zone, the release pushbutton must be pressed, and all gates for the zone closed.");
        codeProgramGlobalUtilities.AppendLine("    If a gate has been opened, the release pushbutton must be held in for five seconds before the ZONE RELEASE output is activated.");
        codeProgramGlobalUtilities.AppendLine("    During this delay, if a gate had previously been opened and any associated sequences are ready to start, while the pushbutton is pressed the Start-up alarm is enabled,");
        codeProgramGlobalUtilities.AppendLine("    this is then used to operate a siren. The Release pushbutton must be held in for the duration of the delay timer for the sequences associated with this zone to start.");
        codeProgramGlobalUtilities.AppendLine("    If the pushbutton is released, the timer is reset and the ZONE RELEASE output will not be activated.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // fbTonGlobalRelease starts timing only while there is no gate fault, automatic mode is
        // on, a sequence is ready, and a release request comes from the global flag or the zone
        // HMI. When PT elapses, Q writes xAutoReleaseRequest. With timGlobalPresetDelay at
        // T#3000MS, for example, the request must last three seconds, and dropping any condition
        // resets the timer and Q.
        codeProgramGlobalUtilities.AppendLine("    fbTonGlobalRelease(IN:= NOT GVL_<HardwareZoneName>.stHwzIf.xGateFortressFault AND GVL_<HardwareZoneName>.stHwzIf.xAutomaticModeOn AND GVL_<HardwareZoneName>.stHwzIf.xAnySeqReadyToStart AND (GVL_Global.stGlobalIf.xRelease OR GVL_<HardwareZoneName>_HMI.xRelease), PT:= GVL_Global.stGlobalIf.timGlobalPresetDelay, Q=> GVL_<HardwareZoneName>.stHwzIf.xAutoReleaseRequest);");
        // xStartUpAlarm uses the same conditions without the gate-fault term and is TRUE only
        // while the timer's Q is still FALSE, so it covers the delay and drops once Q turns TRUE.
        // GlobalUtilities reads it for the start-up siren. GlobalControl calls GlobalUtilities
        // before the zone program, so the siren follows this flag with one scan of lag.
        codeProgramGlobalUtilities.AppendLine("    GVL_<HardwareZoneName>.stHwzIf.xStartUpAlarm := NOT fbTonGlobalRelease.Q AND GVL_<HardwareZoneName>.stHwzIf.xAutomaticModeOn AND GVL_<HardwareZoneName>.stHwzIf.xAnySeqReadyToStart AND (GVL_Global.stGlobalIf.xRelease OR GVL_<HardwareZoneName>_HMI.xRelease);");
        codeProgramGlobalUtilities.AppendLine("//------------------------------------------------------------------ All Step Sequences Ready2Start ------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description All Step Sequences Ready2Start\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The following plc code indicates if ALL sequence associated with that hardware zone is ready to start. i.e.");
        codeProgramGlobalUtilities.AppendLine("    has no interlock or CMZ fault active.");
        codeProgramGlobalUtilities.AppendLine("    *)                                                                                                                                                                                                                                                                                                                                                                                 ");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // Here the matrix holds the fault condition, CMZ or interlock fault, so the all-style loop
        // clears xAllSeqReadyToStart on a TRUE entry rather than a FALSE one. A single faulted
        // sequence is enough to clear it, and with no faults the TRUE preset stands.
        codeProgramGlobalUtilities.AppendLine("    aAllSeqReady2StartMatrix[0] := GVL_<SequenceName>.stSeqIf.xSeqCmzFault OR GVL_<SequenceName>.stSeqIf.xSeqInterlockFault;");
        codeProgramGlobalUtilities.AppendLine("    GVL_<HardwareZoneName>.stHwzIf.xAllSeqReadyToStart := TRUE;");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aAllSeqReady2StartMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAllSeqReadyToStart := FALSE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;                                                                                                                                                                                                                                                                                                                                                                           ");
        codeProgramGlobalUtilities.AppendLine("//--------------------------------------------------------------- All Step Sequences Automatic Release ---------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description All Step Sequences Automatic Release\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The plc code below are used to check if all sequences associated with the zone have automatic release and hence have all started.");
        codeProgramGlobalUtilities.AppendLine("    A reusable output is allocated for this function. This is used below for the automatic status lamp indicator.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // All-style reduction over the automatic-released flags of the sequences. The resulting
        // xAllSeqAutoRelease is read further down as the steady-on term of xAutoLamp.
        codeProgramGlobalUtilities.AppendLine("    aAllSeqAutoRelMatrix[0] := GVL_<SequenceName>.stSeqIf.xSeqAutomaticReleased;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    GVL_<HardwareZoneName>.stHwzIf.xAllSeqAutoRelease := TRUE;");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF NOT aAllSeqAutoRelMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAllSeqAutoRelease := FALSE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("//----------------------------------------------------------------- Any Sequence in Single Step Mode -----------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Any Sequence in Single Step Mode\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The following plc code indicates if ANY sequence associated with that hardware zone is in Step Single Mode.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // Any-style reduction over each sequence's HMI single-step button. The zone flag is TRUE
        // as soon as one sequence shows it.
        codeProgramGlobalUtilities.AppendLine("    aAnySeqSingleStepMatrix[0] := GVL_<SequenceName>_HMI.stHmiIf.xHmiPbSingleStepOn;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aAnySeqSingleStepMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqSingleStep := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqSingleStep := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("//-------------------------------------------------------------------- Any Sequence in Ghost Mode --------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Any Sequence in Ghost Mode\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The following plc code indicates if ANY sequence associated with that hardware zone is in Ghost Mode.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // Any-style reduction over each sequence's HMI ghost-mode release button, giving
        // xAnySeqGhostModeOn for the zone.
        codeProgramGlobalUtilities.AppendLine("    aAnySeqGhostModeOn[0] := GVL_<SequenceName>_HMI.stHmiIf.xHmiPbGhostModeRelease;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aAnySeqGhostModeOn[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqGhostModeOn := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqGhostModeOn := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("//---------------------------------------------------------------- Any Sequence End Of Cycle Reached -----------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Any Sequence End Of Cycle Reached\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The following PLC code is used to check if any sequence associated with the zone has reached its End of Cycle step.");
        codeProgramGlobalUtilities.AppendLine("    A reusable output is allocated for this function.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // Any-style reduction of the sequences' end-of-cycle flags. Further down, the all-style
        // version of the same input drives the end-of-cycle lamp.
        codeProgramGlobalUtilities.AppendLine("    aAnySeqEOCMatrix[0] := GVL_<SequenceName>.stSeqIf.xSeqEndOfCycleReached;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aAnySeqEOCMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqEocReached := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqEocReached := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("//------------------------------------------------------------------ Any Step Sequences in Time Out ------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Any Step Sequences in Time Out\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The following PLC code is used to check if any sequence associated with the zone has reached a time out.");
        codeProgramGlobalUtilities.AppendLine("    A reusable output is allocated for this function.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // The time-out state comes from the sequence HMI structure's stored step time-out message
        // flag, not from the sequence interface. Any sequence with it set makes xAnySeqTimeOut
        // TRUE.
        codeProgramGlobalUtilities.AppendLine("    aAnySeqTimeOutMatrix[0] := GVL_<SequenceName>_HMI.stHmiIf.xHmiMsgStepTimeoutStored;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aAnySeqTimeOutMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqTimeOut := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE                                                                                                                                                                                                                                                                                                                                                                         ");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqTimeOut := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("//-------------------------------------------------------------------- Any Sequence in CMZ Fault ---------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Any Sequence in CMZ Fault\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The following PLC code is used to check if any sequence has a CMZ fault.");
        codeProgramGlobalUtilities.AppendLine("    A reusable output is allocated for this function.");
        codeProgramGlobalUtilities.AppendLine("    *)                                                                                                                                                                                                                                                                                                                                                                                ");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // Any-style reduction of xSeqCmzFault, the flag written by fbCmzFault in the sequence
        // program, giving one zone-wide CMZ fault indication.
        codeProgramGlobalUtilities.AppendLine("    aAnySeqCmzFaultMatrix[0] := GVL_<SequenceName>.stSeqIf.xSeqCmzFault;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aAnySeqCmzFaultMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqCmzFault := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqCmzFault := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("//----------------------------------------------------------------- Any Sequence in Interlock Fault ------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Any Sequence in Interlock Fault\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The following PLC code is used to check if any sequence has an interlock fault.");
        codeProgramGlobalUtilities.AppendLine("    A reusable output is allocated for this function.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // Any-style reduction of the sequences' interlock fault flags into xAnySeqInterlockFault.
        codeProgramGlobalUtilities.AppendLine("    aAnySeqInterlockFaultMatrix[0] := GVL_<SequenceName>.stSeqIf.xSeqInterlockFault;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aAnySeqInterlockFaultMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqInterlockFault := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAnySeqInterlockFault := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("//---------------------------------------------------------------------------- Lamp Test -----------------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The lamp test function is implemented via a pushbutton on the HMI or a hardware Button.");
        codeProgramGlobalUtilities.AppendLine("    Pressing this button activates the Lamp Test output in any sequence.");
        codeProgramGlobalUtilities.AppendLine("    This output is then used to test the lamp outputs wherever necessary.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // The three sources are the global lamp-test flag from GlobalUtilities, the zone HMI
        // button and the zone hardware input. The loop runs 0 TO 2, so xLampTest is their OR. The
        // three lamp outputs below each OR this flag in, so a lamp test lights all of them.
        codeProgramGlobalUtilities.AppendLine("    aLampTestMatrix[0] := GVL_Global.stGlobalIf.xLampTest;");
        codeProgramGlobalUtilities.AppendLine("    aLampTestMatrix[1] := GVL_<HardwareZoneName>_HMI.stHmiIf.xHmiLampTest;");
        codeProgramGlobalUtilities.AppendLine("    aLampTestMatrix[2] := GVL_<HardwareZoneName>_IOs.xLampTest;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 2 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aLampTestMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xLampTest := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xLampTest := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("//-------------------------------------------------------------------- Automatic Lamp Indication ---------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Automatic Lamp Indication\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The following PLC code is used to activate the start automatic lamps for that zone.");
        codeProgramGlobalUtilities.AppendLine("    If ALL the associated sequences are ready to start then the lamps will flash.");
        codeProgramGlobalUtilities.AppendLine("    If All the associated sequences have automatic release then the lamps will be");
        codeProgramGlobalUtilities.AppendLine("    on continuously to indicate that all associated sequences are ok.");
        codeProgramGlobalUtilities.AppendLine("    The lamp test contact is simply used to test if the lamps work.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // xAutoLamp ORs three terms: the flasher while all sequences are ready and automatic mode
        // is on, steady on while all sequences are auto-released, or the lamp test. For example,
        // when all sequences are ready but not released the lamp follows xFlashOutput from
        // GlobalUtilities, and once all are released it stays lit.
        codeProgramGlobalUtilities.AppendLine("    GVL_<HardwareZoneName>_IOs.xAutoLamp := (GVL_<HardwareZoneName>.stHwzIf.xAllSeqReadyToStart AND GVL_Global.stGlobalIf.xFlashOutput AND GVL_<HardwareZoneName>.stHwzIf.xAutomaticModeOn) OR GVL_<HardwareZoneName>.stHwzIf.xAllSeqAutoRelease OR GVL_<HardwareZoneName>.stHwzIf.xLampTest;");
        codeProgramGlobalUtilities.AppendLine("//------------------------------------------------------------------- Safety Gate Lamp Indication --------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Safety Gate Lamp Indication\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The following PLC code activates the Safety Gate Lamps which are configured for the zone.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // The safety gate lamp lights while the unmasked gate fortress fault is present or during
        // the lamp test.
        codeProgramGlobalUtilities.AppendLine("GVL_<HardwareZoneName>_IOs.xSafetyGateLamp := GVL_<HardwareZoneName>.stHwzIf.xGateFortressFault OR  GVL_<HardwareZoneName>.stHwzIf.xLampTest;");
        codeProgramGlobalUtilities.AppendLine("//------------------------------------------------------------------ Emergency Stop Lamp Indication ------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Emergency Stop Lamp Indication\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The following PLC code activates the Emergency Stop Lamps which are configured for the zone.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // The emergency stop lamp follows the zone's emergency stop relay input, ORed with the
        // lamp test.
        codeProgramGlobalUtilities.AppendLine("    GVL_<HardwareZoneName>_IOs.xEmergencyStopLamp := GVL_<HardwareZoneName>_IOs.xEmergencyStopRelay OR GVL_<HardwareZoneName>.stHwzIf.xLampTest;");
        codeProgramGlobalUtilities.AppendLine("//--------------------------------------------------------------  Stop at End Of Cycle Button Pressed  ---------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Stop at End Of Cycle Button Pressed\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    This plc code detects when a Stop at End Of Cycle request has been made from any HMI within the hardware zone.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // The edge trigger is called on every scan so that its stored previous CLK value stays
        // current. Its Q is consumed immediately by the toggle latch below.
        codeProgramGlobalUtilities.AppendLine("    fbRTrigPbEoc(CLK := GVL_<HardwareZoneName>_HMI.stHmiIf.xHmiPbEoc);");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//-------------------------------------------------------------------  Stop at End Of Cycle Mode  --------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Stop at End Of Cycle Mode\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    This plc code is a standard toggle latch which allows a single HMI pushbutton to be used");
        codeProgramGlobalUtilities.AppendLine("    to latch /unlatch the stop at End Of Cycle mode.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // Toggle latch. In automatic mode, a rising edge sets On and clears Off when On is FALSE;
        // otherwise it sets Off and clears On when Off is FALSE. Trace from On FALSE, Off TRUE:
        // the first press takes the first branch, giving On TRUE. The next press fails the first
        // test, finds Off FALSE and flips back. Without automatic mode, presses change nothing.
        codeProgramGlobalUtilities.AppendLine("    IF GVL_<HardwareZoneName>.stHwzIf.xAutomaticModeOn AND fbRTrigPbEoc.Q AND NOT GVL_<HardwareZoneName>_HMI.stHmiIf.xHmiEocModeOn THEN");
        codeProgramGlobalUtilities.AppendLine("        GVL_<HardwareZoneName>_HMI.stHmiIf.xHmiEocModeOn := TRUE;");
        codeProgramGlobalUtilities.AppendLine("        GVL_<HardwareZoneName>_HMI.stHmiIf.xHmiEocModeOff := FALSE;                                                                                                                                                                                                                                                                                                                      ");
        codeProgramGlobalUtilities.AppendLine("    ELSIF GVL_<HardwareZoneName>.stHwzIf.xAutomaticModeOn AND fbRTrigPbEoc.Q AND NOT  GVL_<HardwareZoneName>_HMI.stHmiIf.xHmiEocModeOff THEN");
        codeProgramGlobalUtilities.AppendLine("        GVL_<HardwareZoneName>_HMI.stHmiIf.xHmiEocModeOn := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        GVL_<HardwareZoneName>_HMI.stHmiIf.xHmiEocModeOff := TRUE;");
        codeProgramGlobalUtilities.AppendLine("    END_IF");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//------------------------------------------------------------  All Step Sequences End Of Cycle Reached  -------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description All Step Sequences End Of Cycle Reached\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The plc code below are used to check if all sequences associated with the zone have reached their end of cycle.");
        codeProgramGlobalUtilities.AppendLine("    A reusable output is allocated for this function. This is used below for the End of cycle lamp indicator.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // All-style reduction: xAllSeqEocReached stays TRUE only if every sequence has reached its
        // end of cycle. It feeds the steady-on term of the end-of-cycle lamp.
        codeProgramGlobalUtilities.AppendLine("    aAllSeqEOCMatrix[0] := GVL_<SequenceName>.stSeqIf.xSeqEndOfCycleReached;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    GVL_<HardwareZoneName>.stHwzIf.xAllSeqEocReached := TRUE;");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF NOT aAllSeqEOCMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_<HardwareZoneName>.stHwzIf.xAllSeqEocReached := FALSE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//--------------------------------------------------------------  Stop at End Of Cycle Lamp Indication  --------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Stop at End Of Cycle Lamp Indication\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    This is used for the End of cycle lamp indicator.");
        codeProgramGlobalUtilities.AppendLine("    It is used to activate the End Of Cycle lamps for that zone. If End Of Cycle mode is ON then the End Of Cycle lamps will flash.");
        codeProgramGlobalUtilities.AppendLine("    If All the associated sequences have reached their End Of Cycle, the lamps will be on continuously.");
        codeProgramGlobalUtilities.AppendLine("    The lamp test contact is simply used to test if the lamps work.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // The end-of-cycle lamp flashes while the HMI end-of-cycle mode is on, is steady once all
        // sequences have reached the end of cycle, and lights for the lamp test.
        codeProgramGlobalUtilities.AppendLine("    GVL_<HardwareZoneName>_IOs.xEocLamp := (GVL_<HardwareZoneName>_HMI.stHmiIf.xHmiEocModeOn AND GVL_Global.stGlobalIf.xFlashOutput) OR GVL_<HardwareZoneName>.stHwzIf.xAllSeqEocReached OR GVL_<HardwareZoneName>.stHwzIf.xLampTest;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//--------------------------------------------------------------  Voltage Release Section Confirmation  --------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Voltage Release Section Confirmation\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The zone confirm output is used to enable manual control with safety gates open.");
        codeProgramGlobalUtilities.AppendLine("    The output energizes a ‘Confirm PLC’ relay which together with the relay for");
        codeProgramGlobalUtilities.AppendLine("    Safety function key-switch operated allows the Voltage Release to energizes with gates open.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // Self-holding latch. xGateSectionConfirm turns TRUE when release is pressed and stays
        // TRUE through its own previous value, but only while the safety key-switch is on, a gate
        // fault is present and manual mode is on; losing any of these three clears it. For
        // example, in manual with the key-switch on and a gate open, pressing release sets the
        // flag, and it holds after the button is let go.
        codeProgramGlobalUtilities.AppendLine("    GVL_<HardwareZoneName>.stHwzIf.xGateSectionConfirm := (GVL_<HardwareZoneName>.stHwzIf.xReleasePbPressed OR GVL_<HardwareZoneName>.stHwzIf.xGateSectionConfirm) AND GVL_<HardwareZoneName>_IOs.xSafetyFunctionKeySwitch AND GVL_<HardwareZoneName>.stHwzIf.xGateFortressFault AND GVL_<HardwareZoneName>.stHwzIf.xManualModeOn;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//-------------------------------------------------------------------  Gate/Fortress Fault Detect  -------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Gate/Fortress Fault Detect\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The following plc code is used to check the TCMZ for gate faults.");
        codeProgramGlobalUtilities.AppendLine("    In order to allow manual movement with gates open, it is necessary to inhibit the gate fault output.");
        codeProgramGlobalUtilities.AppendLine("    This is achieved by using the zone confirm flags (from the previous plc code) to mask the");
        codeProgramGlobalUtilities.AppendLine("    TCMZ gate/fault signal sent to all sequences within the zone in which a manual function is being actioned.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // This runs after the confirm latch above, so the mask uses this scan's confirm value. The
        // sequence program then feeds the masked flag into aCmz[1], which suppresses the gate CMZ
        // fault during confirmed manual work.
        codeProgramGlobalUtilities.AppendLine("    GVL_<HardwareZoneName>.stHwzIf.xGateFortressFaultTcmz := GVL_<HardwareZoneName>.stHwzIf.xGateFortressFault AND NOT GVL_<HardwareZoneName>.stHwzIf.xGateSectionConfirm;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//-----------------------------------------------------------------------  TCMZ Fault Detect  ------------------------------------------------------------------------");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description TCMZ Fault Detect\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The TCMZ Fault output is activated when a Fatal Fault or Gate/Fortress Fault Exists.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // The TCMZ fault uses the unmasked gate fortress fault. A confirmed section still counts
        // as a TCMZ fault here, while the sequences see the masked flag.
        codeProgramGlobalUtilities.AppendLine("GVL_<HardwareZoneName>.stHwzIf.xTcmzFault := GVL_<HardwareZoneName>.stHwzIf.xFatalFault OR GVL_<HardwareZoneName>.stHwzIf.xGateFortressFault;");
        codeProgramGlobalUtilities.AppendLine("");

        var codeProgramSection = new SyntaxHighlightTextBuilder();
        codeProgramSection.SetHeader(Header.Create(3, "PLC Code Program <HardwareZoneName>_Control"));
        codeProgramSection.SetLanguage(Language);
        var programCode = codeProgramGlobalUtilities.ToString();
        codeProgramSection.SetText(programCode);

        var codeBlockProgramSection = new ParagraphBuilder();
        codeBlockProgramSection.AddDocumentElement(codeProgramSection.Build());
        return codeBlockProgramSection;
    }

    /// <summary>
    /// Produces the empty-declaration comment for the zone program itself; the zone program body
    /// needs no local variables because it only makes calls.
    /// </summary>
    private static ParagraphBuilder CreateEmptyDeclarationHwz()
    {
        var codeDeclarationGlobalUtilities = new StringBuilder();
        codeDeclarationGlobalUtilities.AppendLine("// Declaration is currently EMPTY;");

        var codeDeclarationSection = new SyntaxHighlightTextBuilder();
        codeDeclarationSection.SetHeader(Header.Create(3, "PLC Code Program <HardwareZoneName> Declaration"));
        codeDeclarationSection.SetLanguage(Language);
        var declarationCode = codeDeclarationGlobalUtilities.ToString();
        codeDeclarationSection.SetText(declarationCode);

        var codeBlockDeclarationSection = new ParagraphBuilder();
        codeBlockDeclarationSection.AddDocumentElement(codeDeclarationSection.Build());
        return codeBlockDeclarationSection;
    }

    /// <summary>
    /// Builds the body of the zone program: the zone's TCMZ and Control programs first, then the
    /// sequence's input mapping, program and output mapping. Control runs before the sequence, so
    /// the masked gate flag the sequence reads is from this scan. The sequence flags that Control
    /// reduces, such as readiness, end of cycle and faults, come from the previous scan.
    /// </summary>
    private static ParagraphBuilder CreateEmptyProgramHwz()
    {
        var codeProgramGlobalUtilities = new StringBuilder();
        codeProgramGlobalUtilities.AppendLine("// Hardware zone object call");
        codeProgramGlobalUtilities.AppendLine("<HardwareZoneName>_TCMZ();");
        codeProgramGlobalUtilities.AppendLine("<HardwareZoneName>_Control();");
        codeProgramGlobalUtilities.AppendLine("//--------------------------------------------------------------------------- SequenceName --------------------------------------------------------------------------- ");
        codeProgramGlobalUtilities.AppendLine("// Input mapping, Sequence program call, Output mapping");
        codeProgramGlobalUtilities.AppendLine("    SequenceName_InputMapping();");
        codeProgramGlobalUtilities.AppendLine("    SequenceName();");
        codeProgramGlobalUtilities.AppendLine("    SequenceName_OutputMapping();");
        codeProgramGlobalUtilities.AppendLine("");

        var codeProgramSection = new SyntaxHighlightTextBuilder();
        codeProgramSection.SetHeader(Header.Create(3, "PLC Code Program <HardwareZoneName>"));
        codeProgramSection.SetLanguage(Language);
        var programCode = codeProgramGlobalUtilities.ToString();
        codeProgramSection.SetText(programCode);

        var codeBlockProgramSection = new ParagraphBuilder();
        codeBlockProgramSection.AddDocumentElement(codeProgramSection.Build());
        return codeBlockProgramSection;
    }

    /// <summary>
    /// Gets the PLC code for GVL_Global_Utilities.
    /// </summary>
    /// <returns>paragraph with the code</returns>
    private static ParagraphBuilder CreateEmptyDeclarationGlobalUtilities()
    {
        // Declares the locals used by the GlobalUtilities program: iIndex for every loop, one
        // matrix per reduction, and the flasher timers fbFlashOn (TOF) and fbFlashOff (TON).
        // aAutoRelMatrix and aResetMatrix have two elements, index 0 taken from the global HMI and
        // index 1 from the zone flag, and their loops run 0 TO 1.
        var codeDeclarationGlobalUtilities = new StringBuilder();
        codeDeclarationGlobalUtilities.AppendLine("VAR");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\tiIndex: INT;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taStartUpSirenMatrix: ARRAY[0..0] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taLampTestMatrix: ARRAY[0..1] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taAutoRelMatrix: ARRAY[0..1] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\taResetMatrix: ARRAY[0..1] OF BOOL;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\tfbFlashOn: TOF;");
        codeDeclarationGlobalUtilities.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeDeclarationGlobalUtilities.AppendLine("\tfbFlashOff: TON;");
        codeDeclarationGlobalUtilities.AppendLine("END_VAR");

        var codeDeclarationSection = new SyntaxHighlightTextBuilder();
        codeDeclarationSection.SetHeader(Header.Create(3, "PLC Code GVL Global Utilities"));
        codeDeclarationSection.SetLanguage(Language);
        var declarationCode = codeDeclarationGlobalUtilities.ToString();
        codeDeclarationSection.SetText(declarationCode);

        var codeBlockDeclarationSection = new ParagraphBuilder();
        codeBlockDeclarationSection.AddDocumentElement(codeDeclarationSection.Build());
        return codeBlockDeclarationSection;
    }

    private static ParagraphBuilder CreateEmptyProgramGlobalUtilities()
    {
        // Builds the body of GlobalUtilities. It runs a flasher made of two timers, reduces zone
        // flags to global ones (start-up siren, lamp test, release, fault reset) and sets the
        // global preset delay. The results go to GVL_Global.stGlobalIf, which the zone Control and
        // sequence programs read after this program has run in the same GlobalControl scan.
        var codeProgramGlobalUtilities = new StringBuilder();
        codeProgramGlobalUtilities.AppendLine("//---------------------------------------------------------------------- Global Flasher Output ----------------------------------------------------------------------- ");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Global Flasher Output\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    This PLC code is programmed to provide a Flash Output for use within any sequence.");
        codeProgramGlobalUtilities.AppendLine("    The Timer block(fbFlashOn) provides the time for which the Flash Output is ON, the second(fbFlashOff) for the time it is OFF.                                      ");
        codeProgramGlobalUtilities.AppendLine("    Together they have the effect of a ‘flip - flop’ circuit to create an on / off effect.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // fbFlashOff (TON) times while fbFlashOn.Q is FALSE and sets its Q after one second. That
        // Q drives fbFlashOn (TOF), whose Q rises at once and stays TRUE for one second after its
        // input falls. Trace: Off's Q rises, On's Q rises, so Off's input drops and its Q clears
        // on the next scan. On then holds for one second and falls, restarting Off, so
        // xFlashOutput alternates roughly one second on and one second off.
        codeProgramGlobalUtilities.AppendLine("fbFlashOff(IN:= NOT fbFlashOn.Q, PT:= T#1S);");
        codeProgramGlobalUtilities.AppendLine("    fbFlashOn(IN:= fbFlashOff.Q, PT:= T#1S , Q=>GVL_Global.stGlobalIf.xFlashOutput);");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//----------------------------------------------------------------------- Global Startup Siren ----------------------------------------------------------------------- ");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Global Startup Siren\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    When any sequence is ready to start from any zone in which a gate has been opened,");
        codeProgramGlobalUtilities.AppendLine("    the start - up siren output is activated when the release pushbutton is pressed.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // Any-style reduction over each zone's xStartUpAlarm. A single zone in its release delay
        // is enough to sound the global siren flag.
        codeProgramGlobalUtilities.AppendLine("    aStartUpSirenMatrix[0] := GVL_<HardwareZoneName>.stHwzIf.xStartUpAlarm;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aStartUpSirenMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_Global.stGlobalIf.xStartUpSiren := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE");
        codeProgramGlobalUtilities.AppendLine("            GVL_Global.stGlobalIf.xStartUpSiren := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        // The preset is written on every scan as 3000 ms. The zone Control program's release timer
        // uses it as PT, so this literal sets how long a release request must be held before
        // xAutoReleaseRequest is set.
        codeProgramGlobalUtilities.AppendLine("GVL_Global.stGlobalIf.timGlobalPresetDelay := T#3000MS;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//------------------------------------------------------------------------- Global Lamp Test ------------------------------------------------------------------------- ");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Lamp Test\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The lamp test function is implemented via a pushbutton on the HMI or a hardware Button.");
        codeProgramGlobalUtilities.AppendLine("    Pressing this button activates the Lamp Test output in any sequence.");
        codeProgramGlobalUtilities.AppendLine("    This output is then used to test the lamp outputs wherever necessary.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}");
        // Index 0 takes the global HMI lamp-test button. The resulting
        // GVL_Global.stGlobalIf.xLampTest is read by each zone Control program as the first entry
        // of its own lamp-test matrix.
        codeProgramGlobalUtilities.AppendLine("    aLampTestMatrix[0] := GVL_Global_HMI.stHmiIf.xHmiLampTest;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 0 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aLampTestMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_Global.stGlobalIf.xLampTest := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE");
        codeProgramGlobalUtilities.AppendLine("            GVL_Global.stGlobalIf.xLampTest := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//--------------------------------------------------------------------- Global Automatic Release --------------------------------------------------------------------- ");
        codeProgramGlobalUtilities.AppendLine("    {region \"Description Global Automatic Release\"}");
        codeProgramGlobalUtilities.AppendLine("    (*");
        codeProgramGlobalUtilities.AppendLine("    The PLC code sums together the release Push Button pressed Flag from all Hardware Zone.");
        codeProgramGlobalUtilities.AppendLine("    This allows all sequences in all zones to be started in automatic simultaneously by employing");
        codeProgramGlobalUtilities.AppendLine("    the Global Release Push Button pressed Output in every Hardware Zone Automatic Release network.");
        codeProgramGlobalUtilities.AppendLine("    *)");
        codeProgramGlobalUtilities.AppendLine("    {endregion}                                                                                                                                                        ");
        // Index 0 is the global HMI automatic release and index 1 the zone's release pushbutton
        // flag. The loop runs 0 TO 1, so xRelease is their OR, and each zone's release timer
        // accepts it as a release request alongside its own HMI release.
        codeProgramGlobalUtilities.AppendLine("    aAutoRelMatrix[0] := GVL_Global_HMI.stHmiIf.xHmiAutomaticRelease;");
        codeProgramGlobalUtilities.AppendLine("    aAutoRelMatrix[1] := GVL_<HardwareZoneName>.stHwzIf.xReleasePbPressed;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("    FOR iIndex := 0 TO 1 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("        IF aAutoRelMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("            GVL_Global.stGlobalIf.xRelease := TRUE;");
        codeProgramGlobalUtilities.AppendLine("            EXIT;");
        codeProgramGlobalUtilities.AppendLine("        ELSE");
        codeProgramGlobalUtilities.AppendLine("            GVL_Global.stGlobalIf.xRelease := FALSE;");
        codeProgramGlobalUtilities.AppendLine("        END_IF");
        codeProgramGlobalUtilities.AppendLine("    END_FOR;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("//------------------------------------------------------------------------ Global Fault Reset ------------------------------------------------------------------------ ");
        codeProgramGlobalUtilities.AppendLine("        {region \"Description Global Fault Reset\"}");
        codeProgramGlobalUtilities.AppendLine("        (*                                                                                                                                                             ");
        codeProgramGlobalUtilities.AppendLine("        The PLC code below sums the fault reset flags from all Hardware Zone.");
        codeProgramGlobalUtilities.AppendLine("        This allows a common fault reset to all zones when any zone fault reset Push Button is pressed.");
        codeProgramGlobalUtilities.AppendLine("        *)");
        codeProgramGlobalUtilities.AppendLine("        {endregion}");
        // xFaultReset ORs the global HMI reset with the zone's fault reset flag. The sequence
        // program passes it as the reset input of both fbErrorSetCtrl calls, so a reset in any
        // zone resets the latched CMZ faults of every sequence.
        codeProgramGlobalUtilities.AppendLine("        aResetMatrix[0] := GVL_Global_HMI.stHmiIf.xHmiFaultReset;");
        codeProgramGlobalUtilities.AppendLine("        aResetMatrix[1] := GVL_<HardwareZoneName>.stHwzIf.xFaultResetPbPressed;");
        codeProgramGlobalUtilities.AppendLine("");
        codeProgramGlobalUtilities.AppendLine("        FOR iIndex := 0 TO 1 BY 1 DO");
        codeProgramGlobalUtilities.AppendLine("            IF aResetMatrix[iIndex] THEN");
        codeProgramGlobalUtilities.AppendLine("                GVL_Global.stGlobalIf.xFaultReset := TRUE;");
        codeProgramGlobalUtilities.AppendLine("                EXIT;");
        codeProgramGlobalUtilities.AppendLine("            ELSE");
        codeProgramGlobalUtilities.AppendLine("                GVL_Global.stGlobalIf.xFaultReset := FALSE;");
        codeProgramGlobalUtilities.AppendLine("            END_IF");
        codeProgramGlobalUtilities.AppendLine("        END_FOR;");
        codeProgramGlobalUtilities.AppendLine("                                                                                                                                                                       ");
        codeProgramGlobalUtilities.AppendLine("");

        var codeProgramSection = new SyntaxHighlightTextBuilder();
        codeProgramSection.SetHeader(Header.Create(3, "PLC Code Program GlobalUtilities"));
        codeProgramSection.SetLanguage(Language);
        var programCode = codeProgramGlobalUtilities.ToString();
        codeProgramSection.SetText(programCode);

        var codeBlockProgramSection = new ParagraphBuilder();
        codeBlockProgramSection.AddDocumentElement(codeProgramSection.Build());
        return codeBlockProgramSection;
    }

    /// <summary>
    /// Gets the PLC code for Global_Control.
    /// </summary>
    /// <returns>paragraph with the code</returns>
    private static ParagraphBuilder CreateEmptyProgramGlobalControl()
    {
        // Builds the body of the entry-point program. It calls Global_TCMZ, then GlobalUtilities,
        // then each zone program, followed by a licensing region and the license-information block
        // call. The call order decides which values are fresh within a scan: global fault and
        // utility flags are computed before any zone program reads them.
        var codeGlobalControl = new StringBuilder();
        codeGlobalControl.AppendLine("//########################################################################### Global Calls ########################################################################### ");
        codeGlobalControl.AppendLine("    Global_TCMZ(); // Global CMZ");
        codeGlobalControl.AppendLine("    GlobalUtilities(); // Global functions");
        codeGlobalControl.AppendLine("");
        codeGlobalControl.AppendLine("// HWZ calls");
        codeGlobalControl.AppendLine("    <HardwareZoneName>();");
        codeGlobalControl.AppendLine("");
        codeGlobalControl.AppendLine("//############################################################################ LICENSING ############################################################################# ");
        codeGlobalControl.AppendLine("{region \"Description Licensing\"}");
        codeGlobalControl.AppendLine("(*");
        codeGlobalControl.AppendLine("This program module is used to constantly check the license.If a license has not yet been purchased,");
        codeGlobalControl.AppendLine("this can be done by sending an e - mail to support@vendor.example or online via GarreZa.");
        codeGlobalControl.AppendLine("A request ID \"GVL_Global.strRequestID\" is required for licensing.");
        codeGlobalControl.AppendLine("This ID is read automatically by the program block.");
        codeGlobalControl.AppendLine("The purchased license key must then be entered at \"GVL_Global.strLicenseKey\".");
        codeGlobalControl.AppendLine("If no licensing has been carried out, the entire PLC program is in demo mode.");
        codeGlobalControl.AppendLine("In this mode the 'Automatic operation release' is reset after 30 minutes.");
        codeGlobalControl.AppendLine("Please note that this program block is only called once per PLC!");
        codeGlobalControl.AppendLine("*)");
        codeGlobalControl.AppendLine("{endregion}");
        // The license block receives a fixed checksum literal and the license key from GVL_Global.
        // Through => output bindings it writes the license validity, the request ID and the
        // checksum validity back into GVL_Global.
        codeGlobalControl.AppendLine("    BridelorLicenseInfo(");
        codeGlobalControl.AppendLine("        dwChecksum :=16#66074786,");
        codeGlobalControl.AppendLine("        xLicenseValid => GVL_Global.xLicenseValid,");
        codeGlobalControl.AppendLine("        strLicenseKey := GVL_Global.strLicenseKey,");
        codeGlobalControl.AppendLine("        strRequestID => GVL_Global.strRequestID,");
        codeGlobalControl.AppendLine("        xChecksumValid => GVL_Global.xChecksumValid);");

        var codeSectionGlobalControl = new SyntaxHighlightTextBuilder();
        codeSectionGlobalControl.SetHeader(Header.Create(3, "PLC Code Program GlobalControl"));
        codeSectionGlobalControl.SetLanguage(Language);
        var codeGlobal = codeGlobalControl.ToString();
        codeSectionGlobalControl.SetText(codeGlobal);

        var codeBlockGlobalControl = new ParagraphBuilder();
        codeBlockGlobalControl.AddDocumentElement(codeSectionGlobalControl.Build());
        return codeBlockGlobalControl;
    }
    
    /// <summary>
    /// Gets the PLC code for Global_TCMZ.
    /// </summary>
    /// <returns>paragraph with the code</returns>
    private static ParagraphBuilder CreateEmptyDeclarationGlobal_TCMZ()
    {
        // Unlike the other declaration listings, this one starts with the PROGRAM line. The three
        // fault matrices carry the readwrite attribute, while the three FB_CMZFault instances
        // carry none. In an empty project each matrix has a single element, and each is reduced by
        // its own instance in the program body.
        var codeGlobalTcmzDeclaration = new StringBuilder();
        codeGlobalTcmzDeclaration.AppendLine("PROGRAM Global_TCMZ");
        codeGlobalTcmzDeclaration.AppendLine("VAR");
        codeGlobalTcmzDeclaration.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeGlobalTcmzDeclaration.AppendLine("\tfbFatalFault: FB_CMZFault;");
        codeGlobalTcmzDeclaration.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeGlobalTcmzDeclaration.AppendLine("\tfbGateFortressFault: FB_CMZFault;");
        codeGlobalTcmzDeclaration.AppendLine("\t{attribute 'symbol' := 'none'}");
        codeGlobalTcmzDeclaration.AppendLine("\tfbWarningFault: FB_CMZFault;");
        codeGlobalTcmzDeclaration.AppendLine("\t{attribute 'symbol' := 'readwrite'}");
        codeGlobalTcmzDeclaration.AppendLine("\taFatalFault: ARRAY[0..0] OF BOOL;");
        codeGlobalTcmzDeclaration.AppendLine("\t{attribute 'symbol' := 'readwrite'}");
        codeGlobalTcmzDeclaration.AppendLine("\taGateFortressFault: ARRAY[0..0] OF BOOL; ");
        codeGlobalTcmzDeclaration.AppendLine("\t{attribute 'symbol' := 'readwrite'}");
        codeGlobalTcmzDeclaration.AppendLine("\taWarningFault: ARRAY[0..0] OF BOOL;");
        codeGlobalTcmzDeclaration.AppendLine("END_VAR");

        var codeSectionTcmzDeclaration = new SyntaxHighlightTextBuilder();
        codeSectionTcmzDeclaration.SetHeader(Header.Create(3, "PLC Declaration Global TCMZ"));
        codeSectionTcmzDeclaration.SetLanguage(Language);
        var codeTcmzDeclaration = codeGlobalTcmzDeclaration.ToString();
        codeSectionTcmzDeclaration.SetText(codeTcmzDeclaration);

        var codeBlockGlobalTcmzDeclaration = new ParagraphBuilder();
        codeBlockGlobalTcmzDeclaration.AddDocumentElement(codeSectionTcmzDeclaration.Build());

        return codeBlockGlobalTcmzDeclaration;
    }

    /// <summary>
    /// Gets the PLC code for Global_TCMZ.
    /// </summary>
    /// <returns>paragraph with the code</returns>
    private static ParagraphBuilder CreateEmptyProgramGlobal_TCMZ()
    {
        // Builds the Global_TCMZ body from three independent calls, fatal, gate fortress and
        // warning. Each passes one fault matrix to its own block and writes the block's
        // xFaultActive into GVL_Global.stGlobalIf. GlobalControl calls this program first, so
        // these global flags are set before GlobalUtilities and the zone programs run in the same
        // scan.
        var codeGlobalTcmzProgram = new StringBuilder();
        codeGlobalTcmzProgram.AppendLine("//--------------------------------------------------------------------------  Fatal Fault  ---------------------------------------------------------------------------  ");
        codeGlobalTcmzProgram.AppendLine("");
        codeGlobalTcmzProgram.AppendLine("// FB call TCMZ                                                                                                                                                         ");
        codeGlobalTcmzProgram.AppendLine("    fbFatalFault(aFaultMatrix := aFatalFault, xFaultActive => GVL_Global.stGlobalIf.xFatalFault);");
        codeGlobalTcmzProgram.AppendLine("");
        codeGlobalTcmzProgram.AppendLine("//----------------------------------------------------------------------  Gate Fortress Fault  -----------------------------------------------------------------------  ");
        codeGlobalTcmzProgram.AppendLine("");
        codeGlobalTcmzProgram.AppendLine("// FB call TCMZ");
        codeGlobalTcmzProgram.AppendLine("    fbGateFortressFault(aFaultMatrix := aGateFortressFault, xFaultActive => GVL_Global.stGlobalIf.xGateFortressFault);");
        codeGlobalTcmzProgram.AppendLine("");
        codeGlobalTcmzProgram.AppendLine("//-------------------------------------------------------------------------  Warning Fault  --------------------------------------------------------------------------  ");
        codeGlobalTcmzProgram.AppendLine("");
        codeGlobalTcmzProgram.AppendLine("// FB call TCMZ                                                                                                                                                         ");
        codeGlobalTcmzProgram.AppendLine("    fbWarningFault(aFaultMatrix := aWarningFault, xFaultActive => GVL_Global.stGlobalIf.xWarningFault);");

        var codeSectionGlobalTcmz = new SyntaxHighlightTextBuilder();
        // The header says Program, while the declaration helper above says Declaration. These are
        // the two Global_TCMZ listings that EmptyProject adds under the Plant heading.
        codeSectionGlobalTcmz.SetHeader(Header.Create(3, "PLC Program Global TCMZ"));
        codeSectionGlobalTcmz.SetLanguage(Language);
        var codeGlobalTcmz = codeGlobalTcmzProgram.ToString();
        codeSectionGlobalTcmz.SetText(codeGlobalTcmz);

        var codeBlockGlobalTcmz = new ParagraphBuilder();
        // As in every listing helper, the built code block is wrapped in a fresh ParagraphBuilder.
        // EmptyProject calls Build() on it before nesting it in the template section.
        codeBlockGlobalTcmz.AddDocumentElement(codeSectionGlobalTcmz.Build());
        return codeBlockGlobalTcmz;
    }
}
