using Calsavex.Documentation.Document.Elements;

namespace Calsavex.Documentation.Document.Builder
{
  /// <summary>
  /// Builds a code block with an optional header; plain text unless a language is set.
  /// </summary>
  public class SyntaxHighlightTextBuilder
  {
    private Header _header;
    private SyntaxHighlightLanguage _language = SyntaxHighlightLanguage.Txt;
    private string _text = "";

    public SyntaxHighlightTextBuilder SetHeader(Header header)
    {
      _header = header;
      return this;
    }

    public SyntaxHighlightTextBuilder SetLanguage(SyntaxHighlightLanguage language)
    {
      _language = language;
      return this;
    }

    public SyntaxHighlightTextBuilder SetText(string text)
    {
      _text = text;
      return this;
    }

    public IDocumentElement Build() => new SyntaxHighlightText(_header, _language, _text);
  }
}
