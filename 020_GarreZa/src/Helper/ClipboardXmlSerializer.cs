/*
 * Turns an object of type T into DataContractSerializer XML text and back, and moves that text
 * through the WPF clipboard. The clipboard methods just wrap Serialize and Deserialize, so text
 * copied for one type argument reads back with the same T.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;

namespace GarreZa.Helper;

internal static class ClipboardXmlSerializer
{
    public static void CopyToClipboard<T>(T obj)
    {
        var s = Serialize(obj);
        Clipboard.SetText(s);
    }

    public static string Serialize<T>(T obj)
    {
        var serializer = new DataContractSerializer(typeof(T));
        using (var memoryStream = new MemoryStream())
        using (var reader = new StreamReader(memoryStream))
        {
            serializer.WriteObject(memoryStream, obj);
            // Rewinds the stream so the reader starts at the XML just written; left at its end,
            // ReadToEnd would return an empty string.
            memoryStream.Position = 0;
            return reader.ReadToEnd();
        }
    }

    public static T GetFromClipBoard<T>()
    {
        var clipboard = Clipboard.GetText();
        return Deserialize<T>(clipboard);
    }

    public static T Deserialize<T>(string s)
    {
        var serializer = new DataContractSerializer(typeof(T));
        using (var memoryStream = new MemoryStream())
        {
            var bs = Encoding.UTF8.GetBytes(s);
            memoryStream.Write(bs, 0, bs.Length);
            memoryStream.Position = 0;
            return (T)serializer.ReadObject(memoryStream);
        }
    }
}
