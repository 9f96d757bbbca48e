/*
 * A dialog that lets the user choose how the app starts, reset the saved window layout, or open
 * the log folder. It shows only the file name of the latest crash log, if there is one. The caller
 * should treat DialogResult true as start and false as exit, and only then read StartInSafeMode to
 * pick the mode.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using GalriRix.Services;

namespace GalriRix;

public partial class StartupRecoveryWindow : Window
{
    private readonly StartupRecoveryStore _recoveryStore;
    private readonly WindowLayoutStore _layoutStore = new();

    internal StartupRecoveryWindow(StartupRecoveryStore recoveryStore)
    {
        _recoveryStore = recoveryStore;
        InitializeComponent();
        // When LatestCrashLog is null, a fixed message is shown instead, so the label is never
        // empty.
        LastCrashText.Text = recoveryStore.LatestCrashLog is { } path
            ? $"LATEST LOG // {Path.GetFileName(path)}"
            : "LATEST LOG // no crash journal was created";
    }

    internal bool StartInSafeMode { get; private set; }

    private void SafeModeClick(object sender, RoutedEventArgs e)
    {
        StartInSafeMode = true;
        // Setting DialogResult closes a window opened with ShowDialog, so StartInSafeMode is set
        // first.
        DialogResult = true;
    }

    private void NormalStartClick(object sender, RoutedEventArgs e)
    {
        StartInSafeMode = false;
        DialogResult = true;
    }

    private void ResetLayoutClick(object sender, RoutedEventArgs e)
    {
        // The dialog stays open after a reset, so the user still has to pick a start mode.
        _layoutStore.Reset();
        RecoveryStatusText.Text = "Window layout reset. You can now start normally or in Safe Mode.";
    }

    private void OpenLogsClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // The folder is created first so that the shell open does not fail on a missing path.
            Directory.CreateDirectory(_recoveryStore.LogDirectory);
            Process.Start(new ProcessStartInfo(_recoveryStore.LogDirectory) { UseShellExecute = true });
        }
        catch
        {
            // Any failure to open the folder falls back to showing its path.
            RecoveryStatusText.Text = $"Logs are stored in: {_recoveryStore.LogDirectory}";
        }
    }

    private void ExitClick(object sender, RoutedEventArgs e) => DialogResult = false;

    private void WindowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (e.LeftButton == MouseButtonState.Pressed)
            DragMove();
    }
}
