/*
 * View model behind the rename dialog, holding the edited name and an optional plant and raising
 * change notifications only when either value actually changes. ValidationSucceeds first
 * normalizes the name by trimming it and collapsing runs of spaces. It then rejects the name with
 * an alert for reserved words, for names already used by a sequence or hardware zone in the plant,
 * for dots, and for leading or trailing underscores. Only after every check passes is the
 * normalized text written back to Name, so the caller reads the cleaned value.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Wpf.ViewModel;
using Bridelor.Core;

namespace GarreZa.Features.Rename.ViewModel;


internal class RenameSequenceViewModel : ViewModelBase
{
    private string _name = String.Empty;

    private BridelorCreatorPlant? _plant;
    public BridelorCreatorPlant? Plant
    {
        get => _plant;
        set
        {
            // Returning on an equal value avoids sending a redundant change notification.
            if (Equals(_plant, value))
            {
                return;
            }

            _plant = value;
            OnPropertyChanged(nameof(Plant));
        }
    }

    public override void Dispose()
    {
    }

    public override void Initialize()
    {
    }

    public override Task InitializeAsync()
    {
        return Task.CompletedTask;
    }

    [Notify]
    public string Name
    {
        get => _name;
        set
        {
            if (value != _name)
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
    }

    public virtual bool ValidationSucceeds()
    {
        // Example: "  Pump   Line " becomes "Pump Line". Only runs of space characters are
        // collapsed, and tabs inside the name are kept.
        var cleanNewName = Regex.Replace(Name.Trim(), "[ ]{2,}", " ");

        // reserved names
        if ((cleanNewName.ToLower() == "global") ||
            (cleanNewName.ToLower() == "driver") ||
            (cleanNewName.ToLower() == "tcmz") ||
            (cleanNewName.ToLower() == "plant"))
        {
            // Reserved words are matched case-insensitively, so "Global" or "PLANT" are rejected
            // as well.
            BridelorMessageBox.ShowAlertMessage("The Name '" + cleanNewName + "' is a reserved system name! Please choose another one.");
            return false;
        }

        // Plant available?
        if (Plant is not null)
        {
            // Name schon im Plant vorhanden?
            if (Plant.AllSequences.Any(s => s.Name == cleanNewName))
            {
                // The sequence and hardware-zone comparisons are exact and case-sensitive, and
                // both are skipped when no plant is set.
                BridelorMessageBox.ShowAlertMessage("Sequence name " + cleanNewName + " already exists! Please choose another one.");
                return false;
            }

            // HwZone als Instanz für eine HW Zone
            if (Plant.AllHwZones.Any(s => s.Name == cleanNewName))
            {
                BridelorMessageBox.ShowAlertMessage("The name " + cleanNewName + " is already in use in a hardware zone! Please choose another one.");
                return false;
            }
        }

        // Check for '.' in name, this is not allowed as the exchange engine stops rolling back the changes if an exception occured 
        // See Ticket 18385
        if (cleanNewName.Contains("."))
        {
            BridelorMessageBox.ShowAlertMessage("Please don't use dots \".\" in the name!");
            return false;
        }

        // An underscore inside the name, as in "a_b", is still accepted.
        if (cleanNewName.StartsWith("_") || cleanNewName.EndsWith("_"))
        {
            BridelorMessageBox.ShowAlertMessage("Underscores at the begin or end of the sequence name are not allowed because of PLCopen restrictions!");
            return false;
        }

        // No more double whitespaces in name
        var regOptions = new RegexOptions();
        var regEx = new Regex("[ ]{2,}", regOptions);
        cleanNewName = regEx.Replace(cleanNewName, " ");
        // Writing the value back raises a Name change only when normalization altered the text,
        // for example after trimming.
        Name = cleanNewName;

        return true;
    }
}
