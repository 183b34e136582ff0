/*
 * Turns the data into bytes and reads the MIME type from the Description attribute on the format's
 * enum field. It then calls the browser function hmiDownloadFile with the name plus the format in
 * lower case as extension, the MIME type and the bytes in Base64. The list overload joins items
 * into lines for CSV only and sends every other format down the JSON path.
 */
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Text.Json;
using Microsoft.JSInterop;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Service;

/// <summary>
/// Hands data to the browser as a file (wwwroot/js/hmi.js). Bytes go as they are, text as UTF-8,
/// lists as CSV lines or JSON, other objects as JSON; text saved as PDF becomes a one-page PDF.
/// </summary>
public class FileDownloadService : IFileDownloadService
{
    private readonly IJSRuntime _jsRuntime;

    public FileDownloadService(IJSRuntime jsRuntime)
    {
        _jsRuntime = jsRuntime;
    }

    public async Task DownloadAsync(string fileName, WellKnownFileFormat fileFormat, object data)
    {
        // The PDF arm must come before the plain string arm. Null data falls to the discard arm,
        // where GetType throws.
        var bytes = data switch
        {
            byte[] raw => raw,
            string text when fileFormat == WellKnownFileFormat.Pdf => PdfWithText(text),
            string text => Encoding.UTF8.GetBytes(text),
            _ => JsonSerializer.SerializeToUtf8Bytes(data, data.GetType(), new JsonSerializerOptions { WriteIndented = true })
        };
        // Every format field needs a DescriptionAttribute holding its MIME type, or this line
        // throws.
        var mimeType = typeof(WellKnownFileFormat).GetField(fileFormat.ToString())!.GetCustomAttribute<DescriptionAttribute>()!.Description;
        // Example: the name report with Csv is saved as report.csv.
        await _jsRuntime.InvokeVoidAsync("hmiDownloadFile", $"{fileName}.{fileFormat.ToString().ToLowerInvariant()}", mimeType, Convert.ToBase64String(bytes));
    }

    /// <summary>
    /// The cast to object makes the call reach the non-generic overload; without it this method
    /// would call itself.
    /// </summary>
    public Task DownloadAsync<T>(string fileName, WellKnownFileFormat fileFormat, List<T> content) =>
        fileFormat == WellKnownFileFormat.Csv
            ? DownloadAsync(fileName, fileFormat, string.Join(Environment.NewLine, content))
            : DownloadAsync(fileName, fileFormat, (object)content);

    /// <summary>A PDF 1.4 document with one A4 page that shows the text's lines in Helvetica.</summary>
    private static byte[] PdfWithText(string text)
    {
        static string Escape(string line) => line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        // Backslashes and parentheses are escaped because they delimit PDF strings; Tj shows a
        // line and T* moves down by the leading.
        var lines = text.Split('\n').Select(line => $"({Escape(line.TrimEnd('\r'))}) Tj T*");
        var stream = $"BT /F1 11 Tf 14 TL 50 800 Td {string.Join(" ", lines)} ET";
        var objects = new[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
            $"<< /Length {Encoding.Latin1.GetByteCount(stream)} >>\nstream\n{stream}\nendstream",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
        };
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (var i = 0; i < objects.Length; i++)
        {
            // The xref table needs each object's byte offset from the start; Latin1 writes one
            // byte per char, so these counts match the output.
            offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = Encoding.Latin1.GetByteCount(pdf.ToString());
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        // Offsets are written as ten digits, so 9 becomes 0000000009. They follow the free entry
        // for object 0, which /Size also counts, so five objects give 6.
        offsets.ForEach(offset => pdf.Append($"{offset:D10} 00000 n \n"));
        pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF");
        return Encoding.Latin1.GetBytes(pdf.ToString());
    }
}
