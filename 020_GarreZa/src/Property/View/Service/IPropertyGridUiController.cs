/*
 * Declares a UI controller that opens property grid content, finds it by owner and content id as a
 * Maybe, lists or clears all content of an owner keyed by content id, and shows an empty grid.
 */
using System.Collections.Generic;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Property.Model;
using GarreZa.Shell.View.Editor;

namespace GarreZa.Property.View.Service
{
    internal interface IPropertyGridUiController : IUIController
    {
        internal Maybe<IPropertyGridContent> Find(PropertyOwnerId owner, 
            PropertyContentId contentId);
        internal void Open(IPropertyGridContent content);

        internal Dictionary<PropertyContentId, IPropertyGridContent> GetByOwner(PropertyOwnerId owner);
        internal void ClearByOwner(PropertyOwnerId owner);
        internal void SetEmptyGrid();
    }
}
