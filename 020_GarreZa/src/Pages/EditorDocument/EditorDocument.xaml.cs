#region Using Directives

using Calsavex.Wpf.View;
using System;
using System.Windows;

#endregion Using Directives

namespace GarreZa.Pages.EditorDocument
{
    /// <summary>
    /// Document element in the docking manager works like a layout root.
    /// Its properties define how the element will be docked in the layout root and interact with the other
    /// document panels.
    /// </summary>
    public partial class EditorDocument : IEditorDocument
    {
        #region Fields

        private UserControlBase? _content;

        #endregion Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorDocument"/> class.
        /// </summary>
        /// <param name="typeId">The type id.</param>
        /// <param name="content">The content.</param>
        public EditorDocument(EditorElementTypeId typeId, UserControlBase content)
        {
            InitializeComponent();
            // Every document gets a new id, so two documents of the same type id are still told
            // apart.
            Id = new EditorElementId(Guid.NewGuid());
            TypeId = typeId;
            ChangeContent(content);
            // The new document becomes active as soon as it is built.
            IsActive = true;
        }

        /// <summary>
        /// Gets the type id.
        /// </summary>
        /// <value>The type id.</value>
        public EditorElementTypeId TypeId { get; init; }

        /// <summary>
        /// Gets the Id.
        /// </summary>
        /// <value>The type id.</value>
        public EditorElementId Id { get; init; }

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <value>The content.</value>
        UserControlBase? IEditorElement.Content => _content;

        /// <summary>
        /// Changes the content.
        /// </summary>
        /// <param name="content">The content.</param>
        public void ChangeContent(UserControlBase content)
        {
            // The field and the pane Content are kept the same so the interface property returns
            // what is shown.
            _content = content;
            Content = _content;
        }

        /// <summary>
        /// Called when [close].
        /// </summary>
        public void OnClose()
        {
        }

        /// <summary>
        /// Called when [save].
        /// </summary>
        public void OnSave()
        {
        }
    }
}
