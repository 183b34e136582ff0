/*
 * Visual element kinds in steps of 100; Default is 0, so an unset value reads as Default.
 */
namespace Bridelor.Project.Model.Types;

public enum ElementType
{
    Default = 0,
    CheckBox = 100,
    Label = 200,
    Switch = 300,
    Gauge = 400,
    Button = 500,
    ImageView = 600,
    Input = 700,
    Ellipse = 800,
    Hexagon = 900,
    Rectangle = 1_000,
    Triangle = 1_100
}
