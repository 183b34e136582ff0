/*
 * Tags PLCopen text for the syntax editor by handing word splitting to a PlcOpenLexer and mapping
 * the lexer's symbol types to editor classifications. SplitIntoWords asks the lexer for the word
 * list of the text and keeps the word-to-symbol-type table it returns in WordColorDict.
 * TryGetClassificationType then looks words up in that table, so SplitIntoWords must have run
 * first for the same text. The static word table stays empty, so no word is classified from it.
 */
using System.Collections.Generic;
using Bridelor.Core;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.SyntaxEditor.Tagging.Taggers;
using Telerik.Windows.SyntaxEditor.Core.Tagging;
using static Bridelor.Core.PlcOpenLexer;

namespace GarreZa
{
    public class PlcOpenTagger : WordTaggerBase
    {
        /// <summary>
        /// Returned by GetWordsToClassificationTypes; both static-constructor assignments leave it
        /// empty.
        /// </summary>
        private static readonly Dictionary<string, ClassificationType> WordsToClassificationType;

        static PlcOpenTagger()
        {
            WordsToClassificationType = new Dictionary<string, ClassificationType>();
            WordsToClassificationType = new Dictionary<string, ClassificationType>(0);
        }

        public PlcOpenTagger(RadSyntaxEditor editor, PlcOpenLexer lexer) : base(editor)
        {
            this.Lexer = lexer;
        }

        private PlcOpenLexer Lexer;
        /// <summary>
        /// Replaced on every SplitIntoWords call, so it holds only the table for the most recently
        /// split text; null until the first call.
        /// </summary>
        private Dictionary<string, SymbolType> WordColorDict;

        protected override Dictionary<string, ClassificationType> GetWordsToClassificationTypes()
        {
            return WordsToClassificationType;
        }

        protected override bool TryGetClassificationType(string word, out ClassificationType classificationType)
        {
            // This initial value is overwritten by TryGetValue either way.
            SymbolType symbolColor = new SymbolType();

            if (WordColorDict.TryGetValue(word, out symbolColor))
            {
                // LabelSymbol and KeywordSymbol both map to ExcludedCode, and VariableSymbol maps
                // to CharacterLiteral. Any other symbol type falls to default and returns false
                // with Identifier, the same result as a word missing from the table.
                switch (symbolColor)
                {
                    case SymbolType.VariableSymbol:
                        classificationType = ClassificationTypes.CharacterLiteral;
                        break;
                    case SymbolType.ConstantSymbol:
                        classificationType = ClassificationTypes.Literal;
                        break;
                    case SymbolType.LabelSymbol:
                        classificationType = ClassificationTypes.ExcludedCode;
                        break;
                    case SymbolType.FunctionSymbol:
                        classificationType = ClassificationTypes.PreprocessorKeyword;
                        break;
                    case SymbolType.OperatorSymbol:
                        classificationType = ClassificationTypes.Operator;
                        break;
                    case SymbolType.InstructionSymbol:
                        classificationType = ClassificationTypes.Keyword;
                        break;
                    case SymbolType.KeywordSymbol:
                        classificationType = ClassificationTypes.ExcludedCode;
                        break;
                    default:
                        classificationType = ClassificationTypes.Identifier;
                        return false;
                }
                return true;
            }
            else
            {
                classificationType = ClassificationTypes.Identifier;
                return false;
            }
        }

        protected override IList<string> SplitIntoWords(string value)
        {
            var colorTable = new List<string>();
            // The lexer fills colorTable through the out parameter, replacing the empty list
            // created above; its returned dictionary becomes the lookup table for
            // TryGetClassificationType.
            WordColorDict = Lexer.GetWordColorTable(value, out colorTable);

            return colorTable;
        }
    }
}
