/*
 * Lets a user resize a FrameworkElement by dragging one of four small semi-transparent Thumb
 * handles drawn at its corners. Init puts the thumbs into a VisualCollection owned by the adorner
 * and wires each DragDelta to a handler for that corner. ArrangeOverride centres the thumbs on the
 * element's corners. Each handler first calls EnforceSize, then changes Width and Height. The top
 * and left handlers also shift the Canvas Top or Left, so the opposite edge stays where it was.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;


namespace Calsavex.Controls.Wpf.Controls.DragAndDrop;

internal class ResizeAdorner : Adorner
{
    /// <summary>
    /// Holds the four thumbs as visual children of the adorner; it must be created before any
    /// BuildAdornerCorner call adds to it.
    /// </summary>
    private VisualCollection visualChildren;

    private Thumb _topLeft;
    private Thumb _topRight;
    private Thumb _bottomLeft;
    private Thumb _bottomRight;

    public ResizeAdorner(UIElement element)
        : base(element)
    {
        Init();
    }

    private void Init()
    {
        visualChildren = new VisualCollection(this);
        BuildAdornerCorner(ref _topLeft, Cursors.SizeNWSE);
        BuildAdornerCorner(ref _topRight, Cursors.SizeNESW);
        BuildAdornerCorner(ref _bottomLeft, Cursors.SizeNESW);
        BuildAdornerCorner(ref _bottomRight, Cursors.SizeNWSE);

        // The thumbs are built above before these handlers are attached, since subscribing through
        // a null field would throw.
        _topLeft.DragDelta += TopLeft_DragDelta;
        _topRight.DragDelta += TopRight_DragDelta;
        _bottomLeft.DragDelta += BottomLeft_DragDelta;
        _bottomRight.DragDelta += BottomRight_DragDelta;
    }

    private void BottomRight_DragDelta(object sender, DragDeltaEventArgs e)
    {
        var adornedElement = AdornedElement as FrameworkElement;
        var thumb = sender as Thumb;

        if (adornedElement != null && thumb != null)
        {
            EnforceSize(adornedElement);

            // Adding the deltas grows the element to the right and down; Math.Max stops it at the
            // thumb's own size instead of letting it go negative.
            var width = Math.Max(adornedElement.Width + e.HorizontalChange, thumb.DesiredSize.Width);
            var height = Math.Max(e.VerticalChange + adornedElement.Height, thumb.DesiredSize.Height);

            adornedElement.Width = width;
            adornedElement.Height = height;
        }
    }

    private void TopRight_DragDelta(object sender, DragDeltaEventArgs e)
    {
        var adornedElement = AdornedElement as FrameworkElement;
        var thumb = sender as Thumb;

        if (adornedElement != null && thumb != null)
        {
            EnforceSize(adornedElement);

            // The old height is kept so top moves by exactly the real change after clamping:
            // height 100 and VerticalChange -20 give height 120 and top 20 higher, keeping the
            // bottom edge fixed.
            var oldHeight = adornedElement.Height;

            var width = Math.Max(adornedElement.Width + e.HorizontalChange, thumb.DesiredSize.Width);
            var height = Math.Max(adornedElement.Height - e.VerticalChange, thumb.DesiredSize.Height);
            var top = Canvas.GetTop(adornedElement) - (height - oldHeight);

            adornedElement.Width = width;
            adornedElement.Height = height;
            Canvas.SetTop(adornedElement, top);
        }
    }

    private void TopLeft_DragDelta(object sender, DragDeltaEventArgs e)
    {
        var adornedElement = AdornedElement as FrameworkElement;
        var thumb = sender as Thumb;

        if (adornedElement != null && thumb != null)
        {
            EnforceSize(adornedElement);

            var oldWidth = adornedElement.Width;
            var oldHeight = adornedElement.Height;

            var width = Math.Max(adornedElement.Width - e.HorizontalChange, thumb.DesiredSize.Width);
            // Left moves opposite to the width change so the right edge stays in place; top and
            // height are handled the same way below.
            var left = Canvas.GetLeft(adornedElement) - (width - oldWidth);
            var height = Math.Max(adornedElement.Height - e.VerticalChange, thumb.DesiredSize.Height);
            var top = Canvas.GetTop(adornedElement) - (height - oldHeight);

            adornedElement.Width = width;
            Canvas.SetLeft(adornedElement, left);
            adornedElement.Height = height;
            Canvas.SetTop(adornedElement, top);
        }
    }

    private void BottomLeft_DragDelta(object sender, DragDeltaEventArgs e)
    {
        var adornedElement = AdornedElement as FrameworkElement;
        var thumb = sender as Thumb;

        if (adornedElement != null && thumb != null)
        {
            EnforceSize(adornedElement);

            var oldWidth = adornedElement.Width;
            var oldHeight = adornedElement.Height;

            var width = Math.Max(adornedElement.Width - e.HorizontalChange, thumb.DesiredSize.Width);
            var height = Math.Max(adornedElement.Height + e.VerticalChange, thumb.DesiredSize.Height);
            // Only left is shifted here, because growing downward leaves the top unchanged.
            var left = Canvas.GetLeft(adornedElement) - (width - oldWidth);

            adornedElement.Width = width;
            Canvas.SetLeft(adornedElement, left);
            adornedElement.Height = height;
        }
    }

    public void BuildAdornerCorner(ref Thumb cornerThumb, Cursor customizedCursors)
    {
        // Returns early when the thumb already exists, so a repeated call neither replaces it nor
        // adds a second visual child.
        if (cornerThumb != null) return;

        cornerThumb = new Thumb
        {
            Cursor = customizedCursors,
            Height = 10,
            Width = 10,
            Opacity = 0.5,
            Background = new SolidColorBrush(Colors.DarkBlue),
        };

        this.visualChildren.Add(cornerThumb);
    }

    public void EnforceSize(FrameworkElement element)
    {
        // Double.Equals treats NaN as equal to NaN, unlike ==, so this catches an Auto size and
        // fixes it at the measured size; otherwise the drag arithmetic would yield NaN.
        if (element.Width.Equals(double.NaN))
        {
            element.Width = element.DesiredSize.Width;
        }

        if (element.Height.Equals(double.NaN))
        {
            element.Height = element.DesiredSize.Height;
        }

        // Caps the element at its parent's rendered size so a drag cannot grow it past its
        // container.
        var parent = element.Parent as FrameworkElement;
        if (parent != null)
        {
            element.MaxHeight = parent.ActualHeight;
            element.MaxWidth = parent.ActualWidth;
        }
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        base.ArrangeOverride(finalSize);

        var desiredWidth = AdornedElement.DesiredSize.Width;
        var desiredHeight = AdornedElement.DesiredSize.Height;

        var adornerWidth = this.DesiredSize.Width;
        var adornerHeight = this.DesiredSize.Height;

        // Each rect has this adorner's desired size and is centred on a corner of the element's
        // desired size; for an element of 100 by 50 and a 10 by 10 size, the top-right rect starts
        // at (95, -5).
        _topLeft.Arrange(new Rect(-adornerWidth / 2, -adornerHeight / 2, adornerWidth, adornerHeight));
        _topRight.Arrange(new Rect(desiredWidth - adornerWidth / 2, -adornerHeight / 2, adornerWidth, adornerHeight));
        _bottomLeft.Arrange(new Rect(-adornerWidth / 2, desiredHeight - adornerHeight / 2, adornerWidth, adornerHeight));
        _bottomRight.Arrange(new Rect(desiredWidth - adornerWidth / 2, desiredHeight - adornerHeight / 2, adornerWidth, adornerHeight));
        return finalSize;
    }

    /// <summary>
    /// These overrides expose the thumbs to the visual tree; without them the thumbs would neither
    /// render nor take mouse input.
    /// </summary>
    protected override int VisualChildrenCount => visualChildren.Count;

    protected override Visual GetVisualChild(int index)
    {
        return visualChildren[index];
    }
}
