/*
 * Open fills a map from owner id to content id to content, which Find and GetByOwner read, and
 * passes every opened content to the shell's grid. ClearByOwner drops an owner's whole inner map.
 * The next GetByOwner for that owner creates a fresh empty one.
 */
using Calsavex.Shared.Types.Maybe;
using GarreZa.Property.Model;
using GarreZa.Shell.View.Service;

namespace GarreZa.Property.View.Service
{
    /// <summary>
    /// Shows contents in the shell's property grid and keeps each opened content by its owner and id,
    /// so an editor finds its contents again with the edits made in them.
    /// </summary>
    internal class PropertyGridUiController : IPropertyGridUiController
    {
        private readonly IShellUiService _shellUiService;
        private readonly Dictionary<PropertyOwnerId, Dictionary<PropertyContentId, IPropertyGridContent>> _contents = new();

        public PropertyGridUiController(IShellUiService shellUiService)
        {
            _shellUiService = shellUiService;
        }

        Maybe<IPropertyGridContent> IPropertyGridUiController.Find(PropertyOwnerId owner, PropertyContentId contentId) =>
            _contents.TryGetValue(owner, out var contents) && contents.TryGetValue(contentId, out var content)
                ? Maybe.From(content)
                : Maybe.Nothing<IPropertyGridContent>();

        void IPropertyGridUiController.Open(IPropertyGridContent content)
        {
            // Content without an owner or an id is still shown but not stored, so Find cannot
            // return it later.
            if (content.OwnerId is { } owner && content.Id is { } id)
            {
                // Opening a content whose id is already stored under that owner replaces the
                // earlier entry.
                GetByOwner(owner)[id] = content;
            }

            _shellUiService.SetPropertyGrid(content);
        }

        /// <summary>
        /// Returns the live inner dictionary, creating it if missing, so changes a caller makes to
        /// it alter the stored contents.
        /// </summary>
        Dictionary<PropertyContentId, IPropertyGridContent> IPropertyGridUiController.GetByOwner(PropertyOwnerId owner) => GetByOwner(owner);

        void IPropertyGridUiController.ClearByOwner(PropertyOwnerId owner) => _contents.Remove(owner);

        void IPropertyGridUiController.SetEmptyGrid() => _shellUiService.SetPropertyGrid(EmptyContent.Instance());

        private Dictionary<PropertyContentId, IPropertyGridContent> GetByOwner(PropertyOwnerId owner)
        {
            if (!_contents.TryGetValue(owner, out var contents))
            {
                _contents[owner] = contents = new();
            }

            return contents;
        }
    }
}
