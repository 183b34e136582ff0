/*
 * Shows log output as coloured paragraphs in a RichTextBox. Adding and clearing go through
 * Dispatcher.Invoke, so other threads can call them; each call blocks until the UI thread has run
 * it. A string message becomes a zero-margin paragraph holding one Run in the given brush, or in
 * white if no brush is given. A timer scrolls the box to the end on the UI thread and then stops
 * itself, so each start gives a single scroll.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Brushes = System.Windows.Media.Brushes;
using Timer = System.Timers.Timer;

namespace Calsavex.Controls;

public partial class TextConsole : UserControl
{
    private const int DefaultScrollIntervallMs = 250;

    private Timer scrollTimer;
    
    private SolidColorBrush _textColor;

    public TextConsole()
    {
        InitializeComponent();
        _textColor = Brushes.White;
        
        // For Scrollbar to appear
        RichTextBoxOutput.Document.Blocks.FirstBlock.Margin = new Thickness(0);

        // Timer to be used for scrolling to the bottom
        scrollTimer = new Timer(DefaultScrollIntervallMs);
        // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the handler
        // goes through the Dispatcher.
        scrollTimer.Elapsed += TimerScroll_Elapsed;
    }

    public void Clear()
    {
        Dispatcher.Invoke(() => RichTextBoxOutput.Document.Blocks.Clear());
    }

    public void AddMessage(string message)
    {
        AddMessage(message, _textColor);
    }


    public void AddMessage(string message, SolidColorBrush textColor)
    {
        Paragraph resultParagraph = ConvertToParagraph(message, textColor);
        AddMessage(resultParagraph);
    }

    public void AddMessage(Paragraph message)
    {
        Dispatcher.Invoke(() =>
        {
            RichTextBoxOutput.Document.Blocks.Add(message);
        });
    }

    private static Paragraph ConvertToParagraph(string message, SolidColorBrush textColor)
    {
        SolidColorBrush textColorLocal = textColor;
        var resultParagraph = new Paragraph();
        resultParagraph.Margin = new Thickness(0);
        resultParagraph.Inlines.Add(new Run(message) { Foreground = textColorLocal });
        return resultParagraph;
    }

    private void TimerScroll_Elapsed(object sender, EventArgs e)
    {
        Dispatcher.Invoke(() =>
        {
            RichTextBoxOutput.ScrollToEnd();
            scrollTimer.Stop();
        });
    }

    /// <summary>
    /// This reads the document without the Dispatcher, so, like RemoveFirstEntry, it must be called
    /// on the UI thread.
    /// </summary>
    public int CountBlocks => RichTextBoxOutput.Document.Blocks.Count;


    public void RemoveFirstEntry()
    {
        // On an empty document nothing is removed and no exception is thrown.
        if (RichTextBoxOutput.Document.Blocks.Count > 0)
        {
            RichTextBoxOutput.Document.Blocks.Remove(RichTextBoxOutput.Document.Blocks.FirstBlock);
        }
    }
}
