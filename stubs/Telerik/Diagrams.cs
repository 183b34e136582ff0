// Stand-in for Telerik's WPF diagram (not served): plain WPF items with the members the studio calls.
// The diagram keeps its shapes and connections, serializes them to a plain XML of its own and loads
// that XML back; it lays out, routes and draws nothing of its own.
#pragma warning disable CS0067 // the stand-in raises only the events it can tell
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.Diagrams")]

namespace Telerik.Windows.Diagrams.Core
{
    public interface IDiagramItem
    {
        string Id { get; set; }
        object Content { get; set; }
        bool IsSelected { get; set; }
        bool IsInEditMode { get; set; }
        Rect Bounds { get; }
        SerializationInfo Serialize();
    }

    public interface IShape : IDiagramItem
    {
        Point Position { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        IEnumerable<IConnection> IncomingLinks { get; }
        IEnumerable<IConnection> OutgoingLinks { get; }
    }

    public interface IConnection : IDiagramItem
    {
        IShape Source { get; set; }
        IShape Target { get; set; }
    }

    /// <summary>
    /// The serialized values of a diagram item, keyed by name.
    /// </summary>
    public class SerializationInfo : Dictionary<string, object>
    {
        public SerializationInfo() : base(StringComparer.Ordinal) { }

        public new object this[string key]
        {
            get => TryGetValue(key, out var value) ? value : null;
            set => base[key] = value;
        }

        /// <summary>
        /// The diagram's XML; only the info of a whole diagram holds it.
        /// </summary>
        public string GetString() => this["Xml"] as string;
    }

    /// <summary>
    /// An undoable diagram command.
    /// </summary>
    public interface ICommand
    {
        string Name { get; }
        bool CanExecute(object state);
        void Execute(object state);
        void Undo(object state);
    }

    public class CompositeAsyncStateCommand : ICommand
    {
        public CompositeAsyncStateCommand(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public IList<ICommand> Commands { get; } = new List<ICommand>();

        public bool CanExecute(object state) => Commands.All(c => c.CanExecute(state));

        public void Execute(object state)
        {
            foreach (var command in Commands)
            {
                command.Execute(state);
            }
        }

        public void Undo(object state)
        {
            foreach (var command in Commands.Reverse())
            {
                command.Undo(state);
            }
        }
    }

    /// <summary>
    /// Executes commands and keeps them for undo and redo.
    /// </summary>
    public class UndoRedoService
    {
        private readonly Stack<(ICommand Command, object State)> _undo = new();
        private readonly Stack<(ICommand Command, object State)> _redo = new();

        public void ExecuteCommand(ICommand command, object state = null)
        {
            if (!command.CanExecute(state))
            {
                return;
            }

            command.Execute(state);
            _undo.Push((command, state));
            _redo.Clear();
        }

        public bool Undo()
        {
            if (!_undo.TryPop(out var entry))
            {
                return false;
            }

            entry.Command.Undo(entry.State);
            _redo.Push(entry);
            return true;
        }

        public bool Redo()
        {
            if (!_redo.TryPop(out var entry))
            {
                return false;
            }

            entry.Command.Execute(entry.State);
            _undo.Push(entry);
            return true;
        }
    }

    public class DiagramItemCollection : ObservableCollection<IDiagramItem>
    {
        public void AddRange(IEnumerable<IDiagramItem> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }
    }

    public enum ManipulationStatus { Attaching, Attached, Detaching, Detached, Moving, Moved }

    public enum ManipulationPointType { First, Last, Intermediate, BezierStartHandle, BezierEndHandle }

    public enum ConnectionType { Polyline, Spline, Bezier }

    public enum CapType { None, Arrow1, Arrow1Filled, Arrow2, Arrow2Filled, Arrow3, Arrow4, Arrow4Filled, Arrow5, Arrow5Filled, Arrow6, Arrow6Filled }

    public enum MouseTool { PointerTool, PanTool, ConnectorTool, PencilTool, PathTool, TextTool }

    public enum LayoutType { Sugiyama, Tree }

    public enum Orientation { Horizontal, Vertical }

    public enum TreeLayoutType { Undefined, TreeDown, TreeUp, TreeLeft, TreeRight, MindmapHorizontal, MindmapVertical, RadialTree, TipOverTree }

    public class TreeLayoutSettings
    {
        public TreeLayoutType TreeLayoutType { get; set; }
        public double HorizontalSeparation { get; set; }
        public double VerticalSeparation { get; set; }
        public bool AnimateTransitions { get; set; }
        public bool KeepComponentsInOneRadialLayout { get; set; }
        public Orientation Orientation { get; set; }
    }

    public class SugiyamaSettings
    {
        public double HorizontalDistance { get; set; }
        public double VerticalDistance { get; set; }
        public Orientation Orientation { get; set; }
        public Size TotalMargin { get; set; }
        public Size ShapeMargin { get; set; }
    }

    public interface IToolService { }

    public class ToolService : IToolService
    {
        public bool IsMouseDown { get; set; }
        /// <summary>
        /// Only slot 4 holds a tool, a PanningTool whose MouseDown does nothing and returns false;
        /// the other slots are null, while Telerik fills this list with working tools.
        /// </summary>
        public IList<object> ToolList { get; } = new List<object> { null, null, null, null, new PanningTool() };
    }

    public class PanningTool
    {
        public bool MouseDown(PointerArgs e) => false;
    }

    public class PointerArgs
    {
        public PointerArgs(Point transformedPoint, Point point, bool isTouch)
        {
            TransformedPoint = transformedPoint;
            Point = point;
        }

        public Point TransformedPoint { get; }
        public Point Point { get; }
    }

    public interface IServiceLocator
    {
        T GetService<T>() where T : class;
    }

    public static class DiagramConstants
    {
        public static double MinimumZoom { get; set; } = 0.5;
        public static double MaximumZoom { get; set; } = 5;
    }

    public class ManipulationPoint
    {
        public ManipulationPointType Type { get; set; }
        public Point Position { get; set; }
    }
}

namespace Telerik.Windows.Controls.Diagrams
{
    public enum CommonShapeType { RectangleShape, EllipseShape, RoundedRectangleShape, TriangleShape, PentagonShape, HexagonShape, StarShape }

    public enum FlowChartShapeType
    {
        StartShape, TerminatorShape, ProcessShape, DecisionShape, DocumentShape, ManualInputShape, PreparationShape,
        DelayShape, BeginLoopShape, OnPageReferenceShape, OffPageConnectionShape
    }

    /// <summary>
    /// Outlines for the shape types in a 100 x 100 box; shapes stretch them to their size.
    /// </summary>
    public static class ShapeFactory
    {
        public static Geometry GetShapeGeometry(CommonShapeType type) => type switch
        {
            CommonShapeType.EllipseShape => new EllipseGeometry(new Rect(0, 0, 100, 100)),
            CommonShapeType.RoundedRectangleShape => new RectangleGeometry(new Rect(0, 0, 100, 100), 10, 10),
            CommonShapeType.TriangleShape => Geometry.Parse("M50,0 L100,100 L0,100 Z"),
            CommonShapeType.PentagonShape => Geometry.Parse("M50,0 L100,38 L81,100 L19,100 L0,38 Z"),
            CommonShapeType.HexagonShape => Geometry.Parse("M25,0 L75,0 L100,50 L75,100 L25,100 L0,50 Z"),
            CommonShapeType.StarShape => Geometry.Parse("M50,0 L61,35 L98,35 L68,57 L79,91 L50,70 L21,91 L32,57 L2,35 L39,35 Z"),
            _ => new RectangleGeometry(new Rect(0, 0, 100, 100)),
        };

        public static Geometry GetShapeGeometry(FlowChartShapeType type) => type switch
        {
            FlowChartShapeType.StartShape or FlowChartShapeType.TerminatorShape => new RectangleGeometry(new Rect(0, 0, 100, 100), 50, 50),
            FlowChartShapeType.DecisionShape => Geometry.Parse("M50,0 L100,50 L50,100 L0,50 Z"),
            FlowChartShapeType.DocumentShape => Geometry.Parse("M0,0 L100,0 L100,85 C75,70 25,100 0,85 Z"),
            FlowChartShapeType.ManualInputShape => Geometry.Parse("M0,20 L100,0 L100,100 L0,100 Z"),
            FlowChartShapeType.PreparationShape => Geometry.Parse("M20,0 L80,0 L100,50 L80,100 L20,100 L0,50 Z"),
            FlowChartShapeType.DelayShape => Geometry.Parse("M0,0 L50,0 A50,50 0 0 1 50,100 L0,100 Z"),
            FlowChartShapeType.BeginLoopShape => Geometry.Parse("M20,0 L80,0 L100,20 L100,100 L0,100 L0,20 Z"),
            FlowChartShapeType.OnPageReferenceShape => new EllipseGeometry(new Rect(0, 0, 100, 100)),
            FlowChartShapeType.OffPageConnectionShape => Geometry.Parse("M0,0 L100,0 L100,70 L50,100 L0,70 Z"),
            _ => new RectangleGeometry(new Rect(0, 0, 100, 100)),
        };
    }

    /// <summary>
    /// Base of shapes and connections: an id, content and selection, and the values it serializes.
    /// </summary>
    public class RadDiagramItem : ContentControl, IDiagramItem
    {
        public string Id { get; set; } = Guid.NewGuid().ToString();
        /// <summary>
        /// IsSelected and the diagram's SelectedItems are not kept in step here; in Telerik setting
        /// one updates the other and raises SelectionChanged.
        /// </summary>
        public bool IsSelected { get; set; }
        public bool IsEditable { get; set; } = true;
        public bool IsInEditMode { get; set; }
        public DataTemplate EditTemplate { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; } = 1;
        public int ZIndex { get; set; }
        public virtual Rect Bounds => new(0, 0, Width, Height);

        public event EventHandler<RadRoutedEventArgs> BeginEdit;
        public event EventHandler<RadRoutedEditEventArgs> EndEdit;

        public virtual SerializationInfo Serialize() => new() { ["Id"] = Id, ["Content"] = Content?.ToString() };
    }

    public class RadDiagramShapeBase : RadDiagramItem, IShape
    {
        internal readonly List<IConnection> Links = new();

        /// <summary>
        /// Position, RotationAngle and Geometry are only stored; nothing here places, rotates or
        /// outlines the shape by them, as Telerik's diagram does.
        /// </summary>
        public Point Position { get; set; }
        public double X { get => Position.X; set => Position = new Point(value, Position.Y); }
        public double Y { get => Position.Y; set => Position = new Point(Position.X, value); }
        public double RotationAngle { get; set; }
        public Geometry Geometry { get; set; }
        public bool UseDefaultConnectors { get; set; } = true;
        public bool IsResizingEnabled { get; set; } = true;
        public ConnectorCollection Connectors { get; } = new();
        public IEnumerable<IConnection> IncomingLinks => Links.Where(c => c.Target == this);
        public IEnumerable<IConnection> OutgoingLinks => Links.Where(c => c.Source == this);
        /// <summary>
        /// Uses Width and Height, not the rendered size, unlike Telerik: a shape at (10,20) that
        /// was never given a size has bounds (10,20,0,0) and is saved with Size 0,0.
        /// </summary>
        public override Rect Bounds => new(Position, new Size(double.IsNaN(Width) ? 0 : Width, double.IsNaN(Height) ? 0 : Height));

        public override SerializationInfo Serialize()
        {
            var info = base.Serialize();
            info["Position"] = Position.ToString(CultureInfo.InvariantCulture);
            info["Size"] = Bounds.Size.ToString(CultureInfo.InvariantCulture);
            return info;
        }
    }

    public class ConnectorCollection : ObservableCollection<RadDiagramConnector>
    {
        public RadDiagramConnector this[string name] => this.FirstOrDefault(c => c.Name == name);
    }

    public class RadDiagramConnector : Control
    {
        public Point Offset { get; set; }
    }

    public class CommandRoutedEventArgs : RadRoutedEventArgs
    {
        public ICommand Command { get; set; }
    }

    public class ShapeRoutedEventArgs : RadRoutedEventArgs
    {
        public IShape Shape { get; set; }
    }

    public class ManipulationRoutedEventArgs : RadRoutedEventArgs
    {
        public IShape Shape { get; set; }
        public IConnection Connection { get; set; }
        public ManipulationStatus ManipulationStatus { get; set; }
    }

    public class ShapeSerializationRoutedEventArgs : RadRoutedEventArgs
    {
        public IShape Shape { get; set; }
        public SerializationInfo SerializationInfo { get; set; }
    }

    public class ConnectionSerializationRoutedEventArgs : RadRoutedEventArgs
    {
        public IConnection Connection { get; set; }
        public SerializationInfo SerializationInfo { get; set; }
    }

    public class RadRoutedEditEventArgs : RadRoutedEventArgs
    {
        public object OldText { get; set; }
        public object NewText { get; set; }
    }
}

namespace Telerik.Windows.Controls.Diagrams.Extensions
{
    public class SettingsPane : Control
    {
        public static readonly DependencyProperty DiagramProperty = DependencyProperty.Register(
            nameof(Diagram), typeof(RadDiagram), typeof(SettingsPane));

        public RadDiagram Diagram
        {
            get => (RadDiagram)GetValue(DiagramProperty);
            set => SetValue(DiagramProperty, value);
        }
    }

    public class RadDiagramPrintPreview : Control
    {
        public RadDiagram Diagram { get; set; }
    }
}

namespace Telerik.Windows.Controls
{
    public class RadDiagramShape : RadDiagramShapeBase { }

    public class RadDiagramTextShape : RadDiagramShapeBase { }

    public class RadDiagramConnection : RadDiagramItem, IConnection
    {
        private IShape _source;
        private IShape _target;

        public IShape Source { get => _source; set => Relink(ref _source, value); }
        public IShape Target { get => _target; set => Relink(ref _target, value); }
        public string SourceConnectorPosition { get; set; } = "Auto";
        public string TargetConnectorPosition { get; set; } = "Auto";
        /// <summary>
        /// StartPoint and EndPoint are only stored: moving a shape or changing Source or Target
        /// does not move them, whereas Telerik reroutes the connection to its connectors.
        /// </summary>
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public ConnectionType ConnectionType { get; set; }
        public double BezierTension { get; set; } = 1;
        public CapType TargetCapType { get; set; }
        public Size TargetCapSize { get; set; }
        public bool IsModified { get; set; }
        public IList<ManipulationPoint> ManipulationPoints { get; } = new List<ManipulationPoint>();
        public IList<Point> AllPoints() => [StartPoint, .. ManipulationPoints.Select(p => p.Position), EndPoint];
        public override Rect Bounds => new(StartPoint, EndPoint);

        private void Relink(ref IShape end, IShape shape)
        {
            (end as RadDiagramShapeBase)?.Links.Remove(this);
            end = shape;
            (shape as RadDiagramShapeBase)?.Links.Add(this);
        }

        public void SetBezierHandles(Point startHandle, Point endHandle)
        {
            ManipulationPoints.Clear();
            ManipulationPoints.Add(new ManipulationPoint { Type = ManipulationPointType.BezierStartHandle, Position = startHandle });
            ManipulationPoints.Add(new ManipulationPoint { Type = ManipulationPointType.BezierEndHandle, Position = endHandle });
        }

        /// <summary>
        /// ManipulationPoints, Bezier handles, BezierTension and the cap settings are not written,
        /// so a connection that Load reads back has none of them.
        /// </summary>
        public override SerializationInfo Serialize()
        {
            var info = base.Serialize();
            info["Source"] = Source?.Id;
            info["Target"] = Target?.Id;
            info["SourceConnectorPosition"] = SourceConnectorPosition;
            info["TargetConnectorPosition"] = TargetConnectorPosition;
            info["StartPoint"] = StartPoint.ToString(CultureInfo.InvariantCulture);
            info["EndPoint"] = EndPoint.ToString(CultureInfo.InvariantCulture);
            info["ConnectionType"] = ConnectionType.ToString();
            return info;
        }

        /// <summary>
        /// Takes the look and the end points of a serialized connection, not its id or its shapes.
        /// </summary>
        public void SetFromSerializationInfo(SerializationInfo info)
        {
            SourceConnectorPosition = info["SourceConnectorPosition"] as string;
            TargetConnectorPosition = info["TargetConnectorPosition"] as string;
            StartPoint = Point.Parse((string)info["StartPoint"]);
            EndPoint = Point.Parse((string)info["EndPoint"]);
            ConnectionType = Enum.Parse<ConnectionType>((string)info["ConnectionType"]);
        }
    }

    /// <summary>
    /// Keeps shapes and connections as its items. Serialize writes them as
    /// &lt;Diagram&gt;&lt;Shape .../&gt;&lt;Connection .../&gt;&lt;/Diagram&gt;, one attribute per
    /// serialized value, after ShapeSerialized / ConnectionSerialized let the owner add its own
    /// values; Load reads that XML back.
    /// </summary>
    public class RadDiagram : ItemsControl, IServiceLocator
    {
        private readonly ToolService _toolService = new();

        public IReadOnlyList<IShape> Shapes => Items.OfType<IShape>().ToList();
        public IEnumerable<IConnection> Connections => Items.OfType<IConnection>();
        public ObservableCollection<object> SelectedItems { get; } = new();
        public object SelectedItem => SelectedItems.FirstOrDefault();
        public MouseTool ActiveTool { get; set; }
        public bool IsZoomEnabled { get; set; } = true;
        /// <summary>
        /// Zoom is not held between DiagramConstants.MinimumZoom and MaximumZoom, as Telerik
        /// coerces it, and scales nothing on screen; it only divides in Viewport and
        /// GetTransformedPoint, so with Zoom 2 and Position (100,50) the point (40,60) maps to
        /// (120,80).
        /// </summary>
        public double Zoom { get; set; } = 1;
        public Point Position { get; set; }
        public Rect Viewport => new(Position, new Size(ActualWidth / Zoom, ActualHeight / Zoom));
        public IServiceLocator ServiceLocator => this;

        /// <summary>
        /// This stub raises only ShapeSerialized, ConnectionSerialized, ShapeDeserialized and
        /// DiagramLayoutComplete; CommandExecuted and the click, selection, manipulation and
        /// visual-children events never fire, whereas Telerik raises them on user actions.
        /// </summary>
        public event EventHandler<CommandRoutedEventArgs> CommandExecuted;
        public event EventHandler<ManipulationRoutedEventArgs> ConnectionManipulationStarted;
        public event EventHandler<ManipulationRoutedEventArgs> ConnectionManipulationCompleted;
        public event EventHandler<ConnectionSerializationRoutedEventArgs> ConnectionSerialized;
        public event EventHandler<ShapeSerializationRoutedEventArgs> ShapeSerialized;
        public event EventHandler<ShapeSerializationRoutedEventArgs> ShapeDeserialized;
        public event EventHandler<ShapeRoutedEventArgs> ShapeClicked;
        public event EventHandler<ShapeRoutedEventArgs> ShapeDoubleClicked;
        public event RoutedEventHandler DiagramLayoutComplete;
        public event SelectionChangedEventHandler SelectionChanged;
        public event EventHandler VisualChildrenChanged;

        /// <summary>
        /// Only the tool service is served: any T that ToolService is not gives null, while
        /// Telerik's locator also serves its other diagram services.
        /// </summary>
        T IServiceLocator.GetService<T>() => _toolService as T;

        /// <summary>
        /// addNewBoundShape is ignored and nothing is recorded in UndoRedoService, so Undo cannot
        /// take back an added shape as in Telerik; RemoveShape and RemoveConnection ignore
        /// useUndoRedo likewise.
        /// </summary>
        public IShape AddShape(object shape, Point? position = null, bool addNewBoundShape = true)
        {
            var item = shape as IShape ?? new RadDiagramShape { Content = shape };
            if (position.HasValue)
            {
                item.Position = position.Value;
            }

            Items.Add(item);
            return item;
        }

        public IShape AddImageShape(Stream stream, Point? position = null)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            return AddShape(new RadDiagramShape { Content = new Image { Source = image } }, position);
        }

        public IConnection AddConnection(IConnection connection, bool addNewBoundConnection = true)
        {
            Items.Add(connection);
            return connection;
        }

        public void RemoveShape(IShape shape, bool? useUndoRedo = null)
        {
            Items.Remove(shape);
            SelectedItems.Remove(shape);
        }

        public void RemoveConnection(IConnection connection, bool? useUndoRedo = null)
        {
            connection.Source = null;
            connection.Target = null;
            Items.Remove(connection);
            SelectedItems.Remove(connection);
        }

        public IEnumerable<IDiagramItem> DiagramItems() => Items.OfType<IDiagramItem>();

        public IEnumerable<IConnection> GetOutgoingConnectionsForShape(IShape shape) => Connections.Where(c => c.Source == shape);

        public Point GetTransformedPoint(Point point) => new(point.X / Zoom + Position.X, point.Y / Zoom + Position.Y);

        public void ResetViewport(bool animate = false)
        {
            Zoom = 1;
            Position = default;
        }

        public void BringIntoView(Rect rect, bool animate = false) => Position = rect.Location;

        /// <summary>
        /// No layout happens: type and settings are ignored and DiagramLayoutComplete is raised at
        /// once, whereas Telerik first arranges the shapes by a Sugiyama or tree layout.
        /// </summary>
        public void Layout(LayoutType type, object settings = null) => DiagramLayoutComplete?.Invoke(this, new RoutedEventArgs());

        public UndoRedoService UndoRedoService { get; } = new();

        public bool Undo() => UndoRedoService.Undo();

        public bool Redo() => UndoRedoService.Redo();

        public void Copy() { }

        public SerializationInfo Serialize()
        {
            var root = new XElement("Diagram");
            foreach (var item in DiagramItems())
            {
                var info = item.Serialize();
                if (item is IShape shape)
                {
                    ShapeSerialized?.Invoke(this, new ShapeSerializationRoutedEventArgs { Shape = shape, SerializationInfo = info });
                }
                else if (item is IConnection connection)
                {
                    ConnectionSerialized?.Invoke(this, new ConnectionSerializationRoutedEventArgs { Connection = connection, SerializationInfo = info });
                }

                root.Add(new XElement(item is IShape ? "Shape" : "Connection",
                    info.Where(v => v.Value != null).Select(v => new XAttribute(v.Key, v.Value))));
            }

            return new SerializationInfo { ["Xml"] = root.ToString() };
        }

        public string Save() => Serialize().GetString();

        /// <summary>
        /// Replaces the items by those of an XML that <see cref="Save"/> wrote.
        /// </summary>
        public void Load(string xml)
        {
            Items.Clear();
            SelectedItems.Clear();
            var shapes = new Dictionary<string, IShape>();
            foreach (var element in XElement.Parse(xml).Elements())
            {
                var info = new SerializationInfo();
                foreach (var attribute in element.Attributes())
                {
                    info[attribute.Name.LocalName] = attribute.Value;
                }

                if (element.Name == "Shape")
                {
                    var size = Size.Parse((string)info["Size"]);
                    // Each shape comes back as a plain RadDiagramShape with only id, position and
                    // size; its saved Content and owner-added values stay in info for
                    // ShapeDeserialized, which runs before the shape is added.
                    var shape = new RadDiagramShape { Id = (string)info["Id"], Position = Point.Parse((string)info["Position"]), Width = size.Width, Height = size.Height };
                    ShapeDeserialized?.Invoke(this, new ShapeSerializationRoutedEventArgs { Shape = shape, SerializationInfo = info });
                    shapes[shape.Id] = AddShape(shape);
                }
                else
                {
                    var connection = new RadDiagramConnection { Id = (string)info["Id"], Content = info["Content"] };
                    connection.SetFromSerializationInfo(info);
                    connection.Source = shapes.GetValueOrDefault((string)info["Source"] ?? string.Empty);
                    connection.Target = shapes.GetValueOrDefault((string)info["Target"] ?? string.Empty);
                    AddConnection(connection);
                }
            }
        }

        public void ExportToImage(Stream stream, BitmapEncoder encoder = null, double dpi = 96)
        {
            // Only the control's current on-screen area is drawn, scaled by dpi/96: at 192 dpi a
            // 400 x 300 control gives an 800 x 600 image; Telerik's export covers all the items
            // instead.
            var bitmap = new RenderTargetBitmap((int)(ActualWidth * dpi / 96), (int)(ActualHeight * dpi / 96), dpi, dpi, PixelFormats.Pbgra32);
            bitmap.Render(this);
            encoder ??= new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }
    }
}
