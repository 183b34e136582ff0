/*
 * Code-behind for the control toolbox. The constructor gets its model, builds the XAML, and then
 * fills the model's palette. The drag starts only after the XAML is loaded. Moving the mouse over
 * the list while the left button is held starts a move drag of the selected palette element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GarreZa.Hmi.Controls.Wpf.Entities;
using Calsavex.Wpf.View;
using GarreZa.Hmi.Controls.Wpf.Entities.UIEditorElements;

namespace GarreZa.Hmi.Controls.Wpf.ControlToolbox;

public partial class ControlToolbox
{
    private readonly ControlToolboxModel _vm;

    /// <summary>
    /// The default is null. AffectsRender re-renders the control when a different brush is
    /// assigned. SubPropertiesDoNotAffectRender means changing a property inside the same brush
    /// does not cause a re-render through this metadata.
    /// </summary>
    public static readonly DependencyProperty IconFillColorProperty = DependencyProperty.Register(nameof(IconFillColor), typeof(Brush), 
        typeof(ControlToolbox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender
                                                                   | FrameworkPropertyMetadataOptions.SubPropertiesDoNotAffectRender));
    
    public Brush IconFillColor
    {
        get => (Brush)GetValue(IconFillColorProperty);
        set => SetValue(IconFillColorProperty, value);
    }
    
    public ControlToolbox()
    {
        _vm = Initialize<ControlToolboxModel>();
        InitializeComponent();
        _vm.InitializeDragElements();
    }

    private void PresetEditorElements_MouseMove(object sender, MouseEventArgs e)
    {
        
    }
    
    private void ListBox_MouseMove(object sender, MouseEventArgs e)
    {
        if (e.LeftButton == MouseButtonState.Pressed)
        {
            if (sender is ListBox nativeButton)
            {
                // The payload uses the Serializable format and pairs the selected element with the
                // pointer position relative to the whole toolbox. DoDragDrop blocks until the drop
                // ends. A null selection is passed on as null.
                DragDrop.DoDragDrop(nativeButton,new DataObject(DataFormats.Serializable,
                    DragDropInformation.Create((UIEditorElement)nativeButton.SelectedItem , e.GetPosition(this))), DragDropEffects.Move);
            }
        }
    }
}
