using Calsavex.Documentation.Document.Builder;
using Calsavex.Documentation.Document.Elements;
using Calsavex.Documentation.Document;
using Bridelor.Documentation.Resource.Text;

namespace Bridelor.Documentation.DocumentHelper
{
    /// <summary>
    /// Innere Logik: Hilfe zum Erzeuge des Dokument mit dem Bridelor Standard
    /// </summary>
    internal static class BridelorStandardDocument
    {
        /// <summary>
        /// Baue die Seite zur Dokumentation über den Bridelor Standard
        /// </summary>
        /// <returns>
        /// Die Seite vom Page Builder
        /// </returns>
        internal static PageBuilder BridelorStandardFull()
        {
            // Instanz
            PageBuilder result = new();

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(1, $"Bridelor Standard"));

            // Fühge den Abschnitt Plant hinzu
            result.AddDocumentElement(CreateParagraphPlant(2).Build());

            // Ausgabe
            return result;
        }

        /// <summary>
        /// Erzeuge den Abschnitt Anlage
        /// </summary>
        /// <param name="headerLevelRoot">
        /// Die Überschrifthierarchie Root Level
        /// </param>
        /// <returns>
        /// Den Absatz vom Paragraphen Builder
        /// </returns>
        private static ParagraphBuilder CreateParagraphPlant(int headerLevelRoot)
        {
            // Instanz
            ParagraphBuilder result = new();

            // Währe automatisch größer also erstelle es gleich
            int headerLevelRootNext = headerLevelRoot + 1;
            // With headerLevelRoot = 2 these give levels 2, 3 and 4, the three nesting depths below
            // the page title. Plant, Hardware Zone and Sequence are all created at headerLevelRoot, so
            // they are siblings, and changing the argument shifts the whole tree by the same
            // amount.
            int headerLevelRootNextNext = headerLevelRoot + 2;

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRoot, $"Plant"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Plant_Description));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Plant_Image.png", $"Plant"));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNext, $"TCMZ"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Plant_TCMZ_Description));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Plant_TCMZ_Image.png", $"TCMZ"));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNextNext, $"Warning"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Plant_TCMZ_Warning));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Plant_TCMZ_Image.png", $"TCMZ Warning"));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNextNext, $"Gate Fortress"));
            // Elements are rendered in the order they are added, so this text belongs to the "Gate
            // Fortress" heading just above it. Unlike Warning, this subsection has no image.
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Plant_TCMZ_Gate));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNextNext, $"Fatal Fault"));
            // Fatal Fault is the last level-4 subsection under the Plant TCMZ heading. The next
            // heading, Parameter, is at headerLevelRootNext, which closes the TCMZ subtree.
            // Anything added here stays inside TCMZ.
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Plant_TCMZ_Fatal));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNext, $"Parameter"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Plant_Parameters_Description));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNext, $"Grouping"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Plant_Grouping_Description));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNext, $"Process Value Connection"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Plant_ProcessValueConnection_Description));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRoot, $"Hardware Zone"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_HWZ_Description));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_HWZ_Image.png", $"Hardware Zone"));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNext, $"TCMZ"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_HWZ_TCMZ_Description));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_HWZ_TCMZ_Image.png", $"TCMZ"));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNextNext, $"Warning"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_HWZ_TCMZ_Warning));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_HWZ_Image.png", $"TCMZ Warning"));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNextNext, $"Gate Fortress"));
            // This mirrors the Plant TCMZ branch but reads the HWZ resource keys. Gate Fortress
            // again has text only, with no image.
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_HWZ_TCMZ_Gate));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNextNext, $"Fatal Fault"));
            // Fatal Fault is the last subsection under the Hardware Zone TCMZ heading. The
            // following Sequence heading is at headerLevelRoot, which ends the Hardware Zone
            // section.
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_HWZ_TCMZ_Fatal));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRoot, $"Sequence"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Sequence_Description));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_Image.png", $"Sequence"));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNext, $"System Layer"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Sequence_SystemLayer_Description));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_SystemLayer_Image.png", $"System Layer"));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNext, $"Logic Layer"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Sequence_LogicLayer_Description));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_LogicLayer_Image.png", $"LogicLayer"));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNext, $"Parameter Layer"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Sequence_ParameterLayer_Description));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_ParameterLayer_Image.png", $"Parameter Layer"));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNext, $"CMZ"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Sequence_CMZ_Description));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_CMZ_Image.png", $"CMZ"));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNext, $"MXIC"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Sequence_MXIC_Description));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_MXIC_Image.png", $"MXIC"));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNext, $"Functions"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Sequence_Functions_Description));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_Functions_Image.png", $"Functions"));

            // Fügr die Überschrift hinzu
            result.AddDocumentElement(Header.Create(headerLevelRootNext, $"Pair Check"));

            // Erstelle die Erklärung
            result.AddDocumentElement(TextElement.Create(ExternalTextResources.Bridelor_Standard_Sequence_PairCheck_Description));

            // Füge das zustständige Bild hinzu
            result.AddDocumentElement(Image.Create(@"Resource\Image\Bridelor_Standard_Sequence_PairCheck_Image.png", $"Pair Check"));

            // Ausgabe
            return result;
        }
    }
}
