namespace Calsavex.Documentation.Document
{
  /// <summary>
  /// The language a code block is highlighted as.
  /// </summary>
  public enum SyntaxHighlightLanguage
  {
    Txt,
    CSharp,
    StructuredText,
  }
}
