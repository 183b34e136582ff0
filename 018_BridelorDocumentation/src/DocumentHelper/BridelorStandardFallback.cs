/*
 * Assembles one fixed reference page on the Bridelor method: a title, an introduction, then five
 * sections covering structure, layers, zones, parameters and a formal automaton definition.
 * BridelorStructureFull is the only non-private entry point. It creates the page builder and calls
 * each private helper in turn. Every helper fills a fresh ParagraphBuilder with headers, text,
 * listings and tables, and the result is built and appended to the page. The helpers share no
 * fields, so they can be called in any order. Each helper works out its header levels from the
 * root level it is given.
 */
using Calsavex.Documentation.Document;
using Calsavex.Documentation.Document.Builder;
using Calsavex.Documentation.Document.Elements;
using System;
using System.Linq;
#nullable enable
namespace Bridelor.Documentation.DocumentHelper
{
    /// <summary>
    /// This is a static holder for the hard-coded reference text on the Bridelor method. Every method
    /// only builds document elements from literal strings. Nothing is read from a model, so the
    /// output is the same on every call.
    /// </summary>
    internal static class BridelorStandardFallback
    {
        /// <summary>
        /// Returns the PageBuilder itself rather than a built page, so the caller decides when to
        /// call Build. The order of the AddDocumentElement calls below is the order of the sections
        /// on the page. That order differs from the order in which the helper methods are declared:
        /// layers come before zones here.
        /// </summary>
        internal static PageBuilder BridelorStructureFull()
        {
            PageBuilder pageBuilder = new PageBuilder();
            // The page title uses level 1, and the level-2 subtitle and introduction text that
            // follow belong to the page itself rather than to any section.
            pageBuilder.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(1, "Bridelor Structure"));
            pageBuilder.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(2, "Bridelor structure – the blueprint for modeled machine logic"));
            pageBuilder.AddDocumentElement(TextElement.Create("The Bridelor method is based on a fixed, logical structure with which every machine is built uniformly, modularly and traceably. This structure is the foundation for modeling, code generation, safety functions and documentation."));
            // Each helper returns a builder, so Build is called here to turn it into an element
            // before it is added. All five helpers get root level 1. Only the structure helper
            // shifts that root down by one, so its headers land at levels 2 and 3. The other four
            // start their own title at level 1, the same level as the page title.
            pageBuilder.AddDocumentElement(CreateParagraphsStructure(1).Build());
            // The layer concept section is placed before zones, so readers meet the three-layer
            // model before the zone types that the System Layer matrix refers to.
            pageBuilder.AddDocumentElement(CreateLayerConcept(1).Build());
            pageBuilder.AddDocumentElement(CreateParagraphZones(1).Build());
            pageBuilder.AddDocumentElement(CreateParameter(1).Build());
            pageBuilder.AddDocumentElement(CreateFormalDefinition(1).Build());
            return pageBuilder;
        }
        /// <summary>
        /// Builds the structure section as one paragraph with five parts in a fixed sequence. These
        /// are a syntax-highlighted tree, four headed listings (PLANT, HWZ, SEQ, Zone), a
        /// two-column advantage table, and a conclusion. Unlike the other helpers, it adds no
        /// header at the root level itself.
        /// </summary>
        private static ParagraphBuilder CreateParagraphsStructure(int headerLevelRoot)
        {
            ParagraphBuilder paragraph = new ParagraphBuilder();
            // With headerLevelRoot = 1 this gives levels 2 and 3, matching the "Bridelor structure"
            // level-2 header that precedes this section on the page.
            int subHeaderLevel1 = headerLevelRoot + 1;
            // Third-level headings are used only for the four listing headers, so each level sits
            // directly under the "The four levels in detail" heading.
            int subHeaderLevel2 = subHeaderLevel1 + 1;

            // The tree is emitted as a syntax-highlight block with language Txt. This lets the
            // box-drawing characters and leading spaces of the hierarchy be handed over as one
            // unchanged text. Its header is attached to the block through SetHeader instead of
            // being added as a separate element.
            SyntaxHighlightTextBuilder overviewBuilder = new SyntaxHighlightTextBuilder();
            overviewBuilder.SetHeader(Calsavex.Documentation.Document.Header.Create(subHeaderLevel1, "🔷1. Structural overview"));
            overviewBuilder.SetLanguage(SyntaxHighlightLanguage.Txt);
            // The tree lines are joined with CRLF, and the nesting depth comes only from the
            // number of leading spaces, four per level.
            overviewBuilder.SetText("PLANT\r\n└── Hardware zones(HWZ)\r\n    └── Sequences(SEQ)\r\n        └── Zones(Input, Output, In - Out, Mem)");
            paragraph.AddDocumentElement(overviewBuilder.Build());

            // This heading is added as its own element, unlike the overview heading that travels
            // inside the syntax block. The four listings that follow therefore appear beneath it.
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel1, "🧱 2. The four levels in detail"));
            // ListingBuilder is used fluently: New, then SetHeader, then AddItems with one string
            // per bullet, then Build. The header passed here goes into the listing element, so no
            // separate header element is added for the four levels.
            var plantListing = ListingBuilder.New()
                .SetHeader(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "✅ PLANT"))
                .AddItems("Represents the entire machine or line",
                "Contains global parameters, safety monitoring (e.g. TCMZ)",
                "Controls the overarching structure and interfaces (OPC UA, MES)")
                .Build();
            paragraph.AddDocumentElement(plantListing);

            var hwzListing = ListingBuilder.New()
                .SetHeader(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "✅ HWZ – Hardware zone"))
                .AddItems("Controllable functional unit of the system (e.g. station, module)",
                "Has its own operating modes: Manual / Auto",
                "Contains one or more SEQs",
                "CMZ and safety logic can act at the HWZ level")
                .Build();
            paragraph.AddDocumentElement(hwzListing);

            // The SEQ listing has four items. The fourth string carries embedded CRLF and tab-star
            // sequences, so the builder receives one item whose text holds the coupled sub-points.
            var seqListing = ListingBuilder.New()
                .SetHeader(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "✅ SEQ – Sequence"))
                .AddItems("The Core of the modeled machine logic",
                "Describes the process flow in logical states",
                "Uses states such as State, Timer, Decision, Repeater",
                "Is coupled with:\r\n\t* Bit control (system layer)\r\n\t*parameters\r\n\t* safety rules (MXIC, CMZ)\r\n\t* HMI texts")
                .Build();
            paragraph.AddDocumentElement(seqListing);

            // The zone types item also packs four sub-points into a single string with CRLF and
            // tab characters. The listing therefore still has exactly four items.
            var zoneListing = ListingBuilder.New()
                .SetHeader(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "✅ Zone"))
                .AddItems("Link between logic and real technology",
                "Types:\r\n\t* Input → sensor\r\n\t* Output → actuator\r\n\t* In-Out → actuator with feedback\r\n\t* Mem → internal state / marker",
                "Each zone receives a behavior per state: 0, S, i",
                "Is documented with: address, function, description, HMI text")
                .Build();
            paragraph.AddDocumentElement(zoneListing);

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel1, "🎯 3. Why this structure?"));

            // SetHeaders fixes two columns. Each AddRow below supplies the Advantage cell first
            // and the Description cell second, matching that order.
            TableBuilder advantageTable = new TableBuilder();
            advantageTable.SetHeaders("Advantage", "Description");
            advantageTable.AddRow("Modularity", "Each SEQ is a self-contained process module");
            advantageTable.AddRow("Reusability", "SEQs can be copied, extended or varied");
            advantageTable.AddRow("Diagnosability", "Each zone is logically assigned and monitored");
            advantageTable.AddRow("Exportability", "Documentation (CSV, PDF) is generated automatically from it");
            advantageTable.AddRow("safety", "Safety functions definable at SEQ, HWZ or PLANT level");

            // The table is built and added only after all its rows are registered. Rows added
            // after this Build call would not appear in the added element.
            paragraph.AddDocumentElement(advantageTable.Build());

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel1, "🧾 Conclusion"));

            paragraph.AddDocumentElement(TextElement.Create("The Bridelor structure is the key to model-based automation.It is uniform, clearly documentable, fully exportable – and ensures that machine behavior, code and documentation always match."));
            // Adds a platform-dependent line break as a separate text element between the two
            // closing texts. This is CRLF on Windows and LF elsewhere.
            paragraph.AddDocumentElement(TextElement.Create(Environment.NewLine));
            paragraph.AddDocumentElement(TextElement.Create("📌 Each modeled machine is thus not only logical – but also verifiable, safe and CE-compliant in its construction."));

            return paragraph;
        }
        /// <summary>
        /// Builds the zones section at the given root level. It runs in seven parts: definition,
        /// position in the structure, a types table, an examples table, special functions, the
        /// Bit-Control symbol table and a summary. Every sub-heading uses root plus one, so with
        /// root 1 the title is level 1 and every sub-heading is level 2.
        /// </summary>
        private static ParagraphBuilder CreateParagraphZones(int headerLevelRoot)
        {
            ParagraphBuilder paragraph = new ParagraphBuilder();
            // The root level is used directly here, not offset as in the structure helper. With a
            // root of 1 this gives level-1 and level-2 headings.
            int subHeaderLevel1 = headerLevelRoot;
            int subHeaderLevel2 = subHeaderLevel1 + 1;

            // Header root level.
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel1, "Zones"));

            // Section 1: Definition
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "Definition"));
            // The two string literals are concatenated at compile time into one text element, and
            // the embedded CRLF separates its two sentences.
            paragraph.AddDocumentElement(TextElement.Create(
                "Zones are the smallest but decisive unit in a Bridelor model.\r\n" +
                "They connect the logical sequence with the real technology – i.e. with sensors, actuators and internal states."
            ));
            paragraph.AddDocumentElement(TextElement.Create(
                "Each zone describes exactly a signal behavior and is used uniquely in each SEQ."
            ));

            // Section: Position in the structure
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔹 Zones in the context of the Bridelor structure"));
            // This text element is the lead-in sentence for the header-less listing built next.
            // The two are separate elements added one after the other.
            paragraph.AddDocumentElement(TextElement.Create("Zones are located below the SEQ and serve as the interface between:"));

            // The listing is built without SetHeader, so the preceding text element is the only
            // thing introducing its four items.
            var positionList = ListingBuilder.New()
                .AddItems("Process model (Logic Layer)",
                "Signal control (System Layer – Bit-Control)",
                "User interface (HMI texts, diagnostics)",
                "Safety behavior (CMZ, MXIC, Interlock)")
                .Build();
            paragraph.AddDocumentElement(positionList);

            // Section 2: Zone types
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔄 Overview of zone types"));
            // The types table has three columns, and each of the four rows supplies cells in the
            // order Type, Description, Application.
            TableBuilder typeTable = new TableBuilder();
            typeTable.SetHeaders("Type", "Description", "Application");
            typeTable.AddRow("Input", "Input signal (sensor, button, safety signal)", "Queries, conditions, state changes");
            typeTable.AddRow("Output", "Output signal (valve, lamp, actuator)", "Control, actions, positioning");
            typeTable.AddRow("In-Out", "Combination of output + feedback", "Actuator with feedback contact");
            typeTable.AddRow("Mem", "Internal state logic (set, reset)", "Process marker, intermediate results");

            paragraph.AddDocumentElement(typeTable.Build());

            // Section 3: Examples
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🧠 Typical examples"));
            // The examples table also has three columns, Type, Example and Explanation. The
            // example names in the rows use the prefixes ZI, ZC, ZIO and ZM next to their zone
            // type.
            TableBuilder exampleTable = new TableBuilder();
            exampleTable.SetHeaders("Type", "Example", "Explanation");
            exampleTable.AddRow("Input", "Input signal (sensor, button, safety signal)", "Queries, conditions, state changes");
            exampleTable.AddRow("Input", "ZI_PartPresent", "Sensor detects inserted part");
            exampleTable.AddRow("Output", "ZC_ClampValve", "Output controls clamping cylinder");
            exampleTable.AddRow("In-Out", "ZIO_SlideOut", "Valve with end position sensor");
            exampleTable.AddRow("Mem", "ZM_PartChecked", "Marker “part has been checked” set");

            paragraph.AddDocumentElement(exampleTable.Build());

            // Section 4: Special functions
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔐 Extensions per zone"));
            // The extension listing has no header. The "🔐 Extensions per zone" heading above is
            // the element that introduces it.
            var specialFunctions = ListingBuilder.New()
                .AddItems("CMZ zone → permanently monitored safety signal",
                "MXIC zone → button for manual activation, with release condition",
                "Bear-Check / Pair-Check → plausibility or contradiction check")
                .Build();
            paragraph.AddDocumentElement(specialFunctions);

            paragraph.AddDocumentElement(TextElement.Create(
                "All these functions are modeled, documented and testable – without additional programming."
            ));


            // Section 5: Bit-Control
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "⚙️ Behavior via Bit-Control"));
            // The Bit-Control table maps each one-character symbol to its meaning, one row per
            // symbol, in the order 0, S, I.
            TableBuilder bitTable = new TableBuilder();
            bitTable.SetHeaders("Symbol", "Meaning");
            bitTable.AddRow("0", "Zone is inactive");
            bitTable.AddRow("S", "Zone is expected to be active (e.g. button, sensor, actuator)");
            bitTable.AddRow("I", "Interlock – zone must be correct, otherwise stop");

            paragraph.AddDocumentElement(bitTable.Build());

            paragraph.AddDocumentElement(TextElement.Create("Each zone receives:"));
            // Follows the "Each zone receives:" text element as its header-less continuation,
            // listing three properties per zone.
            var behaviorList = ListingBuilder.New()
                .AddItems("an HMI text (for operator display)",
                "an address (for IO mapping)",
                "Behavior per state (0, S, i)")
                .Build();
            paragraph.AddDocumentElement(behaviorList);

            // Section 6: Conclusion
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "✅ Summary"));

            paragraph.AddDocumentElement(TextElement.Create("Zones are:"));
            // The summary listing continues the "Zones are:" sentence, so each item is written as
            // a lowercase phrase completing it.
            var conclusionList = ListingBuilder.New()
                .AddItems("the bridge between model and reality",
                "clearly typed by signal behavior",
                "fully documented and exportable",
                "central elements for safety, diagnostics and control")
                .Build();
            paragraph.AddDocumentElement(conclusionList);

            // The closing text is the last element added, so the zones section ends on this
            // sentence before the paragraph is returned.
            paragraph.AddDocumentElement(TextElement.Create(
                "📌 Every real component of a machine is described uniquely in the Bridelor model by a suitable zone – logical, verifiable and traceable."
            ));

            return paragraph;
        }

        /// <summary>
        /// Builds the layer concept section at the given root level. It starts with an introduction
        /// and a three-item layer list, then a table of Logic Layer elements. Next come headed
        /// parts for the System Layer and the Parameter Layer, an advantages table, and a
        /// conclusion listing with one line per layer.
        /// </summary>
        private static ParagraphBuilder CreateLayerConcept(int headerLevelRoot)
        {
            ParagraphBuilder paragraph = new ParagraphBuilder();
            int subHeaderLevel1 = headerLevelRoot;
            int subHeaderLevel2 = subHeaderLevel1 + 1;

            // Root header
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel1, "Layer concept"));

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "📘 The layer concept in Bridelor"));

            paragraph.AddDocumentElement(TextElement.Create(
                "The Bridelor system is structured in three layers – in so-called layers. Each layer fulfills a clearly defined function:"
            ));

            // The double asterisks are part of the item strings passed to the builder. Each of the
            // three items names one layer, in the same order as the conclusion listing at the end
            // of this method.
            var layerList = ListingBuilder.New()
                .AddItems("**Logic Layer** – describes the sequence",
                "**System Layer** – defines the behavior of the signals",
                "**Parameter layer** – manages data such as times, counters, values")
                .Build();
            paragraph.AddDocumentElement(layerList);

            paragraph.AddDocumentElement(TextElement.Create(
                "This separation creates transparency, verifiability and reusability – from the model to code generation."
            ));

            // Table: Logic Layer
            TableBuilder logicTable = new TableBuilder();
            // The Logic Layer table gets no header element of its own. It directly follows the
            // text introducing the three layers and lists six element kinds, one row each.
            logicTable.SetHeaders("Element", "Function");
            logicTable.AddRow("State", "normal state (e.g. “clamp part”)");
            logicTable.AddRow("Timer", "automatically continue after a defined time");
            logicTable.AddRow("Decision", "conditional branching (e.g. sensor ok?)");
            logicTable.AddRow("Repeater", "repetition loops (e.g. “up to max. 3 attempts”)");
            logicTable.AddRow("Jump", "jump to another state (e.g. in case of error)");
            logicTable.AddRow("Sequence cross", "synchronous transition to another SEQ");

            paragraph.AddDocumentElement(logicTable.Build());

            // This text element also carries double-asterisk markers inside its string, in the
            // same way as the layer listing.
            paragraph.AddDocumentElement(TextElement.Create(
                "**The Logic Layer forms the deterministic automaton (SDEA)** – i.e. a fully describable sequence, free of side effects."
            ));

            // The numbering in this heading and the next starts at 2 and 3. The Logic Layer part
            // is introduced by the layer list and table rather than by a numbered heading.
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔷 2. System Layer – bit control & zone behavior"));

            paragraph.AddDocumentElement(TextElement.Create(
                "The System Layer determines how each zone should behave in each state.\r\nIt consists of a matrix (bit control) in which:"
            ));

            // The three items read together as one sentence continuing the preceding text: rows
            // are states, columns are zones, cells hold the operand.
            var systemList = ListingBuilder.New()
                .AddItems("the rows are states,", "the columns are zones", "and each cell position contains the zone operand")
                .Build();
            paragraph.AddDocumentElement(systemList);

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔷 3. Parameter Layer – data logic"));
            paragraph.AddDocumentElement(TextElement.Create(
                "The Parameter Layer allows non-binary values to be integrated into the model – e.g.:"
            ));
            // Each parameter kind is paired with its IEC type name in parentheses: TIME, INT, BOOL
            // and REAL. These are the same four types shown in the parameter section's data-type
            // table.
            var paramList = ListingBuilder.New()
                .AddItems("times (TIME)", "counters (INT)", "flags (BOOL)", "positions (REAL)")
                .Build();
            paragraph.AddDocumentElement(paramList);

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🎯 Advantages of layer separation"));
            // The advantages table uses two columns, Advantage and Meaning, with five rows added
            // in order.
            TableBuilder advantageTable = new TableBuilder();
            advantageTable.SetHeaders("Advantage", "Meaning");
            advantageTable.AddRow("Clarity", "Each function has its defined level");
            advantageTable.AddRow("Maintenance", "Changes affect only the affected layer");
            advantageTable.AddRow("Export", "Each level produces its own documentation");
            advantageTable.AddRow("Modularity", "Layers can be reused between projects");
            advantageTable.AddRow("Validation", "Logic, signal behavior and data checking clearly separated");

            paragraph.AddDocumentElement(advantageTable.Build());
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "✅ Conclusion"));
            paragraph.AddDocumentElement(TextElement.Create(
                "The layer concept makes Bridelor clean, maintainable, extendable and traceable."));

            // The conclusion listing has no header. The "Conclusion" heading and summary text
            // above introduce it, and it has one item per layer.
            var conclusionList = ListingBuilder.New()
                .AddItems("Logic → defines the sequence",
                "System → secures the behavior of the technology",
                "Parameter → provides values for variability, performance and interface")
                .Build();
            paragraph.AddDocumentElement(conclusionList);

            return paragraph;
        }

        /// <summary>
        /// Builds the parameter section at the given root level. It runs through usage contexts, a
        /// direction table, a data-type table, an examples table, export notes, best practices and
        /// a conclusion. Each part sits under a sub-heading one level below the section title.
        /// </summary>
        private static ParagraphBuilder CreateParameter(int headerLevelRoot)
        {
            ParagraphBuilder paragraph = new ParagraphBuilder();
            int subHeaderLevel1 = headerLevelRoot;
            int subHeaderLevel2 = subHeaderLevel1 + 1;

            // Section 1: Parameters in the model
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel1, "Parameter"));
            // The section title is added on the line above at the root level, and every following
            // heading in this method uses root plus one.
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "📘 Types of parameters in the Bridelor model"));
            // Two literals are joined into one text. The second begins with its own CRLF, so
            // together with the first one's trailing CRLF there is an empty line between the two
            // sentences.
            paragraph.AddDocumentElement(TextElement.Create(
                "In the Bridelor system, parameters are used to manage non-binary values in the model – for example times, counters, positions or configurable thresholds.\r\n" +
                "\r\nThey enable a flexible, reusable and documentable process logic, independent of the specific signal behavior."
            ));

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔷 Where are parameters used?"));
            paragraph.AddDocumentElement(TextElement.Create("Parameters can be used in various contexts within a SEQ:"));
            // All four usage contexts are passed in a single AddItems call, which yields four
            // bullets with no listing header.
            var usageList = ListingBuilder.New()
                .AddItems("for the control of states (e.g. Timer-duration)", "as value comparisons in Decision-elements", "for the display and input in the HMI", "as interface to the control system (e.g. OPC UA)")
                .Build();
            paragraph.AddDocumentElement(usageList);

            // Section 2: Types of parameters
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🧩 Parameter types"));
            paragraph.AddDocumentElement(TextElement.Create("Each parameter has a direction, which defines its usage:"));

            // The direction table has three columns, Type, Meaning and Usage, with one row each
            // for IN, OUT and INOUT.
            TableBuilder directionTable = new TableBuilder();
            directionTable.SetHeaders("Type", "Meaning", "Usage");
            directionTable.AddRow("IN", "adjustable by the operator / HMI / system configurable", "e.g. target time, number of repetitions");
            directionTable.AddRow("OUT", "determined / calculated by the model determined / calculated", "e.g. actual time, last status");
            directionTable.AddRow("INOUT", "combination of both – configurable + storable", "e.g. teachable positions");
            paragraph.AddDocumentElement(directionTable.Build());

            // Section 3: Data types
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔢 Data types"));
            paragraph.AddDocumentElement(TextElement.Create("Parameters support common IEC data types:"));

            // Each row pairs an IEC type with a description and an example assignment whose
            // variable name carries the matching one-letter prefix: i, r, b or t.
            TableBuilder typeTable = new TableBuilder();
            typeTable.SetHeaders("Type", "Description", "Example");
            typeTable.AddRow("INT", "integer", "iRetryCount = 3");
            typeTable.AddRow("REAL", "floating point number", "rSetSpeed = 12.5");
            typeTable.AddRow("BOOL", "true/false flag", "bCheckActive = TRUE");
            typeTable.AddRow("TIME", "time specification (IEC-compliant, e.g. t#5s)", "tClampTime = t#2000ms");

            paragraph.AddDocumentElement(typeTable.Build());

            // Section 4: Examples
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🧠 Typical examples"));
            // The examples table is the only four-column table in this section. Each row gives
            // name, type, direction and usage, and the names follow the same prefix convention as
            // the data-type table.
            TableBuilder exampleTable = new TableBuilder();
            exampleTable.SetHeaders("Name", "Type", "Direction", "Usage");
            exampleTable.AddRow("tClampTime", "TIME", "IN", "duration for how long to clamp");
            exampleTable.AddRow("iRetryCount", "INT", "INOUT", "number of allowed retries");
            exampleTable.AddRow("bPartPresent", "BOOL", "OUT", "Was a part detected? (result)");
            exampleTable.AddRow("rPosition", "REAL", "INOUT", "target position for the drive unit");

            paragraph.AddDocumentElement(exampleTable.Build());

            // Section 5: Documentation and export
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "📄 Documentation & export"));
            paragraph.AddDocumentElement(TextElement.Create("All parameters are:"));
            // The export listing continues the "All parameters are:" text, and its second item
            // names Parameter.csv as the documented output file.
            var exportList = ListingBuilder.New()
                .AddItems("in the parameter layer modeled and maintained", "automatically documented in the file Parameter.csv", "exported with unit, description, default value and visibility", "in OPC UA / HMI automatically available, when enabled")
                .Build();
            paragraph.AddDocumentElement(exportList);

            // Section 6: Best practices
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "📌 Best practices"));
            // The four recommendations include the prefix rule (t, i, b, r) that the example names
            // in the two tables above already follow.
            var recommendations = ListingBuilder.New()
                .AddItems("Give parameters meaningful names with prefix (t, i, b, r)", "Use INOUT for teachable values with feedback", "Use parameters only when a simple zone is not sufficient", "Document unit, min/max value and meaning in the model")
                .Build();
            paragraph.AddDocumentElement(recommendations);

            // Section 7: Conclusion
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "✅ Conclusion"));
            paragraph.AddDocumentElement(TextElement.Create("Parameters make Bridelor models flexible and configurable – without changing the logic structure."));
            paragraph.AddDocumentElement(TextElement.Create("They connect:"));
            // The final listing completes the "They connect:" text with three pairs, and it is the
            // last element before the paragraph is returned.
            var conclusionList = ListingBuilder.New()
                .AddItems("model logic with real process data handling", "operator input with control behavior", "automation with interface technology")
                .Build();
            paragraph.AddDocumentElement(conclusionList);

            return paragraph;
        }

        /// <summary>
        /// Builds the formal definition section in two halves, each opened by a root-level heading.
        /// The first gives the eight tuple components under numbered level-two headings. The second
        /// covers the additional structures (zone system, I, M, S, Mem, extensions) and ends with a
        /// property table.
        /// </summary>
        private static ParagraphBuilder CreateFormalDefinition(int headerLevelRoot)
        {
            ParagraphBuilder paragraph = new ParagraphBuilder();
            int subHeaderLevel1 = headerLevelRoot;
            int subHeaderLevel2 = subHeaderLevel1 + 1;

            // Title
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel1, "Formal Definition: Bridelor Automaton"));

            // The tuple is written in Unicode symbols inside plain text elements. Each of the
            // eight components then gets its own numbered sub-heading below, from Z to M.
            paragraph.AddDocumentElement(TextElement.Create("We define the Bridelor automaton as a 8-tuple:"));
            paragraph.AddDocumentElement(TextElement.Create("S=(Z,Σ,Γ,δ,λ,z0,B,M)"));

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔹 1. Z – set of states"));
            paragraph.AddDocumentElement(TextElement.Create("The finite set of all modeled States of a Bridelor sequence\r\n(e.g. Init, Insert, Tension, …)"));

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔹 2. Σ – input alphabet"));
            paragraph.AddDocumentElement(TextElement.Create("The set of all relevant inputs (sensors, buttons, feedback signals)"));

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔹 3. Γ – output alphabet"));
            paragraph.AddDocumentElement(TextElement.Create("The set of all possible output signals (valves, motors, LEDs, etc.)"));

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔹 4. δ – transition function"));
            // The transition signature is added as plain text. The listing that follows names its
            // three inputs in the same order as the factors Z, Σ and M.
            paragraph.AddDocumentElement(TextElement.Create("δ:Z×Σ×M→Z"));
            paragraph.AddDocumentElement(TextElement.Create("→ The next state is determined by:"));

            // Three items, one per argument of the transition function: current state, inputs and
            // memory state.
            var transitionList = ListingBuilder.New()
                .AddItems("the current state", "the current inputs", "the memory state (mem zones)")
                .Build();
            paragraph.AddDocumentElement(transitionList);

            paragraph.AddDocumentElement(TextElement.Create("→ The next state is determined by:"));
            var conditionsList = ListingBuilder.New()
                .AddItems("all S-zones fulfilled are", "no I (interlock) is violated", "CMZ (optional) reports no error")
                .Build();
            paragraph.AddDocumentElement(conditionsList);

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔹 5. λ – output function"));
            // The output function signature is a separate text element. The explanation of when
            // outputs are set follows in the next two text elements.
            paragraph.AddDocumentElement(TextElement.Create("λ:Z→Γ∗"));
            paragraph.AddDocumentElement(TextElement.Create("→ All outputs of a zone are set upon entering a state, if the zone is marked in the bit-control with S and has an output."));
            paragraph.AddDocumentElement(TextElement.Create("This corresponds to Moore logic:\r\n→ Outputs depend only on the current state, not on the transition."));

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔹 6. z0 ∈ Z  – start state"));
            paragraph.AddDocumentElement(TextElement.Create("The initial state of the sequence after release"));


            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔹 7. B : Z×X→{0,S,I, M} – bit-control matrix"));
            paragraph.AddDocumentElement(TextElement.Create("A cross-table that indicates:"));
            // Two items give the two axes of the matrix, state z and zone x.
            var matrixList = ListingBuilder.New()
                .AddItems("for each state z∈Z ", "and each zone x ∈ X")
                .Build();
            paragraph.AddDocumentElement(matrixList);
            paragraph.AddDocumentElement(TextElement.Create("→ which behavior applies:"));

            // One item per operand value, in the order given in the heading: 0, S, I, M.
            var behaviorList = ListingBuilder.New()
                .AddItems("0 = don't care", "S = expected action (control or monitoring)", "I = interlock (safety monitoring)", "M = monitoring (documentation of deviation without reaction)")
                .Build();
            paragraph.AddDocumentElement(behaviorList);

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔹 8. M – set and state of all mem zones"));
            // The mem-zone set is given as k binary values. The two text elements that follow
            // describe how S sets or clears them and how the transition function uses them.
            paragraph.AddDocumentElement(TextElement.Create("M={m1,m2,...,mk}, mi∈{0,1} "));
            paragraph.AddDocumentElement(TextElement.Create("→ Each mem zone is a binary memory, which is set or cleared by S in that state."));
            paragraph.AddDocumentElement(TextElement.Create("→ Used in the transition logic (δ) to store conditions or enable decisions."));

            // Section: Additional properties
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel1, "🧩 Additional logical structures in the Bridelor automaton"));

            // This heading belongs to the second root-level part started above, so it sits at root
            // plus one, at the same depth as the tuple component headings.
            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔸 Zone system X:"));
            paragraph.AddDocumentElement(TextElement.Create("Zones are typed:"));
            var zoneList = ListingBuilder.New()
                .AddItems("Input zones: provide states from sensors", "Output zones: activate actuators", "In-out zones: actuator + sensor (with feedback)", "Mem zones: pure logical memory", "Each zone is assigned to one or more states via bit-control")
                .Build();
            paragraph.AddDocumentElement(zoneList);

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔸 Interlock (I):"));
            // Each of the two items is one string, and the second packs three consequences into it
            // with CRLF, tab and bullet characters. The monitoring listing next uses the same
            // two-item shape with contrasting consequences.
            var interlockList = ListingBuilder.New()
                .AddItems("As soon as a zone is associated with a state with i the current signal state is compared with the setpoint.",
                "In case of deviation:\r\n\t * → Sequence stop\r\n\t * → Automatic release disabled\r\n\t * → red error message in the HMI")
                .Build();
            paragraph.AddDocumentElement(interlockList);

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔸 Monitoring (M):"));
            // Mirrors the interlock listing item for item, so the two behaviours can be compared
            // side by side.
            var monitoringList = ListingBuilder.New()
                .AddItems("As soon as a zone is associated with a state with M the current signal state is compared with the setpoint.",
                "In case of deviation:\r\n\t * → Documentation\r\n\t * → Automatic release remains enabled\r\n\t * → no error message in the HMI, but documented in history")
                .Build();
            paragraph.AddDocumentElement(monitoringList);

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔸 Sequence-check (S):"));
            // The fourth item starts with its own CRLF, so its text begins on a new line within
            // that bullet.
            var sequenceCheckList = ListingBuilder.New()
                .AddItems("Controls actuators (for output/in-out)",
                "Expects inputs (for input/in-out)",
                "→ State is only left when all S-zones are fulfilled",
                "\r\n→ blue HMI marking indicates active expectation")
                .Build();
            paragraph.AddDocumentElement(sequenceCheckList);

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, " Memory function (Mem):"));
            // Three items describe the mem-zone life cycle in order: set to 1, reset to 0, then
            // use as a condition for the transition function.
            var memoryList = ListingBuilder.New()
                .AddItems("State sets a mem zone → m=1",
                "A later state resets the same mem zone → m=0",
                "The current value m can be monitoring and a transition condition for δ")
                .Build();
            paragraph.AddDocumentElement(memoryList);

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🔸 Extendable by:"));
            // Each extension item names the feature, an arrow and its role. CMZ here refers to the
            // same monitoring term used in the zone and structure sections.
            var extensionList = ListingBuilder.New()
                .AddItems("CMZ (Constantly Monitoring Zones) → state-independent monitoring on three levels (sequence, hw zone, plant)",
                "MXIC (Manual Cross Interlock) → release conditions for manual buttons (e.g. HMI control with safety logic)",
                "parameter layer → modeled variables such as times, repetition counts, thresholds")
                .Build();
            paragraph.AddDocumentElement(extensionList);

            paragraph.AddDocumentElement(Calsavex.Documentation.Document.Header.Create(subHeaderLevel2, "🏁 Conclusion"));
            paragraph.AddDocumentElement(TextElement.Create("The Bridelor automaton is a fully formalized extended Moore automaton with:"));

            // Each row pairs a property with a check-mark string in the second column. The table
            // is built after all nine rows are added.
            TableBuilder conclusionTable = new TableBuilder();
            conclusionTable.SetHeaders("Property", "Yes / No", "");
            conclusionTable.AddRow("Deterministic states", "✅");
            conclusionTable.AddRow("State-driven outputs", "✅");
            conclusionTable.AddRow("Signal monitoring per state", "✅");
            conclusionTable.AddRow("Logic for allowed transitions", "✅");
            conclusionTable.AddRow("Automatic error detection", "✅");
            conclusionTable.AddRow("Interlock (safety monitoring)", "✅");
            conclusionTable.AddRow("Memory functions (mem zones)", "✅");
            conclusionTable.AddRow("Operator guidance in the HMI", "✅");
            conclusionTable.AddRow("Advanced diagnostic function", "✅");

            // The conclusion table is the last element added, and the same paragraph builder is
            // returned without being built, since the caller does that.
            paragraph.AddDocumentElement(conclusionTable.Build());
            return paragraph;
        }
    }
}
