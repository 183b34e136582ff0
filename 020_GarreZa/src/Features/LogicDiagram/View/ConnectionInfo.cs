/*
 * Holds the id and type pair that identifies one logic diagram connection.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.LogicDiagram.View;

internal class ConnectionInfo
{
    public LogicDiagramConnectionId Id { get; set; }
    public DiagramConnectionType Type { get; set; }
}
