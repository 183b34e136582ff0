/*
 * Receiver with its own id that is notified of file changes in storage.
 */
using Calsavex.Shared.FileSystem;

namespace GarreZa.Project.Storage;

internal interface IStorageChangedInformationReceiver
{
    StorageChangedInformationReceiverId Id { get; }
    
    void OnFileChanged(FileChangedInformation fileChangedInformation);
}
