/*
 * Receives file change notices through OnFileChanged and can be reset with a fresh list of project
 * items through ReInit.
 */
using Calsavex.Shared.FileSystem;
using Calsavex.Shared.Storage;

namespace Bridelor.Project.Storage;

public interface IStorageChangedInformationReceiver
{
    StorageChangedInformationReceiverId Id { get; }

    void OnFileChanged(FileChangedInformation fileChangedInformation);

    void ReInit(List<IItemStorageInformation> projectItems);
}
