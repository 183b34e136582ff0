/*
 * Grid view for the recipes of a BridelorCreatorHwZone. Assigning BridelorCreatorSequence stores
 * the zone, binds RadGridViewRecipes to its Recipes and enables row reordering. Column generation
 * swaps bool columns for checkbox columns and enum columns for combo boxes listing every enum
 * value. It makes the mode and Expression columns read-only while a row's IsDigitalModeActive is
 * true, and drops AutoReset and ErrorDelay. New rows are BridelorCreatorCMZ objects numbered from
 * the zone's TcmzFatalFaults count, and Ctrl+V splits clipboard text into non-empty lines and
 * hands each line to AddPastedRow.
 */
using Calsavex.Wpf.View;
using Bridelor.Core;
using GarreZa.Pages.SequenceEditors.ViewModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Data;

using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.SequenceEditors.View;

public partial class HwZoneRecipesView : UserControlBase
{
    /// <summary>
    /// Backing field for BridelorCreatorSequence. It stays null until that property is set, and the
    /// add-row handler reads it.
    /// </summary>
    private BridelorCreatorHwZone BridelorCreatorHwZone;

    public HwZoneRecipesView()
    {
        this.InitializeComponent();
        this.Initialize<HwZoneRecipesViewModel>();
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        // Either Ctrl key counts, and e.Key must also be V, so only Ctrl+V enters the paste path
        // and other Ctrl combinations are ignored.
        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
        {
            if (e.Key == Key.V)
            {
                // Paste.
                string resultText = Clipboard.GetText();

                // Splitting on Environment.NewLine and dropping empty entries means that on
                // Windows the text "a\r\n\r\nb" gives two lines, "a" and "b".
                string[] lines = resultText.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                if (lines != null)
                {
                    foreach (var line in lines)
                    {
                        AddPastedRow(line);
                    }
                }
            }
        }
    }

    public BridelorCreatorHwZone BridelorCreatorSequence
    {
        get { return BridelorCreatorHwZone; }
        // Each assignment rebinds the grid, and a null value throws when InitView reads Recipes.
        set
        {
            BridelorCreatorHwZone = value;
            InitView(BridelorCreatorHwZone);
        }
    }

    private void InitView(BridelorCreatorHwZone hwZone)
    {
        RadGridViewRecipes.ItemsSource = hwZone.Recipes;
        RowReorderBehavior.SetIsEnabled(RadGridViewRecipes, true);
    }


    /// <summary>
    /// Both grids use this handler. BridelorCreatorSequence must be set before a row is added.
    /// </summary>
    private void RadGridViewRecipes_OnAddingNewDataItem(object sender, GridViewAddingNewEventArgs e)
    {
        // IDs start at Count + 1. With three TcmzFatalFaults, the new row gets ID 4, HmiText "CMZ
        // 4" and VariableName "xCMZ_4".
        var indexId = BridelorCreatorHwZone.TcmzFatalFaults.Count + 1;
        e.NewObject = new BridelorCreatorCMZ()
        {
            ID = indexId,
            HmiText = "CMZ " + indexId,
            VariableName = "xCMZ_" + indexId,
        };
    }

    private void RadGridViewRecipes_AutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
    {
        if (e.ItemPropertyInfo.PropertyType == typeof(bool))
        {
            // The binding is rebuilt from the generated column's member path, so the replacement
            // column edits the same property.
            var columnBinding = new Binding(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
            var st = new GridViewCheckBoxColumn { DataMemberBinding = columnBinding };
            st.AutoSelectOnEdit = true;
            e.Column = st;
        }

        if (e.ItemPropertyInfo.PropertyType == typeof(ParameterTwinCatType))
        {
            var columnBinding = new Binding(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
            var st = new GridViewComboBoxColumn { DataMemberBinding = columnBinding };
            st.ItemsSource = Enum.GetValues(typeof(ParameterTwinCatType));
            e.Column = st;
        }

        if (e.ItemPropertyInfo.PropertyType == typeof(CMZExpressionMode))
        {
            var columnBinding = new Binding(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
            var st = new GridViewComboBoxColumn { DataMemberBinding = columnBinding };
            // The binding resolves against each row, so a row whose IsDigitalModeActive is true
            // cannot edit its mode.
            st.IsReadOnlyBinding = new Binding(nameof(BridelorCreatorCMZ.IsDigitalModeActive));
            st.ItemsSource = Enum.GetValues(typeof(CMZExpressionMode));
            e.Column = st;
        }

        if (e.ItemPropertyInfo.Name == "Expression")
        {
            var disabledBinding = new Binding(nameof(BridelorCreatorCMZ.IsDigitalModeActive));
            if (e.Column is GridViewDataColumn column)
            {
                column.IsReadOnlyBinding = disabledBinding;
            }
        }

        // Cancelling stops these two properties from getting any column at all.
        if (e?.ItemPropertyInfo.Name == "AutoReset" || e?.ItemPropertyInfo.Name == "ErrorDelay")
        {
            e.Cancel = true;
        }
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
    }
    
    private void AddPastedRow(string line)
    {
    }
}
