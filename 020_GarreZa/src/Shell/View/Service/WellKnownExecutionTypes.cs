/*
 * Holds fixed identifiers for the kinds of action a control can request. ShellUiService.Execute
 * compares an incoming type id against OpenEditableWindow, OpenDocumentEditor, ExecuteTask and
 * OpenFolder using Equals. Each property is initialised once, so every read returns the same
 * instance.
 */
using System.Windows.Controls;

namespace GarreZa.Shell.View.Service
{
  internal static class WellKnownExecutionTypes
  {
    public static ControlTypeId UserInformationConfirm { get; } =
      new(new("528fb2cd-76a9-45d5-9799-e22e098bb364"));

    public static ControlTypeId OpenEditableWindow { get; } =
      new(new("f47f4fb3-4569-4876-bc1d-ae8d4716c051"));

    public static ControlTypeId OpenReadonlyWindow { get; } =
      new(new("5dbd940b-cb61-4205-bccd-8d2e89602422"));

    public static ControlTypeId OpenDocumentEditor { get; } =
      new(new("abfa7ff0-0b7f-48fa-9b01-d487156fd963"));

    public static ControlTypeId ViewEditor { get; } =
      new(new("62520d07-ddca-4269-a26b-d9f6d6a9ad43"));

    public static ControlTypeId ExecuteTask { get; } =
      new(new("d3b7f0c8-7154-4ee8-9192-060f08dcb39b"));

    public static ControlTypeId OpenFolder { get; } =
      new(
        new("B9BA35F9-9292-4E6E-8E20-212978388023"));
  }
}
