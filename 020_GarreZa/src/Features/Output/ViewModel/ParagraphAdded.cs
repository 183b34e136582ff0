/*
 * Delegate for handlers that receive a WPF document Paragraph that was added.
 */
using System.Windows.Documents;

namespace GarreZa.Features.Output.ViewModel;

internal delegate void ParagraphAdded(Paragraph paragraph);
