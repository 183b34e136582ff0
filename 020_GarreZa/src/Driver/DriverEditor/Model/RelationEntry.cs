/*
 * Data holder pairing an id and a name with a WPF Canvas as icon.
 */
using System.Windows.Controls;

namespace GarreZa.Driver.DriverEditor.Model
{
  public class RelationEntry
  {
    public RelationEntryId Id { get; set; }
    public string Name { get; set; }
    public Canvas Icon { get; set; }
  }
}
