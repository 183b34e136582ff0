/*
 * Builds the project-explorer tree of the main window and the document panes behind it. Hardware
 * zones go under the plant node, either appended or inserted at an index. Each sequence gets a
 * node with child layer nodes whose Tag holds a RadDocumentPane; each pane's title is bound to the
 * sequence through its DataContext. HMI page nodes are created collapsed with their own context
 * menu. Tag properties link context menu to tree item to model object, and every sequence
 * parameter pane is also collected in a static list shared by all windows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Calsavex.Logging;
using Calsavex.Wpf.View;
using GarreZa.Icons;
using GarreZa.Pages.SequenceEditors.View;
using GarreZa.Project.Service;
using GarreZa.Settings.Service;
using Bridelor.Core;
using Bridelor.Core.BridelorCreatorTypes.HMIPage;
using Telerik.Windows.Controls;
using Control = System.Windows.Controls.Control;
using File = System.IO.File;

namespace GarreZa.Pages.Main.View
{
    public partial class MainWindow : WindowBase
    {
        // All Pane with Parameter View
        static List<RadDocumentPane> AllParameterPanes = new List<RadDocumentPane>();

        /// <summary>
        /// File name of the HMI executable, kept as a constant so it is spelled in one place.
        /// </summary>
        private const string VelreNiaAssemblyName = "Bridelor.HMI.exe";

        /// <summary>
        /// Holds the HMI page chosen by the copy action until it is pasted.
        /// </summary>
        private HMIPageItem _hmiPageItemToCopy;

        private ILog _log;
        private RadDocumentPane docPageTargetMachine;
        private RadDocumentPane docPageLicense;
        private RadDocumentPane docStartPage;
        private RadDocumentPane docNotes;

        #region Sequence Members

        private Bridelor.Core.BridelorCreatorSequence CurrentSelectedBridelorCreatorSequence;

        #endregion

        #region Copy Paste

        /// <summary>
        /// Pending copy sources, one for a sequence and one for a hardware zone.
        /// </summary>
        private BridelorCreatorSequence _sequenceToCopy;

        private BridelorCreatorHwZone _hwZoneToCopy;

        #endregion

        #region DragDrop

        /// <summary>
        /// Zone and step under the current drag-and-drop operation.
        /// </summary>
        private IBridelorCreatorZoneIn selectedZoneIn;

        private IBridelorCreatorZoneOut selectedZoneOut;

        private BridelorCreatorZoneBase selectedZoneBase;

        private BridelorCreatorStepBase selectedStepBase;


        #endregion

        /// <summary>
        /// Static, so it is one flag for the whole application rather than one per window.
        /// </summary>
        internal static bool plcCodeGenerationWithErrors;

        private System.Windows.Forms.Timer timerCheckLicense;
        private ICurrentProjectService _projectService;
        private IAppSettingsService _settingsService;
        /// <summary>
        /// Static text per product level, shared by all window instances.
        /// </summary>
        private static Dictionary<BridelorCreatorProductKeyLevel, string> ProductLevelDisplayText;
        /// <summary>
        /// Each project event keeps its own IDisposable handle so that each can be released on its
        /// own.
        /// </summary>
        private IDisposable _projectCreatedDispose;
        private IDisposable _projectLoadedDispose;
        private IDisposable _projectSavedDispose;
        private IDisposable _projectCloseDispose;
        private IDisposable _projectSettingsChangedDispose;
        private string generatePlcCodeRedoPath;
        private bool lastWithoutIoMapping;

        /// <summary>
        /// Appends the zone node as the last child of the plant node.
        /// </summary>
        private Telerik.Windows.Controls.RadTreeViewItem AddHwZoneMenuItem(Bridelor.Core.BridelorCreatorHwZone hwZone)
        {
            var hwzoneItem = PopulateHwZoneMenuItem(hwZone);
            RadTreeViewItemPlant.Items.Add(hwzoneItem);
            return hwzoneItem;
        }

        /// <summary>
        /// idxInsert must lie between 0 and the current child count of the plant node, or Insert
        /// throws; for example, 0 makes the zone the first child.
        /// </summary>
        private Telerik.Windows.Controls.RadTreeViewItem AddHwZoneMenuItem(Bridelor.Core.BridelorCreatorHwZone hwZone, int idxInsert)
        {
            var hwzoneItem = PopulateHwZoneMenuItem(hwZone);
            RadTreeViewItemPlant.Items.Insert(idxInsert, hwzoneItem);
            return hwzoneItem;
        }

        /// <summary>
        /// idxInsert below 0 (the default -1) appends the sequence node, and 0 or more inserts it
        /// at that position. With isMoving true, the parent zone keeps its current expanded state.
        /// </summary>
        private Telerik.Windows.Controls.RadTreeViewItem AddSequenceMenuItem(Bridelor.Core.BridelorCreatorPlant plant, Telerik.Windows.Controls.RadTreeViewItem hwzoneItem, Bridelor.Core.BridelorCreatorSequence seq, int idxInsert = -1,
          bool isMoving = false)
        {
            var contextMenu = this.CreateContextMenueForSequence(seq);
            Binding binding = new Binding("TreeViewItemTitle");
            RadTreeViewItem seqItem = GetTreeView(binding, seq, Icons.TreeViewIcons.Module);

            // Back-reference from the sequence to its tree node.
            seq.ProjectExplorerTreeViewItem = seqItem;

            RadDocumentPane headPane = new RadDocumentPane();
            headPane.Title = seq.Name;

            seqItem.ContextMenu = contextMenu;

            // Add item according to input index
            if (idxInsert < 0)
            {
                hwzoneItem.Items.Add(seqItem);
            }
            else
            {
                hwzoneItem.Items.Insert(idxInsert, seqItem);
            }

            // Expand only if the item is not moving
            if (!isMoving) hwzoneItem.IsExpanded = true;

            // Tag chain from context menu to tree item to sequence, so a menu handler can reach
            // the sequence through its menu's Tag.
            contextMenu.Tag = seqItem;
            seqItem.Tag = seq;
            // The handler is run once by hand with "IsExcluded" so the new node shows the current
            // exclusion state at once instead of waiting for the first change. Each call
            // subscribes again.
            seq.PropertyChanged += this.Seq_PropertyChanged;
            this.Seq_PropertyChanged(seq, new PropertyChangedEventArgs("IsExcluded"));

            // Child nodes carry their pane in Tag, and each pane's title binds to a property of
            // the sequence through DataContext.
            RadTreeViewItem sequenceLogicLayerItem = GetTreeView("Logic Layer", Icons.TreeViewIcons.LogicLayer);
            RadDocumentPane sequenceLogicPane = new RadDocumentPane();
            sequenceLogicPane.SetBinding(RadPane.TitleProperty, new Binding("LogicLayerDocPaneTitle"));
            sequenceLogicPane.DataContext = seq;

            sequenceLogicPane.Content = new GarreZa.Pages.SequenceEditors.View.SequenceLogicLayerView() { BridelorCreatorSequence = seq };

            sequenceLogicLayerItem.Tag = sequenceLogicPane;
            seqItem.Items.Add(sequenceLogicLayerItem);

            RadTreeViewItem sequenceDriverLayer;
            // The function layer node is added only for Standard and Professional. At other levels
            // the children are Logic, System, Parameters, MXIC and CMZ (five nodes instead of
            // six), so code that reaches children by position must allow for this.
            switch (Global.ProductLevel)
            {
                case BridelorCreatorProductKeyLevel.Standard:
                case BridelorCreatorProductKeyLevel.Professional:
                    sequenceDriverLayer = GetTreeView("Function Layer", Icons.TreeViewIcons.FunctionLayer);
                    RadDocumentPane sequenceDriverLayerPane = new RadDocumentPane();
                    sequenceDriverLayerPane.SetBinding(RadPane.TitleProperty, new Binding("AssemblyLayerDocPaneTitle"));
                    sequenceDriverLayerPane.DataContext = seq;

                    sequenceDriverLayerPane.Content =
                           new SequenceDriverLayerView() { BridelorCreatorSequence = seq };

                    sequenceDriverLayer.Tag = sequenceDriverLayerPane;
                    seqItem.Items.Add(sequenceDriverLayer);
                    break;
                default:
                    break;
            }

            RadTreeViewItem systemLayerItem = GetTreeView("System Layer", Icons.TreeViewIcons.Module);
            RadDocumentPane systemLayerPane = new RadDocumentPane();
            systemLayerPane.SetBinding(RadPane.TitleProperty, new Binding("SystemLayerDocPaneTitle"));
            systemLayerPane.DataContext = seq;
            systemLayerPane.Content = new GarreZa.Pages.SequenceEditors.View.SequenceSystemLayerView() { BridelorCreatorSequence = seq };

            systemLayerItem.Tag = systemLayerPane;
            // The system layer pane is also stored on the sequence, so that pane can be reached
            // without walking the tree.
            seq.SystemLayerDocumentPane = systemLayerPane;
            seqItem.Items.Add(systemLayerItem);

            RadTreeViewItem sequenceSequenceParameter = GetTreeView("Parameters", Icons.TreeViewIcons.SequenceParameter);
            RadDocumentPane sequenceSequenceParameterPane = new RadDocumentPane();
            sequenceSequenceParameterPane.SetBinding(RadPane.TitleProperty, new Binding("ParametersDocPaneTitle"));
            sequenceSequenceParameterPane.DataContext = seq;
            // The parameter view gets the same sequence as its parameter source, its editor and
            // its parent.
            sequenceSequenceParameterPane.Content = new GarreZa.Pages.SequenceEditors.View.SequenceParametersView()
            {
                Parameters = seq.Parameters,
                ParameterEditor = seq,
                BridelorParent = seq
            };

            // The pane is also added to the static AllParameterPanes list, and each call adds a
            // new entry, including calls made while moving.
            sequenceSequenceParameter.Tag = sequenceSequenceParameterPane;
            seqItem.Items.Add(sequenceSequenceParameter);


            // Add Document Pane to list that contains all parameter views
            AllParameterPanes.Add(sequenceSequenceParameterPane);


            RadTreeViewItem sequenceMXIC = GetTreeView("MXIC", Icons.TreeViewIcons.CrossInterlock);
            RadDocumentPane sequenceMXICPane = new RadDocumentPane();
            sequenceMXICPane.SetBinding(RadPane.TitleProperty, new Binding("MXICDocPaneTitle"));
            sequenceMXICPane.DataContext = seq;
            sequenceMXICPane.Content = new SequenceCrossInterlockView() { BridelorCreatorSequence = seq };

            sequenceMXIC.Tag = sequenceMXICPane;
            seqItem.Items.Add(sequenceMXIC);

            RadTreeViewItem sequenceCMZ = GetTreeView("CMZ", Icons.TreeViewIcons.MessageGroup);
            RadDocumentPane sequenceCMZPane = new RadDocumentPane();
            sequenceCMZPane.SetBinding(RadPane.TitleProperty, new Binding("CMZDocPaneTitle"));
            sequenceCMZPane.DataContext = seq;
            // This view takes the sequence through its constructor rather than through a property.
            sequenceCMZPane.Content = new SequenceCmzFaultsView(seq);

            sequenceCMZ.Tag = sequenceCMZPane;
            seqItem.Items.Add(sequenceCMZ);

            return seqItem;
        }

        /// <summary>
        /// Creates the node but does not attach it to a parent; the caller must insert it. It
        /// starts Collapsed, so it stays hidden until something sets it visible.
        /// </summary>
        private Telerik.Windows.Controls.RadTreeViewItem AddHMIPageMenuItem(HMIPageItem hmiPageItem)
        {

            var contextMenu = this.CreateContextMenueHmiPage(hmiPageItem);
            RadTreeViewItem ui_HMIPage = GetTreeView(hmiPageItem.Name, Icons.TreeViewIcons.Diagnose);
            ui_HMIPage.ContextMenu = contextMenu;
            ui_HMIPage.Tag = hmiPageItem;
            // Same Tag chain as for sequences: menu to tree item to HMIPageItem.
            contextMenu.Tag = ui_HMIPage;
            ui_HMIPage.Visibility = Visibility.Collapsed;
           

            return ui_HMIPage;
        }

        /// <summary>
        /// Builds the page menu with remove, rename, copy, move up and move down, in that order.
        /// Each item is given hmiPage as its last argument alongside its click handler.
        /// </summary>
        private ContextMenu CreateContextMenueHmiPage(HMIPageItem hmiPage)
        {
            MenuItem deleteMenuItem = CreateContextMenueItem("Remove Page", "m_btDeletePage",
                TreeViewIcons.Remove, new RoutedEventHandler(this.MenuItemHMIPageDelete_Click), hmiPage);

            MenuItem renameMenuItem = CreateContextMenueItem("Rename Page...", "m_btRenamePage", TreeViewIcons.Rename, this.MenuItemHMIPageRename_Click, hmiPage);
            MenuItem copyPageMenuItem = CreateContextMenueItem("Copy Page", "m_btCopyPage", TreeViewIcons.Copy, this.MenuItemCopyHMIPage_Click, hmiPage);
            MenuItem move2PageUp = CreateContextMenueItem("Move Page up", "m_btPageUp", TreeViewIcons.MoveUp, this.MenuItemHMIPageUp_Click, hmiPage);
            MenuItem move2PageDown = CreateContextMenueItem("Move Page down", "m_btPageDown", TreeViewIcons.MoveDown, this.MenuItemHMIPageDown_Click, hmiPage);



            ContextMenu infoMenu = new ContextMenu();
            infoMenu.FontSize = 12;
            infoMenu.Items.Add(deleteMenuItem);
            infoMenu.Items.Add(renameMenuItem);
            infoMenu.Items.Add(copyPageMenuItem);
            infoMenu.Items.Add(move2PageUp);
            infoMenu.Items.Add(move2PageDown);
            return infoMenu;
        }
    }
}
