/*
 * Hosts a user control that implements IPropertyEditor and whose only added state is the
 * PropertyItem held in Item, which nothing here reads or writes.
 */
using GarreZa.Controls.PropertyGrid.Editor;
using System.Windows;
using System.Windows.Controls;

namespace GarreZa.Controls.PropertyGrid.Editor;

/// <summary>
/// Interaction logic for CustomTextEditor.xaml
/// </summary>
public partial class CustomTextEditor : UserControl, IPropertyEditor {



    public CustomTextEditor() {
        InitializeComponent();


    }




    public PropertyItem Item {

        get;

        set;

    }
}
