/*
 * Hosts editor elements in Telerik RadDocking panes and keeps a registry of them keyed by element
 * id, alongside the set of editor types in use. SetElement registers an element and either builds
 * a new RadDocumentPane in the pane group chosen by position or refreshes the pane that already
 * shows it. The remove paths close the element, drop its pane, unregister it and then pick a new
 * active document. The active document follows pane activation and is the target of the save,
 * undo, redo and delete triggers, which are routed to registry entries with its id. Lookups walk
 * the docking tree from the document host, split items and docking items, recursing into nested
 * ItemsControls and unpinned panes.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Logging;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Service;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace GarreZa.Shell.View;

public partial class MainView : UserControl, IEditorElementContainer
{
    private readonly ILog _log = Log.Create<MainView>();
    /// <summary>
    /// Nothing while no editor document is active; it is set by pane activation and cleared when
    /// the active element is closed or removed.
    /// </summary>
    private Maybe<IEditorDocument> _activeDocument;
    private readonly IShellUiService _shellUiService;

    /// <summary>
    /// One registration per ElementId; RegisterElement never overwrites an existing key, so
    /// replacing an element needs an unregister first.
    /// </summary>
    private Dictionary<EditorElementId, EditorElementRegistration> _allEditorElements = [];
    /// <summary>
    /// Derived from _allEditorElements and rebuilt on every register or unregister, so it only
    /// holds types with at least one registered element.
    /// </summary>
    private HashSet<EditorElementTypeId> _registeredTypes = [];

    /// <summary>
    /// Starts with no active document; the property grid is only reset once a document pane becomes
    /// active.
    /// </summary>
    internal MainView(IShellUiService shellUiService)
    {
        InitializeComponent();
        _activeDocument = Maybe.Nothing<IEditorDocument>();
        _shellUiService = shellUiService;
    }

    /// <summary>
    /// Only document panes whose Tag is an IEditorDocument count; other panes leave the active
    /// document unchanged. Reactivating the same element id returns early, so its property grid is
    /// not cleared. On a real change the grid is emptied before the new document is stored.
    /// </summary>
    private void RadDocking_ActivePaneChanged(object sender, ActivePangeChangedEventArgs e)
    {
        if (e.NewPane is RadDocumentPane { Tag: IEditorDocument editorDocument })
        {
            if (!IsRelevantActivePaneChange(editorDocument))
            {
                return;
            }
            if (_activeDocument.HasValue && _activeDocument.Value.ElementId.Equals(editorDocument.ElementId))
            {
                return;
            }
            _shellUiService.SetPropertyGrid(EmptyContent.Instance());
            _activeDocument = Maybe.From(editorDocument);
        }
    }

    /// <summary>
    /// A property grid hosted as a document is not treated as the active document, so activating it
    /// keeps commands aimed at the previous editor.
    /// </summary>
    private static bool IsRelevantActivePaneChange(IEditorDocument editorDocument)
    {
        if (editorDocument.EditorContent is PropertyGridView)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Awaits OnCloseAsync for each closing editor pane before unregistering it, one pane at a
    /// time. The handler does not remove panes itself; the docking control does. Because it is
    /// async void, the docking control carries on once the first await yields.
    /// </summary>
    private async void RadDocking_PreviewClose(object sender, StateChangeEventArgs e)
    {
        foreach (RadPane p in e.Panes)
        {
            if (p is RadDocumentPane rdp)
            {
                object? tag = rdp.Tag;
                if (tag is IEditorElement editorElement)
                {
                    await editorElement.OnCloseAsync();
                    UnRegisterElement(editorElement);
                    ResetActiveDocument(editorElement);
                }
            }
        }
    }

    /// <summary>
    /// Acts only when the element being closed is the active one. It clears the active document,
    /// empties the property grid and activates the first document pane in the center group tagged
    /// with an IEditorDocument. If that first pane shows a property grid, it stops without
    /// activating anything.
    /// </summary>
    private void ResetActiveDocument(IEditorElement editorElement)
    {
        if (_activeDocument.HasValue)
        {
            if (_activeDocument.Value.ElementId.Equals(editorElement.ElementId))
            {
                _activeDocument = Maybe.Nothing<IEditorDocument>();
                _shellUiService.SetPropertyGrid(EmptyContent.Instance());
                var centerContainer = GetContainer(EditorElementPosition.Center);
                foreach (object item in centerContainer.Items)
                {
                    if (item is RadDocumentPane { Tag: IEditorDocument newActiveEditorDocument } radDocumentPane)
                    {
                        if (!IsRelevantActivePaneChange(newActiveEditorDocument))
                        {
                            return;
                        }
                        // Activating the pane lets RadDocking_ActivePaneChanged store it as the
                        // new active document.
                        radDocumentPane.IsActive = true;
                        return;
                    }
                }
            }
        }
    }

    Maybe<IEditorDocument> IEditorElementContainer.GetActiveDocument()
    {
        return _activeDocument;
    }

    /// <summary>
    /// Matches registry entries by the active document's ElementId. With the registry keyed by id
    /// this is normally a single entry, and nothing is saved if the active document is no longer
    /// registered.
    /// </summary>
    public async Task TriggerSaveOnActiveDocument()
    {
        if (_activeDocument.HasValue)
        {
            IEditorDocument activeDoc = _activeDocument.Value;
            foreach (var element in _allEditorElements.Where(element => element.Value.Element.ElementId.Equals(activeDoc.ElementId)))
            {
                await element.Value.Element.OnSaveAsync();
            }
        }
    }

    /// <summary>
    /// Same lookup as the save trigger, but sends an undo command to the matching element instead
    /// of saving it.
    /// </summary>
    public async Task TriggerSaveUndoActiveDocument()
    {
        if (_activeDocument.HasValue)
        {
            IEditorDocument activeDoc = _activeDocument.Value;
            foreach (var element in _allEditorElements.Where(element => element.Value.Element.ElementId.Equals(activeDoc.ElementId)))
            {
                await element.Value.Element.OnSendCommand(EditorCommandUndo.Create());
            }
        }
    }

    /// <summary>
    /// Same lookup as the save trigger, but sends a redo command.
    /// </summary>
    public async Task TriggerSaveRedoActiveDocument()
    {
        if (_activeDocument.HasValue)
        {
            IEditorDocument activeDoc = _activeDocument.Value;
            foreach (var element in _allEditorElements.Where(element => element.Value.Element.ElementId.Equals(activeDoc.ElementId)))
            {
                await element.Value.Element.OnSendCommand(EditorCommandRedo.Create());
            }
        }
    }

    /// <summary>
    /// Same lookup as the save trigger, but sends a delete command to the matching element.
    /// </summary>
    public async Task TriggerDeleteInActiveDocument()
    {
        if (_activeDocument.HasValue)
        {
            IEditorDocument activeDoc = _activeDocument.Value;
            foreach (var element in _allEditorElements.Where(element => element.Value.Element.ElementId.Equals(activeDoc.ElementId)))
            {
                await element.Value.Element.OnSendCommand(EditorCommandDelete.Create());
            }
        }
    }

    /// <summary>
    /// Saves in three phases: function editors, then system layers, then everything else. Each save
    /// is awaited in turn, so a phase starts only after every save of the earlier phase has
    /// finished. An exception stops the remaining saves.
    /// </summary>
    public async Task TriggerSaveOnAllDocument()
    {
        var systemLayerElements = new List<EditorElementRegistration>();
        var functionEditorsElements = new List<EditorElementRegistration>();
        var otherElements = new List<EditorElementRegistration>();
        foreach (KeyValuePair<EditorElementId, EditorElementRegistration> element in _allEditorElements)
        {

            // The three function editor type ids fall into the first phase; this check comes
            // before the system layer check, so a match here never reaches the other lists.
            if (element.Value.Element.TypeId.Equals(WellKnownEditorTypes.FunctionInstanceEditor) ||
                element.Value.Element.TypeId.Equals(WellKnownEditorTypes.FunctionOverviewEditor) ||
                element.Value.Element.TypeId.Equals(WellKnownEditorTypes.FunctionTemplateEdit))
            {
                functionEditorsElements.Add(element.Value);
            }
            else if (element.Value.Element.TypeId.Equals(WellKnownEditorTypes.SystemLayer))
            {
                systemLayerElements.Add(element.Value);
            }
            else
            {
                otherElements.Add(element.Value);
            }
        }

        foreach (var element in functionEditorsElements)
        {
            await element.Element.OnSaveAsync();
        }

        foreach (var element in systemLayerElements)
        {
            await element.Element.OnSaveAsync();
        }

        foreach (var element in otherElements)
        {
            await element.Element.OnSaveAsync();
        }
    }

    /// <summary>
    /// Without a position, the element goes to the center group.
    /// </summary>
    void IEditorElementContainer.SetElement(IEditorElement editorElement)
    {
        SetElement(editorElement, EditorElementPosition.Center);
    }

    void IEditorElementContainer.SetElement(IEditorElement editorElement, EditorElementPosition position)
    {
        SetElement(editorElement, position);
    }

    void IEditorElementContainer.UpdateElement(IEditorElement editorElement)
    {
        UpdateElement(editorElement);
    }

    /// <summary>
    /// For an id that is already registered, the registration is replaced with the new element and
    /// position. The existing pane then gets the new content but stays in the group it is in.
    /// UpdateElement throws ArgumentException if the id is registered but no pane shows it. A new
    /// id gets a fresh pane in the group chosen by GetContainer.
    /// </summary>
    private void SetElement(IEditorElement editorElement, EditorElementPosition position)
    {
        if (IsElementRegistered(editorElement.ElementId))
        {
            UnRegisterElement(editorElement);
            RegisterElement(editorElement, position);
            RadPane editorPane = UpdateElement(editorElement);
            editorPane.IsHidden = false;
            editorPane.IsActive = true;
            _log.Info($"Update Editor {editorElement.ElementName}({editorElement.ElementId}) on position {position}.");
        }
        else
        {
            RegisterElement(editorElement, position);
            // Dispatcher.Invoke runs the pane construction synchronously on the UI thread, so the
            // pane exists when SetElement returns.
            Dispatcher.Invoke(() =>
            {
                var radPane = new RadDocumentPane();
                radPane.HeaderTemplate = (DataTemplate)Resources["HeaderTemplate"];
                radPane.Header = CreateHeaderObject(editorElement.ElementName);
                radPane.CanUserPin = true;
                // Tag and Content both hold the element. Tag drives id and type lookups and
                // activation handling, while Content is what GetAllElementsRecursive reads.
                radPane.Tag = editorElement;
                radPane.Content = editorElement;

                RadPaneGroup paneGroupContainer = GetContainer(position);
                paneGroupContainer.Items.Add(radPane);
                radPane.IsHidden = false;
                radPane.IsActive = true;
                _log.Info($"Set new Editor {editorElement.ElementName}({editorElement.ElementId}) on position {position}.");
            });
        }
    }

    /// <summary>
    /// A fresh header always starts with an empty SaveState, so rebuilding the header on update
    /// also resets it.
    /// </summary>
    private HeaderPane CreateHeaderObject(string title)
    {
        return new HeaderPane()
        {
            Title = title,
            SaveState = ""
        };
    }

    /// <summary>
    /// Finds the pane by element id across all containers and replaces its header and content. Tag
    /// is left as is; it was matched by this same ElementId. Throws ArgumentException when no open
    /// pane carries the id.
    /// </summary>
    internal RadPane UpdateElement(IEditorElement editorElement)
    {
        Maybe<(ItemsControl, RadPane)> document = FindInOpenDocuments(editorElement.ElementId);
        if (document.HasNoValue)
        {
            throw new ArgumentException("Cannot update not opened document.");
        }
        var radPane = document.Value.Item2;
        radPane.Header = CreateHeaderObject(editorElement.ElementName);
        radPane.Content = editorElement;
        return radPane;
    }

    /// <summary>
    /// Reads the registry, not the docking tree, so the result follows dictionary enumeration order
    /// rather than pane order.
    /// </summary>
    List<IEditorElement> IEditorElementContainer.GetElementsByType(EditorElementTypeId typeId)
    {
        List<IEditorElement> elements = [];
        foreach (KeyValuePair<EditorElementId, EditorElementRegistration> element in _allEditorElements)
        {
            IEditorElement cachedElement = element.Value.Element;
            if (cachedElement.TypeId.Equals(typeId))
            {
                elements.Add(cachedElement);
            }
        }

        return elements;
    }

    List<IEditorElement> IEditorElementContainer.GetAllElements()
    {
        List<IEditorElement> elements = [];
        foreach (KeyValuePair<EditorElementId, EditorElementRegistration> element in _allEditorElements)
        {
            elements.Add(element.Value.Element);
        }

        return elements;
    }

    /// <summary>
    /// Top shares the center group, and any unlisted position also falls back to it. Bottom, Left
    /// and Right each have their own group.
    /// </summary>
    private RadPaneGroup GetContainer(EditorElementPosition position)
    {
        switch (position)
        {
            case EditorElementPosition.Center:
                return RadPaneContent;
            case EditorElementPosition.Top:
                return RadPaneContent;
            case EditorElementPosition.Bottom:
                return ContainerBottomGroup;
            case EditorElementPosition.Left:
                return ContainerLeftGroup;
            case EditorElementPosition.Right:
                return ContainerRightGroup;
            default:
                return RadPaneContent;
        }
    }

    async Task IEditorElementContainer.RemoveElement(IEditorElement editorElement)
    {
        await RemoveElement(editorElement);
    }

    /// <summary>
    /// The element is closed first, while it is still registered and possibly active. Its pane is
    /// removed before ResetActiveDocument runs, so that pane cannot be picked as the next active
    /// document.
    /// </summary>
    private async Task RemoveElement(IEditorElement editorElement)
    {
        await editorElement.OnCloseAsync();
        RemoveItemFromOpenedDocumentIfExists(editorElement.ElementId);
        UnRegisterElement(editorElement);
        ResetActiveDocument(editorElement);
        _log.Info($"RemoveElement {editorElement.ElementName} done.");
    }

    /// <summary>
    /// A missing pane is a no-op, so removing an element without a visible pane still reaches
    /// unregistration.
    /// </summary>
    private void RemoveItemFromOpenedDocumentIfExists(EditorElementId elementId)
    {
        Maybe<(ItemsControl, RadPane)> document = FindInOpenDocuments(elementId);
        if (document.HasNoValue)
        {
            return;
        }
        // Item1 is the control that owns the pane; for an unpinned pane that is its pane group.
        document.Value.Item1.Items.Remove(document.Value.Item2);
    }

    /// <summary>
    /// Closes and removes every editor found in pane content across all containers. It then clears
    /// the four fixed groups to drop any leftover panes and wipes the registry. Elements that are
    /// registered but not shown in any pane are dropped from the registry without being closed.
    /// </summary>
    async Task IEditorElementContainer.RemoveAllElement()
    {
        List<ItemsControl> itemsControls = GetItemControls();

        foreach (ItemsControl itemControl in itemsControls)
        {
            await RemoveAllElementsRecursive(itemControl);
        }

        ClearAllItemsFromFixedGroupsInDockPanel();
        CleanupRegistrationCache();
    }

    private void ClearAllItemsFromFixedGroupsInDockPanel()
    {
        RadPaneContent?.Items?.Clear();
        ContainerBottomGroup?.Items?.Clear();
        ContainerLeftGroup?.Items?.Clear();
        ContainerRightGroup?.Items?.Clear();
    }

    private async Task RemoveAllElementsRecursive(ItemsControl itemControl)
    {
        // The elements are collected before any removal, so no Items collection is changed while
        // it is being enumerated.
        List<IEditorElement> list = GetAllElementsRecursive(itemControl);
        foreach (IEditorElement element in list)
        {
            await RemoveElement(element);
        }
    }

    /// <summary>
    /// Depth-first over nested ItemsControls; a document pane contributes its Content only if that
    /// Content is an IEditorElement.
    /// </summary>
    private List<IEditorElement> GetAllElementsRecursive(ItemsControl itemControl)
    {
        List<IEditorElement> elements = [];
        foreach (var item in itemControl.Items)
        {
            if (item is ItemsControl subItemControl)
            {
                elements.AddRange(GetAllElementsRecursive(subItemControl));
            }
            if (item is RadDocumentPane radDocumentPane)
            {
                if (radDocumentPane.Content is IEditorElement editorElement)
                {
                    elements.Add(editorElement);
                }
            }
        }
        return elements;
    }

    /// <summary>
    /// Types are removed in the order given; an empty array does nothing.
    /// </summary>
    async Task IEditorElementContainer.RemoveElementsByType(params EditorElementTypeId[] typeIds)
    {
        foreach (var typeId in typeIds)
        {
            await RemoveByType(typeId);
        }
        
    }
    
    private async Task RemoveByType(EditorElementTypeId typeId)
    {
        List<ItemsControl> itemsControls = GetItemControls();

        // The matches are gathered into a list before removal starts, so removing panes does not
        // disturb the tree walk.
        List<IEditorElement> editorElementsSearch = FindOpenDocuments(typeId, itemsControls.ToArray());
        foreach (IEditorElement editorElement in editorElementsSearch)
        {
            await RemoveElement(editorElement);
        }
    }

    /// <summary>
    /// Returns the first pane whose Tag has the id, together with its owning container, searching
    /// containers in GetItemControls order.
    /// </summary>
    public Maybe<(ItemsControl, RadPane)> FindInOpenDocuments(EditorElementId elementId)
    {
        List<ItemsControl> itemsControls = GetItemControls();

        var documentSearch = FindOpenDocument(elementId, itemsControls.ToArray());
        return documentSearch.HasValue ? documentSearch.Value : Maybe.Nothing<(ItemsControl, RadPane)>();
    }

    /// <summary>
    /// The document host comes first and must be a RadSplitContainer, or the cast throws
    /// InvalidCastException. Next come the top-level split items that are containers or pane
    /// groups, then any RadSplitContainer among the docking items.
    /// </summary>
    private List<ItemsControl> GetItemControls()
    {
        RadSplitContainer mainRadSplitContainer = (RadSplitContainer)RadDocking.DocumentHost;
        List<ItemsControl> itemsControls =
        [
            mainRadSplitContainer
        ];

        foreach (ISplitItem splitItem in RadDocking.SplitItems)
        {
            if (splitItem is RadSplitContainer itemsControl)
            {
                itemsControls.Add(itemsControl);
            }
            else if (splitItem is RadPaneGroup pane)
            {
                itemsControls.Add(pane);
            }
        }

        foreach (var item in RadDocking.Items)
        {
            if (item is RadSplitContainer subItemControl)
            {
                itemsControls.Add(subItemControl);
            }

        }
        return itemsControls;
    }

    /// <summary>
    /// The first container with a match wins; later containers are not searched.
    /// </summary>
    private Maybe<(ItemsControl, RadPane)> FindOpenDocument(EditorElementId elementId, params ItemsControl[] itemsControls)
    {
        foreach (ItemsControl itemsControl in itemsControls)
        {
             var maybe = FindOpenDocument(elementId, itemsControl);
             if (maybe.HasValue)
             {
                 return maybe.Value;
             }
        }
        return Maybe.Nothing<(ItemsControl, RadPane)>();
    }

    /// <summary>
    /// A direct RadPane child with a matching Tag returns with this control as owner. For a nested
    /// ItemsControl the search recurses first. If that finds nothing, it checks the unpinned panes
    /// of pane groups that are direct children of the current control.
    /// </summary>
    private Maybe<(ItemsControl, RadPane)> FindOpenDocument(EditorElementId elementId, ItemsControl itemsControl)
    {
        foreach (var item in itemsControl.Items)
        {
            if (item is RadPane radPane)
            {
                if (radPane.Tag is IEditorElement editorElement)
                {
                    if (elementId.Equals(editorElement.ElementId))
                    {
                        return (itemsControl, radPane);
                    }
                }
            }

            if (item is ItemsControl subItemControl)
            {
                var searchedElement = FindOpenDocument(elementId, subItemControl);
                if (searchedElement.HasValue)
                {
                    return searchedElement;
                }

                var findOpenUnpinnedDocument = FindOpenUnpinnedDocument(elementId, itemsControl);
                if (findOpenUnpinnedDocument.HasValue)
                {
                    return findOpenUnpinnedDocument;
                }
            }
        }
        return Maybe.Nothing<(ItemsControl, RadPane)>();
    }

    /// <summary>
    /// Unpinned panes are not in a group's Items, so they are read from each child pane group's
    /// UnpinnedPanes instead.
    /// </summary>
    private Maybe<(ItemsControl, RadPane)> FindOpenUnpinnedDocument(EditorElementId elementId, ItemsControl itemCollection)
    {
        foreach (var item in itemCollection.Items)
        {
            if (item is RadPaneGroup paneGroup)
            {
                foreach (var pane in paneGroup.UnpinnedPanes)
                {
                    if (pane is RadPane radPane)
                    {
                        if (radPane.Tag is IEditorElement editorElement)
                        {
                            if (elementId.Equals(editorElement.ElementId))
                            {
                                // For an unpinned pane, the returned container is the pane
                                // group that owns it.
                                return (paneGroup, radPane);
                            }
                        }
                    }
                }
            }
        }
        return Maybe.Nothing<(ItemsControl, RadPane)>();
    }

    /// <summary>
    /// Concatenates matches from each container in the order the containers are given.
    /// </summary>
    private List<IEditorElement> FindOpenDocuments(EditorElementTypeId typeId, params ItemsControl[] itemsControls)
    {
        List<IEditorElement> editorElements = [];
        foreach (ItemsControl itemsControl in itemsControls)
        {
            List<IEditorElement> editors = FindOpenDocuments(typeId, itemsControl);
            editorElements.AddRange(editors);
        }
        return editorElements;
    }

    /// <summary>
    /// Collects every pane in Items whose Tag is an editor of the given type, including panes in
    /// nested controls at any depth.
    /// </summary>
    private List<IEditorElement> FindOpenDocuments(EditorElementTypeId typeId, ItemsControl itemsControl)
    {
        List<IEditorElement> editorElements = [];
        foreach (var item in itemsControl.Items)
        {
            if (item is RadPane radPane)
            {
                if (radPane.Tag is IEditorElement editorElement)
                {
                    if (typeId.Equals(editorElement.TypeId))
                    {
                        editorElements.Add(editorElement);
                    }
                }
            }

            if (item is ItemsControl subItemControl)
            {
                var foundEditor = FindOpenDocuments(typeId, subItemControl);
                editorElements.AddRange(foundEditor);
            }
        }
        return editorElements;
    }

    /// <summary>
    /// Removing an id that is not registered changes nothing, but the type set is still rebuilt.
    /// </summary>
    private void UnRegisterElement(IEditorElement editorElement)
    {
        if (_allEditorElements.ContainsKey(editorElement.ElementId))
        {
            _allEditorElements.Remove(editorElement.ElementId);
        }

        RefreshRegisteredTypes();
    }

    public bool IsElementRegistered(EditorElementId id)
    {
        return _allEditorElements.ContainsKey(id);
    }

    /// <summary>
    /// An existing id keeps its old registration and position, which is why SetElement unregisters
    /// first.
    /// </summary>
    private void RegisterElement(IEditorElement editorElement, EditorElementPosition position)
    {
        if (!_allEditorElements.ContainsKey(editorElement.ElementId))
        {
            EditorElementRegistration registration = EditorElementRegistration.Create(editorElement, position);
            _allEditorElements.Add(editorElement.ElementId, registration);
        }
        RefreshRegisteredTypes();
    }

    /// <summary>
    /// Rebuilt from scratch over all registrations. For example, with two elements of type A,
    /// removing one keeps A registered, and removing the second drops it.
    /// </summary>
    private void RefreshRegisteredTypes()
    {
        _registeredTypes = [];
        foreach (KeyValuePair<EditorElementId, EditorElementRegistration> cachedType in _allEditorElements)
        {
            EditorElementTypeId typeId = cachedType.Value.Element.TypeId;
            if (!IsTypeRegistered(typeId))
            {
                _registeredTypes.Add(typeId);
            }
        }
    }

    public bool IsTypeRegistered(EditorElementTypeId typeId)
    {
        return _registeredTypes.Contains(typeId);
    }

    /// <summary>
    /// Replaces both collections with new empty ones instead of clearing them in place.
    /// </summary>
    private void CleanupRegistrationCache()
    {
        _allEditorElements = [];
        _registeredTypes = [];
    }

    private void GridRoot_Drop(object sender, DragEventArgs e)
    {
        HandleFileDrop(sender, e);
    }

    /// <summary>
    /// Only drops that carry FileDrop data are read; that data is an array of file paths.
    /// </summary>
    private void HandleFileDrop(object sender, DragEventArgs e)
    {
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            var filePaths = (string[])e.Data.GetData(DataFormats.FileDrop);
        }
    }
}
