/*
 * Starts the WPF app after Velopack's startup hooks, checks whether the previous run ended without
 * a clean exit, and only opens the main window once the server's update policy allows it. The
 * recovery store is read, then marked running; it is marked clean on exit or just before an update
 * restart, and unhandled exceptions go to its crash log. One update window is reused for policy
 * checks, retries, installer downloads and later update-required notices raised by the main view
 * model.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using GalriRix.Models;
using GalriRix.Services;
using GalriRix.ViewModels;
using Velopack;

namespace GalriRix;

public partial class App : Application
{
    private readonly StartupRecoveryStore _recoveryStore = new();
    private UpdateWindow? _updateWindow;
    private MainWindow? _mainWindow;
    private bool _safeMode;

    [STAThread]
    public static void Main()
    {
        // Velopack's hooks run before the application object exists, so an install or update hook
        // can finish its work before any WPF setup.
        VelopackApp.Build().Run();
        var app = new App();
        // The handler captures this app instance, so crash logs go to the same store that tracks
        // the run state.
        AppDomain.CurrentDomain.UnhandledException += (_, e) =>
        {
            if (e.ExceptionObject is Exception exception) app._recoveryStore.WriteCrashLog(exception);
        };
        app.InitializeComponent();
        app.Run();
    }

    protected override async void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        // The flag is read before MarkRunning, so this run's own marker cannot affect the answer.
        var uncleanExit = _recoveryStore.PreviousRunEndedUncleanly;
        _recoveryStore.MarkRunning();
        if (uncleanExit)
        {
            var recoveryWindow = new StartupRecoveryWindow(_recoveryStore);
            // ShowDialog returns false or null when the dialog is dismissed without accepting, and
            // both shut the app down.
            if (recoveryWindow.ShowDialog() != true)
            {
                Shutdown();
                return;
            }
            // Set only here and read later by OpenMainWindow, which passes it to the main window
            // to skip the saved layout.
            _safeMode = recoveryWindow.StartInSafeMode;
        }
        await CheckForUpdateAsync();
    }

    protected override void OnExit(ExitEventArgs e)
    {
        _recoveryStore.MarkCleanExit();
        base.OnExit(e);
    }

    /// <summary>
    /// On a policy failure the window stays open with a failure state and the main window is not
    /// opened, so startup waits for a retry.
    /// </summary>
    private async Task CheckForUpdateAsync()
    {
        var window = ShowUpdateWindow();
        window.SetChecking();
        UpdatePolicyResponse policy;
        try
        {
            using var client = new OverlayApiClient("https://ui-api.game-server.example");
            policy = await client.GetUpdatePolicyAsync();
        }
        catch (Exception exception)
        {
            window.SetPolicyFailure(exception.Message);
            return;
        }
        // AllowClose is called ahead of Close. A retry that succeeds after the main window exists
        // only closes the update window.
        if (!policy.UpdateRequired)
        {
            window.AllowClose();
            window.Close();
            // Cleared so the next ShowUpdateWindow builds a new window with fresh handlers.
            _updateWindow = null;
            if (_mainWindow is null) OpenMainWindow();
            return;
        }
        window.SetDownloading(policy.LatestVersion);
        try
        {
            var manager = new UpdateManager(policy.FeedUrl);
            var update = await manager.CheckForUpdatesAsync();
            // A null result means the feed has nothing newer than this build; the failure state
            // still carries the policy, so the installer route stays available.
            if (update is null)
            {
                window.SetRequiredFailure("The update feed offers no newer release.", policy);
                return;
            }
            // Download progress may arrive off the UI thread, so each value is marshalled through
            // the dispatcher before the window is touched.
            await manager.DownloadUpdatesAsync(update, value => Dispatcher.InvokeAsync(() => window.SetProgress(value)));
            // The run is marked clean first, because applying the update ends this process and the
            // next launch must not treat it as a crash.
            _recoveryStore.MarkCleanExit();
            manager.ApplyUpdatesAndRestart(update.TargetFullRelease);
        }
        catch (Exception exception)
        {
            window.SetRequiredFailure(exception.Message, policy);
        }
    }

    private async Task DownloadInstallerAsync()
    {
        var window = _updateWindow;
        // Nothing happens unless the update window holds a required policy whose installer link
        // passes the validator.
        if (window?.RequiredPolicy is not { } policy || !InstallerLinkValidator.IsValid(policy.InstallerUrl)) return;
        window.SetInstallerDownloading();
        try
        {
            // A fixed file name in the temp folder, so each download overwrites the previous one.
            var path = Path.Combine(Path.GetTempPath(), "EclipseOverlay-Setup.exe");
            using (var http = OverlaySecureHttp.CreateClient(TimeSpan.FromMinutes(5)))
            {
                // The whole installer is buffered in memory and then written to the file in one
                // step.
                await File.WriteAllBytesAsync(path, await http.GetByteArrayAsync(policy.InstallerUrl));
            }
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            window.AllowClose();
            Shutdown();
        }
        catch (Exception exception)
        {
            window.SetRequiredFailure(exception.Message, policy);
        }
    }

    /// <summary>
    /// The window is created lazily, so the event handlers are attached exactly once per window.
    /// Its owner is null while the main window does not exist yet.
    /// </summary>
    private UpdateWindow ShowUpdateWindow()
    {
        if (_updateWindow is null)
        {
            _updateWindow = new UpdateWindow { Owner = _mainWindow };
            _updateWindow.RetryRequested += async (_, _) => await CheckForUpdateAsync();
            _updateWindow.InstallerRequested += async (_, _) => await DownloadInstallerAsync();
            _updateWindow.ExitRequested += (_, _) => Shutdown();
            _updateWindow.Show();
        }
        _updateWindow.Activate();
        return _updateWindow;
    }

    private void OpenMainWindow()
    {
        var viewModel = new MainViewModel();
        // The view model may raise this off the UI thread, so showing the window is dispatched.
        viewModel.UpdateRequired += (_, policy) => Dispatcher.InvokeAsync(() =>
            ShowUpdateWindow().SetRequiredFailure("This version of EclipseOverlay is no longer supported. Update to continue.", policy));
        _mainWindow = new MainWindow(viewModel, _safeMode);
        MainWindow = _mainWindow;
        // Closing the main window ends the app, even while the update window is still open.
        _mainWindow.Closed += (_, _) => Shutdown();
        _mainWindow.Show();
    }
}
