using System.Text;
using System.Xml.Linq;
using GarreZa.Hmi.Common.BridelorProject.Resource;

namespace GarreZa.Hmi.Util;

/// <summary>
/// Rewrites the template's HmiResource files: one .resx per localization set and a strongly
/// typed property in the designer file for every key of the default set.
/// </summary>
internal static class HmiResourceFileManipulation
{
    private const string ResourceFileName = "HmiResource";

    /// <summary>
    /// Adds a property to the designer class for each key of the set that it does not hold yet.
    /// </summary>
    public static void ManipulateDesignerFile(string designerFilePath, HmiLocalizationSet defaultResource)
    {
        var designer = File.ReadAllText(designerFilePath);
        var properties = new StringBuilder();
        foreach (var key in GetEntries(defaultResource).Keys)
        {
            if (!designer.Contains($" string {key} {{"))
            {
                properties.AppendLine($"        public static string {key} {{");
                properties.AppendLine($"            get {{ return ResourceManager.GetString(\"{key}\", resourceCulture); }}");
                properties.AppendLine("        }");
            }
        }

        // The properties go before the closing brace of the class, the last but one brace of the
        // block-namespace designer file.
        var classEnd = designer.LastIndexOf('}', designer.LastIndexOf('}') - 1);
        File.WriteAllText(designerFilePath, designer.Insert(classEnd, properties.ToString()));
    }

    public static void DeleteAllResxFiles(IEnumerable<string> files)
    {
        foreach (var file in files.Where(file => file.EndsWith(".resx", StringComparison.OrdinalIgnoreCase)))
        {
            File.Delete(file);
        }
    }

    /// <summary>
    /// Writes HmiResource.resx for a set without culture postfix and HmiResource.{postfix}.resx
    /// for the others.
    /// </summary>
    public static void CreateResxFiles(string resourcePath, IEnumerable<HmiLocalizationSet> resourceContent)
    {
        foreach (var set in resourceContent)
        {
            var postfix = set.ResxCulturePostfix.Trim('.');
            var fileName = postfix.Length == 0 ? $"{ResourceFileName}.resx" : $"{ResourceFileName}.{postfix}.resx";
            var root = new XElement("root",
                ResHeader("resmimetype", "text/microsoft-resx"),
                ResHeader("version", "2.0"),
                ResHeader("reader", "System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"),
                ResHeader("writer", "System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"),
                GetEntries(set).Select(entry => new XElement("data",
                    new XAttribute("name", entry.Key),
                    new XAttribute(XNamespace.Xml + "space", "preserve"),
                    new XElement("value", entry.Value ?? string.Empty))));
            new XDocument(root).Save(Path.Combine(resourcePath, fileName));
        }
    }

    /// <summary>
    /// The fixed panel texts followed by the user-defined texts; a user-defined key overrides a
    /// fixed one of the same name.
    /// </summary>
    private static Dictionary<string, string> GetEntries(HmiLocalizationSet set)
    {
        var entries = set.VelreNiaLocalizations.ToDictionary();
        foreach (var entry in set.UserDefinedLocalizations)
        {
            entries[entry.Key] = entry.Value;
        }
        return entries;
    }

    private static XElement ResHeader(string name, string value) =>
        new("resheader", new XAttribute("name", name), new XElement("value", value));
}
