/*
 * Highlights keywords, strings and comments for text shown in a Telerik RadSyntaxEditor. A static
 * constructor fills one word-to-classification map, shared by every instance, from the keyword,
 * preprocessor and comment arrays, and the base word tagger reads it through
 * GetWordsToClassificationTypes. GetCharType decides where text splits into words, and OnWordSplit
 * marks long runs of slashes as comments. RebuildMultilineTags rescans the whole document for
 * parenthesis-star block comments that can span lines, with strings recognised by the instance's
 * regex pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Telerik.Windows.Controls.SyntaxEditor.Tagging.Taggers;
using Telerik.Windows.SyntaxEditor.Core.Tagging;
using Telerik.Windows.SyntaxEditor.Core.Text;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.SyntaxEditor
{
    internal class StructureTextTagger : WordTaggerBase
    {
        #region Fields

        /// <summary>
        /// Matches either a verbatim string, @"..." where a doubled quote stays inside, or a
        /// regular "..." string where a backslash escapes the next character, so "a\"b" is one
        /// match.
        /// </summary>
        string stringRegexPattern = "@\"(?:[^\"]|\"\")*\"|\"(?:[^\"\\\\]|\\\\.)*\"";

        /// <summary>
        /// Holds some repeats, such as TO, REAL_TO_DINT and DT_TO_STRING, which the static
        /// constructor skips.
        /// </summary>
        static readonly string[] KEYWORDS = new string[]
            {
                "IF",
                "CASE",
                "FOR",
                "WHILE",
                "REPEAT",
                "VAR_INPUT",
                "VAR_IN_OUT",
                "VAR_OUTPUT",
                "VAR_GLOBAL",
                "VAR",
                "PROGRAM",
                "FUNCTION",
                "FUNCTION_BLOCK",
                "TYPE",
                "STRUCT",
                "LIBRARY",
                "VISUALISATION",
                "ACTION",
                "END",
                "END_IF",
                "END_CASE",
                "END_FOR",
                "END_WHILE",
                "END_REPEAT",
                "END_VAR",
                "END_PROGRAM",
                "END_FUNCTION",
                "END_FUNCTION_BLOCK",
                "END_TYPE",
                "END_STRUCT",
                "END_LIBRARY",
                "END_VISUALISATION",
                "END_ACTION",
                "AT",
                "BOOL",
                "BYTE",
                "SBYTE",
                "WORD",
                "INT",
                "DWORD",
                "DINT",
                "REAL",
                "LREAL",
                "UINT",
                "UDINT",
                "STRING",
                "TIME",
                "DT",
                "TIME_OF_DAY",
                "TOD",
                "DATE",
                "ARRAY",
                "OF",
                "POINTER",
                "TO",
                "AND",
                "OR",
                "BOOL_TO_STRING",
                "BOOL_TO_BYTE",
                "BOOL_TO_WORD",
                "BOOL_TO_DWORD",
                "BYTE_TO_BOOL",
                "BYTE_TO_SBYTE",
                "BYTE_TO_WORD",
                "BYTE_TO_DWORD",
                "BYTE_TO_UDINT",
                "BYTE_TO_INT",
                "BYTE_TO_DINT",
                "BYTE_TO_REAL",
                "BYTE_TO_STRING",
                "WORD_TO_BOOL",
                "WORD_TO_BYTE",
                "WORD_TO_SBYTE",
                "WORD_TO_INT",
                "WORD_TO_DINT",
                "WORD_TO_UDINT",
                "WORD_TO_DWORD",
                "WORD_TO_REAL",
                "WORD_TO_LREAL",
                "WORD_TO_STRING",
                "DWORD_TO_BOOL",
                "DWORD_TO_STRING",
                "DWORD_TO_BYTE",
                "DWORD_TO_SBYTE",
                "DWORD_TO_WORD",
                "DWORD_TO_INT",
                "DWORD_TO_DINT",
                "DWORD_TO_REAL",
                "DWORD_TO_LREAL",
                "DWORD_TO_UDINT",
                "DWORD_TO_TIME",
                "DWORD_TO_DT",
                "DWORD_TO_TOD",
                "DWORD_TO_DATE",
                "REAL_TO_BOOL",
                "REAL_TO_BYTE",
                "REAL_TO_SBYTE",
                "REAL_TO_STRING",
                "REAL_TO_WORD",
                "REAL_TO_INT",
                "REAL_TO_DINT",
                "REAL_TO_UDINT",
                "REAL_TO_DWORD",
                "REAL_TO_DINT",
                "REAL_TO_LREAL",
                "TIME_TO_DWORD",
                "TIME_TO_WORD",
                "TIME_TO_STRING",
                "TIME_TO_REAL",
                "TIME_TO_TOD",
                "TIME_TO_DT",
                "TIME_TO_DATE",
                "DT_TO_TIME",
                "DT_TO_TOD",
                "DT_TO_STRING",
                "DT_TO_DATE",
                "DT_TO_DWORD",
                "DATE_TO_DT",
                "DATE_TO_DWORD",
                "DT_TO_STRING",
                "TOD_TO_DWORD",
                "TOD_TO_STRING",
                "TOD_TO_DT",
                "XOR",
                "MOD",
                "NOT",
                "THEN",
                "ELSIF",
                "ELSE",
                "TO",
                "BY",
                "DO",
                "UNTIL",
                "EXIT",
                "RETURN",
                "CONSTANT",
                "PERSISTENT",
                "RETAIN"
            };

        /// <summary>
        /// Empty, so no word receives the preprocessor classification.
        /// </summary>
        static readonly string[] PREPROCESSORS = new string[]
            {
            };

        static readonly string[] COMMENTS = new string[]
            {
                "//"
            };

        /// <summary>
        /// Static, so it is built once and shared by all instances and returned as is by
        /// GetWordsToClassificationTypes.
        /// </summary>
        static readonly Dictionary<string, ClassificationType> WordsToClassificationType = new Dictionary<string, ClassificationType>();

        #endregion

          #region Static methods

        static StructureTextTagger()
        {
            foreach (var word in KEYWORDS)
            {
                // Dictionary.Add throws on a key that is already present, so this check lets the
                // second TO or REAL_TO_DINT pass silently and keeps the first entry.
                if (!WordsToClassificationType.ContainsKey(word))
                {
                    WordsToClassificationType.Add(word, ClassificationTypes.Keyword);
                }
            }

            // Distinct drops repeats inside this array only.
            foreach (var keyword in PREPROCESSORS.Distinct())
            {
                WordsToClassificationType.Add(keyword, ClassificationTypes.PreprocessorKeyword);
            }

            foreach (var keyword in COMMENTS.Distinct())
            {
                WordsToClassificationType.Add(keyword, ClassificationTypes.Comment);
            }
        }

        #endregion

        #region Constructor

        public StructureTextTagger(RadSyntaxEditor editor)
            : base(editor)
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter writes the instance field, so a changed pattern affects only this tagger.
        /// </summary>
        protected override string StringMatchingRegex
        {
            get { return this.stringRegexPattern; }
            set { this.stringRegexPattern = value; }
        }

        #endregion

        #region Methods

        protected override Dictionary<string, ClassificationType> GetWordsToClassificationTypes()
        {
            return StructureTextTagger.WordsToClassificationType;
        }

        /// <summary>
        /// Runs over the full snapshot text each time rather than over changed spans.
        /// </summary>
        protected override void RebuildMultilineTags()
        {
            string currentText = base.Document.CurrentSnapshot.GetText();
            // Cleared first so tags from an earlier version of the text do not survive the rescan.
            this.MultilineTags.Clear();

            // Matches "(*" with one optional whitespace between the two characters, then the
            // shortest text up to "*)", or to the end of the text if no closer follows, so an
            // unclosed comment colours the rest of the document.
            string commentMatching = "(?<comment>\\((\\s)?\\*[\\s\\S]*?(\\*\\)|\\z))";

            // The string pattern is passed along with the comment pattern.
            var matches = TaggerHelper.GetTags(base.Document, currentText, this.StringMatchingRegex, new string[] { commentMatching });

            foreach (var match in matches)
            {
                this.MultilineTags.Add(match);
            }

        }

        /// <summary>
        /// Returns 0 for word characters, 1 for whitespace, 2 for punctuation and symbols and 3 for
        /// a slash.
        /// </summary>
        protected override int GetCharType(char character)
        {
            // Character code 167 is grouped with letters and digits so it stays part of a word.
            if (character == 167)
                return 0;

            // Tested before the punctuation check, since Char.IsPunctuation is true for '/' and it
            // would otherwise get type 2.
            if (character == '/')
                return 3;

            if (Char.IsWhiteSpace(character))
                return 1;

            if (Char.IsPunctuation(character) || Char.IsSymbol(character))
                return 2;

            return 0;
        }

        /// <summary>
        /// Receives a run of characters that share one type from GetCharType.
        /// </summary>
        protected override void OnWordSplit(int wordCharType, string word)
        {
            // Only slash runs longer than three, for example "////", are added as comments here.
            if (wordCharType == 3 && word.Length > 3)
            {
                this.AddWord(word, ClassificationTypes.Comment);
            }
        }

        /// <summary>
        /// Forwards unchanged to the base implementation.
        /// </summary>
        public override IEnumerable<TagSpan<ClassificationTag>> GetTags(NormalizedSnapshotSpanCollection spans)
        {
            return base.GetTags(spans);
        }

        #endregion
    }
}
