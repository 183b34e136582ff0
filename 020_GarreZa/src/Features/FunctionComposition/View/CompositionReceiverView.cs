/*
 * Builds its content in code: a group box titled with the receiver name, around a multi-select
 * list of the given function instances that starts with the receiver's used functions selected.
 * GetData reads the current selection back as ids. The SelectionChanged event hands its handlers
 * straight to the list box, so the owner can track edits.
 */
using System.Windows.Controls;
using Bridelor.Project.Model.Dto;

namespace GarreZa.Features.FunctionComposition.View;

/// <summary>
/// One receiver of a composition instance: the function instances of the sequence, of which the
/// checked ones are used by the receiver.
/// </summary>
internal class CompositionReceiverView : UserControl, ICompositionReceiverView
{
    private readonly FunctionCompositionReceiverInstanceDto _receiver;
    private readonly ListBox _listBoxFunctions = new() { SelectionMode = SelectionMode.Multiple, DisplayMemberPath = nameof(FunctionInstanceDto.Name) };

    public CompositionReceiverView(FunctionCompositionReceiverInstanceDto receiver, IEnumerable<FunctionInstanceDto> functionInstances)
    {
        _receiver = receiver;
        // Materialized once, so the preselected items are the same objects that the list box shows
        // through ItemsSource.
        var instances = functionInstances.ToList();
        _listBoxFunctions.ItemsSource = instances;
        foreach (var instance in instances.Where(i => receiver.UsedFunctions.Contains(i.Id)))
        {
            _listBoxFunctions.SelectedItems.Add(instance);
        }

        Content = new GroupBox { Header = receiver.Name, Content = _listBoxFunctions };
    }

    public event SelectionChangedEventHandler SelectionChanged
    {
        add => _listBoxFunctions.SelectionChanged += value;
        remove => _listBoxFunctions.SelectionChanged -= value;
    }

    public ReceiverInstanceData GetData() =>
        new(_receiver.Id, _listBoxFunctions.SelectedItems.OfType<FunctionInstanceDto>().Select(i => i.Id).ToList());
}
