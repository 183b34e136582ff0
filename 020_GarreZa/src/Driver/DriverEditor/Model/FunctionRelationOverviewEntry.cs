/*
 * Represents one relation row: ids of both ends, a name, and an optional WPF Canvas icon for each
 * end.
 */
using System.Windows.Controls;

namespace GarreZa.Driver.DriverEditor.Model;

public class FunctionRelationOverviewEntry
{
	#region Properties

	public RelationEntryId IdFrom {get; set;}
	public RelationEntryId IdTo {get; set;}
	public string Name {get; set;}
	public Canvas? IconFrom {get; set;}
	public Canvas? IconTo {get; set;}

	#endregion
}
