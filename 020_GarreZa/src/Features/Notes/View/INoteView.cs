/*
 * A note view exposes only its current content as a string.
 */
using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.Notes.View;

internal interface INoteView
{
    string GetContent();
}
