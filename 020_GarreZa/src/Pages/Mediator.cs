/*
 * Keeps an HMI page designer in step across a header view (ribbon tab and two color pickers), a
 * Telerik RadDiagram view and the page item's list of shape binds, each bind matched to its shape
 * by Id. The constructor hooks both views back to this object and restores any saved diagram XML,
 * re-applying tooltips and backgrounds from the binds. The lamp, label, button, text and switching
 * picture Add methods each create a shape with defaults and record a bind for it. Work done in
 * dialogs finishes in Closed or FileOk handlers, which write the diagram back through
 * SaveDiagramXML. Selection changes decide whether the color pickers are enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using Bridelor.Core.BridelorCreatorTypes.HMIPage;
using GarreZa.Pages.HmiPages;
using GarreZa.Pages.HmiPages.View;
using GarreZa.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.Forms.MessageBox;

namespace GarreZa.Pages;

/// <summary>
/// Single owner of the bind list for one page: every lookup is a FirstOrDefault on ShapeId, so a
/// shape with no bind gets only the fallback behaviour of each method.
/// </summary>
public class Mediator
{
    /// <summary>
    /// Header view: gives the ribbon tab title and the background and foreground color pickers.
    /// </summary>
    private readonly HmiPageHeaderView _header;
    /// <summary>
    /// Diagram view whose RadDiagram holds the shapes that the binds refer to.
    /// </summary>
    private readonly HmiPageDiagramView _diagram;
    /// <summary>
    /// Page model that owns DiagramXML and ShapeBinds, read and written here.
    /// </summary>
    private readonly HMIPageItem _hmiPageItem;

    /// <summary>
    /// Both views get this instance as their Mediator so they can call back. InitDiagram runs last
    /// because it needs all three fields set.
    /// </summary>
    public Mediator(HmiPageHeaderView header, HmiPageDiagramView diagram, HMIPageItem hmiPageItem)
    {
        _header = header;
        _header.Mediator = this;
        _diagram = diagram;
        _diagram.Mediator = this;
        _hmiPageItem = hmiPageItem;
        InitDiagram();
    }

    private void InitDiagram()
    {
        _header.RadRibbonTabHmiDesigner.Header = _hmiPageItem.Name;

        // With a null or empty DiagramXML the diagram is left as it is and the pickers stay in
        // whatever state they already have.
        if (!string.IsNullOrEmpty(_hmiPageItem.DiagramXML))
        {
            _diagram.RadDiagram.Items.Clear();
            _diagram.RadDiagram.Load(_hmiPageItem.DiagramXML);

            // Loaded shapes carry the Ids saved in the XML, and these must match the binds'
            // ShapeIds to be restyled. Shapes with no bind, such as static images, keep their
            // loaded look.
            InitShapes(_diagram.RadDiagram.Items.OfType<RadDiagramShapeBase>().ToList());
            // Nothing is selected straight after a load, so the pickers start out disabled.
            DisableColorPickers();
        }
    }
    /// <summary>
    /// Removes only the binds of the selected shapes, not the shapes. It reads the current
    /// selection, so it has an effect only while the shapes being deleted are still selected. An
    /// empty selection does nothing.
    /// </summary>
    public void DeleteShapes()
    {
        if (_diagram.RadDiagram.SelectedItems.Any())
        {
            foreach (var shape in _diagram.RadDiagram.SelectedItems.OfType<RadDiagramShapeBase>())
            {
                var shapeBind = _hmiPageItem.ShapeBinds.FirstOrDefault(sb => sb.ShapeId == shape.Id);
                if (shapeBind != null)
                {
                    _hmiPageItem.ShapeBinds.Remove(shapeBind);
                }
            }
        }
    }
    /// <summary>
    /// Re-applies the state that the diagram XML alone does not restore: the tooltip from the
    /// bind's Tag, plus the background for lamps and switching images.
    /// </summary>
    private void InitShapes(List<RadDiagramShapeBase> shapes)
    {
        foreach (var shape in shapes)
        {
            var shapeBind = _hmiPageItem.ShapeBinds.FirstOrDefault(sb => sb.ShapeId == shape.Id);
            if (shapeBind != null)
            {
                SetShapeTagAndTooltip(shape, shapeBind);
                // A switching image always starts on BrushOn, whatever BrushBackgroundOn holds. A
                // lamp's brush is rebuilt from the stored Background color. Other types keep the
                // background loaded from XML.
                switch (shapeBind.Type)
                {
                    case HMIBindItem.ShapeType.SwitchingImage:
                        shape.Background = shapeBind.BrushOn;
                        break;
                    case HMIBindItem.ShapeType.Lamp:
                        shape.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)shapeBind.Background);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// The tooltip shows the bound Tag when there is one. Without a Tag, labels get no tooltip and
    /// every other type shows the "No binding" placeholder.
    /// </summary>
    private void SetShapeTagAndTooltip(RadDiagramShapeBase shape, HMIBindItem shapeBind)
    {
        if (shapeBind.Tag != null)
        {
            shape.ToolTip = shapeBind.Tag.ToString();;
        }
        else
        {
            if (shapeBind.Type != HMIBindItem.ShapeType.Label)
            {
                shape.ToolTip = "No binding";
            }
        }
    }
    /// <summary>
    /// The bind's Background and Foreground match the brushes set on the shape, so a color picker
    /// bound to the bind starts at the colors the shape shows. This method does not call
    /// SaveDiagramXML, so DiagramXML changes only at a later save.
    /// </summary>
    public void AddLampShape()
    {
        var lamp = new RadDiagramShape
        {
            Width = 100,
            Height = 100,
            Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green),
            BorderThickness = new System.Windows.Thickness(0),
            StrokeThickness = 0,
            Geometry = ShapeFactory.GetShapeGeometry(FlowChartShapeType.StartShape),
            Content = "No binding",
            Foreground = System.Windows.Media.Brushes.White,
            ToolTip = "No binding"
        };

        _hmiPageItem.ShapeBinds.Add(new HMIBindItem
        {
            ShapeId = lamp.Id,
            Background = System.Windows.Media.Colors.Green,
            Foreground = System.Windows.Media.Colors.White,
            Type = HMIBindItem.ShapeType.Lamp
        });
        _diagram.RadDiagram.AddShape(lamp, null);
    }
    /// <summary>
    /// A label gets fixed content "Label" and no tooltip, which matches SetShapeTagAndTooltip
    /// leaving unbound labels without one. AddBind refuses labels.
    /// </summary>
    public void AddLabelShape()
    {
        var text = new RadDiagramTextShape
        {
            Height = 40,
            Width = 100,
            Background = System.Windows.Media.Brushes.LightGray,
            Foreground = System.Windows.Media.Brushes.Black,
            FontSize = 14,
            Content = "Label"
        };

        _hmiPageItem.ShapeBinds.Add(new HMIBindItem
        {
            ShapeId = text.Id,
            Background = System.Windows.Media.Colors.LightGray,
            Foreground = System.Windows.Media.Colors.Black,
            Type = HMIBindItem.ShapeType.Label
        });
        _diagram.RadDiagram.AddShape(text, null);
    }
    /// <summary>
    /// Same pattern as the lamp, with a terminator geometry, a 70 by 50 size and a DeepSkyBlue fill
    /// recorded as a Button bind.
    /// </summary>
    public void AddButtonShape()
    {
        var button = new RadDiagramShape
        {
            Width = 70,
            Height = 50,
            Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DeepSkyBlue),
            BorderThickness = new System.Windows.Thickness(0),
            StrokeThickness = 0,
            Geometry = ShapeFactory.GetShapeGeometry(FlowChartShapeType.TerminatorShape),
            Content = "No binding",
            Foreground = System.Windows.Media.Brushes.Black,
            ToolTip = "No binding"
        };

        _hmiPageItem.ShapeBinds.Add(new HMIBindItem
        {
            ShapeId = button.Id,
            Background = System.Windows.Media.Colors.DeepSkyBlue,
            Foreground = System.Windows.Media.Colors.Black,
            Type = HMIBindItem.ShapeType.Button
        });
        _diagram.RadDiagram.AddShape(button, null);
    }
    /// <summary>
    /// Unlike the label, a text box starts with the "No binding" placeholder. The bind Closed
    /// handler clears it once a Tag is set.
    /// </summary>
    public void AddTextShape()
    {
        var text = new RadDiagramTextShape
        {
            Height = 40,
            Width = 100,
            Background = System.Windows.Media.Brushes.White,
            Foreground = System.Windows.Media.Brushes.Black,
            FontSize = 14,
            Content = "No binding",
            ToolTip = "No binding"
        };

        _hmiPageItem.ShapeBinds.Add(new HMIBindItem
        {
            ShapeId = text.Id,
            Background = System.Windows.Media.Colors.White,
            Foreground = System.Windows.Media.Colors.Black,
            Type = HMIBindItem.ShapeType.TextBox
        });
        _diagram.RadDiagram.AddShape(text, null);
    }
    /// <summary>
    /// The empty shape (no background) and its bind are added before the picture dialog opens. The
    /// Closed handler then keeps or removes both, depending on the dialog result.
    /// </summary>
    public void AddSwitchingPicture()
    {
        var shape = new RadDiagramShape()
        {
            Height = 100,
            Width = 100,
            X = 10,
            Y = 10,
            BorderThickness = new System.Windows.Thickness(0),
            StrokeThickness = 0,
            IsEditable = false
        };
        _diagram.RadDiagram.AddShape(shape, null);

        var shapeBind = new HMIBindItem()
        {
            ShapeId = shape.Id,
            Type = HMIBindItem.ShapeType.SwitchingImage
        };
        _hmiPageItem.ShapeBinds.Add(shapeBind);

        var window = new ContainerWindow(
            ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(HmiPagesResource.HMIPageSwitchingPicturesView_Title,""),
            new HmiPageSwitchingPicturesView(shapeBind));

        // The handler is attached before ShowDialog because ShowDialog blocks until the window has
        // closed.
        window.Closed += ContainerWindowHmiPageSwitchingPicturesView_Closed;
        window.Owner = Global.MainWindow;
        window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        window.ShowDialog();
    }
    /// <summary>
    /// Finds the shape by the edited bind's ShapeId. On OK the shape is painted with BrushOn.
    /// Otherwise the shape and its bind are both removed. Either way the diagram is saved. If the
    /// shape is no longer on the diagram, nothing changes and nothing is saved.
    /// </summary>
    private void ContainerWindowHmiPageSwitchingPicturesView_Closed(object? sender, EventArgs e)
    {
        if (sender is ContainerWindow containerWindow)
        {
            var containerWindowUserControl = containerWindow.UserControl;
            if (containerWindowUserControl is HmiPageSwitchingPicturesView view)
            {
                var shape = _diagram.RadDiagram.Items.OfType<RadDiagramShapeBase>().FirstOrDefault(i => i.Id == view.HmiBindItem.ShapeId);

                if (shape is not null)
                {
                    if (containerWindow.DialogResult.Value)
                    {
                        shape.Background = view.HmiBindItem.BrushOn;
                    }
                    else
                    {
                        _diagram.RadDiagram.RemoveShape(shape);
                        _hmiPageItem.ShapeBinds.Remove(view.HmiBindItem);
                    }
                    SaveDiagramXML();
                }
            }
        }
    }
    /// <summary>
    /// Static pictures get no bind, which is why AddBind later treats an unbound shape as a static
    /// image.
    /// </summary>
    public void AddStaticPicture()
    {
        var dialog = new System.Windows.Forms.OpenFileDialog
        {
            Title = "Select Static Image",
            Filter = "Image Files (*.bmp;*.png;*.jpg;*.jpeg;*.gif;*.tiff)|*.bmp;*.png;*.jpg;*.jpeg;*.gif;*.tiff",
            FilterIndex = 1,
            Multiselect = false
        };

        // FileOk runs while the dialog is still open. Setting e.Cancel keeps it open so another
        // file can be chosen.
        dialog.FileOk += OpenFileDialog_FileOk;
        dialog.ShowDialog();
    }
    private void OpenFileDialog_FileOk(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        var fileInfo = new System.IO.FileInfo((sender as System.Windows.Forms.OpenFileDialog).FileName);
        // The limit is 500000 bytes. A 600000-byte file is refused and the dialog stays open,
        // while a 400000-byte file goes on to be loaded.
        if (fileInfo.Length > 500000)
        {
            BridelorMessageBox.ShowAlertMessage("File is too large. Maximum file size is 500KB.");
            e.Cancel = true;
            return;
        }
        // The open stream is handed to AddImageShape, which places the image at (10, 10).
        var stream = new FileStream((sender as System.Windows.Forms.OpenFileDialog).FileName, FileMode.Open, FileAccess.Read);
        try
        {
            _diagram.RadDiagram.AddImageShape(stream, new System.Windows.Point(10, 10));
        }
        catch (Exception ex) when (ex is NotSupportedException || ex is FileFormatException)
        {
            // When the file is not a readable image, the stream is released and the dialog stays
            // open for another choice.
            stream.Dispose();
            BridelorMessageBox.ShowAlertMessage("The selected file could not be loaded as an image.");
            e.Cancel = true;
            return;
        }

        // Only a successfully added image reaches this save.
        SaveDiagramXML();
    }
    /// <summary>
    /// Opens the bind dialog only for a selected shape whose bind is not a label. Every other case
    /// ends in an alert explaining why.
    /// </summary>
    public void AddBind()
    {
        var selectedItem = _diagram.RadDiagram.SelectedItem;
        if (selectedItem is RadDiagramShapeBase selectedShape)
        {
            var shapeBind = _hmiPageItem.ShapeBinds.FirstOrDefault(sp => sp.ShapeId == selectedShape.Id);
            if (shapeBind is not null)
            {
                if (shapeBind.Type != HMIBindItem.ShapeType.Label)
                {
                    // The window sizes itself to its content and gets an extra Bind button
                    // identified by HmiPageBindView.ButtonBindClicked.
                    var windowProperties = WindowProperties.DefaultResizeByContent();
                    var containerWindowConfig = ContainerWindowConfig.Create(HmiPagesResource.HmiPageBindView_Title, "", windowProperties);
                    containerWindowConfig.AddButton(WindowButtonConfig.Create(HmiPageBindView.ButtonBindClicked, HmiPagesResource.HmiPageBindView_Bind, HmiPagesResource.HmiPageBindView_Bind));
                    var userControl = new HmiPageBindView(shapeBind);
                    var containerWindow = new ContainerWindow(containerWindowConfig, userControl);
                    containerWindow.Owner = Global.MainWindow;
                    containerWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    containerWindow.Closed += ContainerWindowHmiPageBindView_Closed;
                    containerWindow.ShowDialog();
                    return;
                }
                else
                {
                    BridelorMessageBox.ShowAlertMessage("Cannot bind to Label.");
                    return;
                }
            }
            // Reached for a selected shape that has no bind, which is the case for images added by
            // AddStaticPicture.
            BridelorMessageBox.ShowAlertMessage("Cannot bind to Static Image.");
            return;
        }
        else
        {
            // Covers a selection that is a WPF Image element rather than a diagram shape.
            var selectedItemItemImage = _diagram.RadDiagram.SelectedItem as Image;
            if (selectedItemItemImage is not null) 
            {
                BridelorMessageBox.ShowAlertMessage("Cannot bind to Static Image.");
                return;
            }
        }
        // Reached when nothing is selected, or when the selection is neither a shape nor an Image.
        BridelorMessageBox.ShowAlertMessage("No shape is selected.");
    }
    /// <summary>
    /// Looks the bind up again from the current selection rather than from the window, so it relies
    /// on the same shape still being selected. Changes are applied and saved only when the dialog
    /// has set a Tag. Closing without one leaves everything as it was.
    /// </summary>
    private void ContainerWindowHmiPageBindView_Closed(object? sender, EventArgs e)
    {
        if (sender is ContainerWindow containerWindow)
        {
            var selectedItem = _diagram.RadDiagram.SelectedItem;
            if (selectedItem is RadDiagramShapeBase selectedShape)
            {
                var shapeBind = _hmiPageItem.ShapeBinds.FirstOrDefault(sp => sp.ShapeId == selectedShape.Id);
                if (shapeBind is not null)
                {
                    if (shapeBind.Tag is not null)
                    {
                        selectedShape.ToolTip = shapeBind.Tag.ToString();
                        // Only the exact placeholder text is cleared, so content the user typed is
                        // kept.
                        if (object.Equals(selectedShape.Content, "No binding"))
                        {
                            selectedShape.Content = "";
                        }
                        SaveDiagramXML();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Flips a switching image between its on and off brushes. Other types are ignored. No save
    /// happens here, so the toggled state reaches DiagramXML only at the next SaveDiagramXML.
    /// </summary>
    public void ShapeDoubleClicked(RadDiagramShapeBase shape)
    {
        var shapeBind = _hmiPageItem.ShapeBinds.FirstOrDefault(sp => sp.ShapeId == shape.Id);
        if (shapeBind is not null && shapeBind.Type == HMIBindItem.ShapeType.SwitchingImage)
        {
            shapeBind.BrushBackgroundOn = !shapeBind.BrushBackgroundOn;
            shape.Background = shapeBind.BrushBackgroundOn ? shapeBind.BrushOn : shapeBind.BrushOff;
        }
    }
    /// <summary>
    /// Only the first shape among the newly added items counts. The pickers are enabled only when
    /// that shape has a bind that is not a switching image. Every other case, including an empty
    /// list, disables them.
    /// </summary>
    public void DiagramSelectionChanged(IList addedItems)
    {
        if (addedItems.Count > 0)
        {
            var selectedShape = addedItems.OfType<RadDiagramShapeBase>().FirstOrDefault();
            if (selectedShape is not null)
            {
                var shapeBind = _hmiPageItem.ShapeBinds.FirstOrDefault(sp => sp.ShapeId == selectedShape.Id);
                if (shapeBind is not null)
                {
                    if (shapeBind.Type != HMIBindItem.ShapeType.SwitchingImage)
                    {
                        EnableColorPickersForShape(selectedShape, shapeBind);
                    }
                    else
                    {
                        DisableColorPickers();
                    }
                }
                else
                {
                    DisableColorPickers();
                }
            }
            else
            {
                DisableColorPickers();
            }
        }
        else
        {
            DisableColorPickers();
        }
    }

    /// <summary>
    /// Each picker gets the bind as its DataContext. The shape's brushes are then rebuilt from the
    /// pickers' current SelectedColor values.
    /// </summary>
    private void EnableColorPickersForShape(RadDiagramShapeBase shape, HMIBindItem shapeBind)
    {
        _header.RadColorPickerBackground.IsEnabled = true;
        _header.RadColorPickerForeground.IsEnabled = true;

        _header.RadColorPickerBackground.DataContext = shapeBind;
        _header.RadColorPickerForeground.DataContext = shapeBind;

        shape.Background = new System.Windows.Media.SolidColorBrush(_header.RadColorPickerBackground.SelectedColor);
        shape.Foreground = new System.Windows.Media.SolidColorBrush(_header.RadColorPickerForeground.SelectedColor);
    }

    /// <summary>
    /// Only disables the pickers. It does not touch their DataContext, which still points at the
    /// last bind shown.
    /// </summary>
    private void DisableColorPickers()
    {
        _header.RadColorPickerBackground.IsEnabled = false;
        _header.RadColorPickerForeground.IsEnabled = false;
    }
    /// <summary>
    /// The background color is taken from the bind's Background value, so a shape without a bind is
    /// left unchanged.
    /// </summary>
    public void BackgroundColorChanged()
    {
        var selectedShape = _diagram.RadDiagram.SelectedItems.OfType<RadDiagramShapeBase>().FirstOrDefault();
        if (selectedShape is not null)
        {
            var shapeBind = _hmiPageItem.ShapeBinds.FirstOrDefault(sp => sp.ShapeId == selectedShape.Id);
            if (shapeBind is not null )
            {
                selectedShape.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)shapeBind.Background);
                SaveDiagramXML();
            }
        }
    }
    /// <summary>
    /// Unlike the background, the foreground color is taken from the picker itself and needs no
    /// bind, so any selected shape is repainted and saved.
    /// </summary>
    public void ForegroundColorChanged()
    {
        var selectedShape = _diagram.RadDiagram.SelectedItems.OfType<RadDiagramShapeBase>().FirstOrDefault();
        if (selectedShape is not null)
        {
            selectedShape.Foreground = new System.Windows.Media.SolidColorBrush(_header.RadColorPickerForeground.SelectedColor);
            SaveDiagramXML();
        }
    }
    /// <summary>
    /// Overwrites the page's DiagramXML with the diagram's current serialized state. InitDiagram
    /// reads this back, so any change not followed by a save is absent on the next load.
    /// </summary>
    public void SaveDiagramXML()
    {
        _hmiPageItem.DiagramXML = _diagram.RadDiagram.Save();
    }
}
