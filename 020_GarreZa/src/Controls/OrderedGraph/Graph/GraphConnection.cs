/*
 * Describes one connection between two graph items, referenced by source and target Guids,
 * carrying a data payload and the WPF Line shapes that draw it; after construction only Lines can
 * change, through Update.
 */
namespace GarreZa.Controls.OrderedGraph.Graph;

using System.Windows.Shapes;

public class GraphConnection<T>
{
    public List<Line> Lines { get; private set; }

    public Guid Id { get; }
    public Guid Source { get; }
    public Guid Target { get;  }
    public T Data { get; }

    public GraphConnection(Guid id, Guid source, Guid target, List<Line> lines, T data)
    {
        this.Id = id;
        this.Source = source;
        this.Target = target;
        this.Lines = lines;
        this.Data = data;
    }

    /// <summary>
    /// Same as the first constructor, except that Id is a newly generated random Guid.
    /// </summary>
    public GraphConnection(Guid source, Guid target, List<Line> lines, T data)
    {
        Id = Guid.NewGuid();
        Source = source;
        Target = target;
        Lines = lines;
        Data = data;
    }

    public void Update(List<Line> lines)
    {
        Lines = lines;
    }
}
