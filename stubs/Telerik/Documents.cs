// Stand-in for Telerik's WPF rich text box and its document model (not served): it hands on to the
// WPF rich text box and flow document, which read and write RTF and plain text themselves.
using System.IO;
using System.Text;
using Telerik.Windows.Documents.FormatProviders;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// An ordinary FlowDocument here, whereas the library's RadDocument is its own document model
    /// that does not derive from FlowDocument.
    /// </summary>
    public class RadDocument : FlowDocument { }
}

namespace Telerik.Windows.Documents.FormatProviders
{
    public abstract class TextRangeFormatProvider
    {
        protected abstract string DataFormat { get; }

        public RadDocument Import(Stream stream)
        {
            var document = new RadDocument();
            new TextRange(document.ContentStart, document.ContentEnd).Load(stream, DataFormat);
            return document;
        }

        public RadDocument Import(string content) => Import(new MemoryStream(Encoding.UTF8.GetBytes(content)));

        public string Export(FlowDocument document)
        {
            using var stream = new MemoryStream();
            new TextRange(document.ContentStart, document.ContentEnd).Save(stream, DataFormat);
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Rtf
{
    public class RtfFormatProvider : TextRangeFormatProvider
    {
        protected override string DataFormat => DataFormats.Rtf;
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Txt
{
    public class TxtFormatProvider : TextRangeFormatProvider
    {
        protected override string DataFormat => DataFormats.Text;
    }
}

namespace Telerik.Windows.Controls
{
    public class RadRichTextBox : RichTextBox
    {
        public RadRichTextBox()
        {
            TextChanged += (_, _) => DocumentContentChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler DocumentContentChanged;
    }
}
