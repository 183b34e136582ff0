/*
 * Callback type that reports progress as a plain string message; the attribute silences an
 * analyzer naming rule.
 */
using System.Diagnostics.CodeAnalysis;

namespace GarreZa.Features.TargetSystem.ViewModel;

[SuppressMessage("General", "NC002:Delegate names must end with 'Callback'", Justification = "Is a Callback")]
internal delegate void ProgressReportCallback(string progressMessage);
