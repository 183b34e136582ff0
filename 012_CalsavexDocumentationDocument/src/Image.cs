namespace Calsavex.Documentation.Document
{
  /// <summary>
  /// An image linked by a path relative to the Markdown file.
  /// </summary>
  public sealed class Image : IDocumentElement
  {
    private Image(string path, string title)
    {
      Path = path;
      Title = title;
    }

    public string Path { get; }

    public string Title { get; }

    public IEnumerable<Header> Headers => [];

    public static Image Create(string path, string title) => new(path, title);

    /// <summary>
    /// A Markdown link is a URL, so Windows path separators become slashes.
    /// </summary>
    public string ToMarkdown() => $"![{Title}]({Path.Replace('\\', '/')})";
  }
}
