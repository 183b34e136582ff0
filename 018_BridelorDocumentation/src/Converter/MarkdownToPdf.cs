using System.Text;
using Markdig;
using PuppeteerSharp;
using PuppeteerSharp.Media;
using Bridelor.Documentation.Template;

namespace Bridelor.Documentation.Converter;

internal static class MarkdownToPdf
{
    public static async Task ToPdf(string fullPdfFilePath, params string[] markdownPages)
    {
        var markdown = new StringBuilder();

        foreach (var markdownPage in markdownPages)
        {
            // AppendLine puts a line break after each page so a page's last block does not run
            // into the next page.
            markdown.AppendLine(markdownPage);
        }

        var html = ToHtmlBody(markdown.ToString());

        var htmlTemplateBuilder = new HtmlTemplateBuilder();

        var htmlDocument = htmlTemplateBuilder
            .AddMermaidJs()
            .AddHtmlContent(html)
            .ToHtmlPage();

        // The HTML goes through a file, opened by the browser over a file URL built from it.
        await CreatePdfInBrowser(CreateTempHtmlFile(htmlDocument), fullPdfFilePath);
    }

    private static async Task WaitForMermaidRender()
    {
        // Wait for Mermaid to render
        await Task.Delay(2000);
    }

    private static async Task CreatePdfInBrowser(string htmlFilePath, string fullPdfFilePath)
    {
        // Fetches the browser build if it is not already present, before launching; a browser
        // given by PUPPETEER_EXECUTABLE_PATH (which LaunchAsync reads) is used as it is.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PUPPETEER_EXECUTABLE_PATH")))
            await new BrowserFetcher().DownloadAsync();
        using var browser = await Puppeteer.LaunchAsync(new LaunchOptions { Headless = true });

        using var page = await browser.NewPageAsync();
        await page.GoToAsync($"file:///{htmlFilePath.Replace("\\", "/")}");

        await WaitForMermaidRender();

        await page.PdfAsync(fullPdfFilePath, new PdfOptions { Format = PaperFormat.A4 });
    }

    private static string ToHtmlBody(string markdown)
    {
        // GitHub-style heading ids, registered before the advanced extensions add their own, match
        // the anchors of the document's table of contents.
        var pipeline = new MarkdownPipelineBuilder()
            .UseAutoIdentifiers(Markdig.Extensions.AutoIdentifiers.AutoIdentifierOptions.GitHub)
            .UseAdvancedExtensions()
            .Build();

        return Markdig.Markdown.ToHtml(markdown, pipeline);
    }

    private static string CreateTempHtmlFile(string fullHtml)
    {
        // Every run reuses one file in the working directory, so concurrent conversions overwrite
        // each other's page.
        var tempPath = Path.Combine(Directory.GetCurrentDirectory(), "temp.html");
        if (File.Exists(tempPath))
            File.Delete(tempPath);

        File.WriteAllText(tempPath, fullHtml);
        return tempPath;
    }
}
