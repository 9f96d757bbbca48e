/*
 * Checks two settings-backed stores, each against a fresh SettingsScope: the recovery store's
 * unclean-run flag and crash logs, and the window layout store's save, load and reset.
 */
using System.Globalization;
using GalriRix.Services;

namespace EclipseOverlay.Tests;

/// <summary>
/// Sharing the settings collection makes xUnit run these tests one at a time with the other
/// settings tests, not in parallel.
/// </summary>
[Collection(SettingsScope.Name)]
public sealed class StartupStoresTests
{
    [Fact]
    public void RecoveryStoreTellsAnUncleanLastRunAndItsLatestCrashLog()
    {
        using var scope = new SettingsScope();
        var first = new StartupRecoveryStore();
        Assert.False(first.PreviousRunEndedUncleanly);
        Assert.Null(first.LatestCrashLog);
        first.MarkRunning();

        var crashed = new StartupRecoveryStore();
        Assert.True(crashed.PreviousRunEndedUncleanly);
        var older = crashed.WriteCrashLog(new InvalidOperationException("first failure"));
        // Backdating the first log by five minutes gives the two files different write times, so
        // LatestCrashLog has one clear answer.
        File.SetLastWriteTimeUtc(older, DateTime.UtcNow.AddMinutes(-5));
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("ar-SA"); // its calendar is not the Gregorian one
        var latest = crashed.WriteCrashLog(new InvalidOperationException("second failure"));
        CultureInfo.CurrentCulture = culture;
        // Under ar-SA the name must still start with the Gregorian UTC year, so the crash log's
        // file name must not follow the current culture's calendar.
        Assert.StartsWith($"crash-{DateTime.UtcNow.Year}", Path.GetFileName(latest));
        Assert.Equal(latest, crashed.LatestCrashLog);
        Assert.Contains("second failure", File.ReadAllText(latest));
        Assert.StartsWith(scope.Root, crashed.LogDirectory);
        crashed.MarkCleanExit();

        Assert.False(new StartupRecoveryStore().PreviousRunEndedUncleanly);
    }

    [Fact]
    public void LayoutStoreSavesLoadsAndResets()
    {
        using var scope = new SettingsScope();
        var store = new WindowLayoutStore();
        Assert.Null(store.Load());

        var layout = new WindowLayout(40, 60, 1280, 720, true);
        store.Save(layout);
        Assert.Equal(layout, new WindowLayoutStore().Load());

        store.Reset();
        Assert.Null(store.Load());
    }
}
