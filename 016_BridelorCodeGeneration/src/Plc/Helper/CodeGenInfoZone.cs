using System.Text;

using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;


namespace Bridelor.CodeGeneration.Plc.Helper;

#region Haupt-Elemente


/// <summary>
/// Hält die allgemeinen Information für eine Zone
/// </summary>
public record CodeGenInfoZone
{

    #region öffentliche Properties

    /// <summary>
    /// Die ID von der die Info abgefragt wird
    /// </summary>
    public ZoneId Id { get; init; }

    /// <summary>
    /// Auf welcher Hierarchieebene existiert diese Info?
    /// </summary>
    internal Bridelor.CodeGeneration.Common.CodeGenHierarchyInfo ParentInfo { get; init; }

    /// <inheritdoc cref="IZone.ObjectName"/>
    public string Name { get; init; }


    /// <summary>
    /// Der HMI-Text an der zone
    /// </summary>
    internal string HmiButtonVariableFullyQualified { get; init; }


    /// <summary>
    /// Der Einfache BTN-Name für den Button
    /// </summary>
    internal string HmiButtonVariable { get; init; }

    /// <summary>
    /// Der Einfache BTN-Name für den Button
    /// </summary>
    internal string HmiButtonText { get; init; }


    /// <summary>
    /// Der HMI-Text an der zone
    /// </summary>
    public string HmiDisplayText { get; init; }


    /// <summary>
    /// Der Feedback-Eingangsbit-Variable der Zone (Wenn nicht null oder leer dann hat die Zone ein Input-Feedback)
    /// </summary>
    internal string HmiInputFeedBackVariableFullyQualified { get; init; }

    /// <summary>
    /// Der Feedback-Ausgangsbit-Variable der Zone (Wenn nicht null oder leer dann hat die Zone ein Output-Feedback)
    /// </summary>
    internal string HmiOutputFeedBackVariableFullyQualified { get; init; }




    /// <summary>
    /// Gets the index of the zone value used in array-based connections to zones of the same type as this zone
    /// </summary>
    public int ZoneValueIndex { get; init; }

    /// <summary>
    /// Gets the index of the lamp array item, if output feedback exists for this zone. Otherwise, this value is -1
    /// </summary>
    public int LampIndex { get; init; }

    /// <summary>
    /// Gets the index of the lamp pair array item, if output feedback exists for this zone and zone pairs is enabled of this zone. Otherwise, this value is -1
    /// </summary>
    public int LampPairIndex { get; set; }

    /// <summary>
    /// Gets a value indicating whether a pair-check should be done for this zone
    /// </summary>
    public bool PairCheck { get; set; }

    /// <summary>
    /// Gets an idenifier of a group of checked zones.
    /// This allows checking more than two zones for illegal pairings at once.
    /// Therefore, all zones that should be checked together must share a common understanding of this value and have this value set to the same value.
    /// </summary>
    public int PairCheckGroup { get; set; }

    #endregion

    #region öffentliche Eigenschaften



    /// <summary>
    /// Hat die Zone einen Button im HMI
    /// </summary>
    internal bool HmiButton { get; init; }

    /// <summary>
    /// Ist die zone von der Generierung ausgeschlossen
    /// </summary>
    internal bool IsExcluded { get; init; }

    /// <summary>
    /// Ist dies eine system zone
    /// </summary>
    internal bool IsSystemZone { get; init; }




    /// <summary>
    /// Ist die Zone ein Entscheidungspfad (Gefühlt Fehler in der Entwicklung, kann bei overrun vorkommen...Timingproblem)
    /// </summary>
    internal bool IsADecisionPath { get; init; }
    /// <summary>
    /// Ist die Zone eine Entscheung (Eine Entscheidung von links nach rechts, das Verhalten bei einem Overrun kann hier unterstützen, welcher weg genommen werden soll)
    /// </summary>
    internal bool IsDecision { get; init; }

    /// <summary>
    /// Ist die Zone über einen Treiber verbunden (Zur Generierung der Behandlung des Treibers)
    /// </summary>
    internal bool IsDriverConnected { get; init; }

    /// <summary>
    /// Der <see cref="ZoneType"/>
    /// </summary>
    internal ZoneType Type { get; init; }

    /// <summary>
    /// Der <see cref="SystemZoneType"/>
    /// </summary>
    internal SystemZoneType SystemZoneType { get; init; }



    /// <summary>
    /// Alle weitere/spezifische Information zum Encoder Typ....
    /// </summary>
    internal CodeGenInfoZoneSpecific SpecificInfo { get; init; }


    #endregion
}
#endregion
