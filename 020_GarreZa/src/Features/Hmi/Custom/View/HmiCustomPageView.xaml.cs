/*
 * Code-behind for an HMI page editor. It rebuilds the page's stored elements as drag-and-drop
 * items on a canvas, lets the user add, move, align, delete and select them, and writes the canvas
 * state back into the view model's page entry on save. Selecting an item opens its properties
 * through HmiPropertyHelper, creating a page entry first for items that have none yet. Property
 * edit events are observed so an image view can reload its picture. The selection handler is
 * attached on Loaded and detached on Unloaded, where the chosen raster is also handed to the view
 * model.
 */
using Calsavex.Controls.Wpf.Controls;
using Calsavex.Controls.Wpf.Controls.Button;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using Calsavex.Shared.Types.Extensions;
using Bridelor.Core;
using Bridelor.Project;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Features.Hmi.Common.Model;
using GarreZa.Features.Hmi.Common.Model.Mapper;
using GarreZa.Features.Hmi.Custom.Items;
using GarreZa.Features.Hmi.Custom.ViewModel;
using GarreZa.Features.Hmi.Property.HmiPropertyContents;
using GarreZa.Project.Service;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Property.View.Service;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UserControl = System.Windows.Controls.UserControl;

namespace GarreZa.Features.Hmi.Custom.View
{
    /// <summary>
    /// Interaction logic for HmiCustomPageView.xaml.
    /// </summary>
    public partial class HmiCustomPageView : EditorElementUserControl
    {
        /// <summary>
        /// Opens property content in the property grid; it is also passed to the helper.
        /// </summary>
        private readonly IPropertyGridUiController _propertyGridUiController;
        private readonly IProcessValueConnectionService _processValueService;
        private readonly ISolutionService _projectService;
        private readonly IImageService _imageService;
        private readonly HmiCustomPageViewModel _vm;
        /// <summary>
        /// One subscription is added each time a selection opens property content; all of them are
        /// disposed in Unsubscribe when the editor closes.
        /// </summary>
        private List<IDisposable> _subscriptions;

        /// <summary>
        /// Scoped to this page's owner id; it builds property content and tracks modified property
        /// views that UpdateElements reads back.
        /// </summary>
        private HmiPropertyHelper _propertyHelper;
        /// <summary>
        /// Every toolbar-added item lands here, so items added one after another stack on the same
        /// spot until moved.
        /// </summary>
        private readonly static Point DefaultAddPosition = new(100, 100);

        /// <summary>
        /// Used to find the loaded project's image folder and passed along when property content is
        /// created.
        /// </summary>
        private ProjectConfigurationId _projectId;

        internal HmiCustomPageView(
            ProjectConfigurationId projectId,
            HmiPageId pageId,
            HmiInfoId infoId)
        {
            InitializeComponent();
            // The view model must exist before the helper and element loading below, because both
            // read _vm.PageEntry.
            _vm = Initialize<HmiCustomPageViewModel, (HmiPageId pageId, HmiInfoId infoId)>((pageId, infoId));
            _projectId = projectId;
            _propertyGridUiController = ServiceAdapter.GetUiController<IPropertyGridUiController>();
            _processValueService = ServiceAdapter.GetSharedService<IProcessValueConnectionService>();
            _imageService = ServiceAdapter.GetSharedService<IImageService>();
            _projectService = ServiceAdapter.GetSharedService<ISolutionService>();

            // The helper's owner id reuses the page entry's Guid, tying the property content to
            // this page.
            _propertyHelper = new HmiPropertyHelper(new PropertyOwnerId(_vm.PageEntry.Id.Guid), _propertyGridUiController, _processValueService, _imageService);

            // The grid is set before the elements are placed, so loaded elements use the raster the
            // view model restored (the last chosen one).
            SetRaster();
            // InitializeElements is async void, so the constructor returns before all elements are
            // placed; elements appear as each awaited creation completes.
            InitializeElements();
            // Selection events only arrive after Loaded calls Subscribe, so this list exists
            // before any handler adds to it.
            _subscriptions = new List<IDisposable>();
        }

        /// <summary>
        /// Iterates a ToList snapshot, so entries appended to Elements by a selection during an
        /// await do not disturb the loop.
        /// </summary>
        private async void InitializeElements()
        {
            foreach (var element in _vm.PageEntry.Content.Elements.ToList())
            {
                // Each case passes the item with its narrowed type to AddElement at the stored
                // PositionX/PositionY; any other item type is skipped and never placed.
                switch (await GetEditorItemContainerBased(element))
                {
                    case EditorItemContainer item:
                        DragAndDropArea.AddElement(item, new Point(element.PositionX, element.PositionY));
                        break;
                    case EditorShape shapeItem:
                        DragAndDropArea.AddElement(shapeItem, new Point(element.PositionX, element.PositionY));
                        break;
                    default:
                        break;
                }

                // The canvas is refreshed after each element rather than once at the end.
                DragAndDropArea.Refresh();
            }
        }

        /// <summary>
        /// Called on Loaded and paired with the removal in Unloaded, so repeated load/unload cycles
        /// do not stack handlers.
        /// </summary>
        private void Subscribe()
        {
            DragAndDropArea.SelectionChanged += SelectionChanged;
        }

        private void SetRaster()
        {
            DragAndDropArea.SetRaster(_vm.SelectedRaster);
        }

        /// <summary>
        /// Only the first added item is handled. It is matched to a page entry by Guid; if none
        /// exists, the item was added from the toolbar since loading and gets a fresh entry before
        /// its properties open.
        /// </summary>
        private async void SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                if (e.AddedItems[0] is EditorSelection editorSelection)
                {
                    var editor = editorSelection.Content;
                    var entry = _vm.PageEntry.Content.Elements.FirstOrDefault(
                        x => x.Id.Guid.Equals(editor.Id.Guid));

                    if (entry != null)
                    {
                        // The stored entry is mapped for the helper, which returns content for the
                        // property grid.
                        var content = await _propertyHelper.CreatePropertyContent(
                            _projectId,
                            HmiEntryMapper.Map(entry),
                            _vm.PageEntry.Id);
                        _propertyGridUiController.Open(content);

                        // Edits in the opened content are routed to OnPropertyChanged.
                        var subscriptionValueChange = content.EventPropertyEditChange
                            .Subscribe(OnPropertyChanged);

                        _subscriptions.Add(subscriptionValueChange);
                    }
                    else
                    {
                        // The new entry takes the canvas item's Guid, size and type, a name from
                        // the type name with AddRandomString(3), and the type's default
                        // background; position stays unset until UpdateElements fills it.
                        var newElementEntry = new HmiElementEntry()
                        {
                            Id = new HmiElementId(editor.Id.Guid),
                            Name = GetElementType(editor).ToString().AddRandomString(3),
                            Width = editor.Width,
                            Height = editor.Height,
                            SpecificItems = new HmiElementSpecificEntry(new HmiElementId(editor.Id.Guid)),
                            Type = GetElementType(editor),
                            BackgroundColor = GetBackgroundColor(GetElementType(editor))
                        };
                        // Once appended, a later selection of the same item takes the first branch
                        // instead of creating another entry.
                        _vm.PageEntry.Content.Elements.Add(newElementEntry);

                        var content = await _propertyHelper.CreatePropertyContent(
                            _projectId,
                            HmiEntryMapper.Map(newElementEntry),
                            _vm.PageEntry.Id);
                        _propertyGridUiController.Open(content);

                        var subscriptionValueChange = content.EventPropertyEditChange
                            .Subscribe(OnPropertyChanged);

                        _subscriptions.Add(subscriptionValueChange);
                    }
                }
            }
        }

        /// <summary>
        /// Only edits of "ImageDescriptionSelection" are handled. The new image loads only when
        /// exactly one item is selected, its id matches the edited content's id, it is an image
        /// view, and the file exists.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedInfo info)
        {
            DragNDropEditorItemId editorItemId = new DragNDropEditorItemId(info.PropertyContent.Id.Guid);

            if (info.SourcePropertyName.Equals("ImageDescriptionSelection"))
            {
                if (info.NewValue is ButtonSelection<ImageDescriptionDto> buttonSelection)
                {
                    ImageDescriptionDto imageDescriptionDto = buttonSelection.SelectedItem.Value;
                    List<EditorSelection> editorContents = DragAndDropArea.GetSelectedItems();

                    if (editorContents.Count == 1)
                    {
                        if (editorContents[0].Id.Equals(editorItemId))
                        {
                            if (editorContents[0].Content is ImageViewEditorItem imageViewItem)
                            {
                                // The file path is the project's image directory under its source
                                // folder combined with the description's file name.
                                var path = ProjectFileHelper.GetImageFileDirectory(_projectService.FindLoadedProject(_projectId).Value.TargetInfo.SourceFolder);
                                string fileName = Path.Combine(path, imageDescriptionDto.Filename);

                                if (File.Exists(fileName))
                                {
                                    imageViewItem.LoadPng(fileName);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Default background per element type: the four shape types share one value, and any type
        /// not listed gets DefaultBackgroundColor.
        /// </summary>
        private string GetBackgroundColor(ElementType elementType)
        {
            switch (elementType)
            {
                case ElementType.Button:
                    {
                        return WellKnownHmiPropertyDefaultValues.HmiPropertyButtonBackgroundColor;
                    }
                case ElementType.CheckBox:
                    {
                        return WellKnownHmiPropertyDefaultValues.HmiPropertyCheckboxBackgroundColor;
                    }
                case ElementType.Switch:
                    {
                        return WellKnownHmiPropertyDefaultValues.HmiPropertySwitchBackgroundColor;
                    }
                case ElementType.Label:
                    {
                        return WellKnownHmiPropertyDefaultValues.HmiPropertyLabelBackgroundColor;
                    }
                case ElementType.Gauge:
                    {
                        return WellKnownHmiPropertyDefaultValues.HmiPropertyGaugeBackgroundColor;
                    }
                case ElementType.ImageView:
                    {
                        return WellKnownHmiPropertyDefaultValues.HmiPropertyImageViewBackgroundColor;
                    }
                case ElementType.Input:
                    {
                        return WellKnownHmiPropertyDefaultValues.HmiPropertyInputBackgroundColor;
                    }
                case ElementType.Ellipse:
                case ElementType.Hexagon:
                case ElementType.Rectangle:
                case ElementType.Triangle:
                    {
                        return WellKnownHmiPropertyDefaultValues.DefaultShapeBackgroundColor;
                    }
                default:
                    {
                        return WellKnownHmiPropertyDefaultValues.DefaultBackgroundColor;
                    }

            }
        }

        /// <summary>
        /// Maps only the four arrow keys; other keys fall through to the Delete check in the key
        /// handler.
        /// </summary>
        private static Dictionary<Key, MoveDirection> MoveDirections = new Dictionary<Key, MoveDirection>
        {
            [Key.Left] = MoveDirection.Left,
            [Key.Up] = MoveDirection.Up,
            [Key.Right] = MoveDirection.Right,
            [Key.Down] = MoveDirection.Down,
        };

        /// <summary>
        /// Arrow keys move the selection by 2 in that direction. Delete removes all selected items
        /// from the canvas, and their entries drop out on the next UpdateElements.
        /// </summary>
        private void ScrollViewer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (MoveDirections.ContainsKey(e.Key))
            {
                DragAndDropArea.MoveSelected(MoveDirections[e.Key], 2);
                // Marking the key handled keeps later handlers, such as the scroll viewer's own
                // arrow scrolling, from acting on it.
                e.Handled = true;
            }
            else if (e.Key == Key.Delete)
            {
                DragAndDropArea.RemoveAllSelected();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Toolbar adds create an item with a fresh Guid and its type's default size. It gets a
        /// page entry only when first selected, and UpdateElements keeps only canvas items that
        /// have one.
        /// </summary>
        private void ButtonAddTriangle_Click(object sender, RoutedEventArgs e)
        {
            var triangle = Triangle.Create(new DragNDropEditorItemId(Guid.NewGuid()), Triangle.DefaultWidth, Triangle.DefaultHeight);
            DragAndDropArea.AddElement(triangle, DefaultAddPosition);
        }

        private void ButtonAddHexagon_Click(object sender, RoutedEventArgs e)
        {
            var hexagon = Hexagon.Create(new DragNDropEditorItemId(Guid.NewGuid()), Hexagon.DefaultWidth, Hexagon.DefaultHeight);
            DragAndDropArea.AddElement(hexagon, DefaultAddPosition);
        }

        private void ButtonAddRectangle_Click(object sender, RoutedEventArgs e)
        {
            var rectangle = RectangleDraw.Create(new DragNDropEditorItemId(Guid.NewGuid()), RectangleDraw.DefaultWidth, RectangleDraw.DefaultHeight);
            DragAndDropArea.AddElement(rectangle, DefaultAddPosition);
        }

        private void ButtonAddEllipse_Click(object sender, RoutedEventArgs e)
        {
            var ellipse = EllipseDraw.Create(new DragNDropEditorItemId(Guid.NewGuid()), EllipseDraw.DefaultWidth, EllipseDraw.DefaultHeight);
            DragAndDropArea.AddElement(ellipse, DefaultAddPosition);
        }

        private void ButtonAddCheckbox_Click(object sender, RoutedEventArgs e)
        {
            CheckBoxEditorItem checkBoxItem = CheckBoxEditorItem.Create(new DragNDropEditorItemId(Guid.NewGuid()), CheckBoxEditorItem.DefaultWidth, CheckBoxEditorItem.DefaultHeight);
            DragAndDropArea.AddElement(checkBoxItem, DefaultAddPosition);
        }

        private void ButtonAddLabel_Click(object sender, RoutedEventArgs e)
        {
            LabelEditorItem labelItem = LabelEditorItem.Create(new DragNDropEditorItemId(Guid.NewGuid()), LabelEditorItem.DefaultWidth, LabelEditorItem.DefaultHeight);
            DragAndDropArea.AddElement(labelItem, DefaultAddPosition);
        }

        private void ButtonAddSwitch_Click(object sender, RoutedEventArgs e)
        {
            Switch switchItem = Switch.Create(new DragNDropEditorItemId(Guid.NewGuid()), Switch.DefaultWidth, Switch.DefaultHeight);
            DragAndDropArea.AddElement(switchItem, DefaultAddPosition);
        }

        private void ButtonAddButton_Click(object sender, RoutedEventArgs e)
        {
            ButtonEditorItem buttonItem = ButtonEditorItem.Create(new DragNDropEditorItemId(Guid.NewGuid()), ButtonEditorItem.DefaultWidth, ButtonEditorItem.DefaultHeight);
            DragAndDropArea.AddElement(buttonItem, DefaultAddPosition);
        }

        private void ButtonAddGauge_Click(object sender, RoutedEventArgs e)
        {
            GaugeEditorItem gaugeItem = GaugeEditorItem.Create(new DragNDropEditorItemId(Guid.NewGuid()), GaugeEditorItem.DefaultWidth, GaugeEditorItem.DefaultHeight);
            DragAndDropArea.AddElement(gaugeItem, DefaultAddPosition);
        }

        private void ButtonAddInput_Click(object sender, RoutedEventArgs e)
        {
            InputEditorItem inputItem = InputEditorItem.Create(new DragNDropEditorItemId(Guid.NewGuid()), InputEditorItem.DefaultWidth, InputEditorItem.DefaultHeight);
            DragAndDropArea.AddElement(inputItem, DefaultAddPosition);
        }

        private void ButtonAddImageView_Click(object sender, RoutedEventArgs e)
        {
            // An added image view starts with an empty file name, so it shows no image until one
            // is chosen in its properties.
            ImageViewEditorItem imageViewEditorItem = ImageViewEditorItem.Create(new DragNDropEditorItemId(Guid.NewGuid()), ImageViewEditorItem.DefaultWidth, ImageViewEditorItem.DefaultHeight, string.Empty);
            DragAndDropArea.AddElement(imageViewEditorItem, DefaultAddPosition);
        }

        /// <summary>
        /// While the left button is held over the toolbar button, a drag starts with the button's
        /// ToString text as string data and a Move effect.
        /// </summary>
        private void Hexagon_MouseMove(object sender, MouseEventArgs e)
        {
            if (sender is DragNDropContentButton shape)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    string entry = shape.ToString();
                    DragDrop.DoDragDrop(shape, entry, DragDropEffects.Move);
                }
            }
        }

        private void ButtonAddTriangle_MouseMove(object sender, MouseEventArgs e)
        {
            if (sender is DragNDropContentButton shape)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    string entry = shape.ToString();
                    DragDrop.DoDragDrop(shape, entry, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Drag-over accepts only string data, offering Copy or Move; anything else shows no
        /// effect.
        /// </summary>
        private void ButtonAddTriangle_DragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.None;
            if (e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                object comp = e.Data.GetData(DataFormats.StringFormat);
                e.Effects = DragDropEffects.Copy | DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Despite its name, maxY ends up as the smallest top edge. With tops at 40, 10 and 25,
        /// every selected item is moved to Y 10. An empty selection moves nothing.
        /// </summary>
        private void ButtonAlignHorizontal_Click(object sender, RoutedEventArgs e)
        {
            double maxY = double.MaxValue;
            foreach (EditorSelection selection in DragAndDropArea.SelectedItems)
            {
                if (selection.StartPoint.Y < maxY)
                {
                    maxY = selection.StartPoint.Y;
                }
            }

            foreach (EditorSelection selection in DragAndDropArea.SelectedItems)
            {
                DragAndDropArea.MoveY(selection.Id, maxY);
            }
        }

        /// <summary>
        /// With A at x 10, width 20 (ends 30) and B at x 50, width 40 (ends 90), the bounds are 10
        /// to 90 and the center is 50. A moves to 40 and B to 30.
        /// </summary>
        private void ButtonAlignCenter_Click(object sender, RoutedEventArgs e)
        {
            //Determine your bounds.
            double minX = double.MaxValue;
            double maxX = double.MinValue;
            foreach (EditorSelection selection in DragAndDropArea.SelectedItems)
            {
                var startX = selection.StartPoint.X;
                // The right edge is the start X plus the content width.
                var endX = selection.StartPoint.X + selection.Content.Width;

                if (startX < minX)
                {
                    minX = startX;
                }

                if (endX > maxX)
                {
                    maxX = endX;
                }
            }

            //Calculate the center of those bounds
            double overAllCenter = minX + ((maxX - minX) / 2);

            foreach (EditorSelection selection in DragAndDropArea.SelectedItems)
            {
                //Translate the outlines by half their width so the object is centered over its midpoint.
                var halfwidth = selection.Content.Width / 2;
                // Moving the left edge to center minus half the width puts the item's midpoint on
                // the shared center.
                var value = overAllCenter - halfwidth;
                DragAndDropArea.MoveX(selection.Id, value);
            }
        }

        /// <summary>
        /// Moves every selected item's left edge to the smallest start X, e.g. 30, 5 and 12 all
        /// become 5.
        /// </summary>
        private void ButtonAlignLeft_Click(object sender, RoutedEventArgs e)
        {
            double minX = double.MaxValue;
            foreach (EditorSelection selection in DragAndDropArea.SelectedItems)
            {
                if (selection.StartPoint.X < minX)
                {
                    minX = selection.StartPoint.X;
                }
            }

            foreach (EditorSelection selection in DragAndDropArea.SelectedItems)
            {
                DragAndDropArea.MoveX(selection.Id, minX);
            }
        }

        /// <summary>
        /// With A at x 10, width 20 (ends 30) and B at x 50, width 40 (ends 90), maxX is 90. A
        /// moves to 70 and B stays at 50, so both right edges meet at 90.
        /// </summary>
        private void ButtonAlignRight_Click(object sender, RoutedEventArgs e)
        {
            //Determine right most point of selection.
            double maxX = double.MinValue;
            foreach (EditorSelection selection in DragAndDropArea.SelectedItems)
            {
                var endX = selection.StartPoint.X + selection.Content.Width;
                if (endX > maxX)
                {
                    maxX = endX;
                }
            }

            foreach (EditorSelection selection in DragAndDropArea.SelectedItems)
            {
                DragAndDropArea.MoveX(selection.Id, maxX - selection.Content.Width);
            }
        }

        private void ComboBoxRaster_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only GridRaster items are applied. The chosen raster is also saved to the view model
            // on Unloaded.
            if (ComboBoxRaster.SelectedItem is GridRaster raster)
            {
                DragAndDropArea.SetRaster(raster);
            }
        }

        /// <summary>
        /// Builds a canvas item from a stored entry with its Guid, width and height. An image file
        /// is resolved only when the entry has a non-empty image description id.
        /// </summary>
        private async Task<IDragNDropEditorItem> GetEditorItemContainerBased(HmiElementEntry entry)
        {
            var elementType = entry.Type;
            var id = new DragNDropEditorItemId(entry.Id.Guid);
            var width = entry.Width;
            var height = entry.Height;
            var fullFileName = string.Empty;
            var imageDescriptionId = entry.SpecificItems.ImageDescriptionId;

            // Searches the descriptions of every image list. If several descriptions match, the
            // last one whose file exists wins; if none exists, the name stays empty.
            if (!imageDescriptionId.Guid.IsEmpty())
            {
                var imageList = await _imageService.GetAll();
                var imageCollection = imageList.SelectMany(x => x.ImageDescriptions);
                foreach (var item in imageCollection)
                {
                    if (item.Id.Equals(imageDescriptionId))
                    {
                        var project = _projectService.FindLoadedProject(_projectId);
                        var path = ProjectFileHelper.GetImageFileDirectory(project.Value.TargetInfo.SourceFolder);
                        string fileName = Path.Combine(path, item.Filename);

                        if (File.Exists(fileName))
                        {
                            fullFileName = fileName;
                        }
                    }
                }
            }

            // Each element type maps to its own item factory. A type outside this list throws
            // NotSupportedException.
            return elementType switch
            {
                ElementType.Button => ButtonEditorItem.Create(id, width, height),
                ElementType.CheckBox => CheckBoxEditorItem.Create(id, width, height),
                ElementType.Label => LabelEditorItem.Create(id, width, height),
                ElementType.Gauge => GaugeEditorItem.Create(id, width, height),
                ElementType.ImageView => ImageViewEditorItem.Create(id, width, height, fullFileName),
                ElementType.Input => InputEditorItem.Create(id, width, height),
                ElementType.Switch => Switch.Create(id, width, height),
                ElementType.Ellipse => EllipseDraw.Create(id, width, height),
                ElementType.Hexagon => Hexagon.Create(id, width, height),
                ElementType.Rectangle => RectangleDraw.Create(id, width, height),
                ElementType.Triangle => Triangle.Create(id, width, height),
                _ => throw new NotSupportedException($"The UI editor element of the type {elementType} is not supported"),
            };
        }

        /// <summary>
        /// Reconciles the page entry with the canvas, in canvas order. Each canvas item with an
        /// entry gets its size, position and type updated. A modified property view from the helper
        /// replaces the entry, with canvas geometry applied. Canvas items without an entry, and
        /// entries without a canvas item, are left out.
        /// </summary>
        internal void UpdateElements()
        {
            var elements = DragAndDropArea.GetAllItemsWithPosition();
            var toAdd = new List<HmiElementEntry>();
            foreach (var (point, dragDropElement) in elements)
            {
                var entry = _vm.PageEntry.Content.Elements.Find(x => x.Id.Guid.Equals(dragDropElement.Id.Guid));
                if (entry != null)
                {
                    entry.Width = dragDropElement.Width;
                    entry.Height = dragDropElement.Height;
                    entry.PositionX = point.X;
                    entry.PositionY = point.Y;
                    entry.Type = GetElementType(dragDropElement);
                    var addResult = _propertyHelper.FindModifiedPropertyView(entry.Id, entry.Type);
                    if (addResult.HasValue)
                    {
                        var value = addResult.Value;
                        if (value != null)
                        {
                            // The modified view is mapped to a new entry, so the canvas geometry
                            // is copied onto it again rather than taken from the old entry.
                            var mappedValue = HmiEntryMapper.Map(value);
                            mappedValue.Width = dragDropElement.Width;
                            mappedValue.Height = dragDropElement.Height;
                            mappedValue.PositionX = point.X;
                            mappedValue.PositionY = point.Y;
                            mappedValue.Type = GetElementType(dragDropElement);
                            toAdd.Add(mappedValue);
                            continue;
                        }
                    }

                    // Added if no HMI Property content is open
                    toAdd.Add(entry);
                }
            }

            // Clear then AddRange refills the existing list in place, keeping the same list
            // instance on the page entry.
            _vm.PageEntry.Content.Elements.Clear();
            _vm.PageEntry.Content.Elements.AddRange(toAdd);
        }

        /// <summary>
        /// Patterns are checked top to bottom and the first matching type wins. An unmatched item
        /// yields default(ElementType), the enum's zero value.
        /// </summary>
        private static ElementType GetElementType(IDragNDropEditorItem item) =>
            item switch
            {
                CheckBoxEditorItem => ElementType.CheckBox,
                Switch => ElementType.Switch,
                LabelEditorItem => ElementType.Label,
                GaugeEditorItem => ElementType.Gauge,
                ImageViewEditorItem => ElementType.ImageView,
                ButtonEditorItem => ElementType.Button,
                InputEditorItem => ElementType.Input,
                EllipseDraw => ElementType.Ellipse,
                Hexagon => ElementType.Hexagon,
                RectangleDraw => ElementType.Rectangle,
                Triangle => ElementType.Triangle,
                _ => default,
            };

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Subscribe();
        }

        private void UserControlBase_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching here matches the attach in Subscribe on Loaded.
            DragAndDropArea.SelectionChanged -= SelectionChanged;

            // The selected raster is handed to the view model so SetRaster can restore it when the
            // view is built again.
            _vm.SaveViewSnapshot((GridRaster)ComboBoxRaster.SelectedValue);
        }

        /// <summary>
        /// Disposes every property-edit subscription taken while selecting items; called from
        /// OnClosedAsync.
        /// </summary>
        private void Unsubscribe()
        {
            foreach (IDisposable subscription in _subscriptions)
            {
                subscription.Dispose();
            }
        }

        public override async Task OnSaveAsync()
        {
            // The page entry must reflect the canvas before the view model saves, so
            // UpdateElements runs first.
            UpdateElements();
            await _vm.Save();
        }

        public override Task OnClosedAsync()
        {
            Unsubscribe();
            return Task.CompletedTask;
        }

        public override Task ReloadAsync()
        {
            // Reloading does nothing and completes at once.
            return Task.CompletedTask;
        }

        public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
        {
            // Every editor command is answered with an empty response.
            return Task.FromResult(EditorCommandResponse.Empty());
        }
    }
}
