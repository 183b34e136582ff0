namespace GarreZa.Pages.HmiPages.View;

using Calsavex.Wpf.View;
using System.Windows.Input;
using Telerik.Windows.Controls.Diagrams;

public partial class HmiPageDiagramView : UserControlBase
{
    /// <summary>
    /// Set from outside; every handler below calls through it, so a null mediator throws on the
    /// first diagram event.
    /// </summary>
    public Mediator Mediator { get; set; }

    public HmiPageDiagramView()
    {
        this.InitializeComponent();

        this.Initialize<ViewModel.HmiPageDiagramViewModel>();
    }

    private void RadDiagram_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Delete && !this.RadDiagram.Shapes.Any(s => s.IsInEditMode))
        {
            // Delete is sent to the mediator unless a shape's text is being edited, and the event
            // is not marked handled, so the diagram's own key handling still runs.
            this.Mediator.DeleteShapes();
        }
    }

    private void RadDiagram_CommandExecuted(object sender, CommandRoutedEventArgs e)
    {
        // Every executed diagram command and every visual child change saves the diagram XML, so
        // saves happen often and can come one right after another.
        this.Mediator.SaveDiagramXML();
    }

    private void RadDiagram_VisualChildrenChanged(object sender, EventArgs e)
    {
        this.Mediator.SaveDiagramXML();
    }

    private void RadDiagram_ShapeDoubleClicked(object sender, ShapeRoutedEventArgs e)
    {
        // The cast fails if the diagram raises this event for a shape that is not a
        // RadDiagramShapeBase.
        this.Mediator.ShapeDoubleClicked((RadDiagramShapeBase)e.Shape);
    }

    private void RadDiagram_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        this.Mediator.DiagramSelectionChanged(e.AddedItems);
    }
}
