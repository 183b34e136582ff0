/*
 * Builds the right-click menus and header visuals for the main window's project tree: a context
 * menu for a sequence, a context menu for a hardware zone, and the hardware-zone tree node with
 * its child nodes. Menu items come from a chain of CreateContextMenueItem overloads that all end
 * in one base overload, so every item gets the same margin and handler wiring; an item's Tag
 * carries the sequence or zone it was built for when one is passed. Tree nodes come from
 * GetTreeView overloads that assemble a horizontal header of icon, title label and hidden marker
 * icon. The hardware-zone node, its menu and its model point at each other through Tag and
 * ProjectExplorerTreeViewItem, and its leaf nodes keep their document panes in Tag.
 */
using Amarok.Events;
using Microsoft.Win32;
using Newtonsoft.Json;
using Calsavex.AppFactory;
using Calsavex.Wpf.View;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using Bridelor.Core;
using GarreZa.Icons;
using GarreZa.Pages.SequenceEditors.View;
using GarreZa.Properties;
using System.IO;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Management;
using FileMode = System.IO.FileMode;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using Point = System.Windows.Point;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Label = System.Windows.Controls.Label;
using MenuItem = System.Windows.Controls.MenuItem;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using RadRoutedEventArgs = Telerik.Windows.Controls.RadRoutedEventArgs;
using Telerik.Windows.Controls.Docking;

namespace GarreZa.Pages.Main.View;

public partial class MainWindow
{
    /// <summary>
    /// Creates every item first and then adds them in display order with separators between groups.
    /// At Express product level the Add, Copy, both HMI and Remove entries are left out; all other
    /// entries appear at every level. Each entry tied to the sequence gets seq as its Tag.
    /// </summary>
    private System.Windows.Controls.ContextMenu CreateContextMenueForSequence(BridelorCreatorSequence seq)
    {
        var miInsrt = CreateContextMenueItem("Add sequence", "m_btAddSequence", GarreZa.Icons.TreeViewIcons.AddModule, MenuItemInsertSequence_Click, seq);
        var miDelete = CreateContextMenueItem("Remove sequence(s)", "m_btDeleteSequence", GarreZa.Icons.TreeViewIcons.Remove, MenuItemSeqDelete_Click, seq);
        var miRn = CreateContextMenueItem("Rename sequence...", "m_btRenameSequence", GarreZa.Icons.TreeViewIcons.Rename, MenuItemRename_Click, seq);
        var miCp = CreateContextMenueItem("Copy sequence", "m_btCopySequence", GarreZa.Icons.TreeViewIcons.Copy, MenuItemCopySeq_Click, seq);
        
        var miHmi = CreateContextMenueItem("Generate HMI only for this sequence(s)...", "m_btExportHmiSeq", Icons.TreeViewIcons.Hmi, MenuItemExportHmi_Click, seq);
        var miHmiAndStart = CreateContextMenueItem("Generate HMI and start only for this sequence(s)...", "m_btExportHmiAndStartSeq", Icons.TreeViewIcons.HmiStart, MenuItemExportHmiAndStart_Click, seq);
        var miExpSeq = CreateContextMenueItem("Export Sequence...", "m_btExportSequence", Icons.TreeViewIcons.ExportSeq, MenuItemExportSeq_Click, seq);
        var miExpPlc = CreateContextMenueItem("Generate Sequence PLC code...", "m_btExportPlcCodeSequence", GarreZa.Icons.TreeViewIcons.Export, MenuItemExportPlcCode_Click, seq);
        var miExpPlcEoMap = CreateContextMenueItem("Generate Sequence PLC code without IO mapping...", "m_btExportPlcCodeEoMapSequence", GarreZa.Icons.TreeViewIcons.Export2, MenuItemExportPlcCodeWithoutIoMapping_Click, seq);
        var miExpPlcParentItems = CreateContextMenueItem("Generate Sequence PLC code with parent items...", "m_btExportPlcCodeSequenceWithParentItems", GarreZa.Icons.TreeViewIcons.Export, MenuItemExportPlcCodeWithParentItems_Click, seq);
        var miExpPlcEoMapParentItems = CreateContextMenueItem("Generate Sequence PLC code without IO mapping with parent items...", "m_btExportPlcCodeEoMapSequenceWithParentItems", GarreZa.Icons.TreeViewIcons.Export2, MenuItemExportPlcCodeWithoutIoMappingWithParentItems_Click, seq);
        // Passing null as the handler leaves this item with no Click subscription, so it only
        // opens its four sub-items. Stretch alignment lets the parent entry fill the menu's width.
        var miShowPlcCode = CreateContextMenueItem("Display generated PLC-Code", "m_btShowPlcCodeSeq", GarreZa.Icons.TreeViewIcons.Export, null, seq);
        miShowPlcCode.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
        miShowPlcCode.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
        miShowPlcCode.IsCheckable = false;

        // These sub-items use the overload without a name, so their Name stays unset; they still
        // receive seq as Tag.
        var miShowPlcCodeSequence = CreateContextMenueItem("Sequence PLC-Code", GarreZa.Icons.TreeViewIcons.Export, MenuItemPlcCodeSequence_Click, seq);
        var miShowPlcCodeInput = CreateContextMenueItem("Sequence input mapping PLC-Code", GarreZa.Icons.TreeViewIcons.Export, MenuItemPlcCodeSequenceInput_Click, seq);
        var miShowPlcCodeOutput = CreateContextMenueItem("Sequence output mapping PLC-Code", GarreZa.Icons.TreeViewIcons.Export, MenuItemPlcCodeSequenceOutput_Click, seq);
        var miShowPlcCodeCmz = CreateContextMenueItem("Sequence CMZ mapping and parameter PLC-Code", GarreZa.Icons.TreeViewIcons.Export, MenuItemPlcCodeSequenceCMZ_Click, seq);
        // The base helper gives every item a margin of -2; the sub-items are reset to 0 so they
        // sit normally inside the nested menu.
        miShowPlcCodeSequence.Margin = new Thickness(0);
        miShowPlcCodeInput.Margin = new Thickness(0);
        miShowPlcCodeOutput.Margin = new Thickness(0);
        miShowPlcCodeCmz.Margin = new Thickness(0);
        miShowPlcCode.Items.Add(miShowPlcCodeSequence);
        miShowPlcCode.Items.Add(miShowPlcCodeInput);
        miShowPlcCode.Items.Add(miShowPlcCodeOutput);
        miShowPlcCode.Items.Add(miShowPlcCodeCmz);
        miShowPlcCode.Tag = seq;

        // Created without a name but with seq as Tag, so the project-folder entry works from the
        // sequence it was opened on.
        var miProjectFolder = CreateContextMenueItem("Open project path in file explorer...", GarreZa.Icons.TreeViewIcons.Explorer, MenuItemOpenProjectFolder_Click, seq);
        var miSeqUp = CreateContextMenueItem("Move sequence up", "m_btSeqUp", GarreZa.Icons.TreeViewIcons.MoveUp, MenuItemSeqUp_Click, seq);
        var miSeqDown = CreateContextMenueItem("Move sequence down", "m_btSeqDown", GarreZa.Icons.TreeViewIcons.MoveDown, MenuItemSeqDown_Click, seq);
        // Languages, Parameter Lists, Show all zones and Show all steps get no tag argument, so
        // their Tag stays null and they do not depend on which sequence was clicked.
        var miLang = CreateContextMenueItem("Languages", "m_btLanguagesSeq", GarreZa.Icons.TreeViewIcons.Language, MenuItemLanguagesSequence_Click);
        var miParameterLists = CreateContextMenueItem("Parameter Lists", "m_btParameterLists", GarreZa.Icons.TreeViewIcons.ParameterList, MenuItemParameterLists_Click);

        var miShowAllZones = CreateContextMenueItem("Show all zones", "m_btZones", GarreZa.Icons.TreeViewIcons.Zones, MenuItemZones_Click);
        var miShowAllSteps = CreateContextMenueItem("Show all steps", "m_btSteps", GarreZa.Icons.TreeViewIcons.Steps, MenuItemSteps_Click);

        var cmSeq = new System.Windows.Controls.ContextMenu();
        // The Opened handler is attached before the items are added; it runs each time the menu is
        // shown, not once at build time.
        cmSeq.Opened += ContextMenuSequence_Opened;
        cmSeq.FontSize = 12;

        // The same Express check is repeated at each gated group instead of building two menus, so
        // the order of shared entries is identical at every product level.
        if (Global.ProductLevel != BridelorCreatorProductKeyLevel.Express)
        {
            cmSeq.Items.Add(miInsrt);
        }
        cmSeq.Items.Add(miRn);
        if (Global.ProductLevel != BridelorCreatorProductKeyLevel.Express)
        {
            cmSeq.Items.Add(miCp);
        }

        cmSeq.Items.Add(new Separator());
        cmSeq.Items.Add(miExpSeq);
        cmSeq.Items.Add(new Separator());

        cmSeq.Items.Add(miShowAllZones);
        cmSeq.Items.Add(miShowAllSteps);
        cmSeq.Items.Add(new Separator());

        if (Global.ProductLevel != BridelorCreatorProductKeyLevel.Express)
        {
            cmSeq.Items.Add(miHmi);
            cmSeq.Items.Add(miHmiAndStart);
        }
        cmSeq.Items.Add(new Separator());

        cmSeq.Items.Add(miShowPlcCode);
        cmSeq.Items.Add(new Separator());

        
        cmSeq.Items.Add(miExpPlc);
        cmSeq.Items.Add(miExpPlcEoMap);
        cmSeq.Items.Add(new Separator());

        cmSeq.Items.Add(miExpPlcParentItems);
        cmSeq.Items.Add(miExpPlcEoMapParentItems);
        cmSeq.Items.Add(new Separator());


        cmSeq.Items.Add(miSeqUp);
        cmSeq.Items.Add(miSeqDown);
        cmSeq.Items.Add(new Separator());

        // Remove and the separator after it are gated together, so at Express level no empty group
        // is left between the move entries and the project-folder entry.
        if (Global.ProductLevel != BridelorCreatorProductKeyLevel.Express)
        {
            cmSeq.Items.Add(miDelete);
            cmSeq.Items.Add(new Separator());
        }

        cmSeq.Items.Add(miProjectFolder);

        cmSeq.Items.Add(new Separator());
        cmSeq.Items.Add(miLang);

        cmSeq.Items.Add(new Separator());

        cmSeq.Items.Add(miParameterLists);
        
        return cmSeq;
    }

    /// <summary>
    /// Builds one hardware-zone node with four leaf nodes: Parameters, plus Fatal, Gate/Fortress
    /// and Warning fault nodes under a TCMZ group. Each leaf keeps a document pane in Tag, and each
    /// pane's title is bound to a property of hwZone, so renaming the zone updates the pane titles.
    /// </summary>
    private RadTreeViewItem PopulateHwZoneMenuItem(BridelorCreatorHwZone hwZone)
    {
        var cmHwZone = CreateContextMenueHardwareZone(hwZone);

        // The path is resolved against the title label's DataContext, which the GetTreeView
        // overload sets to hwZone, so the node title follows the zone's TreeViewItemTitle.
        var mBinding = new Binding("TreeViewItemTitle");

        var mItemHwZone = GetTreeView(mBinding, hwZone, GarreZa.Icons.TreeViewIcons.ModuleHwZone);

        // Three links are made here: node.Tag holds the zone, the menu's Tag holds the node, and
        // the zone keeps the node in ProjectExplorerTreeViewItem. Code that starts from the menu,
        // the node or the model can therefore reach the other two.
        mItemHwZone.ContextMenu = cmHwZone;
        mItemHwZone.Tag = hwZone;
        cmHwZone.Tag = mItemHwZone;
        hwZone.ProjectExplorerTreeViewItem = mItemHwZone;

        // The Parameters node gets a static title, and its Tag holds a pane rather than the zone.
        var mItemHwZoneParams = GetTreeView("Parameters", GarreZa.Icons.TreeViewIcons.SequenceParameter);
        var paramView = new RadDocumentPane();
        // The pane title binds to ParametersDocPaneTitle through the pane's own DataContext, set
        // to hwZone on the next line.
        paramView.SetBinding(RadPane.TitleProperty, new Binding("ParametersDocPaneTitle"));
        paramView.DataContext = hwZone;
        // The same hwZone object fills the Parameters, ParameterEditor and BridelorParent slots,
        // so the view edits the zone's own parameter collection.
        paramView.Content = new SequenceParametersView()
        {
            Parameters = hwZone.Parameters,
            ParameterEditor = hwZone,
            BridelorParent = hwZone
        };

        mItemHwZoneParams.Tag = paramView;
        // Explicitly null so this leaf shows no context menu.
        mItemHwZoneParams.ContextMenu = null;

        mItemHwZone.Items.Add(mItemHwZoneParams);
        // Only the parameter pane is recorded in AllParameterPanes; the three fault panes below
        // are not added to it.
        AllParameterPanes.Add(paramView);

        var mItemHwZoneTCMZ = GetTreeView("TCMZ", GarreZa.Icons.TreeViewIcons.MessageGroup);
        // The TCMZ group node gets a Name but no Tag and no pane, so it acts only as a container
        // for the three fault nodes.
        mItemHwZoneTCMZ.Name = "HwZoneTCMZ";
        mItemHwZone.Items.Add(mItemHwZoneTCMZ);

        // The three fault nodes follow one pattern: create the node, add it under TCMZ, build a
        // pane titled by a bound zone property, give it a SequenceCmzFaultsView for one
        // CmzFaultMode, and store the pane in the node's Tag.
        var mItemHwZoneTCMZ_FF = GetTreeView("Fatal Faults", GarreZa.Icons.TreeViewIcons.TcmzFatalFaults);
        mItemHwZoneTCMZ.Items.Add(mItemHwZoneTCMZ_FF);
        var mHwTCMZview_FF = new RadDocumentPane();
        mHwTCMZview_FF.SetBinding(RadPane.TitleProperty, new Binding("FatalFaultsDocPaneTitle"));
        mHwTCMZview_FF.DataContext = hwZone;
        mHwTCMZview_FF.Content = new SequenceCmzFaultsView(hwZone, CmzFaultMode.FatalFaults);

        mItemHwZoneTCMZ_FF.Tag = mHwTCMZview_FF;
        
        var mItemHwZoneTCMZ_GF = GetTreeView("Gate/Fortress Faults", GarreZa.Icons.TreeViewIcons.TcmzGateFaults);
        mItemHwZoneTCMZ.Items.Add(mItemHwZoneTCMZ_GF);
        var mHwTCMZview_GF = new RadDocumentPane();
        mHwTCMZview_GF.SetBinding(RadPane.TitleProperty, new Binding("GateFaultsDocPaneTitle"));
        mHwTCMZview_GF.DataContext = hwZone;
        mHwTCMZview_GF.Content = new SequenceCmzFaultsView(hwZone, CmzFaultMode.GateFortressFaults);

        mItemHwZoneTCMZ_GF.Tag = mHwTCMZview_GF;
        
        var mItemHwZoneTCMZ_WF = GetTreeView("Warning Faults", GarreZa.Icons.TreeViewIcons.TcmzWarningFaults);
        mItemHwZoneTCMZ.Items.Add(mItemHwZoneTCMZ_WF);
        var mHwTCMZview_WF = new RadDocumentPane();
        mHwTCMZview_WF.SetBinding(RadPane.TitleProperty, new Binding("WarningFaultsDocPaneTitle"));
        mHwTCMZview_WF.DataContext = hwZone;
        mHwTCMZview_WF.Content = new SequenceCmzFaultsView(hwZone, CmzFaultMode.WarningFaults);

        mItemHwZoneTCMZ_WF.Tag = mHwTCMZview_WF;

        return mItemHwZone;
    }

    /// <summary>
    /// Unlike the sequence menu, this menu has no product-level checks; every entry is added at
    /// every level. Entries that act on the zone get hwZone as Tag, while Languages keeps a null
    /// Tag.
    /// </summary>
    private System.Windows.Controls.ContextMenu CreateContextMenueHardwareZone(BridelorCreatorHwZone hwZone)
    {
        var miAddSequence = CreateContextMenueItem("Add sequence", "m_btHwZoneAddSeq", GarreZa.Icons.TreeViewIcons.AddModule, MenuItemAddSequence_Click, hwZone);
        var miAddHwZone = CreateContextMenueItem("Add hardware zone", "m_btAddHwZone", GarreZa.Icons.TreeViewIcons.ModuleHwZone, MenuItemHwZoneAdd_Click, hwZone);
        var miCp = CreateContextMenueItem("Copy hardware zone", "m_btCopyHwZone", GarreZa.Icons.TreeViewIcons.Copy, MenuItemCopyHwZone_Click, hwZone);
        var miRn = CreateContextMenueItem("Rename hardware zone...", "m_btRenameHwZone", GarreZa.Icons.TreeViewIcons.Rename, MenuItemHwZoneRename_Click, hwZone);
        var miDlt = CreateContextMenueItem("Remove hardware zone(s)...", "m_btRemoveHwZone", GarreZa.Icons.TreeViewIcons.Remove, MenuItemHwZoneDelete_Click, hwZone);
        var miHmi = CreateContextMenueItem("Generate HMI only for this hardware zone(s)...", "m_btExportHmiHwZone", Icons.TreeViewIcons.Hmi, MenuItemHwZoneExportHmi_Click, hwZone);
        var miHmiAndStart = CreateContextMenueItem("Generate HMI and start only for this hardware zone(s)...", "m_btExportHmiAndStartHwZone", Icons.TreeViewIcons.HmiStart, MenuItemHwZoneExportHmiAndStart_Click, hwZone);
        var miExpSeq = CreateContextMenueItem("Generate hardware zone PLC code...", "m_btExportPlcCodeHwZone", GarreZa.Icons.TreeViewIcons.Export, MenuItemExportHwZonePlcCode_Click, hwZone);
        var miExpSeqEoMap = CreateContextMenueItem("Generate hardware zone PLC code without IO mapping...", "m_btExportPlcCodeEoMapHwZone", GarreZa.Icons.TreeViewIcons.Export2, MenuItemExportHwZonePlcCodeWithoutIoMapping_Click, hwZone);
        var miHwZoneUp = CreateContextMenueItem("Move hardware zone up", "m_btZoneUp", GarreZa.Icons.TreeViewIcons.MoveUp, MenuItemHwZoneUp_Click, hwZone);
        var miHwZoneDown = CreateContextMenueItem("Move hardware zone down", "m_btZoneDown", GarreZa.Icons.TreeViewIcons.MoveDown, MenuItemHwZoneDown_Click, hwZone);
        var miHwZonePasteSeq = CreateContextMenueItem("Paste sequence", "m_btPasteSeq", GarreZa.Icons.TreeViewIcons.Paste, MenuItemPasteSequence_Click, hwZone);
        // Paste starts disabled; nothing in this method enables it again, so it stays off unless
        // other code changes it later.
        miHwZonePasteSeq.IsEnabled = false;
        var miExportHwZone = CreateContextMenueItem("Export hardware zone...", "m_btExportHwZone", Icons.TreeViewIcons.ExportSeq, MenuItemExportHwZone_Click, hwZone);
        // Although the variable is named for the zone, this entry's label, name and handler are
        // for importing a sequence into the zone.
        var miImportHwZone = CreateContextMenueItem("Import sequence...", "m_btImportSeq", Icons.TreeViewIcons.Import, MenuItemImportSequence_Click, hwZone);
        var miProjectFolder = CreateContextMenueItem("Open project path in file explorer...", GarreZa.Icons.TreeViewIcons.Explorer, MenuItemOpenProjectFolder_Click, hwZone);
        var miLang = CreateContextMenueItem("Languages", "m_btLanguages", GarreZa.Icons.TreeViewIcons.Language, MenuItemLanguagesHwZone_Click);

        // A null handler makes this a parent entry only; its single sub-item opens the zone's TCMZ
        // mapping and parameter code.
        var miShowPlcCode = CreateContextMenueItem("Display generated PLC-Code", "m_btShowPlcCodeHwZone", GarreZa.Icons.TreeViewIcons.Export, null, hwZone);
        miShowPlcCode.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
        miShowPlcCode.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
        miShowPlcCode.IsCheckable = false;
        var miShowPlcCodeTcmz = CreateContextMenueItem("Hardware zone TCMZ mapping and parameter PLC-Code", GarreZa.Icons.TreeViewIcons.Export, MenuItemPlcCodeHwZoneTCMZ_Click, hwZone);
        // Resets the -2 margin from the base helper, as in the sequence menu's sub-items.
        miShowPlcCodeTcmz.Margin = new Thickness(0);
        miShowPlcCode.Items.Add(miShowPlcCodeTcmz);
        miShowPlcCode.Tag = hwZone;

        var cmHwZone = new System.Windows.Controls.ContextMenu();
        cmHwZone.FontSize = 12;
        // The Opened handler runs every time the menu is shown.
        cmHwZone.Opened += ContextMenuHwZone_Opened;

        cmHwZone.Items.Add(miAddSequence);
        cmHwZone.Items.Add(miAddHwZone);
        cmHwZone.Items.Add(miCp);
        cmHwZone.Items.Add(miHwZonePasteSeq);
        cmHwZone.Items.Add(new Separator());

        cmHwZone.Items.Add(miRn);
        cmHwZone.Items.Add(new Separator());

        cmHwZone.Items.Add(miExportHwZone);
        cmHwZone.Items.Add(miImportHwZone);
        cmHwZone.Items.Add(new Separator());

        cmHwZone.Items.Add(miHmi);
        cmHwZone.Items.Add(miHmiAndStart);
        cmHwZone.Items.Add(new Separator());

        cmHwZone.Items.Add(miShowPlcCode);
        cmHwZone.Items.Add(new Separator());

        cmHwZone.Items.Add(miExpSeq);
        cmHwZone.Items.Add(miExpSeqEoMap);
        cmHwZone.Items.Add(new Separator());

        cmHwZone.Items.Add(miHwZoneUp);
        cmHwZone.Items.Add(miHwZoneDown);
        cmHwZone.Items.Add(new Separator());
        
        cmHwZone.Items.Add(miDlt);
        cmHwZone.Items.Add(new Separator());

        cmHwZone.Items.Add(miProjectFolder);

        cmHwZone.Items.Add(new Separator());

        cmHwZone.Items.Add(miLang);

        

        return cmHwZone;
    }
    
    /// <summary>
    /// Create context menue item (for runtime variable ContextMenu)
    /// </summary>
    /// <param name="header"></param>
    /// <param name="clickEvent"></param>
    /// <param name="icon"></param>
    /// <param name="tag"></param>
    /// <returns></returns>
    private MenuItem CreateContextMenueItem(string header, Canvas icon, System.Windows.RoutedEventHandler? clickEvent, object tag)
    {
        // Builds the item through the base overload, then adds the tag; the item's Name stays
        // unset.
        MenuItem mItem = CreateContextMenueItem(header, icon, clickEvent);
        mItem.Tag = tag;

        return mItem;
    }

    /// <summary>
    /// Create context menue item (for runtime variable ContextMenu)
    /// </summary>
    /// <param name="header"></param>
    /// <param name="clickEvent"></param>
    /// <param name="icon"></param>
    /// <returns></returns>
    private MenuItem CreateContextMenueItem(string header, Canvas icon, System.Windows.RoutedEventHandler? clickEvent)
    {
        // Base overload that all other overloads call; changes to margin or wiring here affect
        // every menu item in both context menus.
        MenuItem mItem = new MenuItem();
        mItem.Header = header;
        mItem.Icon = icon;

        // A null handler is allowed and simply leaves Click unsubscribed, which the parent entries
        // of nested menus rely on.
        if(clickEvent != null)
        {
            mItem.Click += clickEvent;
        }

        // The negative margin pulls each item 2 units outward on every side; callers reset it to 0
        // for nested sub-items.
        mItem.Margin = new Thickness(-2);
        return mItem;
    }

    /// <summary>
    /// Create context menue item
    /// </summary>
    /// <param name="header"></param>
    /// <param name="name"></param>
    /// <param name="icon"></param>
    /// <param name="clickEvent"></param>
    /// <returns></returns>
    private MenuItem CreateContextMenueItem(string header, string name, Canvas icon, System.Windows.RoutedEventHandler? clickEvent)
    {
        // Adds only the Name to the base item; the Tag stays null, which is how the menus build
        // entries that do not depend on the clicked node.
        MenuItem mItem = CreateContextMenueItem(header, icon, clickEvent);
        mItem.Name = name;

        return mItem;
    }

    /// <summary>
    /// Create context menue item
    /// </summary>
    /// <param name="header"></param>
    /// <param name="name"></param>
    /// <param name="icon"></param>
    /// <param name="clickEvent"></param>
    private MenuItem CreateContextMenueItem(string header, string name, Canvas icon, System.Windows.RoutedEventHandler? clickEvent, object tag)
    {
        // Sets both Name and Tag on top of the base item; most entries in the two menus are built
        // with this overload.
        MenuItem mItem = CreateContextMenueItem(header, icon, clickEvent);
        mItem.Name = name;
        mItem.Tag = tag;
        return mItem;
    }


    /// <summary>
    /// Get Tree View-Element
    /// </summary>
    /// <param name="text">Element title</param>
    /// <param name="image">Element icon</param>
    /// <returns>Tree view element</returns>
    private static RadTreeViewItem GetTreeView(string text, Canvas image)
    {
        // Static-title variant: the label shows the fixed text and does not follow any model.
        var lblTitle = CreateTreeViewTitleLabel(text);
        return GetTreeView(image, lblTitle);
    }

    /// <summary>
    /// Get Tree View-Element
    /// </summary>
    /// <param name="titleBinding">Element title binding (which is represented in view)</param>
    /// <param name="dataContext">Dta context</param>
    /// <param name="image">Element icon</param>
    /// <returns>Tree view element</returns>
    private static RadTreeViewItem GetTreeView(Binding titleBinding, object dataContext, Canvas image)
    {
        // Bound variant: the label takes its DataContext from dataContext, so the title updates
        // through the binding instead of being set once.
        var lblTitle = CreateTreeViewTitleLabelBinded(titleBinding, dataContext);
        return GetTreeView(image, lblTitle);
    }

    /// <summary>
    /// Create label for treeview element title
    /// </summary>
    /// <param name="text">Element title</param>
    /// <returns>Element title label</returns>
    private static System.Windows.Controls.Label CreateTreeViewTitleLabel(string text)
    {
        // Every title label gets the same Name, a 10-unit left gap from the icon, zero padding and
        // an opaque light-grey foreground (alpha 255, RGB 228 each).
        System.Windows.Controls.Label lblTitle = new System.Windows.Controls.Label();
        lblTitle.Name = "lblTitle";
        lblTitle.Content = text;
        lblTitle.Margin = new Thickness(10, 0, 0, 0);
        lblTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 228, 228, 228));
        lblTitle.Padding = new Thickness(0);
        return lblTitle;
    }

    /// <summary>
    /// Create label for treeview element title (with binding)
    /// </summary>
    /// <param name="titleBinding">Element title binding (which is represented in view)</param>
    /// <param name="dataContext">Data context</param>
    /// <returns>Element title label</returns>
    private static System.Windows.Controls.Label CreateTreeViewTitleLabelBinded(Binding titleBinding, object dataContext)
    {
        System.Windows.Controls.Label lblTitle = new System.Windows.Controls.Label();
        lblTitle.Name = "lblTitle";
        // The binding path resolves against the DataContext set on the label itself, not the
        // tree's DataContext, so each node can bind to a different model object.
        lblTitle.SetBinding(System.Windows.Controls.ContentControl.ContentProperty, titleBinding);
        lblTitle.DataContext = dataContext;
        lblTitle.Margin = new Thickness(10, 0, 0, 0);
        lblTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 228, 228, 228));
        lblTitle.Padding = new Thickness(0);
        return lblTitle;
    }

    /// <summary>
    /// Get Tree View-Element
    /// </summary>
    /// <param name="image">Element icon</param>
    /// <param name="LabelDataContext">Element title</param>
    /// <returns>Tree view element</returns>
    private static RadTreeViewItem GetTreeView(Canvas image, System.Windows.Controls.Label LabelDataContext) 
    {
        // Nodes start collapsed. The header is a horizontal StackPanel holding, in order, the
        // icon, the title label and a marker icon.
        var treeViewItem = new RadTreeViewItem(); 
        treeViewItem.IsExpanded = false;

        var stackPanelHeader = new System.Windows.Controls.StackPanel();
        stackPanelHeader.Orientation = System.Windows.Controls.Orientation.Horizontal;

        // The label is used as passed, so the caller decides whether its content is fixed text or
        // bound.
        var lblTitle = LabelDataContext;

        var imgExLoc = GarreZa.Icons.TreeViewIcons.Connected;
        // Hidden rather than Collapsed keeps the marker's space reserved, so the header width does
        // not change when it is shown later. The 10-unit left margin matches the gap before the
        // title.
        imgExLoc.Visibility = Visibility.Hidden;
        imgExLoc.Margin = new Thickness(10, 0, 0, 0);

        // The icon Canvas becomes a child of this panel. A WPF element can have only one parent,
        // so the caller must pass an instance that is not already placed in another header.
        stackPanelHeader.Children.Add(image);
        stackPanelHeader.Children.Add(lblTitle);
        stackPanelHeader.Children.Add(imgExLoc);

        treeViewItem.Header = stackPanelHeader;
        // Padding of 3 and a MinHeight of 0 let the row shrink to the height of its header
        // content.
        treeViewItem.Padding = new Thickness(3);
        treeViewItem.MinHeight = 0;

        return treeViewItem;
    }

    /// <summary>
    /// Walks up the visual tree from source until it reaches a RadTreeViewItem or runs out of
    /// parents, and returns null when no tree item encloses the source.
    /// </summary>
    private RadTreeViewItem VisualUpwardSearch(DependencyObject source)
    {
        try
        {
            // For example, a click on the title label climbs from the label through the header
            // StackPanel to the RadTreeViewItem that contains it.
            while (source != null && !(source is RadTreeViewItem))
                source = VisualTreeHelper.GetParent(source);

            return source as RadTreeViewItem;
        }
        catch
        {
            // VisualTreeHelper.GetParent throws for objects that are not visuals, such as text
            // content elements. Returning null makes those cases behave like "no tree item found"
            // instead of ending the search with an exception.
            return null;
        }
    }
    
    public static System.Windows.Media.Imaging.BitmapImage SequenceTreeViewImageIncluded
    {
        // A new BitmapImage is created on every read; the pack URI points to a resource compiled
        // into the GarreZa assembly.
        get
        {
            return new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Pics/module.png"));
        }
    }

    public static System.Windows.Media.Imaging.BitmapImage SequenceTreeViewImageExcluded
    {
        // Like the property above, every read creates a new image from a resource in the GarreZa
        // assembly.
        get
        {
            return new BitmapImage(new Uri("pack://application:,,,/GarreZa;component/Pics/disable-16.png"));
        }
    }

    private void UpdateTreeViewText(RadTreeViewItem treeViewItem, string text)
    {
        // Requires the header to be a StackPanel with at least one direct TextBlock child. If the
        // cast gives null, reading Children throws a NullReferenceException; if no TextBlock is
        // found, the index throws an ArgumentOutOfRangeException.
        var xList = ((treeViewItem.Header as StackPanel).Children).OfType<System.Windows.Controls.TextBlock>().ToList();
        // Only the first TextBlock is changed; any later ones keep their text.
        xList[0].Text = text;
    }
}
