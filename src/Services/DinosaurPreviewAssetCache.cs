/*
 * Downloads preview assets named by relative remote paths into a per-user cache directory and
 * returns a map from each prefixed remote path to its local file. The public EnsureAsync starts
 * one task per distinct non-blank path. Each task validates the path into an HTTPS URL and derives
 * a hashed file name. It then holds a semaphore for that destination, so only one task at a time
 * checks or writes the file. A static limiter caps downloads at three across all instances. The
 * constructor creates the directory and trims the least recently accessed files until the total
 * fits the cache budget.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using App.Resources;

namespace GalriRix.Services;

public sealed class DinosaurPreviewAssetCache
{
    /// <summary>
    /// Per-asset limit of 96 MiB (100,663,296 bytes), checked against Content-Length, while
    /// streaming, and when accepting a file already in the cache.
    /// </summary>
    private const long MaximumAssetBytes = 96L * 1024L * 1024L;
    /// <summary>
    /// Cache budget, enforced only by Trim during construction, so the directory can grow past it
    /// between constructions.
    /// </summary>
    private const long MaximumCacheBytes = 768L * 1024L * 1024L;
    private const string AssetPrefix = "/preview-assets/v1";
    private static readonly Uri ServerRoot = new(StringTable.Text25(), UriKind.Absolute);
    private static readonly HttpClient Client = CreateClient();
    /// <summary>
    /// Static, so the three-download cap spans every instance; cache hits never take a slot.
    /// </summary>
    private static readonly SemaphoreSlim DownloadLimiter = new(3, 3);
    /// <summary>
    /// One semaphore per destination path, shared across instances; entries are added and never
    /// removed.
    /// </summary>
    private static readonly ConcurrentDictionary<string, SemaphoreSlim> FileLocks = new(StringComparer.Ordinal);
    private readonly string cacheDirectory;

    public DinosaurPreviewAssetCache()
    {
        cacheDirectory = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Eclipse",
            StringTable.Text14(),
            StringTable.Text15());
        Directory.CreateDirectory(cacheDirectory);
        Trim();
    }

    public async Task<IReadOnlyDictionary<string, string>> EnsureAsync(
        IEnumerable<string> remotePaths,
        IProgress<(int Completed, int Total)>? progress,
        CancellationToken cancellationToken)
    {
        // Blank paths are dropped and duplicates collapse, so Total and the result map count each
        // path once. One invalid or failed path faults the whole Task.WhenAll.
        var paths = remotePaths.Where(path => !string.IsNullOrWhiteSpace(path)).Distinct(StringComparer.Ordinal).ToArray();
        var completed = 0;
        progress?.Report((0, paths.Length));
        var results = await Task.WhenAll(paths.Select(async remotePath =>
        {
            var localPath = await EnsureAsync(remotePath, cancellationToken).ConfigureAwait(false);
            // Tasks finish concurrently, so the count uses Interlocked and reports can arrive out
            // of order, for example (2, 3) before (1, 3).
            progress?.Report((Interlocked.Increment(ref completed), paths.Length));
            // Keys get the string-table prefix; because paths were made distinct, ToDictionary
            // below never meets a duplicate key.
            return (RemotePath: StringTable.Text125() + remotePath, LocalPath: localPath);
        })).ConfigureAwait(false);
        return results.ToDictionary(result => result.RemotePath, result => result.LocalPath, StringComparer.Ordinal);
    }

    private async Task<string> EnsureAsync(string remotePath, CancellationToken cancellationToken)
    {
        var source = ValidateSource(remotePath);
        var destination = GetDestination(remotePath);
        var fileLock = FileLocks.GetOrAdd(destination, _ => new SemaphoreSlim(1, 1));
        await fileLock.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            // Any existing file sized 1 to MaximumAssetBytes counts as cached; its content is not
            // checked.
            if (IsValidCachedFile(destination))
            {
                try
                {
                    // Refreshing the access time keeps this file near the front of Trim's
                    // newest-first order. A failure here only affects trimming, so it is ignored.
                    File.SetLastAccessTimeUtc(destination, DateTime.UtcNow);
                }
                catch
                {
                }
                return destination;
            }

            await DownloadLimiter.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                // Checked again after the possibly long wait for a download slot; a file present
                // by then is returned without downloading.
                if (IsValidCachedFile(destination))
                {
                    return destination;
                }

                // Reading only the headers first lets the body be streamed and size-checked.
                // Redirects are disabled, so a 3xx response lands in the non-OK branch below.
                using var response = await Client.GetAsync(source, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new InvalidOperationException($"The Eclipse asset server returned {(int)response.StatusCode} for {Path.GetFileName(remotePath)}.");
                }

                var contentLength = response.Content.Headers.ContentLength;
                // Without Content-Length the value is null and the comparison is false, leaving
                // the streaming count as the only guard.
                if (contentLength > MaximumAssetBytes)
                {
                    throw new InvalidOperationException($"The preview asset {Path.GetFileName(remotePath)} is unexpectedly large.");
                }

                // The temporary file sits in the cache directory with a unique name, and Trim
                // skips any name containing ".download-".
                var temporaryPath = destination + ".download-" + Guid.NewGuid().ToString("N");
                try
                {
                    await using var stream = await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
                    await using var target = new FileStream(temporaryPath, FileMode.CreateNew, FileAccess.Write, FileShare.None, 128 * 1024, FileOptions.SequentialScan | FileOptions.Asynchronous);
                    var buffer = new byte[128 * 1024];
                    long written = 0;
                    while (true)
                    {
                        var read = await stream.ReadAsync(buffer, cancellationToken).ConfigureAwait(false);
                        if (read == 0)
                        {
                            break;
                        }
                        written += read;
                        // The check runs before writing, so a chunk that would cross the limit
                        // never reaches disk.
                        if (written > MaximumAssetBytes)
                        {
                            throw new InvalidOperationException($"The preview asset {Path.GetFileName(remotePath)} exceeded the size limit.");
                        }
                        await target.WriteAsync(buffer.AsMemory(0, read), cancellationToken).ConfigureAwait(false);
                    }
                    await target.FlushAsync(cancellationToken).ConfigureAwait(false);
                    // The stream is closed first so the temporary file is no longer held open when
                    // it is moved.
                    target.Close();
                    // Only a fully written file ever takes the destination name, replacing any
                    // earlier one.
                    File.Move(temporaryPath, destination, overwrite: true);
                }
                finally
                {
                    // After a successful move the temporary path no longer exists. On an error or
                    // cancellation, the partial file is removed here.
                    if (File.Exists(temporaryPath))
                    {
                        File.Delete(temporaryPath);
                    }
                }
            }
            finally
            {
                DownloadLimiter.Release();
            }
            return destination;
        }
        finally
        {
            fileLock.Release();
        }
    }

    private static Uri ValidateSource(string remotePath)
    {
        // The path must begin with the string-table prefix and contain no "..", backslash, query
        // or fragment marker.
        if (!remotePath.StartsWith(StringTable.Text16(), StringComparison.Ordinal)
            || remotePath.Contains("..", StringComparison.Ordinal)
            || remotePath.Contains('\\') || remotePath.Contains('?') || remotePath.Contains('#'))
        {
            throw new InvalidOperationException("The launcher response contained an invalid preview asset path.");
        }
        var extension = Path.GetExtension(remotePath);
        if (!extension.Equals(StringTable.Text20(), StringComparison.OrdinalIgnoreCase)
            && !extension.Equals(StringTable.Text19(), StringComparison.OrdinalIgnoreCase))
        {
            throw new InvalidOperationException(StringTable.Text21());
        }
        // The path is appended to AssetPrefix and resolved against ServerRoot. The result must
        // keep ServerRoot's host and use HTTPS on port 443.
        var uri = new Uri(ServerRoot, AssetPrefix + remotePath);
        if (!string.Equals(uri.IdnHost, ServerRoot.IdnHost, StringComparison.OrdinalIgnoreCase)
            || uri.Scheme != Uri.UriSchemeHttps || uri.Port != 443)
        {
            throw new InvalidOperationException("The Eclipse asset URL failed backend validation.");
        }
        return uri;
    }

    private string GetDestination(string remotePath)
    {
        // The launcher only carries a safe relative catalog path; all filesystem roots
        // stay local to the launcher so the server cannot steer saves outside its cache.
        var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(remotePath)));
        return Path.Combine(cacheDirectory, hash + Path.GetExtension(remotePath).ToLowerInvariant());
    }

    private static bool IsValidCachedFile(string path)
    {
        if (!File.Exists(path))
        {
            return false;
        }
        var info = new FileInfo(path);
        // A zero-length file, such as one left by an interrupted write, is rejected and downloaded
        // again.
        return info.Length is > 0 and <= MaximumAssetBytes;
    }

    private void Trim()
    {
        try
        {
            // Files are ordered newest access first, and the reversed loop deletes the oldest
            // first until the total fits. Example: files of 500, 200 and 100 MiB total 800 MiB;
            // deleting the 100 MiB file leaves 700, and the loop stops.
            var files = new DirectoryInfo(cacheDirectory).EnumerateFiles().Where(file => !file.Name.Contains(".download-", StringComparison.Ordinal)).OrderByDescending(file => file.LastAccessTimeUtc).ToArray();
            long retained = files.Sum(file => file.Length);
            foreach (var file in files.Reverse())
            {
                if (retained <= MaximumCacheBytes)
                {
                    break;
                }
                retained -= file.Length;
                file.Delete();
            }
        }
        catch
        {
            // A cleanup failure must never block the cache from being used.
        }
    }

    private static HttpClient CreateClient()
    {
        // With auto-redirect off, content comes only from the validated URL. Connections get 15
        // seconds and each request gets 3 minutes.
        var client = new HttpClient(new SocketsHttpHandler
        {
            AllowAutoRedirect = false,
            AutomaticDecompression = DecompressionMethods.All,
            ConnectTimeout = TimeSpan.FromSeconds(15)
        })
        {
            Timeout = TimeSpan.FromMinutes(3)
        };
        client.DefaultRequestHeaders.UserAgent.Add(new ProductInfoHeaderValue("Eclipse", StringTable.Text24()));
        return client;
    }
}
