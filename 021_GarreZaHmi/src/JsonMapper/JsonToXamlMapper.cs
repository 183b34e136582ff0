/*
 * Builds a MAUI ContentPage XAML document by placing each element's ToXaml output, one per line,
 * between a fixed header and footer.
 */
using System.Text;
using GarreZa.Hmi.Model;

namespace GarreZa.Hmi.JsonMapper;

internal static class JsonToXamlMapper
{
    internal static string GetXamlFromElements(IList<BaseElement> xamlElements, string projectName)
    {
        // projectName becomes the namespace part of x:Class, so "Demo" gives Demo.MainPage.
        var xamlHeader = $"<?xml version = \"1.0\" encoding = \"utf-8\" ?><ContentPage x:Class = \"{projectName}.MainPage\" xmlns = \"http://schemas.microsoft.com/dotnet/2021/maui\" xmlns:x = \"http://schemas.microsoft.com/winfx/2009/xaml\">";
        var xamlFullBody = new StringBuilder();
        var xamlFooter = "</ContentPage>";

        foreach (var element in xamlElements)
        {
            xamlFullBody.AppendLine(element.ToXaml());
        }

        return xamlHeader + xamlFullBody + xamlFooter;
    }
}
