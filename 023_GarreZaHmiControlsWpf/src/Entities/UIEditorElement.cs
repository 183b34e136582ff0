/*
 * A mutable record of how one editor element looks and where it sits: colours, spans, sizes,
 * border and outline settings, plus an optional process value and icon. Reset and CreateDefault
 * assign the same basic defaults, and each gives the element a fresh Guid-based Id. Copy transfers
 * settings from another element, and GetPosition asks a UIGrid where the element is placed. The
 * virtual SetDefaultValues hook runs in the parameterless constructor and at the end of Reset.
 */
using System.Windows;
using Calsavex.Connectivity.Common;
using GarreZa.Hmi.Controls.Wpf.Ids;

namespace GarreZa.Hmi.Controls.Wpf.Entities;

public class UIEditorElement 
{

  public UIEditorElementId Id { get; set; } 

  public int ZIndex { get; set; }

  public string Color { get; set; }

  public string BackgroundColor { get; set; }

  public int RowSpan { get; set; }

  public int ColumnSpan { get; set; }

  public string Type { get; set; }

  /// <summary>
  /// Read-only and computed on each access, so it always reflects the current Width and Height, for
  /// example (120, 40).
  /// </summary>
  public (int width, int height) Size => (Width, Height);

  public IProcessValueInfo? ProcessValueInfo{ get; set; }


  /// <summary>
  /// -1 stays when the parameterless constructor is used; the int constructor overwrites it.
  /// </summary>
  public int CellId { get; set; } = -1;

  public string Name { get; set; } = "";

  public string Text { get; set; } = "";
 
  public bool IsUpperLeftCorner { get; set; } = true;

  public bool EmptySpace  { get; set; } = true;

  /// <summary>
  /// Viewbox width
  /// </summary>
  public int Width { get; set; }

  /// <summary>
  /// Viewbox height
  /// </summary>
  public int Height { get; set; }

  public System.Windows.FrameworkElement? Icon { get; set; }

  /// <summary>
  /// These four start at -1, unlike FontSize, which starts at 0; Reset and Copy do not restore -1.
  /// </summary>
  public int Padding { get; set; } = -1;

  public int Margin { get; set; } = -1;

  public int OutlineWidth { get; set; } = -1;

  public int BorderWidth { get; set; } = -1;

  public int FontSize { get; set; }

  public string FontFamily { get; set; }

  /// <summary>
  /// Dotted or solid
  /// </summary>
  public string OutlineStyle { get; set; }

  public string OutlineColor { get; set; }

  public string BorderStyle { get; set; }

  public string BorderColor { get; set; }

  /// <summary>
  /// Only runs the hook, so Id keeps its default value and the string properties without
  /// initialisers stay null until set.
  /// </summary>
  public UIEditorElement()
  {
    SetDefaultValues();
  }

  public UIEditorElement(int cellId)
  {
    CellId = cellId;
    // Runs after CellId is set; Reset never touches CellId, so the given cell survives.
    Reset();
  }

  /// <summary>
  /// Copies Id as well, so both elements then compare by the same identifier; Icon and CellId are
  /// not copied, and ProcessValueInfo is shared by reference.
  /// </summary>
  public void Copy(UIEditorElement element)
  {
    Id = element.Id;
    Color = element.Color;
    Name = element.Name;
    Text = element.Text;
    ZIndex = element.ZIndex;
    BackgroundColor = element.BackgroundColor;
    RowSpan = element.RowSpan;
    ColumnSpan = element.ColumnSpan;
    IsUpperLeftCorner = element.IsUpperLeftCorner;
    Type = element.Type;
    EmptySpace = element.EmptySpace;
    ProcessValueInfo = element.ProcessValueInfo;
    Width = element.Width;
    Height = element.Height;
    FontSize = element.FontSize;
    FontFamily = element.FontFamily;
    Padding = element.Padding;
    Margin = element.Margin;
    OutlineWidth = element.OutlineWidth;
    OutlineStyle = element.OutlineStyle;
    OutlineColor = element.OutlineColor;
    BorderWidth = element.BorderWidth;
    BorderStyle = element.BorderStyle;
    BorderColor = element.BorderColor;
  }

  public void Reset()
  {
    // Every call issues a new Guid, so a reset element no longer matches its earlier Id.
    Id = new UIEditorElementId(Guid.NewGuid());
    Name = string.Empty;
    Text = string.Empty;
    Color = "#000";
    BackgroundColor = "#CCC";
    IsUpperLeftCorner = true;
    RowSpan = 1;
    ColumnSpan = 1;
    Type = string.Empty;
    EmptySpace = true;
    Icon = null;
    ZIndex = 0;
    // Called last, so an override can replace any value assigned above; the font, size, padding,
    // margin, border and outline properties are not changed here.
    SetDefaultValues();
  }

   /// <summary>
   /// Proxies to <see cref="UIGrid.GetElementsPosition"/>.
   /// </summary>
   public int?[] GetPosition(UIGrid grid)
   {
      return grid.GetElementsPosition(this);
   }

    /// <summary>
    /// Creates a default instance of UIEditorElement.
    /// </summary>
    public static UIEditorElement CreateDefault()
    {
      // The initializer runs after the constructor's hook, so these values overwrite anything
      // SetDefaultValues set; CellId stays -1, and Icon and ZIndex keep their constructor values.
      return new UIEditorElement()
      {
        Id = new UIEditorElementId(Guid.NewGuid()),
        Name = string.Empty,
        Text = string.Empty,
        Color = "#000",
        BackgroundColor = "#CCC",
        IsUpperLeftCorner = true,
        RowSpan = 1,
        ColumnSpan = 1,
        Type = string.Empty,
        EmptySpace = true,
      };
    }

    /// <summary>
    /// Empty here; because it is called from a constructor, a derived override runs before the
    /// derived constructor body.
    /// </summary>
    protected virtual void SetDefaultValues()
  {

  }
}
