/*
 * Builds a tree item whose header is a RenameTextBlock, optionally beside an icon, and switches it
 * to rename mode on a repeated click while selected. Selection events and the text block's click
 * events share a click counter. Leaving edit mode publishes the new text through OnTextChanged.
 */
using Calsavex.Controls.Wpf.Controls.DragNDropTreeView;
using Calsavex.Controls.Wpf.Controls.Text;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Calsavex.Controls.Wpf.Controls.DragNDropModificationTreeView;

public class EditableTreeViewItem : DragNDropTreeViewItem, IEditableTreeViewItem
{
    private readonly RenameTextBlock _textBlock;
    /// <summary>
    /// Selection sets this to 1, so the first ItemClicked only raises it to 2, and the next click
    /// on the still-selected item turns on edit mode.
    /// </summary>
    private int _countClicks;

    public EditableTreeViewItem(TreeViewItemContent config, IItemInfo itemInfo) : base(itemInfo)
    {
        _textBlock = new RenameTextBlock();
        base.Header = CreateHeader(config, _textBlock);
        this.Selected += OnSelected;
        this.Unselected += OnUnselected;
        _textBlock.OnItemClicked += ItemClicked;
        _textBlock.OnEditChanged += OnEditChanged;
    }

    private void OnUnselected(object sender, RoutedEventArgs e)
    {
        // Losing selection resets the count and leaves edit mode, so a later single click cannot
        // start editing.
        _countClicks = 0;
        _textBlock.SetEditMode(false);
    }

    private void OnSelected(object sender, RoutedEventArgs e)
    {
        _countClicks = 1;
    }

    private void ItemClicked(object sender, string e)
    {
        if (IsSelected && _countClicks > 1)
        {
            _textBlock.SetEditMode(true);
        }
        _countClicks++;
    }

    public void ActivateEdit()
    {
        _textBlock.SetEditMode(true);
    }

    public bool IsInEditMode => _textBlock.IsInEditMode;

    private object CreateHeader(TreeViewItemContent config, RenameTextBlock textBlockTitle)
    {
        textBlockTitle.Text = config.DisplayText;
        textBlockTitle.Margin = config.TextMargin;
        textBlockTitle.Foreground = config.TextBrush;
        textBlockTitle.Padding = new Thickness(0);
        if (config.ToolTip != null)
        {
            textBlockTitle.ToolTip = config.ToolTip;
        }

        // Without an icon the text block alone is the header; otherwise a horizontal panel puts a
        // Viewbox, scaling the icon to IconWidth by IconHeight, before the text.
        if (config.Icon == null)
        {
            return textBlockTitle;
        }

        StackPanel stkHeader = new StackPanel { Orientation = Orientation.Horizontal };
        Viewbox imgCharacter = new Viewbox();
        imgCharacter.Width = config.IconWidth;
        imgCharacter.Height = config.IconHeight;
        ContentPresenter content = new ContentPresenter { Content = config.Icon };
        imgCharacter.Child = content;
        stkHeader.Children.Add(imgCharacter);
        stkHeader.Children.Add(textBlockTitle);
        return stkHeader;
    }

    public static readonly RoutedEvent OnTextChangedEvent = EventManager.RegisterRoutedEvent(
        "OnTextChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RenameTextBlock));
    public event EventHandler<string>? OnTextChanged;

    private void RaiseTextChanged(bool inEditMode)
    {
        // Only the switch out of edit mode publishes the text, so listeners get the finished name
        // rather than a notice when editing starts.
        if (!inEditMode)
        {
            OnTextChanged?.Invoke(this, _textBlock.Text);
        }
    }

    private void OnEditChanged(object sender, bool e)
    {
        RaiseTextChanged(e);
    }
}
