namespace GarreZa.Function.Library.ViewModel;

/// <summary>
/// One choice of a combo box: the id of the chosen item and the text shown for it.
/// </summary>
internal class ComboBoxEntry
{
    public Guid Id { get; set; }

    public string DisplayText { get; set; }
}
