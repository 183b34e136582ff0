// Plain stand-in for the blob storage client of the studio's update server (an outside server these
// machines cannot reach): the container lists no setups, so no update is ever offered, and a download
// is refused. Only the members the studio calls.
using Azure.Storage.Blobs.Models;

namespace Azure
{
    public class Response<T>
    {
        internal Response(T value) => Value = value;

        public T Value { get; }
    }

    /// <summary>
    /// A request the storage service did not carry out.
    /// </summary>
    public class RequestFailedException(string message) : Exception(message);
}

namespace Azure.Storage.Blobs
{
    public class BlobContainerClient
    {
        public BlobContainerClient(string connectionString, string blobContainerName)
        {
        }

        /// <summary>
        /// The update server is not reachable: it offers no blobs.
        /// </summary>
        public IEnumerable<BlobItem> GetBlobs(BlobTraits traits = BlobTraits.None, BlobStates states = BlobStates.None) => [];
    }

    public class BlobClient
    {
        private readonly string _blobName;

        public BlobClient(string connectionString, string blobContainerName, string blobName)
        {
            _blobName = blobName;
        }

        public Response<BlobDownloadInfo> Download() => throw Unreachable();

        public Task<Response<BlobDownloadInfo>> DownloadAsync(CancellationToken cancellationToken = default) =>
            Task.FromException<Response<BlobDownloadInfo>>(Unreachable());

        private RequestFailedException Unreachable() => new($"The update server cannot be reached; '{_blobName}' was not downloaded.");
    }
}

namespace Azure.Storage.Blobs.Models
{
    [Flags]
    public enum BlobTraits
    {
        None = 0,
        Metadata = 2
    }

    [Flags]
    public enum BlobStates
    {
        None = 0
    }

    public class BlobItem
    {
        public string Name { get; init; } = string.Empty;

        public IDictionary<string, string>? Metadata { get; init; }
    }

    public class BlobDownloadInfo
    {
        public Stream Content { get; init; } = Stream.Null;

        public long ContentLength { get; init; }
    }
}
