/*
 * Picks a WPF context menu for a solution-explorer tree item based on the item's type id, then
 * sets that menu's font size. GetContextMenu is the entry point. It calls
 * GetContextMenuForTreeViewItem, which looks up a factory in the static Callbacks table by
 * info.TypeId and invokes it with the item info and the click callback. Each factory either
 * returns ContextMenuBuilder.Empty() or chains Include calls on a fresh ContextMenuBuilder and
 * finishes with Build(info, clickAction), so each item type has a fixed set and order of entries.
 * The click action is only passed on to the builder and is never invoked here.
 */
namespace GarreZa.Pages.SolutionExplorer.View;

using Model;


using Calsavex.Shared.Types.Maybe;

using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;

using System.Windows.Controls;

using static Bridelor.Project.Model.WellKnownIds.WellKnownProjectItemTypes;

/// <summary>
/// The only state is the static Callbacks table, which the static field initializer builds once,
/// before the class is first used.
/// </summary>
internal static class ContextMenuHelper
{
    /// <summary>
    /// The factory's result is returned as it is, except that a menu which is present gets FontSize
    /// 12. Types mapped to CreateEmpty go through the same path.
    /// </summary>
    public static Maybe<ContextMenu> GetContextMenu(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        var itemContextMenus = GetContextMenuForTreeViewItem(info, clickAction);

        // Value is read only after checking HasValue, so a result without a menu is passed back
        // untouched.
        if (itemContextMenus.HasValue)
        {
            itemContextMenus.Value.FontSize = 12;
        }

        return itemContextMenus;
    }

    /// <summary>
    /// Dispatches on info.TypeId alone; the other fields of info reach only the chosen factory.
    /// </summary>
    static Maybe<ContextMenu> GetContextMenuForTreeViewItem(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
    {
        // The Dictionary indexer throws KeyNotFoundException for a type id that has no entry.
        // Every item type that can be right-clicked therefore needs an entry in Callbacks, even if
        // that entry only returns CreateEmpty.
        var callback = Callbacks[info.TypeId];
        return callback(info, clickAction);
    }

    /// <summary>
    /// Keys come from WellKnownProjectItemTypes through the static using. A key added twice makes
    /// Add throw during type initialization, which leaves the whole class unusable. The (_, _)
    /// lambdas ignore both arguments. Some factories are shared by several types: HmiCustomPage and
    /// HmiPluginPage both use CreateContextMenuForHmiPage, FunctionStruct and FunctionComposition
    /// both use CreateContextMenuFunctionStruct, and the DLL, NuGet and Bridelor function library
    /// reference kinds all use CreateContextMenuForReferenceItem.
    /// </summary>
    static Dictionary<ProjectItemTypeId, Func<TreeViewItemInfo, Action<ContextMenuInfo>, Maybe<ContextMenu>>>
        Callbacks = new()
        {
            // Project Frame
            {
                PlantInfo,                  // Stamm                      
                CreateContextMenuForPlant
            },
            {
                HwZoneInfo,                 // HwZone                     
                CreateContextMenuForHwZone
            },
            {
                SequenceInfo,               // Sequence
                CreateContextMenuForSequence
            },
            {
                LicenseInformation,         // Licence-Information
                (_, _) => CreateEmpty()
            },
            {
                ProjectConfiguration,       // Konfiguration
                (_, _) => CreateEmpty()
            },

            // HmiPages-Frame
            {
                HmiInfo,                    // Hmi
                (_, _) => CreateEmpty()
            },
            {
                HmiSettings,                // Einstellungen
                (_, _) => CreateEmpty()
            },
            {
                HmiPages,                   // Bildschirmauflistung               
                CreateContextMenuForHmiPages
            },
            {
                HmiCustomPage,              // Bildschirm                          
                CreateContextMenuForHmiPage
            },
            {
                HmiPluginPage,              // Plugin                          
                CreateContextMenuForHmiPage
            },
            {
                TargetSystemInfo,           // Zielsystem Plugins
                (_, _) => CreateEmpty()
            },
            {
                Notes,                      // Notizen                    
                (_, _) => CreateEmpty()
            },
            {
                GroupCollection,            // HW-Collection
                (_, _) => CreateEmpty()
            },
            {
                CmzCollection,              // CMZCollection
                (_, _) => CreateEmpty()
            },
            {
                Cmz,                        // CMZ
                (_, _) => CreateEmpty()
            },
            {
                ParameterCollection,        // ParameterCollection
                (_, _) => CreateEmpty()
            },
            {
                ParameterListCollection,    // ParameterListCollection
                (_, _) =>  CreateEmpty()
            },
            {
                Parameter,                  // Parameter
                (_, _) => CreateEmpty()
            },
            {
                LogicDiagram,               // LogicDiagram
                (_, _) => CreateEmpty()
            },
            {
                FunctionInstanceCollection, // FunctionInstanceCollection
                (_, _) => CreateEmpty()
            },
            {
                FunctionInstance,           // FunctionInstance
                (_, _) => CreateEmpty()
            },
            // Code-Generation-Frame
            {
                Folder,                     // Ordner
                CreateFolderContextMenu
            },
            {
                File,                       // Datei
                CreateFileContextMenu
            },
            {
                FunctionLibraryInfo,        // FunctionLibraryInfo
                (_, _) => CreateEmpty()
            },
            {
                FunctionTemplateCollection, // Function Template Collection
                CreateContextMenuFunctionTemplateCollection
            },
            {
                FunctionInterfaceCollection,// Function Interface Collection
                CreateContextMenuFunctionInterfaceCollection
            },
            {
                FunctionStructCollection,   // Function Struct Collection
                CreateContextMenuFunctionStructCollection
            },
            {
                FunctionCompositionCollection,// Function Composition Collection
                CreateContextMenuFunctionCompositionCollection
            },
            {
                FunctionInterface,          // Function Interface Instance
                CreateContextMenuFunctionInterfaceInstance
            },
            {
                FunctionStruct,             // Function Class Instance
                CreateContextMenuFunctionStruct
            },
            {
                FunctionComposition,             // Function Composition Instance
                CreateContextMenuFunctionStruct
            },
            {
                FunctionTemplateInstance,   // Function Template Instance
                CreateContextMenuFunctionTemplateInstance
            },
            {
                ZoneOperandCollection,      // Zone Operand Collection
                (_, _) => CreateEmpty()
            },
            {
                Interlocks,
                (_, _) => CreateEmpty()
            },
            {
                ZoneCollection,             // Zone Collection
                (_, _) => CreateEmpty()
            },
            {
                StepCollection,             // Step Collection
                (_, _) => CreateEmpty()
            },
            {
                Step,                       // Step
                (_, _) => CreateEmpty()
            },
            {
                Zone,                       // Zone
                (_, _) => CreateEmpty()
            },
            {
                LocalizationCollection,     // Lokalisierungsdateistrukturen
                (_, _) => CreateEmpty()
            },
            {
                GenerationSettings,         // Generierungseinstellungen
                (_, _) => CreateEmpty()
            },
            {
                ImageDescriptions,          // Datenatei mit Bildern für PLC/HMI               
                (_, _) => CreateEmpty()
            },
            {
                ReferenceDescriptionCollection,
                CreateContextMenuForReferences
            },
            {
                ReferenceDescriptionDll,
                CreateContextMenuForReferenceItem
            },
            {
                ReferenceDescriptionNuget,
                CreateContextMenuForReferenceItem
            },
            {
                ReferenceDescriptionBridelorFunctionLibrary,
                CreateContextMenuForReferenceItem
            },
            {
                ProcessValueConnectionCollection,
                    // HmiProcess-Value
                (_, _) => CreateEmpty()
            }
        };

    /// <summary>
    /// Gives the table lambdas one local method to call instead of calling ContextMenuBuilder.Empty
    /// directly.
    /// </summary>
    static Maybe<ContextMenu> CreateEmpty() => ContextMenuBuilder.Empty();

    /// <summary>
    /// A folder gets add-new-item, add-text-file, rename and delete, chained in that order. Folder
    /// is the only type that includes the text-file entry.
    /// </summary>
    static Maybe<ContextMenu> CreateFolderContextMenu(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
       => ContextMenuBuilder
           .New()
           .IncludeAddNewItem()
           .IncludeAddTxtFile()
           .IncludeRename()
           .IncludeDelete()
           .Build(info, clickAction);

    /// <summary>
    /// A file gets the same rename and delete entries as a folder, but none of the add entries.
    /// </summary>
    static Maybe<ContextMenu> CreateFileContextMenu(TreeViewItemInfo info, Action<ContextMenuInfo> clickAction)
        => ContextMenuBuilder
            .New()
            .IncludeRename()
            .IncludeDelete()
            .Build(info, clickAction);

    /// <summary>
    /// The template collection is the only type here whose menu includes import and export, which
    /// follow add-new-item.
    /// </summary>
    static Maybe<ContextMenu> CreateContextMenuFunctionTemplateCollection(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New()
            .IncludeAddNewItem()
            .IncludeImport()
            .IncludeExport()
            .Build(info, clickAction);

    /// <summary>
    /// The struct, composition and interface collections below are built the same way and offer
    /// only add-new-item.
    /// </summary>
    static Maybe<ContextMenu> CreateContextMenuFunctionStructCollection(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New()
            .IncludeAddNewItem()
            .Build(info, clickAction);

    static Maybe<ContextMenu> CreateContextMenuFunctionCompositionCollection(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New()
            .IncludeAddNewItem()
            .Build(info, clickAction);

    static Maybe<ContextMenu> CreateContextMenuFunctionInterfaceCollection(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New()
            .IncludeAddNewItem()
            .Build(info, clickAction);

    /// <summary>
    /// The template, interface and struct instance factories each offer delete and nothing else.
    /// </summary>
    static Maybe<ContextMenu> CreateContextMenuFunctionTemplateInstance(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New()
            .IncludeDelete()
            .Build(info, clickAction);

    static Maybe<ContextMenu> CreateContextMenuFunctionInterfaceInstance(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New()
            .IncludeDelete()
            .Build(info, clickAction);

    static Maybe<ContextMenu> CreateContextMenuFunctionStruct(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New()
            .IncludeDelete()
            .Build(info, clickAction);

    static Maybe<ContextMenu> CreateContextMenuFunctionComposition(TreeViewItemInfo info,
        Action<ContextMenuInfo> clickAction)
        => ContextMenuBuilder
            .New()
            .IncludeDelete()
            .Build(info, clickAction);

    /// <summary>
    /// The plant menu adds a HwZone entry, then copy-full-path and the builder's defaults. It has
    /// no move entry, unlike HwZone and Sequence.
    /// </summary>
    static Maybe<ContextMenu> CreateContextMenuForPlant(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New()
            .IncludeAddHwZone()
            .IncludeCopyFullPath()
            .IncludeDefaults()
            .Build(info, clickAction);

    /// <summary>
    /// HwZone follows the plant pattern one level down: it offers add-sequence, then
    /// copy-full-path, move and the defaults.
    /// </summary>
    static Maybe<ContextMenu> CreateContextMenuForHwZone(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New()
            .IncludeAddSequence()
            .IncludeCopyFullPath()
            .IncludeMove()
            .IncludeDefaults()
            .Build(info, clickAction);

    /// <summary>
    /// Sequence has no add entry, so it ends the plant, HwZone, sequence chain of adds. Otherwise
    /// it has the same copy-full-path, move and defaults entries as HwZone.
    /// </summary>
    static Maybe<ContextMenu> CreateContextMenuForSequence(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New()
            .IncludeCopyFullPath()
            .IncludeMove()
            .IncludeDefaults()
            .Build(info, clickAction);

    /// <summary>
    /// Used for the reference collection node. It offers only the entry for adding references.
    /// </summary>
    static Maybe<ContextMenu> CreateContextMenuForReferences(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New()
            .IncludeAddReferences()
            .Build(info, clickAction);

    /// <summary>
    /// Shared by all three reference description kinds. It lists delete before copy-full-path.
    /// </summary>
    static Maybe<ContextMenu> CreateContextMenuForReferenceItem(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New()
            .IncludeDelete()
            .IncludeCopyFullPath()
            .Build(info, clickAction);

    /// <summary>
    /// Shared by custom and plugin HMI pages. Delete comes before rename here, the reverse of the
    /// folder and file menus.
    /// </summary>
    static Maybe<ContextMenu> CreateContextMenuForHmiPage(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New() 
            .IncludeDelete()
            .IncludeRename()
            .Build(info, clickAction);

    /// <summary>
    /// The HMI page list node offers only the entry for adding HMI pages.
    /// </summary>
    static Maybe<ContextMenu> CreateContextMenuForHmiPages(TreeViewItemInfo info, 
        Action<ContextMenuInfo> clickAction) 
        => ContextMenuBuilder
            .New()
            .IncludeAddHmiPages()
            .Build(info, clickAction);
}
