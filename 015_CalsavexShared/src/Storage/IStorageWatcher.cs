/*
 * Exposes when a storage watcher last detected a change.
 */
using System;

namespace Calsavex.Shared.Storage;

public interface IStorageWatcher
{
    DateTimeOffset LastDetectedChange { get; }
}
