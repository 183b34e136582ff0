/*
 * Declares four move directions with distinct values spaced by 100, and grid raster settings whose
 * values give the step size, with None as 0.
 */
using System.Windows;

namespace Calsavex.Controls.Wpf.Controls.DragNDropEditor
{
    public enum MoveDirection
    {
        Left = 100,
        Up = 200,
        Right = 300,
        Down = 400
    }

    public enum GridRaster
    {
        None = 0,
        Raster5 = 5,
        Raster10 = 10,
        Raster20 = 20,
        Raster30 = 30,
        Raster40 = 40,
        Raster50 = 50,
        Raster60 = 60,
        Raster70 = 70,
        Raster80 = 80,
        Raster90 = 90,
        Raster100 = 100,
        Raster200 = 160
    }
}
