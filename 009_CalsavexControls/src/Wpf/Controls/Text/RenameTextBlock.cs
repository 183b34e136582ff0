using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Calsavex.Controls.Wpf.Controls.Text;

/// <summary>
/// Label that turns into a text box for renaming in place. OnItemClicked reports each left click
/// with the current text, OnEditChanged each switch of the edit mode. Enter or leaving the box
/// ends editing and keeps the typed text; Escape ends it and keeps the old text.
/// </summary>
public class RenameTextBlock : ContentControl
{
    private readonly TextBlock _textBlock = new();
    private readonly TextBox _textBox = new();

    public RenameTextBlock()
    {
        Content = _textBlock;
        _textBox.KeyDown += TextBoxKeyDown;
        _textBox.LostKeyboardFocus += (_, _) => SetEditMode(false);
        MouseLeftButtonUp += (_, _) => OnItemClicked?.Invoke(this, Text);
    }

    public event EventHandler<string>? OnItemClicked;

    public event EventHandler<bool>? OnEditChanged;

    public string Text
    {
        get => _textBlock.Text;
        set => _textBlock.Text = value;
    }

    public bool IsInEditMode => Content == _textBox;

    public void SetEditMode(bool editMode)
    {
        if (editMode == IsInEditMode)
        {
            return;
        }

        if (editMode)
        {
            _textBox.Text = Text;
            Content = _textBox;
            Dispatcher.BeginInvoke(DispatcherPriority.Input, () =>
            {
                _textBox.Focus();
                _textBox.SelectAll();
            });
        }
        else
        {
            Text = _textBox.Text;
            Content = _textBlock;
        }

        OnEditChanged?.Invoke(this, editMode);
    }

    private void TextBoxKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            _textBox.Text = Text;
        }

        if (e.Key is Key.Enter or Key.Escape)
        {
            SetEditMode(false);
            e.Handled = true;
        }
    }
}
