/*
 * Detects an unclean previous exit with a marker file. The constructor records whether the marker
 * already exists, MarkRunning writes it with a UTC timestamp, and MarkCleanExit deletes it, so the
 * check is only meaningful if the instance is built before MarkRunning is called. It also writes
 * crash logs and finds the newest one.
 */
using System.IO;
using System.Globalization;

namespace GalriRix.Services;

public sealed class StartupRecoveryStore
{
    private readonly string _markerPath = Path.Combine(OverlaySettingsFolder.Root, "running.marker");

    public StartupRecoveryStore() => PreviousRunEndedUncleanly = File.Exists(_markerPath);

    public bool PreviousRunEndedUncleanly { get; }

    public string LogDirectory { get; } = Path.Combine(OverlaySettingsFolder.Root, "logs");

    /// <summary>
    /// Picks the newest by last write time rather than by name, and is null when the log folder is
    /// absent or holds no crash files.
    /// </summary>
    public string? LatestCrashLog => Directory.Exists(LogDirectory)
        ? Directory.GetFiles(LogDirectory, "crash-*.log").OrderByDescending(File.GetLastWriteTimeUtc).FirstOrDefault()
        : null;

    public void MarkRunning() => File.WriteAllText(_markerPath, DateTimeOffset.UtcNow.ToString("O", CultureInfo.InvariantCulture));

    public void MarkCleanExit() => File.Delete(_markerPath);

    public string WriteCrashLog(Exception exception)
    {
        Directory.CreateDirectory(LogDirectory);
        var now = DateTimeOffset.UtcNow;
        var path = Path.Combine(LogDirectory, string.Create(CultureInfo.InvariantCulture, $"crash-{now:yyyyMMdd-HHmmss-fff}.log"));
        // Each log holds the UTC time, the exception type name and the exception's full ToString
        // text.
        File.WriteAllText(path, now.ToString("O", CultureInfo.InvariantCulture) + " " + exception.GetType().FullName + ": " + exception + "\r\n");
        return path;
    }
}
