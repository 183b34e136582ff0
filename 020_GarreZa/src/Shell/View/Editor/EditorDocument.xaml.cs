/*
 * Hosts one editor element's control inside a document view and forwards document-level operations
 * to it. Construction copies the title and ids from an EditorDocumentInfo, installs the content
 * and marks the document active. Save, close, command and unsaved-change queries all go to the
 * current content. IsSaving and IsClosing are true only while the matching await runs. An overlay
 * with a button can be laid over the content, and clicking it hides the overlay and starts a
 * reload of the content.
 */
using Calsavex.Wpf.View;
using Calsavex.Wpf.ViewModel;
using GarreZa.Controls.Overlay;
using GarreZa.Shell.View.Editor.View;

using System.Windows.Controls;

namespace GarreZa.Shell.View.Editor
{
  public partial class EditorDocument : UserControlBase, IEditorDocument
  {
    /// <summary>
    /// Set in the constructor through ChangeContent, so the members that read it with ! rely on
    /// construction having completed.
    /// </summary>
    private EditorElementUserControl? _content;

    internal EditorDocument(EditorDocumentInfo editorDocumentInfo, EditorElementUserControl content)
    {
      CreateInstance(editorDocumentInfo, content);
    }

    private void CreateInstance(EditorDocumentInfo editorDocumentInfo, EditorElementUserControl content)
    {
      // InitializeComponent has to run before ChangeContent, because ChangeContent writes into
      // UserControlContent.
      InitializeComponent();

      ElementName = editorDocumentInfo.Title;
      ElementId = editorDocumentInfo.ElementId;
      TypeId = editorDocumentInfo.TypeId;

      ChangeContent(content);

      IsActive = true;
    }

    public EditorElementTypeId TypeId { get; private set; }

    public EditorElementId ElementId { get; private set; }

    public string ElementName { get; private set; }

    EditorElementUserControl IEditorElement.EditorContent => _content!;

    public bool IsActive { get; set; }

    public void ChangeContent(EditorElementUserControl content)
    {
      _content = content;
      // The back-link lets the content reach the document that hosts it, and it is set before the
      // control is shown.
      _content.ParentDocument = this;
      UserControlContent.Content = content;
    }

    public void Rename(string newName)
    {
      ElementName = newName;
    }

    public void ShowOverlay(string message)
    {
      var buttonText = ShellResource.EditorDocument_Ok;

      ShowOverlay(message, buttonText);
    }

    /// <summary>
    /// Each call builds a new overlay view, puts it in place of any overlay already shown and
    /// subscribes to that view's click.
    /// </summary>
    public void ShowOverlay(string message, string buttonText)
    {
      var overlayView = new OverlayView(message, buttonText);

      UserControlOverlay.Content = overlayView;
      UserControlOverlay.Visibility = System.Windows.Visibility.Visible;

      overlayView.ButtonClicked += Overlay_ButtonClicked;
    }

    private void Overlay_ButtonClicked(object sender, EventArgs e)
    {
      // Dismissing the overlay also starts a reload of the current content.
      UserControlOverlay.Visibility = System.Windows.Visibility.Collapsed;
      _content!.ReloadAsync();
    }

    public bool IsSaving { get; private set; }

    public bool IsClosing { get; private set; }

    public async Task OnCloseAsync()
    {
      try
      {
        // The flag is true only while the await runs. The finally resets it even when
        // OnClosedAsync throws, and in that case the view model is not disposed.
        IsClosing = true;
        await _content!.OnClosedAsync();

        // Disposal happens only for view models that derive from ViewModelBase, and only after the
        // content has finished closing.
        if (_content.ViewModel is ViewModelBase viewModel)
          viewModel.Dispose();
      }
      finally
      {
        IsClosing = false;
      }
    }

    public async Task OnSaveAsync()
    {
      try
      {
        // Same finally pattern as closing: IsSaving is true while OnSaveAsync runs and false
        // afterwards, whatever the outcome.
        IsSaving = true;
        await _content!.OnSaveAsync();
      }
      finally
      {
        IsSaving = false;
      }
    }

    /// <summary>
    /// The command goes to the content unchanged, and the content produces the response.
    /// </summary>
    public Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
      return _content!.OnSendCommand(command);
    }

    public bool HasUnsavedChanges()
    {
      return _content!.HasUnsavedChanges;
    }
  }
}
