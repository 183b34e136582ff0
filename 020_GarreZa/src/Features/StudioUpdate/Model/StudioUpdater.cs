
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Helper;

namespace GarreZa.Features.StudioUpdate.Model;

internal static class StudioUpdater
{
    /// <summary>
    /// The update server's connection string, with its account key, is not shipped in the program: it
    /// is read from the environment variable GARREZA_UPDATE_STORAGE_CONNECTION_STRING.
    /// </summary>
    internal static string ConnectionString =>
        Environment.GetEnvironmentVariable("GARREZA_UPDATE_STORAGE_CONNECTION_STRING")
        ?? throw new InvalidOperationException("The update server is not set: GARREZA_UPDATE_STORAGE_CONNECTION_STRING is missing.");

    private const string ContainerName = "setups2025";

    private const int ONEMEGABYTE = 1024 * 1024;

    /// <summary>
    /// Gets all available GarreZa updates from blob storage that are newer than the specified version.
    /// </summary>
    /// <param name="minVersion">The minimum version to filter on. Only versions greater than this will be returned.</param>
    /// <returns>An enumerable of <see cref="UpdateInfo"/> objects representing available updates.</returns>
    public static IEnumerable<UpdateInfo> GetUpdateInfos(Version minVersion)
    {
        var updateInfos = new List<UpdateInfo>();
        var containerClient = new BlobContainerClient(ConnectionString, ContainerName);

        var blobs = containerClient
            .GetBlobs(BlobTraits.Metadata, BlobStates.None);

        foreach (var blob in blobs)
        {
            if (blob.Metadata is not null &&
                blob.Metadata.TryGetValue("version", out var versionStr) &&
                Version.TryParse(versionStr, out var version) &&
                version > minVersion)
            {
                updateInfos.Add(new UpdateInfo
                {
                    Name = blob.Name,
                    Version = versionStr,
                });
            }
        }

        return updateInfos;
    }

    /// <summary>
    /// Finds the most recent update available that is newer than the specified minimum version.
    /// </summary>
    /// <param name="minVersion">The minimum version to filter on. Only versions greater than this will be considered.</param>
    /// <returns>A <see cref="Maybe{UpdateInfo}"/> containing the latest update, or <see cref="Maybe{UpdateInfo}.Nothing"/> if no update is found.</returns>
    public static Maybe<UpdateInfo> FindLatest(Version minVersion)
    {
        var result = GetUpdateInfos(minVersion)
            .OrderByDescending(u => new Version(u.Version))
            .FirstOrDefault();

        return result ?? Maybe<UpdateInfo>.Nothing;
    }

    /// <summary>
    /// Finds the most recent available update without any minimum version restriction.
    /// </summary>
    /// <returns>A <see cref="Maybe{UpdateInfo}"/> containing the latest update, or <see cref="Maybe{UpdateInfo}.Nothing"/> if no update is found.</returns>
    public static Maybe<UpdateInfo> FindLatest()
    {
        return FindLatest(new Version(0, 0));
    }

    /// <summary>
    /// Downloads the specified blob from Azure Blob Storage to the local temporary directory,
    /// optionally reporting progress and supporting cancellation.
    /// </summary>
    /// <param name="blobName">The name of the blob to download.</param>
    /// <param name="progress">Optional progress reporter that provides percentage and status message.</param>
    /// <param name="cancellationToken">Optional cancellation token to cancel the download.</param>
    /// <returns>A task that represents the asynchronous download operation.</returns>
    public static async Task DownloadAsync(
        string blobName,
        IProgress<(int percent, string message)>? progress = null,
        CancellationToken cancellationToken = default)
    {
        var downloadPath = GetDownloadPath(blobName);
        var blobClient = new BlobClient(ConnectionString, ContainerName, blobName);
        BlobDownloadInfo downloadInfo = (await blobClient.DownloadAsync(cancellationToken)).Value;
        await using Stream? blobStream = downloadInfo.Content;
        await using FileStream fileStream = File.Create(downloadPath);

        var buffer = new byte[ONEMEGABYTE];
        long downloaded = 0;
        var totalBytes = downloadInfo.ContentLength;

        int read;
        while ((read = await blobStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
        {
            cancellationToken.ThrowIfCancellationRequested();

            await fileStream.WriteAsync(buffer, 0, read, cancellationToken);
            downloaded += read;

            if (progress != null)
            {
                var percent = (int)((downloaded * 100.0) / totalBytes);
                var message = $"{(downloaded / (double)ONEMEGABYTE):0.000} of {(totalBytes / (double)ONEMEGABYTE):0.000} MB";
                progress.Report((percent, message));
            }
        }
    }

    /// <summary>
    /// Installs the update by executing the specified setup file from the temporary download directory.
    /// </summary>
    /// <param name="blobName">The name of the blob (installer file) to install.</param>
    public static void Install(string blobName)
    {
        var installer = GetDownloadPath(blobName);
        ProcessExecutor.ExecuteExe(installer);
    }

    private static string GetDownloadPath(string blobName)
    {
        var tempPath = Path.GetFullPath(System.IO.Path.GetTempPath());
        if (!Path.EndsInDirectorySeparator(tempPath))
        {
            tempPath += Path.DirectorySeparatorChar;
        }

        var fullPath = Path.GetFullPath(Path.Combine(tempPath, blobName));
        if (fullPath.Length <= tempPath.Length ||
            !fullPath.StartsWith(tempPath, StringComparison.OrdinalIgnoreCase))
        {
            throw new ArgumentException($"Invalid installer file name: {blobName}", nameof(blobName));
        }

        return fullPath;
    }
}

/// <summary>
/// Represents metadata about an available update from Azure Blob Storage.
/// </summary>
internal class UpdateInfo
{
    public string? Name { get; set; }
    public string? Version { get; set; }
}
