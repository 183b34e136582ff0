using System.Collections.Generic;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Ids;
using GarreZa.Controls.ErrorList.Model;
using GarreZa.Controls.ErrorList.View;

namespace GarreZa.Features.ErrorHandling;

/// <summary>
/// This interface defines all functionality regarding the error list
/// </summary>
internal interface IErrorListController : IUIController
{
    /// <summary>
    /// Register the error list view.
    /// </summary>
    void RegisterErrorView(ErrorListView errorListView);

    /// <summary>
    /// Removes all entries of a given type and adds the new ones.
    /// This is useful when different checks should be presented isolated in the ErrorList.
    /// If for example you want to have a complete list of errors related to steps,
    /// you would call this method by passing the type "Steps" and the new entries.
    /// </summary>
    /// <param name="type">ProjectItemType identifying a step or a zone.</param>
    /// <param name="entries">All new entries.</param>
    internal void Replace(ProjectItemTypeId type, List<ErrorListEntry> entries);

    /// <summary>
    /// Removes all entries and adds the new ones.
    /// This method should be used to apply results of checks which
    /// affect all and especially the same inputs.
    /// (For example having steps in a logic matrix and also one in a sequence).
    /// Just get the resulting errors and replace all entries through this method.
    /// </summary>
    /// <param name="entries">The entries.</param>
    internal void Replace(List<ErrorListEntry> entries);

    /// <summary>
    /// Removes every entry regardless of its type.
    /// </summary>
    internal void Clear();
}
