/*
 * One reported file change: its kind, full path and time. The properties can be set only from
 * within this assembly.
 */
using System;

namespace Calsavex.Shared.FileSystem;

public class FileChangedInformation
{
    public FileChangeType ChangedType { get; internal init; }

    public string FullPath { get; internal init; } = null!;

    public DateTimeOffset ChangeDate { get; internal init; }
}
