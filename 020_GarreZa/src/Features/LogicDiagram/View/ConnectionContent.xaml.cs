/*
 * A user control that shows one diagram connection as a button labelled with the given display
 * name, and keeps that connection's id and type alongside it.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.LogicDiagram.View;

[DebuggerDisplay("{DebuggerDisplay,nq}")]
public partial class ConnectionContent : UserControl
{
    internal ConnectionContent(ConnectionInfo info, string displayName)
    {
        InitializeComponent();
        Info = info;
        ButtonConnection.Content = displayName;
        DisplayName = displayName;

        // Connections of unknown type are still built but take no layout space.
        if (Info.Type == DiagramConnectionType.NoneOrUnknown)
        {
            Visibility = Visibility.Collapsed;
        }
    }

    internal ConnectionInfo Info { get; set; }

    internal string DebuggerDisplay => $"{DisplayName}({Info.Id})";

    internal string DisplayName { get; }
}
