/*
 * Code-behind for the detail editor of one cmz table entry. The constructor builds the view model
 * from the group collection id, the entry and the list of all entries. It then binds the name box
 * with a uniqueness rule and a PLC-name rule, and locks editing for function-type entries. Name
 * edits (on focus loss), real type changes and group changes reported by the view model are all
 * forwarded to listeners through DetailsUpdated. Control handlers are attached in Loaded, and
 * Dispose removes them together with the view model subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Calsavex.Wpf.View;
using GarreZa.Features.CMZ.Model;
using GarreZa.Features.CMZ.ViewModel;
using GarreZa.Features.CMZ.Validation;
using GarreZa.Validations;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.CMZ.View;

public partial class CmzDetailsView : UserControlBase
{
    #region Fields

    private readonly CmzDetailsViewModel _vm;

    #endregion Fields

    #region Events

    public EventHandler<CmzTableEntry> DetailsUpdated;
    public EventHandler<CmzTableEntry> PlcTypeChanged;

    #endregion Events

    #region Constructors

    public CmzDetailsView(GroupInfoCollectionId groupCollectionId, CmzTableEntry cmz, ObservableCollection<CmzTableEntry> cmzNames)
    {
        InitializeComponent();

        // _vm must be assigned before AddNameValidationRule, because the rule reads _vm.Cmz and
        // _vm.Cmzs.
        _vm = this.Initialize<CmzDetailsViewModel, (GroupInfoCollectionId groupCollectionId, CmzTableEntry cmz, ObservableCollection<CmzTableEntry> cmzNames)>((groupCollectionId, cmz, cmzNames));
        _vm.GroupChanged += GroupChanged;

        AddNameValidationRule(TextBoxName);
        
        SetReadOnly(cmz);
    }

    private void SetReadOnly(CmzTableEntry cmz)
    {
        // Only Function entries are locked. The name and error delay boxes stay focusable but
        // read-only, while the type combo box and the three check boxes are disabled; other
        // entries keep their XAML state.
        if (cmz.SpecialCmzType == SpecialCmzType.Function)
        {
            TextBoxName.IsReadOnly = true;
            TextBoxErrorDelay.IsReadOnly = true;

            ComboBoxType.IsEnabled = false;
            CheckBoxInverted.IsEnabled = false;
            CheckBoxDeclarationHardwareInput.IsEnabled = false;
            CheckBoxAutoReset.IsEnabled = false;
        }
    }

    /// <summary>
    /// The binding is built in code so the rule instance can be given the entry and the list. With
    /// the PropertyChanged trigger the rules run on every keystroke, and Cmz.Name is only updated
    /// when the rules pass.
    /// </summary>
    private void AddNameValidationRule(TextBox textBox)
    {
        //Create the validationRule and set the cmz and cmzList
        var binding = new Binding("Cmz.Name")
        {
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            ValidatesOnExceptions = true,
            NotifyOnValidationError = true
        };

        // The rule gets the shared collection from the view model, so the uniqueness check sees
        // the list as it is at validation time.
        var validationRule = new CmzUniqueNameValidationRule
        {
            Cmz = _vm.Cmz,
            Cmzs = _vm.Cmzs
        };

        binding.ValidationRules.Add(validationRule);
        // Für sonstige XML-Zeichen wird das kaputt ins XML geschrieben und es kommt zu einem Deserialisierungsfehler, das gilt auch für
        // die Gruppenkategorie. HMI Text ist aber ausdrüclich von der Validierung ausgenommen, da in PLC CMZ-Arrays ein
        // Gruppierung in CMZ und HMI einstellbar ist und deshalb durchaus abweichende Namen zulässig sind.
        binding.ValidationRules.Add(new PlcConformNameRule());

        textBox.SetBinding(TextBox.TextProperty, binding);
    }

    #endregion Constructors

    #region Eventhandlers

    private void TextBoxName_LostFocus(object sender, RoutedEventArgs e)
    {
        DetailsUpdated?.Invoke(this, _vm.Cmz);
    }

    /// <summary>
    /// Calling UpdateSource pushes the current text through the rules at once, so an invalid stored
    /// name is marked as soon as the view is shown.
    /// </summary>
    private void UserControlBase_Loaded(object sender, RoutedEventArgs e)
    {
        // Wird hier aufgerufen, da ansonsten nach dem Starten der Anwendung, der Fehler nicht gleich angezeigt wird.
        ValidateName();
        ComboBoxType.SelectionChanged += ComboBoxType_SelectionChanged;
        TextBoxName.LostFocus += TextBoxName_LostFocus;
    }

    private void ComboBoxType_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // A change is reported only when there is both an old and a new item and they differ. The
        // initial selection, where nothing is removed, does not raise DetailsUpdated.
        if (e.AddedItems.Count > 0 &&
            e.RemovedItems.Count > 0)
        {
            if (e.AddedItems[0] != e.RemovedItems[0])
            {
                DetailsUpdated?.Invoke(this, _vm.Cmz);
            }
        }
    }

    /// <summary>
    /// Relays the entry passed by the view model, not _vm.Cmz.
    /// </summary>
    private void GroupChanged(object sender, CmzTableEntry e)
    {
        DetailsUpdated?.Invoke(this, e);
    }
    #endregion Eventhandlers

    #region Private Methods

    private void ValidateName()
    {
        var textBoxTextBindingExpression = TextBoxName.GetBindingExpression(TextBox.TextProperty);

        // The null check covers a text box that has no binding.
        textBoxTextBindingExpression?.UpdateSource();
    }

    #endregion Private Methods

    #region IDisposable

    /// <summary>
    /// Unhooks both control handlers and the view model event before disposing the view model.
    /// </summary>
    public void Dispose()
    {
        base.Dispose();
        ComboBoxType.SelectionChanged -= ComboBoxType_SelectionChanged;
        TextBoxName.LostFocus -= TextBoxName_LostFocus;
        _vm.GroupChanged -= GroupChanged;
        _vm.Dispose();
    }

    #endregion IDisposable
}
