using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GarreZa.Pages.EditorDocument;
using Telerik.Windows.Controls;

namespace GarreZa.Pages.Shell.View;

/// <summary>
/// Represents the main view of the application, containing controls docking and editors.
/// </summary>
public partial class MainView
    : UserControl, IEditorElementContainer
{
    /// <summary>
    /// A private collection of editor elements, keyed by their unique <see cref="EditorElementId"/> identifiers.
    /// </summary>
    private Dictionary<EditorElementId, EditorElementRegistration> _allEditorElements = new Dictionary<EditorElementId, EditorElementRegistration>();

    /// <summary>
    /// A private hash set containing the unique type identifiers of registered editor elements.
    /// </summary>
    private HashSet<EditorElementTypeId> _registeredTypes = new HashSet<EditorElementTypeId>();


    /// <summary>
    /// Initializes a new instance of the <see cref="MainView"/> class.
    /// </summary>
    public MainView()
    {
        // The named groups used by GetContainer and RemoveAllElement are created here from the
        // XAML, so no element can be placed before this runs.
        InitializeComponent();
    }



    /// <summary>
    /// Event raised when the current active <see cref="RadDocking.Pane"/> is changed.
    /// </summary>
    /// <param name="sender">
    /// The event source (<see cref="RadDocking"/>).
    /// </param>
    /// <param name="e">
    /// Event arguments.
    /// </param>
    private void RadDocking_ActivePaneChanged(object sender, Telerik.Windows.Controls.Docking.ActivePangeChangedEventArgs e)
    {
    }

    /// <summary>
    /// Event raised when a <see cref="RadDocking.Pane"/> is about to close.
    /// </summary>
    /// <param name="sender">
    /// The event source (<see cref="RadDocking"/>).
    /// </param>
    /// <param name="e">
    /// Event arguments.
    /// </param>
    private void RadDocking_PreviewClose(object sender, Telerik.Windows.Controls.Docking.StateChangeEventArgs e)
    {

    }

    /// <summary>
    /// Sets the specified <paramref name="editorElement"/> as the center view.
    /// </summary>
    /// <param name="editorElement">
    /// The editor element to set.
    /// </param>
    void IEditorElementContainer.SetElement(IEditorElement editorElement)
    {
        // Callers that give no position always get the center document group.
        SetElement(editorElement, EditorElementPosition.Center);
    }

    /// <summary>
    /// Sets the specified <paramref name="editorElement"/> at the specified <paramref name="position"/>.
    /// </summary>
    /// <param name="editorElement">
    /// The editor element to set.
    /// </param>
    /// <param name="position">
    /// The position within the dock container tho set the element.
    /// </param>
    void IEditorElementContainer.SetElement(IEditorElement editorElement, EditorElementPosition position)
    {
        SetElement(editorElement, position);
    }

    /// <summary>
    /// Sets the specified <paramref name="editorElement"/> at the specified <paramref name="position"/>.
    /// </summary>
    /// <param name="editorElement">
    /// The editor element to set.
    /// </param>
    /// <param name="position">
    /// The position within the dock container tho set the element.
    /// </param>
    private void SetElement(IEditorElement editorElement, EditorElementPosition position)
    {
        // Registration comes before the pane is added, so IsTypeRegistered is already true once
        // the element is shown. An Id that is already registered keeps its first registration and
        // position.
        RegisterElement(editorElement, position);

        var targetContainer = GetContainer(position);
        // The element itself becomes an item of the pane group, and the group renders it.
        targetContainer.Items.Add(editorElement);
    }

    /// <summary>
    /// Gets a list of editor elements that match the specified type ID.
    /// </summary>
    /// <param name="typeId"> The type ID of the editor elements to retrieve. </param>
    /// <returns> A list of editor elements that match the specified type ID. </returns>
    List<IEditorElement> IEditorElementContainer.GetElementsByType(EditorElementTypeId typeId)
    {
        // Returns a new list on every call, so callers may change it freely. It is empty when no
        // element of the type is registered.
        List<IEditorElement> elements = new List<IEditorElement>();

        // Order follows dictionary enumeration, not the order panes were added.
        foreach (KeyValuePair<EditorElementId, EditorElementRegistration> kvp in _allEditorElements)
        {
            IEditorElement element = kvp.Value.Element;
            if (element.TypeId.Equals(typeId))
            {
                elements.Add(element);
            }
        }

        return elements;
    }

    /// <summary>
    /// Gets the appropriate <see cref="RadPaneGroup"/> based on the specified position.
    /// </summary>
    /// <param name="position"> The position of the container to get. </param>
    /// <returns> The <see cref="RadPaneGroup"/> corresponding to the specified position. </returns>
    private RadPaneGroup GetContainer(EditorElementPosition position)
    {
        // Top has no group of its own and shares the center group. Any value not listed also falls
        // back to the center.
        switch (position)
        {
            case EditorElementPosition.Center: return RadPaneContent;
            case EditorElementPosition.Top: return RadPaneContent;
            case EditorElementPosition.Bottom: return ContainerBottomGroup;
            case EditorElementPosition.Left: return ContainerLeftGroup;
            case EditorElementPosition.Right: return ContainerRightGroup;
            default: return RadPaneContent;
        }
    }

    /// <summary>
    /// Removes all editor elements from their respective containers.
    /// </summary>
    void IEditorElementContainer.RemoveAllElement()
    {
        // Clearing these four groups covers every position, since Top shares RadPaneContent.
        RadPaneContent?.Items?.Clear();
        ContainerBottomGroup?.Items?.Clear();
        ContainerLeftGroup?.Items?.Clear();
        ContainerRightGroup?.Items?.Clear();

        // New empty collections mean IsTypeRegistered returns false for every type until an
        // element is set again.
        _allEditorElements = new Dictionary<EditorElementId, EditorElementRegistration>();
        _registeredTypes = new HashSet<EditorElementTypeId>();
    }

    /// <summary>
    /// Unregisters the specified <paramref name="editorElement"/> from the control.
    /// </summary>
    /// <param name="editorElement">
    /// The editor element to unregister.
    /// </param>
    private void UnRegisterElement(IEditorElement editorElement)
    {
        // Removing an Id that is not present changes nothing, but the type set is still rebuilt.
        if (_allEditorElements.ContainsKey(editorElement.Id))
        {
            _allEditorElements.Remove(editorElement.Id);
        }
        RefreshRegisteredTypes();
    }

    /// <summary>
    /// Registers an editor element in the dictionary.
    /// </summary>
    /// <param name="editorElement"> The editor element to register. </param>
    /// <param name="position"> The position of the element in the container. </param>
    private void RegisterElement(IEditorElement editorElement, EditorElementPosition position)
    {
        // A repeated Id is ignored, so each Id maps to exactly one registration.
        if (!_allEditorElements.ContainsKey(editorElement.Id))
        {
            EditorElementRegistration registration = EditorElementRegistration.Create(editorElement, position);
            _allEditorElements.Add(editorElement.Id, registration);
        }

        RefreshRegisteredTypes();
    }

    /// <summary>
    /// Refreshes the set of registered types based on the current editor elements.
    /// </summary>
    private void RefreshRegisteredTypes()
    {
        // Rebuilt from scratch, so a type whose last element was removed drops out of the set. For
        // example, if two explorer elements share a type and one is removed, the type stays
        // registered.
        _registeredTypes = new HashSet<EditorElementTypeId>();

        foreach (KeyValuePair<EditorElementId, EditorElementRegistration> kvp in _allEditorElements)
        {
            EditorElementTypeId typeId = kvp.Value.Element.TypeId;

            if (!IsTypeRegistered(typeId))
            {
                _registeredTypes.Add(typeId);
            }
        }
    }

    /// <summary>
    /// Checks if a specific type is registered in the control.
    /// </summary>
    /// <param name="typeId">
    /// The type ID to check.
    /// </param>
    /// <returns>
    /// True if the type is registered; otherwise, false.
    /// </returns>
    public bool IsTypeRegistered(EditorElementTypeId typeId)
    {
        // Reflects only elements registered through SetElement since the last RemoveAllElement.
        return _registeredTypes.Contains(typeId);
    }

    /// <summary>
    /// Handles the drop event for files.
    /// </summary>
    /// <param name="sender">
    /// The event source (<see cref="DragDrop"/>).
    /// </param>
    /// <param name="e">
    /// Event arguments.
    /// </param>
    private void GridRoot_Drop(object sender, DragEventArgs e)
    {
        HandleFileDrop(sender, e);
    }


    /// <summary>
    /// Handles the drop event for files.
    /// </summary>
    /// <param name="sender">
    /// The event source (<see cref="DragDrop"/>).
    /// </param>
    /// <param name="e">
    /// Event arguments.
    /// </param>
    private void HandleFileDrop(object sender, DragEventArgs e)
    {
        // Only file drops are handled, and any other payload is ignored.
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            // The FileDrop format yields a string array of full paths, one per dropped file.
            string[] filePaths = (string[])e.Data.GetData(DataFormats.FileDrop);
        }
    }
}
