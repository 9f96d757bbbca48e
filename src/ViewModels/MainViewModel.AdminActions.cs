/*
 * Drives the admin console part of the main view model: it loads and refreshes admin data,
 * searches and selects players, grants balances, runs two-step balance corrections, queues player
 * actions, and edits admin access and global policy through `_apiClient`. Every remote operation
 * holds the shared `AdminBusy` flag for its whole run and clears it in `finally`. While that flag
 * is set, the refresh and search methods and standalone detail loads return at once. Each
 * selection made in code is wrapped in `_suppressAdminSelectionLoad`, and the calling method then
 * loads that player's details itself. Mutating calls send the trimmed `AdminReason`, clear it on
 * success, and reload through `LoadAdminAsync`. A balance correction must be previewed before it
 * is applied, and the preview's token and idempotency key are carried from one step to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalriRix.Models;
using GalriRix.Services;

namespace GalriRix.ViewModels;

public sealed partial class MainViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// Re-reads the whole admin bootstrap and replaces the dashboard, players, audit, assignments
    /// and settings in one pass. When `quiet` is true, the progress and success messages are
    /// skipped, but errors are still reported. The method returns at once if the console is hidden
    /// or another admin operation holds `AdminBusy`.
    /// </summary>
    private async Task RefreshAdminAsync(bool quiet = false)
    {
        if (!IsAdminVisible || AdminBusy)
        {
            return;
        }
        AdminBusy = true;
        if (!quiet) ReportStatus("Refreshing admin console...", NotificationKind.Progress, key: "admin-refresh");
        try
        {
            // The SteamId is captured before `AdminPlayers` is replaced. The new list holds new
            // objects, so the selection can only be restored by matching on the id.
            var selectedSteamId = AdminSelectedPlayer?.SteamId;
            var bootstrap = await _apiClient.GetAdminBootstrapAsync();
            ApplyAdminAccess(bootstrap.Access);
            AdminDashboard = bootstrap.Dashboard;
            AdminPlayers = bootstrap.Players;
            AdminAudit = bootstrap.Audit;
            AdminAssignments = bootstrap.Assignments;
            AdminSettings = bootstrap.Settings;
            _adminLoaded = true;
            // The flag is raised only around this assignment and reset in `finally`, even if the
            // assignment throws. Details are then loaded explicitly with `manageBusyState` false.
            // Passing true would make `LoadAdminPlayerAsync` return immediately, because this
            // method already holds `AdminBusy`.
            _suppressAdminSelectionLoad = true;
            try
            {
                // The previous player is reselected if still present; otherwise the first player
                // is chosen. An empty list leaves the selection null.
                AdminSelectedPlayer = AdminPlayers.FirstOrDefault(player => player.SteamId == selectedSteamId) ?? AdminPlayers.FirstOrDefault();
            }
            finally { _suppressAdminSelectionLoad = false; }
            if (AdminSelectedPlayer is not null)
            {
                await LoadAdminPlayerAsync(AdminSelectedPlayer.SteamId, false);
            }
            if (!quiet) ReportStatus("Admin console refreshed.", NotificationKind.Success, key: "admin-refresh");
        }
        catch (OverlayApiException ex) when (ex.Code == "admin_forbidden")
        {
            // Only the `admin_forbidden` error code revokes local access, by applying an empty
            // `AdminAccess`. Any other failure falls through to the generic handler and keeps the
            // current access.
            ApplyAdminAccess(new AdminAccess());
            ReportStatus("Your admin access is no longer active.", NotificationKind.Warning, true);
        }
        catch (Exception ex) { ReportStatus(FormatActionError("Admin refresh", ex), NotificationKind.Error, true); }
        finally { AdminBusy = false; }
    }

    /// <summary>
    /// Replaces the player list with server search results for `AdminSearchText`. A directory
    /// warning is shown, but the returned players are still applied. The selection is not preserved
    /// here: it moves to the first result, and no details are loaded when the search returns
    /// nothing.
    /// </summary>
    private async Task SearchAdminPlayersAsync()
    {
        if (!IsAdminVisible || AdminBusy) return;
        AdminBusy = true;
        try
        {
            var result = await _apiClient.GetAdminPlayersAsync(AdminSearchText);
            AdminPlayers = result.Players;
            if (!string.IsNullOrWhiteSpace(result.DirectoryWarning))
            {
                ReportStatus(result.DirectoryWarning, NotificationKind.Warning, key: "admin-directory");
            }
            _suppressAdminSelectionLoad = true;
            try { AdminSelectedPlayer = AdminPlayers.FirstOrDefault(); }
            finally { _suppressAdminSelectionLoad = false; }
            if (AdminSelectedPlayer is not null)
            {
                await LoadAdminPlayerAsync(AdminSelectedPlayer.SteamId, false);
            }
        }
        catch (Exception ex) { ReportStatus(FormatActionError("Player search", ex), NotificationKind.Error, true); }
        finally { AdminBusy = false; }
    }

    /// <summary>
    /// With `manageBusyState` true, this runs as a standalone command that takes and releases
    /// `AdminBusy` and skips when busy. With false, the caller owns the flag. An invalid SteamId
    /// returns silently. A failed request reports an error and leaves the previous detail in place.
    /// </summary>
    private async Task LoadAdminPlayerAsync(string steamId, bool manageBusyState = true)
    {
        if (!IsAdminVisible) return;
        if (!IsValidSteamId(steamId)) return;
        if (manageBusyState && AdminBusy) return;
        if (manageBusyState) AdminBusy = true;
        try
        {
            var details = await _apiClient.GetAdminPlayerAsync(steamId);
            AdminSelectedPlayerDetail = details;
        }
        catch (Exception ex) { ReportStatus(FormatActionError("Player details", ex), NotificationKind.Error, true); }
        finally { if (manageBusyState) AdminBusy = false; }
    }

    /// <summary>
    /// Looks up the account typed into `AdminGrantSteamId`, which may not be in the current list.
    /// It then moves that player to the front, and the ordinal filter removes any older copy so the
    /// id appears once. For example, if the list is [A, B, C] and B is loaded, it becomes [B, A, C]
    /// using the fresh summary for B.
    /// </summary>
    private async Task LoadAdminGrantAccountAsync()
    {
        var steamId = AdminGrantSteamId;
        if (!IsAdminVisible || !IsValidSteamId(steamId) || AdminBusy) return;
        AdminBusy = true;
        try
        {
            var details = await _apiClient.GetAdminPlayerAsync(steamId);
            var players = new List<AdminPlayerSummary> { details.Player };
            players.AddRange(AdminPlayers.Where(player => !string.Equals(player.SteamId, steamId, StringComparison.Ordinal)));
            AdminPlayers = players.ToArray();
            _suppressAdminSelectionLoad = true;
            try { AdminSelectedPlayer = details.Player; }
            finally { _suppressAdminSelectionLoad = false; }
            // Details come from the same response just used for the list, so no second request is
            // made.
            AdminSelectedPlayerDetail = details;
            ReportStatus($"Loaded {details.Player.HeaderText}. Balance grants work while the player is offline.", NotificationKind.Success, key: "admin-account-load");
        }
        catch (Exception ex) { ReportStatus(FormatActionError("Account lookup", ex), NotificationKind.Error, true, "admin-account-load"); }
        finally { AdminBusy = false; }
    }

    /// <summary>
    /// Grants to `AdminGrantSteamId`, which is not necessarily the selected player. An invalid id
    /// or amount returns without any message.
    /// </summary>
    private async Task GrantAdminBalancesAsync()
    {
        var targetSteamId = AdminGrantSteamId;
        if (!IsValidSteamId(targetSteamId) || !TryReadAdminGrant(out var grows, out var primeGrows, out var coins)) return;
        AdminBusy = true;
        var selectedPlayer = AdminSelectedPlayer;
        // The friendly header is used only when the selected player is the grant target; otherwise
        // the status shows the raw SteamId.
        var targetLabel = selectedPlayer is not null && string.Equals(selectedPlayer.SteamId, targetSteamId, StringComparison.Ordinal)
            ? selectedPlayer.HeaderText
            : targetSteamId;
        try
        {
            ReportStatus($"Granting balances to {targetLabel}...", NotificationKind.Progress, key: "admin-grant");
            await _apiClient.GrantAdminBalancesAsync(targetSteamId, grows, primeGrows, coins, AdminReason.Trim());
            AdminReason = string.Empty;
            // After a successful grant, the amount fields return to "0". This stops the same grant
            // from being resubmitted unchanged.
            AdminGrantGrows = "0";
            AdminGrantPrimeGrows = "0";
            AdminGrantCoins = "0";
            ReportStatus("Admin grant completed and audited. The player did not need to be online.", NotificationKind.Success, key: "admin-grant");
            await LoadAdminAsync(targetSteamId);
        }
        catch (Exception ex) { ReportStatus(FormatActionError("Admin grant", ex), NotificationKind.Error, true, "admin-grant"); }
        finally { AdminBusy = false; }
    }

    /// <summary>
    /// First step of a correction: the server returns a preview holding a token, and the user
    /// checks it before applying. A fresh GUID key is generated on every preview, so repeating a
    /// preview never reuses the key of an earlier one. On failure, both the preview and the key are
    /// discarded.
    /// </summary>
    private async Task PreviewAdminBalanceAsync()
    {
        if (!TryReadAdminBalanceAmount(out var amount)) return;
        AdminBusy = true;
        _adminBalanceIdempotencyKey = Guid.NewGuid().ToString("D");
        try
        {
            ReportStatus("Creating signed balance preview...", NotificationKind.Progress, key: "admin-balance");
            var preview = await _apiClient.PreviewAdminBalanceAsync(
                AdminGrantSteamId, AdminBalanceOperation, AdminBalanceCurrency, amount, AdminReason.Trim(), _adminBalanceIdempotencyKey);
            AdminBalancePreview = preview;
            ReportStatus("Balance preview ready. Verify the before and after values, then confirm.", NotificationKind.Info, key: "admin-balance");
        }
        catch (Exception ex)
        {
            ClearAdminBalancePreview();
            ReportStatus(FormatActionError("Balance preview", ex), NotificationKind.Error, true, "admin-balance");
        }
        finally { AdminBusy = false; }
    }

    /// <summary>
    /// Second step: it needs both the preview token and the key created during preview; otherwise
    /// it returns without effect. The target is read from `preview.SteamId` rather than the input
    /// field, so the reload follows the previewed account even if the field was edited afterwards.
    /// </summary>
    private async Task ApplyAdminBalanceAsync()
    {
        var preview = AdminBalancePreview?.Preview;
        if (preview is null || string.IsNullOrWhiteSpace(preview.Token) || string.IsNullOrWhiteSpace(_adminBalanceIdempotencyKey)) return;
        AdminBusy = true;
        try
        {
            ReportStatus("Applying atomic balance correction...", NotificationKind.Progress, key: "admin-balance");
            await _apiClient.ApplyAdminBalanceAsync(preview.Token, _adminBalanceIdempotencyKey);
            var targetSteamId = preview.SteamId;
            AdminReason = string.Empty;
            AdminBalanceAmount = "0";
            // The preview is cleared on success and on failure alike, so any retry must start with
            // a new preview and a new key.
            ClearAdminBalancePreview();
            ReportStatus("Balance correction completed and audited by both services.", NotificationKind.Success, key: "admin-balance");
            await LoadAdminAsync(targetSteamId);
        }
        catch (Exception ex)
        {
            ClearAdminBalancePreview();
            ReportStatus(FormatActionError("Balance correction", ex), NotificationKind.Error, true, "admin-balance");
        }
        finally { AdminBusy = false; }
    }

    /// <summary>
    /// Purely local: it drops the preview and key without calling the server.
    /// </summary>
    private Task CancelAdminBalancePreviewAsync()
    {
        ClearAdminBalancePreview();
        ReportStatus("Balance preview cancelled; nothing was changed.", NotificationKind.Info, key: "admin-balance");
        return Task.CompletedTask;
    }

    /// <summary>
    /// `type` is passed through to the server unchanged. Only the status text distinguishes
    /// "rescue" from any other value.
    /// </summary>
    private async Task QueueAdminTargetActionAsync(string type)
    {
        if (AdminSelectedPlayer is null) return;
        // The target is captured before the await, so the reload uses the player acted on even if
        // the selection changes meanwhile.
        var target = AdminSelectedPlayer;
        AdminBusy = true;
        try
        {
            await _apiClient.QueueAdminActionAsync(target.SteamId, type, AdminReason.Trim());
            AdminReason = string.Empty;
            ReportStatus(type == "rescue" ? "Admin rescue queued and audited." : "State refresh queued and audited.", NotificationKind.Success, key: "admin-action");
            await LoadAdminAsync(target.SteamId);
        }
        catch (Exception ex) { ReportStatus(FormatActionError("Admin action", ex), NotificationKind.Error, true, "admin-action"); }
        finally { AdminBusy = false; }
    }

    /// <summary>
    /// No local validation runs here; the id, role, name and reason go to the server as entered,
    /// apart from trimming.
    /// </summary>
    private async Task SaveAdminAccessAsync()
    {
        AdminBusy = true;
        try
        {
            await _apiClient.SetAdminAccessAsync(AdminAccessSteamId, AdminAccessRole, AdminAccessDisplayName.Trim(), AdminReason.Trim());
            AdminReason = string.Empty;
            ReportStatus("Admin access updated and audited.", NotificationKind.Success, key: "admin-access");
            // The reload keeps the current selection; `LoadAdminAsync` receives null when nothing
            // is selected.
            await LoadAdminAsync(AdminSelectedPlayer?.SteamId);
        }
        catch (Exception ex) { ReportStatus(FormatActionError("Admin access", ex), NotificationKind.Error, true, "admin-access"); }
        finally { AdminBusy = false; }
    }

    private async Task SaveAdminSettingsAsync()
    {
        // All nine fields must parse and fall in range; if any one fails, the method returns
        // silently and nothing is sent.
        if (!TryReadAdminSettings(out var maxGrows, out var maxPrimeGrows, out var maxCoins, out var maxGrowsExact, out var maxPrimeGrowsExact, out var maxCoinsExact, out var minimumReasonLength, out var directorySearchLimit, out var auditDisplayLimit)) return;
        AdminBusy = true;
        try
        {
            var response = await _apiClient.UpdateAdminSettingsAsync(maxGrows, maxPrimeGrows, maxCoins, maxGrowsExact, maxPrimeGrowsExact, maxCoinsExact, minimumReasonLength, directorySearchLimit, auditDisplayLimit, AdminReason.Trim());
            // The settings from the server's response replace the local copy instead of the
            // submitted values.
            AdminSettings = response.Settings;
            AdminReason = string.Empty;
            ReportStatus("Global admin policy saved and audited.", NotificationKind.Success, key: "admin-settings");
            await LoadAdminAsync(AdminSelectedPlayer?.SteamId);
        }
        catch (Exception ex) { ReportStatus(FormatActionError("Admin policy update", ex), NotificationKind.Error, true, "admin-settings"); }
        finally { AdminBusy = false; }
    }

    /// <summary>
    /// Stages default values in the editor fields only. Nothing reaches the server until
    /// `SaveAdminSettingsAsync` runs with a reason.
    /// </summary>
    private Task RestoreAdminSettingsDefaultsAsync()
    {
        AdminConfigMaxGrows = "100";
        AdminConfigMaxPrimeGrows = "100";
        AdminConfigMaxCoins = "1000000";
        AdminConfigMaxGrowsExact = "100000";
        AdminConfigMaxPrimeGrowsExact = "100000";
        AdminConfigMaxCoinsExact = "100000000";
        AdminConfigMinimumReasonLength = "3";
        AdminConfigDirectorySearchLimit = "50";
        AdminConfigAuditDisplayLimit = "40";
        ReportStatus("Default policy staged. Enter an audit reason and select Save policy to apply it.", NotificationKind.Info, key: "admin-settings");
        return Task.CompletedTask;
    }

    private async Task RemoveAdminAccessAsync(object? parameter)
    {
        // The command parameter must be an `AdminAssignment`; any other object, and any assignment
        // marked `Immutable`, is ignored.
        if (parameter is not AdminAssignment assignment || assignment.Immutable) return;
        AdminBusy = true;
        try
        {
            await _apiClient.RemoveAdminAccessAsync(assignment.SteamId, AdminReason.Trim());
            AdminReason = string.Empty;
            ReportStatus("Admin access removed and audited.", NotificationKind.Success, key: "admin-access");
            await LoadAdminAsync(AdminSelectedPlayer?.SteamId);
        }
        catch (Exception ex) { ReportStatus(FormatActionError("Admin access removal", ex), NotificationKind.Error, true, "admin-access"); }
        finally { AdminBusy = false; }
    }

    /// <summary>
    /// `NumberStyles.None` rejects signs, whitespace and group separators, so "-5", " 5" and
    /// "1,000" all fail. Each amount must be between 0 and its per-grant limit from
    /// `AdminSettings`. The sum must also be positive, so grows 0, prime 0, coins 0 is refused. The
    /// out values may hold parsed numbers even when false is returned.
    /// </summary>
    private bool TryReadAdminGrant(out int grows, out int primeGrows, out int coins)
    {
        grows = 0;
        primeGrows = 0;
        coins = 0;
        var growsValid = int.TryParse(AdminGrantGrows, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out grows) &&
            grows >= 0 && grows <= AdminSettings.MaxGrowsPerGrant;
        var primeValid = int.TryParse(AdminGrantPrimeGrows, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out primeGrows) &&
            primeGrows >= 0 && primeGrows <= AdminSettings.MaxPrimeGrowsPerGrant;
        var coinsValid = int.TryParse(AdminGrantCoins, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out coins) &&
            coins >= 0 && coins <= AdminSettings.MaxCoinsPerGrant;
        return growsValid && primeValid && coinsValid && grows + primeGrows + coins > 0;
    }

    private bool TryReadAdminBalanceAmount(out int amount)
    {
        // A "set" operation may use 0, but every other operation needs a positive amount. For
        // example, "set" with 0 passes, while "deduct" with 0 fails. All amounts are capped at
        // `AdminBalanceMaximum`.
        return int.TryParse(AdminBalanceAmount, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out amount) &&
            amount >= 0 && amount <= AdminBalanceMaximum &&
            (AdminBalanceOperation == "set" || amount > 0);
    }

    private void ClearAdminBalancePreview()
    {
        // When there is no preview and no key, the assignments below are skipped.
        if (_adminBalancePreview is null && string.IsNullOrEmpty(_adminBalanceIdempotencyKey)) return;
        _adminBalanceIdempotencyKey = string.Empty;
        AdminBalancePreview = null;
    }

    /// <summary>
    /// Parses each policy field with the same strict digit rules as grants. Limits must be at least
    /// 1, the reason length at least 3, and the directory and audit limits at least 10. The upper
    /// bounds come from the `AdminHardMax...` values named in each check.
    /// </summary>
    private bool TryReadAdminSettings(out int maxGrows, out int maxPrimeGrows, out int maxCoins,
        out int maxGrowsExact, out int maxPrimeGrowsExact, out int maxCoinsExact,
        out int minimumReasonLength, out int directorySearchLimit, out int auditDisplayLimit)
    {
        var growsValid = int.TryParse(AdminConfigMaxGrows, System.Globalization.NumberStyles.None,
            System.Globalization.CultureInfo.InvariantCulture, out maxGrows) && maxGrows is >= 1 and <= AdminHardMaxGrows;
        var primeGrowsValid = int.TryParse(AdminConfigMaxPrimeGrows, System.Globalization.NumberStyles.None,
            System.Globalization.CultureInfo.InvariantCulture, out maxPrimeGrows) && maxPrimeGrows is >= 1 and <= AdminHardMaxPrimeGrows;
        var coinsValid = int.TryParse(AdminConfigMaxCoins, System.Globalization.NumberStyles.None,
            System.Globalization.CultureInfo.InvariantCulture, out maxCoins) && maxCoins is >= 1 and <= AdminHardMaxCoins;
        var exactGrowsValid = int.TryParse(AdminConfigMaxGrowsExact, System.Globalization.NumberStyles.None,
            System.Globalization.CultureInfo.InvariantCulture, out maxGrowsExact) && maxGrowsExact is >= 1 and <= AdminHardMaxGrowsExact;
        var exactPrimeGrowsValid = int.TryParse(AdminConfigMaxPrimeGrowsExact, System.Globalization.NumberStyles.None,
            System.Globalization.CultureInfo.InvariantCulture, out maxPrimeGrowsExact) && maxPrimeGrowsExact is >= 1 and <= AdminHardMaxPrimeGrowsExact;
        var exactCoinsValid = int.TryParse(AdminConfigMaxCoinsExact, System.Globalization.NumberStyles.None,
            System.Globalization.CultureInfo.InvariantCulture, out maxCoinsExact) && maxCoinsExact is >= 1 and <= AdminHardMaxCoinsExact;
        var reasonValid = int.TryParse(AdminConfigMinimumReasonLength, System.Globalization.NumberStyles.None,
            System.Globalization.CultureInfo.InvariantCulture, out minimumReasonLength) && minimumReasonLength is >= 3 and <= AdminHardMaxReasonLength;
        var directoryValid = int.TryParse(AdminConfigDirectorySearchLimit, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out directorySearchLimit) && directorySearchLimit is >= 10 and <= AdminHardMaxReasonLength;
        var auditValid = int.TryParse(AdminConfigAuditDisplayLimit, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out auditDisplayLimit) && auditDisplayLimit is >= 10 and <= AdminHardMaxReasonLength;
        return growsValid && primeGrowsValid && coinsValid && exactGrowsValid && exactPrimeGrowsValid && exactCoinsValid && reasonValid && directoryValid && auditValid;
    }

    /// <summary>
    /// Clamps server values into the editor ranges before turning them into invariant strings. For
    /// example, a `MaxGrowsPerGrant` of 0 shows as "1", and 20000 shows as "10000".
    /// </summary>
    private void LoadAdminSettingsEditor(AdminSettings settings)
    {
        AdminConfigMaxGrows = Math.Clamp(settings.MaxGrowsPerGrant, 1, 10_000).ToString(System.Globalization.CultureInfo.InvariantCulture);
        AdminConfigDirectorySearchLimit = Math.Clamp(settings.DirectorySearchResultLimit, 10, AdminHardMaxReasonLength).ToString(System.Globalization.CultureInfo.InvariantCulture);
        AdminConfigAuditDisplayLimit = Math.Clamp(settings.AuditDisplayLimit, 10, AdminHardMaxReasonLength).ToString(System.Globalization.CultureInfo.InvariantCulture);
        AdminConfigMaxPrimeGrows = Math.Clamp(settings.MaxPrimeGrowsPerGrant, 1, 10_000).ToString(System.Globalization.CultureInfo.InvariantCulture);
        AdminConfigMaxCoins = Math.Clamp(settings.MaxCoinsPerGrant, 1, AdminHardMaxCoins).ToString(System.Globalization.CultureInfo.InvariantCulture);
        AdminConfigMaxGrowsExact = Math.Clamp(settings.MaxGrowsExactBalance, 1, 10_000_000).ToString(System.Globalization.CultureInfo.InvariantCulture);
        AdminConfigMaxPrimeGrowsExact = Math.Clamp(settings.MaxPrimeGrowsExactBalance, 1, 10_000_000).ToString(System.Globalization.CultureInfo.InvariantCulture);
        AdminConfigMaxCoinsExact = Math.Clamp(settings.MaxCoinsExactBalance, 1, AdminHardMaxCoinsExact).ToString(System.Globalization.CultureInfo.InvariantCulture);
        AdminConfigMinimumReasonLength = Math.Clamp(settings.MinimumAuditReasonLength, 3, AdminHardMaxReasonLength).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    private static string NormalizeAdminNumberInput(string? value, int maximum)
    {
        // Keeps only digit characters and at most the first ten, parsing them as `long` because
        // ten digits can exceed `int`. For example, with maximum 100, "12a34" becomes "1234" and
        // then "100". Input with no digits, such as "abc", yields "0". A minus sign is dropped, so
        // "-5" becomes "5". A maximum of 0 or less is treated as 1.
        var digits = new string((value ?? string.Empty).Where(char.IsDigit).Take(10).ToArray());
        return long.TryParse(digits, System.Globalization.NumberStyles.None,
            System.Globalization.CultureInfo.InvariantCulture, out var parsed)
            ? Math.Min(parsed, Math.Max(1, maximum)).ToString(System.Globalization.CultureInfo.InvariantCulture)
            : "0";
    }

    /// <summary>
    /// Requires exactly 17 characters that begin with a fixed prefix and are all digits.
    /// </summary>
    private static bool IsValidSteamId(string value) =>
        value.Length == 17 && value.StartsWith("7656119", StringComparison.Ordinal) && value.All(char.IsDigit);

    /// <summary>
    /// Drops loaded data and selection and marks the console as not loaded. It leaves access and
    /// input fields untouched.
    /// </summary>
    private void ClearAdminData()
    {
        _adminLoaded = false;
        AdminDashboard = new();
        AdminPlayers = Array.Empty<AdminPlayerSummary>();
        AdminSelectedPlayer = null;
        AdminSelectedPlayerDetail = null;
        AdminAudit = Array.Empty<AdminAuditEntry>();
        AdminAssignments = Array.Empty<AdminAssignment>();
        AdminSettings = new();
    }

    /// <summary>
    /// A full reset: it revokes access and restores every input to its default.
    /// </summary>
    private void ResetAdminConsole()
    {
        // The access field is assigned directly, not through a property. The derived visibility
        // and permission properties are therefore announced by hand below, since nothing else
        // would report their change.
        _adminAccess = new();
        ClearAdminData();
        AdminSearchText = string.Empty;
        AdminReason = string.Empty;
        AdminGrantSteamId = string.Empty;
        AdminGrantGrows = "0";
        AdminGrantPrimeGrows = "0";
        AdminGrantCoins = "0";
        AdminBalanceOperation = "deduct";
        AdminBalanceCurrency = "grows";
        AdminBalanceAmount = "0";
        ClearAdminBalancePreview();
        AdminAccessSteamId = string.Empty;
        AdminAccessDisplayName = string.Empty;
        AdminAccessRole = "support";
        OnPropertyChanged(nameof(IsAdminVisible));
        OnPropertyChanged(nameof(IsAdminOwner));
        OnPropertyChanged(nameof(CanReadAdminPlayers));
        OnPropertyChanged(nameof(CanWriteAdminGrants));
        OnPropertyChanged(nameof(CanWriteAdminActions));
        OnPropertyChanged(nameof(CanManageAdminAccess));
        OnPropertyChanged(nameof(CanManageAdminConfig));
        OnPropertyChanged(nameof(AdminRoleText));
        RaiseAdminCommandStates();
    }

    /// <summary>
    /// Each command is re-evaluated after busy, access or input changes. The null-conditional calls
    /// tolerate commands that have not been created yet. The `Can...` properties are announced for
    /// bindings that read them directly.
    /// </summary>
    private void RaiseAdminCommandStates()
    {
        RefreshAdminCommand?.RaiseCanExecuteChanged();
        SearchAdminPlayersCommand?.RaiseCanExecuteChanged();
        AdminLoadAccountCommand?.RaiseCanExecuteChanged();
        AdminGrantCommand?.RaiseCanExecuteChanged();
        AdminBalancePreviewCommand?.RaiseCanExecuteChanged();
        AdminBalanceApplyCommand?.RaiseCanExecuteChanged();
        AdminBalanceCancelCommand?.RaiseCanExecuteChanged();
        AdminStateRefreshCommand?.RaiseCanExecuteChanged();
        AdminRescueCommand?.RaiseCanExecuteChanged();
        AdminSaveAccessCommand?.RaiseCanExecuteChanged();
        AdminSaveSettingsCommand?.RaiseCanExecuteChanged();
        AdminRestoreSettingsDefaultsCommand?.RaiseCanExecuteChanged();
        AdminRemoveAccessCommand?.RaiseCanExecuteChanged();
        OnPropertyChanged(nameof(CanLoadAdminGrantAccount));
        OnPropertyChanged(nameof(CanSubmitAdminGrant));
        OnPropertyChanged(nameof(CanPreviewAdminBalance));
        OnPropertyChanged(nameof(CanApplyAdminBalance));
        OnPropertyChanged(nameof(CanSubmitAdminTargetAction));
        OnPropertyChanged(nameof(CanSubmitAdminAccess));
        OnPropertyChanged(nameof(CanSubmitAdminSettings));
    }
}
