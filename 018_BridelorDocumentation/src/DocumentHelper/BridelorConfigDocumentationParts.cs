/*
 * Turns a project's target system settings into a documentation listing. The listing method writes
 * a header, then the name, communication type and model, and then adds either TwinCAT3 connection
 * items or OPC UA items, chosen by the model. The page method wraps that listing in a paragraph on
 * a new page. The string method formats the listing builder itself as text.
 */
using Calsavex.Documentation.Document.Builder;
using Calsavex.Documentation.Document;
using Bridelor.Project.Model.ProjectItems;

namespace Bridelor.Documentation.DocumentHelper;

internal static class BridelorConfigDocumentationParts
{
    internal static PageBuilder CreateMarkDownTargetSystemInfoPage(BridelorProject project, int rootHeaderLevel = 0)
    {
        PageBuilder pageBuilder = new PageBuilder();
        ParagraphBuilder paragraphBuilder = new ParagraphBuilder();
        // The listing is built at its default root level, so its header comes out at level 1.
        ListingBuilder listBuilder = CreateMarkDownTargetSystemInfoListing(project);
        paragraphBuilder.AddDocumentElement(listBuilder.Build());
        pageBuilder.AddDocumentElement(paragraphBuilder.Build());
        return pageBuilder;
    }
    internal static ListingBuilder CreateMarkDownTargetSystemInfoListing(BridelorProject project, int rootHeaderLevel = 0)
    {
        var target = project.TargetSystemInfo;
        ListingBuilder listBuilder = ListingBuilder.New();
        // The header sits one level below the root: the default root of 0 gives a level-1 header.
        listBuilder.SetHeader(Header.Create(rootHeaderLevel + 1, $"Info Target System for project {project.Name}"));
        listBuilder.AddItem($"Name = {target.Name}");
        listBuilder.AddItem($"Communication Type = {target.CommunicationType}");
        listBuilder.AddItem($"Target System Model = {target.TargetSystemModel}");

        // Models whose numeric value is 800000 or 900000 stop after the three common items, with
        // no connection details.
        if ((int)target.TargetSystemModel == 800_000 || (int)target.TargetSystemModel == 900_000) return listBuilder;

        // TwinCAT3 (ADS) lists the PLC port and AMS Net ID and returns before the OPC UA items.
        if (target.TargetSystemModel == Bridelor.Project.Model.Types.TargetSystemModel.BeckhoffTwinCAT3)
        {
            listBuilder.AddItem($"PLC Port = {target.TwinCatPlcPort}");
            listBuilder.AddItem($"AMS NET ID = {target.TwinCatAmsNetId}");
            return listBuilder;
        }
        // Any other model falls through to here and gets the OPC UA address, security policy and
        // security mode.
        listBuilder.AddItem($"OPC UA Address = {target.OpcUaAddress}");
        listBuilder.AddItem($"OPC UA Security Policy = {target.OpcUaSecurityPolicy}");
        listBuilder.AddItem($"OPC UA Security Mode = {target.OpcUaSecurityMode}");
        return listBuilder;
    }
    public static string CreateMarkDownTargetSystemInfo(BridelorProject project)
    {
        // Interpolation uses the builder's own ToString text, and Build is not called here.
        return $"{CreateMarkDownTargetSystemInfoListing(project)}";
    }
}
