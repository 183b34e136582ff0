/*
 * Lists OPC UA nodes by recursively browsing forward hierarchical references from one start node
 * below the Objects folder. The public BrowseAllNodes chooses that start node, and the private
 * overload walks down from it. It does not descend into nodes whose browse name is in a static
 * ignore set that every instance shares.
 */
using Opc.Ua;
using Opc.Ua.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Calsavex.Connectivity.Plc.Opc
{
    internal class OpcNodeBrowser
    {
        /// <summary>
        /// Matching is by exact, case-sensitive browse name. Ignored nodes still appear in the
        /// result; only their children are not browsed. Names added through
        /// AddNamesToIgnoreForBrowsing stay for the life of the process and affect every browser.
        /// </summary>
        private static HashSet<string> BrowserNamesToIgnore = new HashSet<string>() { "datalayer", "devices", "diagnosis", "framework", "opcuaserver", "scheduler", "script", "trace", "types", "admin","Server" };

        internal void AddNamesToIgnoreForBrowsing(params string[] namesToIgnore)
        {
            foreach (var item in namesToIgnore)
            {
                BrowserNamesToIgnore.Add(item);
            }
        }

        internal ReferenceDescriptionCollection BrowseAllNodes(ISession session)
        {
            Browser browser = new Browser(session);
            browser.MoreReferences += Browser_MoreReferences;
            browser.ReferenceTypeId = ReferenceTypeIds.HierarchicalReferences;
            browser.BrowseDirection = BrowseDirection.Forward;
            
            var references = browser.Browse(Objects.ObjectsFolder);

            // Starts from the Objects folder child named "Configuration", otherwise from its first
            // child; if the Objects folder has no children, references[0] throws.
            var index = references.FindIndex((b) => b.BrowseName.Name == "Configuration");

            if(index == -1)
            {
                index = 0;
            }
            return BrowseAllNodes(references[index], session);
        }

        private void Browser_MoreReferences(Browser sender, BrowserEventArgs e)
        {
            
        }

        private ReferenceDescriptionCollection BrowseAllNodes(ReferenceDescription rootRef, ISession session)
        {
            ReferenceDescriptionCollection allNodes = new ReferenceDescriptionCollection();
            var referenceId = ExpandedNodeId.ToNodeId(rootRef.NodeId, session.NamespaceUris);
            // Makes one browse call per node, including reference subtypes and returning only
            // Variable, Object and Method nodes. The start node itself is not in the output, which
            // lists a node's direct children first and then each child's subtree in turn.
            var result = session.Browse(null, null, referenceId, 0, BrowseDirection.Forward, ReferenceTypeIds.HierarchicalReferences, true, (uint)(NodeClass.Variable | NodeClass.Object | NodeClass.Method), out var continuationPoint, out var references);
            
            if (references != null)
            {
                allNodes.AddRange(references);
                foreach (ReferenceDescription reference in references)
                {
                    if(!BrowserNamesToIgnore.Contains(reference.BrowseName.Name))
                    {
                        allNodes.AddRange(BrowseAllNodes(reference, session));
                    }
                }
            }

            return allNodes;
        }
    }
}
