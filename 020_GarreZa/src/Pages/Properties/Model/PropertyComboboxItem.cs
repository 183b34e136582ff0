/*
 * Telerik combo box item that carries a Guid and display text and is built only through Create.
 * ToString returns DisplayText, so converting the item to a string yields that text.
 */
using Telerik.Windows.Controls;

namespace GarreZa.Pages.Properties.Model;

internal class PropertyComboboxItem : RadComboBoxItem
{
    public Guid Id { get; init; }

    public string DisplayText { get; init; }

    public override string ToString()
    {
        return DisplayText;
    }

    private PropertyComboboxItem(Guid id, string displayText)
    {
        Id = id;
        DisplayText = displayText;
    }

    public static PropertyComboboxItem Create(Guid id, string displayText)
    {
        return new PropertyComboboxItem(id, displayText);
    }
}
