/*
 * Maps four built-in tool panes to a header title, a default dock position and a freshly built
 * view. Callers either start from a control-context id, which SupportedDefaultEditorsPerContext
 * turns into an editor type, or pass an editor type directly. Both CreateDefault overloads check
 * support first and throw ArgumentException for unknown ids. Map and GetPosition do no check of
 * their own. The four tables must stay in step, since a type added to only some of them fails on a
 * later lookup.
 */
using GarreZa.Controls.ErrorList.View;
using GarreZa.Features.Output.View;
using GarreZa.Pages.Main;
using GarreZa.Pages.Properties;
using GarreZa.Pages.SolutionExplorer;
using GarreZa.Pages.SolutionExplorer.View;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Shell.View.Service;
// Class filename must match
#pragma warning disable IDE0130

internal static class DefaultEditors
{
    /// <summary>
    /// Header text for each pane, read from resources; CreateDefault hands it to the created
    /// EditorViewElement.
    /// </summary>
    private static readonly Dictionary<EditorElementTypeId, string> EditorTitles = new()
    {
        { WellKnownEditorTypes.SolutionExplorer, SolutionExplorerResources.SolutionExplorer_HeaderTitle},
        { WellKnownEditorTypes.PropertiesView, PropertiesResources.Properties_HeaderTitle},
        { WellKnownEditorTypes.OutputView, MainResource.MainWindow_Output},
        { WellKnownEditorTypes.ErrorListView, MainResource.MainWindow_ErrorList}
    };

    /// <summary>
    /// Output and error list both dock at the bottom; the position is only returned to the caller,
    /// not applied here.
    /// </summary>
    private static readonly Dictionary<EditorElementTypeId, EditorElementPosition> DefaultPositions = new()
    {
        { WellKnownEditorTypes.SolutionExplorer, EditorElementPosition.Left},
        { WellKnownEditorTypes.PropertiesView, EditorElementPosition.Right},
        { WellKnownEditorTypes.OutputView, EditorElementPosition.Bottom},
        { WellKnownEditorTypes.ErrorListView, EditorElementPosition.Bottom}
    };

    /// <summary>
    /// Defines the default editors that can be created
    /// </summary>
    private static readonly Dictionary<ControlContextTypeId, EditorElementTypeId> SupportedDefaultEditorsPerContext = new()
    {
        { WellKnownControlContextTypes.OpenSolutionExplorer, WellKnownEditorTypes.SolutionExplorer},
        { WellKnownControlContextTypes.OpenPropertyView, WellKnownEditorTypes.PropertiesView},
        { WellKnownControlContextTypes.OpenOutputView, WellKnownEditorTypes.OutputView},
        { WellKnownControlContextTypes.OpenErrorListView, WellKnownEditorTypes.ErrorListView}
    };

    /// <summary>
    /// Gate for IsSupported(EditorElementTypeId); a type listed here but missing from EditorTitles
    /// or DefaultPositions makes CreateDefault throw KeyNotFoundException.
    /// </summary>
    private static readonly HashSet<EditorElementTypeId> SupportedDefaultEditors =
    [  
        WellKnownEditorTypes.SolutionExplorer,
        WellKnownEditorTypes.PropertiesView,
        WellKnownEditorTypes.OutputView,
        WellKnownEditorTypes.ErrorListView,
    ];

    internal static EditorElementTypeId Map(ControlContextTypeId contextTypeId)
    {
        // The indexer throws KeyNotFoundException for an unmapped context, so call
        // IsSupported(ControlContextTypeId) first.
        return SupportedDefaultEditorsPerContext[contextTypeId];
    }

    /// <summary>
    /// Checks if <see cref="editorTypeId"/> is part of the defined <see cref="DefaultEditors.SupportedDefaultEditors"/> 
    /// </summary>
    internal static bool IsSupported(EditorElementTypeId editorTypeId)
    {
        return SupportedDefaultEditors.Contains(editorTypeId);
    }

    internal static bool IsSupported(ControlContextTypeId contextTypeId)
    {
        return SupportedDefaultEditorsPerContext.ContainsKey(contextTypeId);
    }

    internal static (IEditorElement element, EditorElementPosition defaultPosition) CreateDefault(ControlContextTypeId contextTypeId)
    {
        if (!IsSupported(contextTypeId))
            throw new ArgumentException($"Editor type with {nameof(ControlContextTypeId)}={contextTypeId} is not part of {nameof(DefaultEditors)}");

        // Forwards to the editor-type overload, which checks its own table, so a context mapped to
        // an unlisted editor type is still rejected.
        return CreateDefault(SupportedDefaultEditorsPerContext[contextTypeId]);
    }

    internal static (IEditorElement element, EditorElementPosition defaultPosition) CreateDefault(EditorElementTypeId editorTypeId)
    {
        if (!IsSupported(editorTypeId))
            throw new ArgumentException($"Editor type with {nameof(EditorElementTypeId)}={editorTypeId} is not part of {nameof(DefaultEditors)}");

        var title = EditorTitles[editorTypeId];
        // Title and position are read before the view is built, so a missing table entry throws
        // without creating a control.
        var defaultPosition = GetPosition(editorTypeId);
        var editorToCreate = CreateEditor(editorTypeId, title);
        return (editorToCreate, defaultPosition);
    }

    internal static EditorElementPosition GetPosition(EditorElementTypeId editorTypeId)
    {
        return DefaultPositions[editorTypeId];
    }

    private static IEditorElement CreateEditor(EditorElementTypeId editorTypeId, string title)
    {
        EditorElementUserControl content;
        // Equals chain over the known types; anything not matched lands in the final else, so e.g.
        // OutputView takes the OutputView branch without its own test.
        if (editorTypeId.Equals(WellKnownEditorTypes.SolutionExplorer))
        {
            var solutionExplorerView = new SolutionExplorerView();
#pragma warning disable VSTHRD110
            solutionExplorerView.InitAsync();
#pragma warning restore VSTHRD110
            content = solutionExplorerView;
        }
        else if (editorTypeId.Equals(WellKnownEditorTypes.PropertiesView))
        {
            var propertyGridView = new PropertyGridView();
            // Starts the grid with placeholder content so it has something to show before a
            // selection supplies real properties.
            propertyGridView.SetContent(EmptyContent.Instance());
            content = propertyGridView;
        }
        else if (editorTypeId.Equals(WellKnownEditorTypes.ErrorListView))
        {
            content = new ErrorListView();
        }
        else
        {
            content = new OutputView();
        }

        return new EditorViewElement(editorTypeId, content, title);
    }
}
