/*
 * A modal status window for updates, driven from outside. A controller calls the Set methods to
 * switch between the checking, installing, progress and failure states. The buttons do no work
 * themselves and only raise RetryRequested, InstallerRequested or ExitRequested. RequiredPolicy is
 * set only by SetRequiredFailure. SetChecking, SetDownloading and SetPolicyFailure clear it. The
 * window blocks every close until AllowClose or the Exit button sets _allowClose.
 */
using System.ComponentModel;
using System.Windows;
using CompiledPatterns;
using GalriRix.Models;
using GalriRix.Services;

namespace GalriRix;

public partial class UpdateWindow : Window
{
    private bool _allowClose;

    public UpdateWindow()
    {
        InitializeComponent();
        VersionText.Text = $"VERSION {AppVersion.Current}";
    }

    public UpdatePolicyResponse? RequiredPolicy { get; private set; }

    public event EventHandler? RetryRequested;
    public event EventHandler? InstallerRequested;
    public event EventHandler? ExitRequested;

    public void SetChecking()
    {
        RequiredPolicy = null;
        StatusText.Text = "Checking for updates...";
        DetailText.Text = string.Empty;
        UpdateProgress.IsIndeterminate = true;
        RetryButton.IsEnabled = false;
        InstallerButton.IsEnabled = false;
    }

    public void SetDownloading(string version)
    {
        RequiredPolicy = null;
        StatusText.Text = $"Installing version {version}...";
        DetailText.Text = "EclipseOverlay will restart automatically.";
        UpdateProgress.IsIndeterminate = false;
        UpdateProgress.Value = 0;
        RetryButton.IsEnabled = false;
        InstallerButton.IsEnabled = false;
    }

    public void SetProgress(int value)
    {
        UpdateProgress.IsIndeterminate = false;
        // Out-of-range input is clamped rather than rejected, so 150 shows as 100 and -5 shows as
        // 0.
        UpdateProgress.Value = Math.Clamp(value, 0, 100);
    }

    public void SetPolicyFailure(string message)
    {
        RequiredPolicy = null;
        StatusText.Text = "Update required";
        DetailText.Text = message;
        UpdateProgress.IsIndeterminate = false;
        UpdateProgress.Value = 0;
        RetryButton.IsEnabled = true;
        InstallerButton.IsEnabled = false;
    }

    public void SetRequiredFailure(string message, UpdatePolicyResponse policy)
    {
        RequiredPolicy = policy;
        StatusText.Text = "Update required";
        DetailText.Text = message;
        UpdateProgress.IsIndeterminate = false;
        UpdateProgress.Value = 0;
        RetryButton.IsEnabled = true;
        // Retry is always offered here, but the installer button is enabled only when the policy's
        // URL passes InstallerLinkValidator.
        InstallerButton.IsEnabled = InstallerLinkValidator.IsValid(policy.InstallerUrl);
    }

    public void SetInstallerDownloading()
    {
        // RequiredPolicy is left as it was, so the policy from an earlier required failure is
        // still available while the installer downloads.
        StatusText.Text = "Downloading verified installer...";
        DetailText.Text = "The installer will only open after its release signature and SHA-256 hash are verified.";
        UpdateProgress.IsIndeterminate = false;
        UpdateProgress.Value = 0;
        RetryButton.IsEnabled = false;
        InstallerButton.IsEnabled = false;
    }

    public void AllowClose() => _allowClose = true;

    private void RetryClick(object sender, RoutedEventArgs e) => RetryRequested?.Invoke(this, EventArgs.Empty);
    private void InstallerClick(object sender, RoutedEventArgs e) => InstallerRequested?.Invoke(this, EventArgs.Empty);
    private void ExitClick(object sender, RoutedEventArgs e)
    {
        // The flag is set before the event fires, so a handler that closes the window is not
        // cancelled.
        _allowClose = true;
        ExitRequested?.Invoke(this, EventArgs.Empty);
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        // Without the flag, closing from the title bar or with Alt+F4 is cancelled.
        if (!_allowClose) e.Cancel = true;
        base.OnClosing(e);
    }
}
