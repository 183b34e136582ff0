/*
 * Builds the right-click menus for the solution explorer tree as WPF ContextMenu objects. A caller
 * starts a fluent chain with New(), switches on entries through the Include methods, and then
 * calls Build once with the clicked tree item and a callback. Build reads the flags and adds
 * entries in a fixed order, whatever order the Include calls came in. Each clickable entry stores
 * a ContextMenuInfo in its Tag, pairing a WellKnownContextMenuTypes value with the tree item.
 * Clicking the entry hands that info to the callback. The CreateContextMenuItem overloads build
 * each entry in layers: header, then click handler, then tag, then an optional icon.
 */
#pragma warning disable CS8602

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GarreZa.Icons;
using GarreZa.Pages.SolutionExplorer.Model;

namespace GarreZa.Pages.SolutionExplorer.View;

/// <summary>
/// Build never resets the flags, so calling Build again on the same instance gives the same layout
/// for the given item.
/// </summary>
internal class ContextMenuBuilder
{
    /// <summary>
    /// Flags set by the Include methods and read by Build and CreateAddContextItem. The first six
    /// decide both whether an Add submenu appears and which entries it holds.
    /// </summary>
    public bool _includeAddNewItem;
    public bool _includeAddNewPlant;
    public bool _includeAddHwZone;
    public bool _includeAddSequence;
    public bool _includeAddFolder;
    public bool _includeAddTxtFile;
    public bool _includeRename;
    public bool _includeCopyFullPath;
    public bool _includeCopy;
    public bool _includePaste;
    public bool _includeDelete;
    public bool _includeOpenInFileExplorer;
    public bool _includeDefaults;
    public bool _includeAddReferences;
    public bool _includeAddHmiPages;
    public bool _includeImport;
    public bool _includeExport;
    /// <summary>
    /// Private, unlike the other flags, so it can only be turned on through IncludeMove.
    /// </summary>
    bool _includeMove;

    /// <summary>
    /// Entry point for the fluent chain. Every flag starts out false.
    /// </summary>
    public static ContextMenuBuilder New()
    {
        return new ContextMenuBuilder();
    }

    /// <summary>
    /// Returns a real menu that is collapsed, so a right-click shows nothing while the tree item
    /// still gets a non-null ContextMenu.
    /// </summary>
    public static ContextMenu Empty()
    {
        var result = new ContextMenu();
        result.Visibility = Visibility.Collapsed;
        return result;
    }
    
    /// <summary>
    /// Shortcut whose Build output is an Add submenu holding only the new-folder entry, a
    /// separator, and then a Rename entry.
    /// </summary>
    public static ContextMenu Rename(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        return New()
            .IncludeRename()
            .IncludeAddFolder()
            .Build(info, clickAction);
    }

    /// <summary>
    /// Each Include method returns the same builder so calls can be chained. Their order has no
    /// effect on the menu layout.
    /// </summary>
    public ContextMenuBuilder IncludeAddNewItem()
    {
        _includeAddNewItem = true;
        return this;
    }

    public ContextMenuBuilder IncludeAddNewPlant()
    {
        _includeAddNewPlant = true;
        return this;
    }
    
    public ContextMenuBuilder IncludeAddHwZone()
    {
        _includeAddHwZone = true;
        return this;
    }

    public ContextMenuBuilder IncludeAddSequence()
    {
        _includeAddSequence = true;
        return this;
    }

    public ContextMenuBuilder IncludeAddFolder()
    {
        _includeAddFolder = true;
        return this;
    }

    public ContextMenuBuilder IncludeAddTxtFile()
    {
        _includeAddTxtFile |= true;
        return this;
    }

    public ContextMenuBuilder IncludeRename()
    {
        _includeRename = true;
        return this;
    }

    public ContextMenuBuilder IncludeCopyFullPath()
    {
        _includeCopyFullPath = false;
        return this;
    }

    public ContextMenuBuilder IncludeCopy()
    {
        _includeCopy = false;
        return this;
    }

    public ContextMenuBuilder IncludePaste()
    {
        _includePaste = false;
        return this;
    }

    public ContextMenuBuilder IncludeDelete()
    {
        _includeDelete = true;
        return this;
    }

    public ContextMenuBuilder IncludeOpenInFileExplorer()
    {
        _includeOpenInFileExplorer = false;
        return this;
    }

    public ContextMenuBuilder IncludeDefaults()
    {
        _includeDefaults = true;
        return this;
    }

    public ContextMenuBuilder IncludeAddReferences()
    {
        _includeAddReferences = true;
        return this;
    }

    public ContextMenuBuilder IncludeAddHmiPages()
    {
        _includeAddHmiPages = true;
        return this;
    }

    public ContextMenuBuilder IncludeImport()
    {
        _includeImport = true;
        return this;
    }

    public ContextMenuBuilder IncludeExport()
    {
        _includeExport = true;
        return this;
    }
    
    public ContextMenuBuilder IncludeMove()
    {
        _includeMove = true;
        return this;
    }
    
    /// <summary>
    /// Adds entries in this order: Add submenu plus separator, Import, Export, the default group,
    /// Rename, a references Add submenu, an HMI Add submenu, Move up/down, and Delete. For example,
    /// New().IncludeAddFolder().IncludeDelete().Build(...) yields Add &gt; New folder, a separator,
    /// then Delete.
    /// </summary>
    public ContextMenu Build(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var result = new ContextMenu();
        result.FontSize = 12;

        // The Add submenu appears when at least one of the six add flags is set, so it never shows
        // up as an empty header.
        var isAddVisible = IsAnyTrue(
            _includeAddNewItem,
            _includeAddNewPlant,
            _includeAddHwZone,
            _includeAddSequence,
            _includeAddFolder,
            _includeAddTxtFile);

        if (isAddVisible)
        {
            var addContext = CreateAddContextItem(info, clickAction);
            result.Items.Add(addContext);
            // The separator is only emitted after the Add submenu, which sets it apart from the
            // rest of the menu.
            result.Items.Add(new Separator());
        }

        if (_includeImport)
        {
            var importItem = CreateImportContextItem(info, clickAction);
            result.Items.Add(importItem);
        }

        if (_includeExport)
        {
            var exportItem = CreateExportContextItem(info, clickAction);
            result.Items.Add(exportItem);
        }

        // The default group carries its own Copy, Paste, Delete, Rename and Copy full path entries
        // regardless of _includeRename and _includeDelete. Setting those flags as well adds
        // further entries of the same kind further down.
        if (_includeDefaults)
        {
            var defaults = CreateDefaultContextItem(info, clickAction);
            foreach (var item in defaults)
            {
                result.Items.Add(item);
            }
        }

        if (_includeRename)
        {
            var renameItem = CreateRenameContextItem(info, clickAction);
            result.Items.Add(renameItem);
        }

        // CreateAddContextItem returns a fresh Add item that already holds entries for any of the
        // six add flags that are set. The DLL, NuGet and function library entries are appended
        // after those.
        if (_includeAddReferences)
        {
            var addRefItem = CreateAddContextItem(info, clickAction);
            addRefItem.Items.Add(CreateAddDllContextItem(info, clickAction));
            addRefItem.Items.Add(CreateAddNugetContextItem(info, clickAction));
            addRefItem.Items.Add(CreateAddFunctionLibraryContextItem(info, clickAction));
            result.Items.Add(addRefItem);
        }

        // Builds another fresh Add item the same way, then appends the two HMI page entries to it.
        if (_includeAddHmiPages)
        {
            var addHmiPageItem = CreateAddContextItem(info, clickAction);
            addHmiPageItem.Items.Add(CreateAddHmiPageContextItem(info, clickAction));
            addHmiPageItem.Items.Add(CreateAddHmiPluginPageContextItem(info, clickAction));
            result.Items.Add(addHmiPageItem);
        }

        if (_includeMove)
        {
            var moveUp = CreateMoveUpContextItem(info, clickAction);
            var moveDown = CreateMoveDownContextItem(info, clickAction);
            result.Items.Add(moveUp);
            result.Items.Add(moveDown);
        }

        if (_includeDelete)
        {
            // Delete is built inline rather than through a helper. It reuses the same resource
            // text and icon as the Delete in the default group.
            var deleteInfo = ContextMenuInfo.Create(WellKnownContextMenuTypes.Delete, info);
            var removeItem = CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_Delete, TreeViewIcons.Remove, clickAction, deleteInfo);
            result.Items.Add(removeItem);
        }
        
        return result;
    }

    /// <summary>
    /// Returns object because ItemCollection.Add accepts any object. The value is still the
    /// MenuItem built by CreateContextMenuItem.
    /// </summary>
    private object CreateMoveDownContextItem(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var add = ContextMenuInfo.Create(WellKnownContextMenuTypes.MoveDown, info);
        return CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_MoveDown, TreeViewIcons.MoveDown, clickAction, add);
    }

    private object CreateMoveUpContextItem(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var add = ContextMenuInfo.Create(WellKnownContextMenuTypes.MoveUp, info);
        return CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_MoveUp, TreeViewIcons.MoveUp, clickAction, add);
    }

    MenuItem CreateRenameContextItem(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var rename = ContextMenuInfo.Create(WellKnownContextMenuTypes.Rename, info);
        return CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_Rename, TreeViewIcons.Rename, clickAction, rename);
    }

    static MenuItem CreateAddFunctionLibraryContextItem(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var add = ContextMenuInfo.Create(WellKnownContextMenuTypes.AddBridelorFunctionLibrary, info);
        return CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_AddFunctionLibrary, TreeViewIcons.FunctionLibrary, clickAction, add);
    }

    static MenuItem CreateAddNugetContextItem(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var add = ContextMenuInfo.Create(WellKnownContextMenuTypes.AddNuget, info);
        return CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_AddNuget, TreeViewIcons.Nuget, clickAction, add);
    }

    static MenuItem CreateAddDllContextItem(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var add = ContextMenuInfo.Create(WellKnownContextMenuTypes.AddDll, info);
        return CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_AddDll, TreeViewIcons.Dll, clickAction, add);
    }

    static MenuItem CreateAddHmiPageContextItem(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var add = ContextMenuInfo.Create(WellKnownContextMenuTypes.AddHmiPage, info);
        return CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_AddCustomPage, TreeViewIcons.HmiPage, clickAction, add);
    }

    private object CreateAddHmiPluginPageContextItem(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var add = ContextMenuInfo.Create(WellKnownContextMenuTypes.AddHmiPluginPage, info);
        return CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_AddPluginPage, TreeViewIcons.HmiPluginPage, clickAction, add);
    }

    private object CreateImportContextItem(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var importInfo = ContextMenuInfo.Create(WellKnownContextMenuTypes.Import, info);
        return CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_Import, TreeViewIcons.Import, clickAction, importInfo);
    }

    private object CreateExportContextItem(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var exportInfo = ContextMenuInfo.Create(WellKnownContextMenuTypes.Export, info);
        return CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_Export, TreeViewIcons.Export, clickAction, exportInfo);
    }

    /// <summary>
    /// ORs every value without stopping early. With no arguments it returns false.
    /// </summary>
    bool IsAnyTrue(params bool[] conditions)
    {
        var result = false;
        foreach (var condition in conditions )
        {
            result |= condition;
        }

        return result;
    }

    /// <summary>
    /// The parent Add item is header-only, with no click handler or tag, so it acts only as a
    /// submenu. Its children follow the fixed order: new item, plant, hardware zone, sequence,
    /// folder, text file.
    /// </summary>
    MenuItem CreateAddContextItem(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var addChildItem = CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_Add);

        if (_includeAddNewItem)
        {
            var addInfo = ContextMenuInfo.Create(WellKnownContextMenuTypes.AddNewItem, info);
            var addModuleItem = CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_AddNewItem, TreeViewIcons.AddModule, clickAction, addInfo);
            addChildItem.Items.Add(addModuleItem);
        }

        if (_includeAddNewPlant)
        {
            var addInfo = ContextMenuInfo.Create(WellKnownContextMenuTypes.AddNewPlant, info);
            var addPlantItem = CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_AddPlant, TreeViewIcons.PlantIcon, clickAction, addInfo);
            addChildItem.Items.Add(addPlantItem);
        }

        if (_includeAddHwZone)
        {
            var addInfo = ContextMenuInfo.Create(WellKnownContextMenuTypes.AddNewHwZone, info);
            var addHwZoneItem = CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_AddNewHwZone, TreeViewIcons.ModuleHwZone, clickAction, addInfo);
            addChildItem.Items.Add(addHwZoneItem);
        }
        
        // Uses the same AddModule icon as the new-item entry; only the header and the menu type
        // tell the two apart.
        if (_includeAddSequence)
        {
            var addInfo = ContextMenuInfo.Create(WellKnownContextMenuTypes.AddNewSequence, info);
            var addModuleItem = CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_AddNewSequence, TreeViewIcons.AddModule, clickAction, addInfo);
            addChildItem.Items.Add(addModuleItem);
        }

        if (_includeAddFolder)
        {
            var addInfo = ContextMenuInfo.Create(WellKnownContextMenuTypes.AddFolder, info);
            var addFolderItem = CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_AddNewFolder, TreeViewIcons.Folder, clickAction, addInfo);
            addChildItem.Items.Add(addFolderItem);
        }
        
        if (_includeAddTxtFile)
        {
            var addInfo = ContextMenuInfo.Create(WellKnownContextMenuTypes.AddTxtFile, info);
            var addTxtFileItem = CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_AddTxtFile, TreeViewIcons.File, clickAction, addInfo);
            addChildItem.Items.Add(addTxtFileItem);
        }

        return addChildItem;
    }

    /// <summary>
    /// Always returns five entries in this order: Copy, Paste, Delete, Rename, Copy full path. Copy
    /// and Copy full path share the Copy icon.
    /// </summary>
    List<MenuItem> CreateDefaultContextItem(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var result = new List<MenuItem>();

        var copy = ContextMenuInfo.Create(WellKnownContextMenuTypes.Copy, info);
        var copyItem = CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_Copy, TreeViewIcons.Copy, clickAction, copy);
        result.Add(copyItem);

        var paste = ContextMenuInfo.Create(WellKnownContextMenuTypes.Paste, info);
        var pasteItem = CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_Paste, TreeViewIcons.Paste, clickAction, paste);
        result.Add(pasteItem);

        var delete = ContextMenuInfo.Create(WellKnownContextMenuTypes.Delete, info);
        var deleteIdem = CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_Delete, TreeViewIcons.Remove, clickAction, delete);
        result.Add(deleteIdem);

        var rename = ContextMenuInfo.Create(WellKnownContextMenuTypes.Rename, info);
        var renameItem = CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_Rename, TreeViewIcons.Rename, clickAction, rename);
        result.Add(renameItem);

        var copyFullPath = ContextMenuInfo.Create(WellKnownContextMenuTypes.CopyFullPath, info);
        var copyFullPathItem = CreateContextMenuItem(SolutionExplorerResources.ContextMenuBuilder_CopyFullPath, TreeViewIcons.Copy, clickAction, copyFullPath);
        result.Add(copyFullPathItem);

        return result;
    }

    /// <summary>
    /// Places the icon Canvas in a ContentPresenter inside a 16x16 Viewbox, so a canvas of any size
    /// is scaled to fit the menu's icon column.
    /// </summary>
    static MenuItem CreateContextMenuItem(string header, Canvas icon, Action<ContextMenuInfo> clickAction, ContextMenuInfo info)
    {
        var result = CreateContextMenuItem(header, clickAction, info);

        var root = new Viewbox();
        root.Width = 16;
        root.Height = 16;

        var content = new ContentPresenter();
        content.Content = icon;
        root.Child = content;

        result.Icon = root;
        return result;
    }

    /// <summary>
    /// The handler reads the ContextMenuInfo from the clicked item's Tag when the click happens
    /// instead of capturing the parameter. A click from a sender that is not a MenuItem, or whose
    /// Tag is not a ContextMenuInfo, is ignored.
    /// </summary>
    static MenuItem CreateContextMenuItem(string header, Action<ContextMenuInfo> clickAction, ContextMenuInfo info)
    {
        var result = CreateContextMenuItem(header, (sender, e) =>
        {
            if (sender is MenuItem item)
            {
                if (item.Tag is ContextMenuInfo info)
                {
                    clickAction(info);
                }
            }
        });

        // Setting the Tag after wiring the handler is fine, because the handler only looks at Tag
        // when a click arrives.
        result.Tag = info;
        return result;
    }

    /// <summary>
    /// Subscribes the handler to Click, which for a MenuItem raises with the item itself as sender.
    /// </summary>
    static MenuItem CreateContextMenuItem(string header, RoutedEventHandler clickEvent)
    {
        var result = CreateContextMenuItem(header);
        result.Click += clickEvent;

        return result;
    }

    /// <summary>
    /// Base layer for every entry: a MenuItem with only a text header, which the other overloads
    /// add to.
    /// </summary>
    static MenuItem CreateContextMenuItem(string header)
    {
        var result = new MenuItem();
        result.Header = header;
        return result;
    }
}
