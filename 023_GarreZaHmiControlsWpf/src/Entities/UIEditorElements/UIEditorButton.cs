/*
 * A button editor element that loads its toolbox icon on construction and sets its defaults:
 * button colour 1, no outline and a 116 x 31 size.
 */
using GarreZa.Hmi.Controls.Wpf.ControlToolbox.Icons;

namespace GarreZa.Hmi.Controls.Wpf.Entities.UIEditorElements;

public class UIEditorButton : UIEditorElement
{
    public int ButtonColor { get; set; }
    public bool Outline { get; set; }
    public string CallbackName { get; set; }
    public string CallbackCode { get; set; }

    public UIEditorButton()
    {
        Icon = IconsHelper.GetIcon("IconButton");
    }

    protected override void SetDefaultValues()
    {
        ButtonColor = 1;
        Outline = false;
        Width = 116;
        Height = 31;
    }
}
