/*
 * Keeps the main view model's shared helper state in step as data comes in from the overlay API.
 * Quest lists are compared with a stored completion snapshot, and quests that newly become
 * completed are queued as banners. A single background pump shows those banners one at a time and
 * stops on a cancellation token that is replaced on each reset. Status text goes to both the
 * footer property and the notification service, with the severity guessed from the wording when
 * none is given. Session reset, custom skin colour saving, command refreshes and the marketplace
 * purchase flow all use these helpers.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using GalriRix.Models;
using GalriRix.Services;

namespace GalriRix.ViewModels;

public sealed partial class MainViewModel : ObservableObject, IDisposable
{
    private static readonly string[] AdminRoleOptionValues =
    [
        "admin",
        "support"
    ];
    private static readonly string[] AdminBalanceOperationValues =
    [
        "grant",
        "deduct",
        "set"
    ];
    private static readonly string[] AdminBalanceCurrencyValues =
    [
        "grows",
        "primeGrows",
        "coins"
    ];
    /// <summary>
    /// Preset names used as the skin list after a session reset, when no server palettes are
    /// loaded.
    /// </summary>
    private static readonly string[] FallbackSkinPresets =
    [
        "magmatiger", "aurora", "peacock", "deepsea", "tiger", "cherryblossom",
        "oceanwave", "skeleton", "cheetah", "lavenderdream", "peach", "cottoncandy",
        "koipond", "sage", "raven", "galaxy", "sunset", "ice", "blood", "gold",
        "toxic", "void", "neon", "ghost"
    ];
    /// <summary>
    /// Six slot names, matching the six colours a preset palette must have before it can be copied
    /// into the custom slots.
    /// </summary>
    private static readonly string[] CustomSkinSlotNames =
    [
        "Display",
        "Markings",
        "Body",
        "Flank",
        "Underbelly",
        "Detail"
    ];

    /// <summary>
    /// The first call after a reset only records a baseline, so quests already completed at login
    /// do not raise banners. Later calls queue quests that moved from not completed to completed
    /// and are still unclaimed.
    /// </summary>
    private void ApplyQuestPeriods(QuestPeriod[] periods)
    {
        // Quests with blank ids are skipped, and null quest lists count as empty. Entries sharing
        // a key are merged: the key counts as completed if any of them is.
        var questStates = periods
            .SelectMany(period => period.Quests ?? [])
            .Where(quest => !string.IsNullOrWhiteSpace(quest.Id))
            .GroupBy(QuestCompletionKey, StringComparer.Ordinal)
            .ToDictionary(group => group.Key, group => group.Any(quest => quest.Completed), StringComparer.Ordinal);

        if (_questCompletionSnapshotInitialized)
        {
            foreach (var quest in periods.SelectMany(period => period.Quests ?? [])
                         .Where(quest => quest.Completed && !quest.Claimed))
            {
                var key = QuestCompletionKey(quest);
                // A key missing from the previous snapshot counts as newly completed, so a quest
                // that first appears already completed is announced too.
                if (!_questCompletionStates.TryGetValue(key, out var wasCompleted) || !wasCompleted)
                {
                    QueueQuestCompletion(quest);
                }
            }
        }

        // The snapshot is replaced only after the comparison, so each transition is announced once
        // and not on every refresh.
        _questCompletionStates.Clear();
        foreach (var questState in questStates)
        {
            _questCompletionStates[questState.Key] = questState.Value;
        }
        _questCompletionSnapshotInitialized = true;
        QuestPeriods = periods;
    }

    private static string QuestCompletionKey(QuestEntry quest) =>
        string.Join('\u001F', quest.Scope?.Trim() ?? string.Empty, quest.PeriodKey?.Trim() ?? string.Empty, quest.Id?.Trim() ?? string.Empty);

    private void QueueQuestCompletion(QuestEntry quest)
    {
        var title = string.IsNullOrWhiteSpace(quest.Title) ? "Objective complete" : quest.Title.Trim();
        var reward = string.IsNullOrWhiteSpace(quest.RewardText) ? "Reward ready to claim" : $"Reward ready: {quest.RewardText}";
        _questCompletionQueue.Enqueue(new QuestCompletionNotice(title, reward));
        // A running pump drains newly added notices itself because its loop checks the queue count
        // each time, so only one pump is started.
        if (!_questCompletionPumpRunning)
        {
            _ = RunQuestCompletionQueueAsync(_questCompletionCancellation.Token);
        }
    }

    /// <summary>
    /// Each notice is visible for 4.5 seconds, then hidden for 350 ms before the next one, which
    /// makes about 4.85 seconds per notice.
    /// </summary>
    private async Task RunQuestCompletionQueueAsync(CancellationToken cancellationToken)
    {
        // The flag is set before the first await, so it is already true when QueueQuestCompletion
        // returns.
        _questCompletionPumpRunning = true;
        try
        {
            while (_questCompletionQueue.Count > 0)
            {
                // Cancellation is swallowed only when this token asked for it. The finally block
                // always hides the banner and clears the running flag.
                cancellationToken.ThrowIfCancellationRequested();
                var notice = _questCompletionQueue.Dequeue();
                QuestCompletionTitle = notice.Title;
                QuestCompletionReward = notice.Reward;
                IsQuestCompletionVisible = true;
                ReportStatus($"Quest complete: {notice.Title}. {notice.Reward}.", NotificationKind.Success);
                await Task.Delay(TimeSpan.FromSeconds(4.5), cancellationToken);
                IsQuestCompletionVisible = false;
                await Task.Delay(TimeSpan.FromMilliseconds(350), cancellationToken);
            }
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
        }
        finally
        {
            IsQuestCompletionVisible = false;
            _questCompletionPumpRunning = false;
        }
    }

    /// <summary>
    /// The old source is cancelled and then replaced, so a new pump started after the reset gets a
    /// token that is not cancelled.
    /// </summary>
    private void ResetQuestCompletionTracking()
    {
        _questCompletionCancellation.Cancel();
        _questCompletionCancellation.Dispose();
        _questCompletionCancellation = new CancellationTokenSource();
        _questCompletionQueue.Clear();
        _questCompletionStates.Clear();
        _questCompletionSnapshotInitialized = false;
        _questCompletionPumpRunning = false;
        IsQuestCompletionVisible = false;
        QuestCompletionTitle = string.Empty;
        QuestCompletionReward = string.Empty;
    }

    /// <summary>
    /// Player presence is checked only when the server relay is online. An offline server always
    /// gives the relay-offline message.
    /// </summary>
    private string ConnectedStatusMessage()
    {
        return ServerOnline
            ? PlayerOnline
                ? "Overlay connected. Action relay online."
                : "Overlay connected. Join the server and spawn a dinosaur."
            : "Overlay connected. The game-server action relay is offline.";
    }

    /// <summary>
    /// Updates only the footer text and publishes no notification. Blank input leaves the current
    /// message in place.
    /// </summary>
    private void SetFooterStatus(string message)
    {
        var normalized = (message ?? string.Empty).Trim();
        if (normalized.Length > 0)
        {
            _ = SetProperty(ref _statusMessage, normalized, nameof(StatusMessage));
        }
    }

    /// <summary>
    /// Sets the footer text and publishes a notification. When no kind is passed, the kind is
    /// inferred from the message text.
    /// </summary>
    private void ReportStatus(
        string message,
        NotificationKind? kind = null,
        bool? persistent = null,
        string? operationKey = null)
    {
        var normalized = (message ?? string.Empty).Trim();
        if (normalized.Length == 0)
        {
            return;
        }

        _ = SetProperty(ref _statusMessage, normalized, nameof(StatusMessage));
        Notifications.Publish(normalized, kind ?? InferNotificationKind(normalized), persistent, operationKey);
    }

    /// <summary>
    /// A positional fourth argument lands here as the operation key, and isError becomes the
    /// persistent flag. The key takes precedence over operationKey.
    /// </summary>
    private void ReportStatus(string message, NotificationKind kind, bool? isError = null, string? key = null, string? operationKey = null) =>
        ReportStatus(message, kind, persistent: isError, operationKey: key ?? operationKey);

    /// <summary>
    /// The checks run in order and the first match wins, using case-insensitive substring tests.
    /// For example, "Overlay connected. The game-server action relay is offline." matches
    /// "connected" and is classed as Success before the "offline" check is reached.
    /// </summary>
    private static NotificationKind InferNotificationKind(string message)
    {
        if (message.EndsWith("...", StringComparison.Ordinal))
        {
            return NotificationKind.Progress;
        }

        if (ContainsAny(message, "failed", "could not", "cannot reach", "internal error", "timed out", "unauthorized", "invalid", "expired"))
        {
            return NotificationKind.Error;
        }

        if (ContainsAny(message, "complete", "completed", "success", "listed", "claimed", "paired", "connected", "refreshed", "cancelled", "stored", "applied"))
        {
            return NotificationKind.Success;
        }

        if (ContainsAny(message, "choose", "disabled", "offline", "no longer", "still processing", "manual review", "do not retry", "try the action again"))
        {
            return NotificationKind.Warning;
        }

        return NotificationKind.Info;
    }

    private static bool ContainsAny(string message, params string[] values)
    {
        return values.Any(value => message.Contains(value, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Specific API error codes are checked before transport errors, and a cancelled task is
    /// reported as a timeout. Other exceptions use their own trimmed message. For example, an
    /// HttpRequestException during "Refresh" gives "Refresh failed. " followed by the
    /// unreachable-API text.
    /// </summary>
    private static string FormatActionError(string action, Exception error)
    {
        var detail = error switch
        {
            OverlayApiException { Code: "internal_error" } =>
                "The Eclipse API could not finish the request. Retry once; if it continues, report the notification time.",
            OverlayApiException { Code: "rate_limited" } =>
                "Too many requests were sent. Wait a moment and try again.",
            HttpRequestException =>
                "The Eclipse API could not be reached. Check whether the API server is online and try again.",
            TaskCanceledException =>
                "The request timed out. Check the API connection and try again.",
            _ when !string.IsNullOrWhiteSpace(error.Message) => error.Message.Trim(),
            _ => "An unexpected error occurred."
        };

        return $"{action} failed. {detail}";
    }

    /// <summary>
    /// Clears the stored session and token, then returns every displayed stat, balance, list and
    /// mode to its unlinked default.
    /// </summary>
    private void ResetSession(string message)
    {
        _sessionStore.Clear();
        _apiClient.SetToken(null);
        _token = null;
        IsPaired = false;
        ServerOnline = false;
        PlayerOnline = false;
        PlayerName = "Steam account";
        SteamId = "Not linked";
        Species = "No active dinosaur";
        Growth = 0;
        Health = null;
        Stamina = null;
        Hunger = null;
        Thirst = null;
        Oxygen = null;
        IsPrime = false;
        IsGrowthPaused = false;
        GrowBalance = 0;
        PrimeBalance = 0;
        CoinBalance = 0;
        GrowShopEnabled = false;
        NormalGrowPrice = 0;
        PrimeGrowPrice = 0;
        _growShopUnavailableReason = "Grow purchases are currently unavailable.";
        _normalGrowPurchaseId = null;
        _primeGrowPurchaseId = null;
        // The grow-shop backing fields above are assigned directly, so the derived status text is
        // raised here by hand.
        OnPropertyChanged(nameof(GrowShopStatusText));
        Tier = "Unlinked";
        _skinPresetPalettes = new Dictionary<string, SkinPresetPalette>(StringComparer.OrdinalIgnoreCase);
        SkinPresets = FallbackSkinPresets;
        RaiseSkinPreviewState();
        StorageSlots = [];
        TeleportDestinations = [];
        // Runs before QuestPeriods is emptied, so the next ApplyQuestPeriods call starts a new
        // baseline and does not announce old completions.
        ResetQuestCompletionTracking();
        QuestPeriods = [];
        MarketplaceEnabled = false;
        MarketplaceViewMode = MarketplaceLandingMode;
        MarketplaceSourceSlot = null;
        MarketplaceDestinationSlot = null;
        MarketplaceListings = [];
        MyMarketplaceListings = [];
        MarketplacePurchases = [];
        _slayCooldownUntil = null;
        ResetAdminConsole();
        // A message containing "expired" or "pair" is shown as a persistent warning; any other
        // message is a non-persistent info notice.
        var sessionWasExpired = message.Contains("expired", StringComparison.OrdinalIgnoreCase) ||
                                message.Contains("pair", StringComparison.OrdinalIgnoreCase);
        ReportStatus(
            message,
            sessionWasExpired ? NotificationKind.Warning : NotificationKind.Info,
            sessionWasExpired);
        // Raised last, after all state has been cleared.
        SessionReset?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// NaN and infinities become null, and finite values are clamped to 0–100, so 130 becomes 100
    /// and -5 becomes 0. On change it also raises the property name plus "Text", so Health also
    /// raises HealthText.
    /// </summary>
    private void SetSurvivalValue(ref double? field, double? value, [CallerMemberName] string? propertyName = null)
    {
        var normalized = value is { } number && double.IsFinite(number)
            ? Math.Clamp(number, 0d, 100d)
            : (double?)null;
        if (SetProperty(ref field, normalized, propertyName))
        {
            OnPropertyChanged(propertyName + "Text");
        }
    }

    /// <summary>
    /// Uses the current culture with one decimal place, so 57.34 gives "57.3%" and null gives "--".
    /// </summary>
    private static string FormatSurvivalValue(double? value) =>
        value is { } number ? $"{number:0.0}%" : "--";

    private void RaiseSkinPreviewState()
    {
        OnPropertyChanged(nameof(CanPreviewSelectedSkin));
        OnPropertyChanged(nameof(SkinPreviewHelpText));
        ApplyCustomSkinCommand.RaiseCanExecuteChanged();
        CopyPresetToCustomCommand.RaiseCanExecuteChanged();
    }

    private void OnCustomSkinColorChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Changes made during a bulk copy and changes to properties other than Hex are ignored.
        if (_updatingCustomSkinColors || e.PropertyName != nameof(SkinColorSlotViewModel.Hex))
        {
            return;
        }

        _customSkinInitialized = true;
        PersistAndPublishCustomSkinColors();
        // Switches to custom mode on the first edit. When custom mode is already on, it refreshes
        // the preview state directly.
        if (!IsCustomSkinMode)
        {
            IsCustomSkinMode = true;
        }
        else
        {
            RaiseSkinPreviewState();
        }
    }

    private void CopySelectedPresetToCustom()
    {
        // Copies only when the trimmed preset name has a loaded palette with exactly six colours.
        if (!_skinPresetPalettes.TryGetValue(SkinPreset.Trim(), out var palette) ||
            palette.Colors is not { Length: 6 })
        {
            return;
        }

        // Setting the flag stops each of the slot changes from saving on its own, so the colours
        // are saved once after the loop.
        _updatingCustomSkinColors = true;
        try
        {
            for (var index = 0; index < CustomSkinColors.Length; index++)
            {
                CustomSkinColors[index].Hex = palette.Colors[index];
            }
        }
        finally
        {
            _updatingCustomSkinColors = false;
        }

        _customSkinInitialized = true;
        PersistAndPublishCustomSkinColors();
        RaiseSkinPreviewState();
    }

    private void PersistAndPublishCustomSkinColors()
    {
        var colors = CustomSkinColorValues;
        _skinCustomizationStore.Save(colors);
        // The revision goes up on every save, so listeners see a new value even when the colour
        // values did not change.
        _customSkinRevision++;
        OnPropertyChanged(nameof(CustomSkinColorValues));
        OnPropertyChanged(nameof(CustomSkinRevision));
        ApplyCustomSkinCommand.RaiseCanExecuteChanged();
    }

    private void RefreshSkinPreviewPatterns()
    {
        SkinPreviewPatterns = DinosaurPreviewCatalog.GetPatternIndexes(Species);
        // If the current pattern is not offered for the species, the first offered pattern is
        // chosen.
        if (!SkinPreviewPatterns.Contains(SkinPreviewPatternIndex))
        {
            SkinPreviewPatternIndex = SkinPreviewPatterns[0];
        }
    }

    private void RaiseCommandStates()
    {
        foreach (var command in new[] { PairCommand, RefreshCommand, GrowCommand, GrowPrimeCommand, BuyNormalGrowCommand, BuyPrimeGrowCommand, HungryCommand, ThirstCommand, SlayCommand, PauseCommand, UnpauseCommand, SelectSkinCommand, ApplyCustomSkinCommand, CopyPresetToCustomCommand, ApplySkinCommand, StoreCommand, RestoreCommand, DeleteStorageCommand, LockStorageCommand, TeleportCommand, RescueCommand, ClaimQuestCommand, RefreshMarketplaceCommand, CreateMarketplaceListingCommand, BuyMarketplaceListingCommand, CancelMarketplaceListingCommand, DisconnectCommand })
        {
            command.RaiseCanExecuteChanged();
        }

        RaiseAdminCommandStates();
    }

    /// <summary>
    /// Requires a valid listing and a chosen destination slot. The progress notice and the final
    /// notice share the "market-buy" operation key.
    /// </summary>
    private async Task BuyMarketplaceListingAsync(object? parameter)
    {
        if (!CanBuyMarketplaceListing(parameter) ||
            parameter is not MarketplaceListing listing ||
            MarketplaceDestinationSlot is not { } destinationSlot)
        {
            ReportStatus("Choose an entitled empty destination slot before buying.", NotificationKind.Warning);
            return;
        }

        IsBusy = true;
        ReportStatus(
            "Holding coins and transferring the stored dinosaur...",
            NotificationKind.Progress,
            operationKey: "market-buy");
        try
        {
            var response = await _apiClient.PurchaseMarketplaceListingAsync(listing.Id, destinationSlot);
            var purchaseMessage = await WaitForMarketplacePurchaseAsync(response.Purchase);
            MarketplacePurchase? completedPurchase = purchaseMessage;
            await RefreshAsync(quiet: true);

            // "completed" gives a success notice. "failed" gives an error, using the server's
            // message when there is one. "manual_review" and any other status give warnings. Every
            // status except "completed" is shown as persistent.
            ReportStatus(
                completedPurchase.Status switch
                {
                    "completed" => $"Purchase complete. The dinosaur is stored in slot {destinationSlot}.",
                    "failed" => completedPurchase.Error?.Message ??
                                             "The purchase failed and the coin hold is being released safely.",
                    "manual_review" => "The transfer needs manual review. Your coin hold remains recorded; do not retry the purchase.",
                    _ => "Purchase is still processing safely in the background. Do not click Buy again."
                },
                completedPurchase.Status switch
                {
                    "completed" => NotificationKind.Success,
                    "failed" => NotificationKind.Error,
                    _ => NotificationKind.Warning
                },
                completedPurchase.Status != "completed",
                "market-buy");
        }
        catch (Exception ex)
        {
            ReportStatus(
                FormatActionError("Marketplace purchase", ex),
                NotificationKind.Error,
                persistent: true,
                operationKey: "market-buy");
            // After a failure the marketplace is reloaded quietly so the listings show the
            // server's current state.
            await RefreshMarketplaceAsync(quiet: true);
        }
        finally
        {
            IsBusy = false;
        }
    }

    private static string FormatTerminalNumber(int value)
    {
        // Negative values show as 0, and invariant group separators become spaces, so 1234567
        // gives "1 234 567".
        return Math.Max(0, value).ToString("N0", CultureInfo.InvariantCulture).Replace(",", " ");
    }

    private void RaiseMarketplaceCommandStates()
    {
        OnPropertyChanged(nameof(CanManageMarketplace));
        RefreshMarketplaceCommand.RaiseCanExecuteChanged();
        CreateMarketplaceListingCommand.RaiseCanExecuteChanged();
        BuyMarketplaceListingCommand.RaiseCanExecuteChanged();
        CancelMarketplaceListingCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Stops the quest pump, unsubscribes the skin slot and update handlers, then disposes the
    /// notifications and the API client.
    /// </summary>
    public void Dispose()
    {
        _questCompletionCancellation.Cancel();
        _questCompletionCancellation.Dispose();
        _questCompletionQueue.Clear();
        foreach (var slot in CustomSkinColors)
        {
            slot.PropertyChanged -= OnCustomSkinColorChanged;
        }
        _apiClient.UpdateRequired -= OnUpdateRequired;
        Notifications.Dispose();
        _apiClient.Dispose();
    }

    private sealed record QuestCompletionNotice(string Title, string Reward);
}
