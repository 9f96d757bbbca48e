/*
 * Runs the overlay's account workflow against an API client: it restores or creates a paired
 * session, refreshes account state from a bootstrap response, and queues game-server, grow-shop,
 * quest and marketplace requests. Most operations follow the same pattern. They set IsBusy, report
 * a progress status under an operation key, call the client, then report success or a formatted
 * error under that same key, and clear IsBusy in a finally block. Queued actions are polled by id
 * until they leave the queued or claimed states or a deadline passes, and then a quiet refresh
 * reloads state. The slay cooldown is kept as an absolute UTC deadline in _slayCooldownUntil, set
 * from action results or cooldown errors. ApplyBootstrap stores the server's clamped marketplace
 * limits in fields that the listing checks read later.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using GalriRix.Models;
using GalriRix.Services;

namespace GalriRix.ViewModels;

public sealed partial class MainViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// Computed against the current clock on every read, so it turns negative once the deadline
    /// passes instead of being cleared. Callers therefore compare it with zero. With no deadline
    /// stored it is zero.
    /// </summary>
    public TimeSpan SlayCooldownRemaining => _slayCooldownUntil is { } value
        ? value - DateTimeOffset.UtcNow
        : TimeSpan.Zero;
    /// <summary>
    /// Rounds the remaining minutes up. With 61 seconds left, TotalMinutes is about 1.02, which
    /// gives "Slay (2m)", and 30 seconds gives "Slay (1m)". The text only refreshes when a change
    /// notification is raised for it, which happens after a cooldown is set and after each
    /// bootstrap.
    /// </summary>
    public string SlayButtonText => SlayCooldownRemaining > TimeSpan.Zero
        ? $"Slay ({Math.Ceiling(SlayCooldownRemaining.TotalMinutes):0}m)"
        : "Slay";

    public AsyncRelayCommand PairCommand { get; }
    public AsyncRelayCommand RefreshCommand { get; }

    public AsyncRelayCommand GrowCommand { get; }
    public AsyncRelayCommand GrowPrimeCommand { get; }
    public AsyncRelayCommand BuyNormalGrowCommand { get; }
    public AsyncRelayCommand BuyPrimeGrowCommand { get; }
    public AsyncRelayCommand HungryCommand { get; }
    public AsyncRelayCommand ThirstCommand { get; }
    public AsyncRelayCommand SlayCommand { get; }
    public AsyncRelayCommand PauseCommand { get; }
    public AsyncRelayCommand UnpauseCommand { get; }

    public AsyncRelayCommand SelectSkinCommand { get; }
    public AsyncRelayCommand ApplyCustomSkinCommand { get; }
    public AsyncRelayCommand CopyPresetToCustomCommand { get; }
    public AsyncRelayCommand ApplySkinCommand { get; }

    public AsyncRelayCommand StoreCommand { get; }
    public AsyncRelayCommand RestoreCommand { get; }
    public AsyncRelayCommand DeleteStorageCommand { get; }
    public AsyncRelayCommand LockStorageCommand { get; }
    public AsyncRelayCommand TeleportCommand { get; }
    public AsyncRelayCommand RescueCommand { get; }
    public AsyncRelayCommand ClaimQuestCommand { get; }
    public AsyncRelayCommand RefreshMarketplaceCommand { get; }
    public AsyncRelayCommand ShowMarketplaceSellCommand { get; }
    public AsyncRelayCommand ShowMarketplaceBuyCommand { get; }
    public AsyncRelayCommand PreviousMarketplacePageCommand { get; }
    public AsyncRelayCommand NextMarketplacePageCommand { get; }
    public AsyncRelayCommand CreateMarketplaceListingCommand { get; }
    public AsyncRelayCommand BuyMarketplaceListingCommand { get; }
    public AsyncRelayCommand CancelMarketplaceListingCommand { get; }
    public AsyncRelayCommand DisconnectCommand { get; }

    public event EventHandler SessionReset;
    public event EventHandler<UpdatePolicyResponse> UpdateRequired;

    /// <summary>
    /// Re-raises the policy with this view model as the sender, so subscribers never see the
    /// original source object.
    /// </summary>
    private void OnUpdateRequired(object sender, UpdatePolicyResponse policy)
    {
        UpdateRequired?.Invoke(this, policy);
    }

    /// <summary>
    /// With no stored token (null, empty or whitespace) the view model stays unpaired. Otherwise
    /// the token is given to the client before IsPaired is set, so the non-quiet refresh that
    /// follows sends it with its requests.
    /// </summary>
    public async Task InitializeAsync()
    {
        _token = _sessionStore.Load();
        if (string.IsNullOrWhiteSpace(_token))
        {
            return;
        }

        _apiClient.SetToken(_token);
        IsPaired = true;
        await RefreshAsync(false);
    }

    /// <summary>
    /// Refreshes in two stages. It first asks the game server to refresh state and waits 1250 ms
    /// for that to land, then fetches the bootstrap and the marketplace. quiet is for callers that
    /// already hold IsBusy: it skips the busy flag and the progress and success notices, and on
    /// success only updates the footer status. Errors are reported in both modes.
    /// </summary>
    public async Task RefreshAsync(bool quiet = false)
    {
        if (!IsPaired)
        {
            return;
        }

        if (!quiet)
        {
            IsBusy = true;
            ReportStatus(
                "Refreshing account state...",
                NotificationKind.Progress,
                operationKey: "account-refresh");
        }

        try
        {
            try
            {
                try
                {
                    // An "action_in_progress" error from the queue call is swallowed, so a refresh
                    // already pending does not stop the bootstrap fetch. The 1250 ms delay is
                    // skipped in that case.
                    await _apiClient.QueueActionAsync("state_refresh");
                    await Task.Delay(1250);
                }
                catch (OverlayApiException exception) when (exception.Code == "action_in_progress")
                {
                }

                var bootstrap = await _apiClient.GetBootstrapAsync();
                ApplyBootstrap(bootstrap);
                // Runs quietly. Its own exceptions are caught inside it, so a marketplace failure
                // never fails the account refresh.
                await RefreshMarketplaceAsync(quiet: true);
                if (quiet)
                {
                    SetFooterStatus(ConnectedStatusMessage());
                }
                else
                {
                    ReportStatus(
                        ConnectedStatusMessage(),
                        ServerOnline ? NotificationKind.Success : NotificationKind.Warning,
                        operationKey: "account-refresh");
                }
            }
            catch (OverlayApiException exception) when (exception.Code is "session_invalid" or "unauthorized")
            {
                // A "session_invalid" or "unauthorized" code means the token is no longer
                // accepted. The local session is reset instead of showing a generic refresh error.
                ResetSession("Your overlay session expired. Pair this PC again.");
            }
            catch (Exception exception)
            {
                ReportStatus(
                    FormatActionError("Refresh", exception),
                    NotificationKind.Error,
                    isError: true,
                    operationKey: "account-refresh");
            }
        }
        finally
        {
            // Only the non-quiet path set IsBusy, so only it clears it. A quiet caller keeps
            // control of its own busy flag.
            if (!quiet)
            {
                IsBusy = false;
            }
        }
    }


    private async Task RefreshMarketplaceAsync(bool quiet = false)
    {
        if (!IsPaired)
        {
            return;
        }

        // When the marketplace is disabled, all three lists are replaced with empty arrays so
        // listings from an earlier refresh do not stay visible.
        if (!MarketplaceEnabled)
        {
            MarketplaceListings = System.Array.Empty<MarketplaceListing>();
            MyMarketplaceListings = System.Array.Empty<MarketplaceListing>();
            MarketplacePurchases = System.Array.Empty<MarketplacePurchase>();
            if (!quiet)
            {
                ReportStatus("The dinosaur marketplace is currently disabled.", NotificationKind.Warning);
            }

            return;
        }

        if (!quiet)
        {
            IsBusy = true;
            ReportStatus(
                "Refreshing dinosaur marketplace...",
                NotificationKind.Progress,
                operationKey: "market-refresh");
        }

        try
        {
            // Both requests start before anything is awaited, so they run concurrently. If either
            // fails, WhenAll throws before any assignment below runs, and the previously shown
            // lists remain.
            var browseTask = _apiClient.GetMarketplaceListingsAsync();
            var mineTask = _apiClient.GetMarketplaceMineAsync();
            await Task.WhenAll(browseTask, mineTask);

            var browse = await browseTask;
            // A null list in a response becomes an empty array, so bound views never receive null.
            MarketplaceListings = browse.Listings ?? System.Array.Empty<MarketplaceListing>();

            var mine = await mineTask;
            MyMarketplaceListings = mine.Listings ?? System.Array.Empty<MarketplaceListing>();
            MarketplacePurchases = mine.Purchases ?? System.Array.Empty<MarketplacePurchase>();

            if (!quiet)
            {
                ReportStatus(
                    "Dinosaur marketplace refreshed.",
                    NotificationKind.Success,
                    operationKey: "market-refresh");
            }
        }
        catch (Exception exception)
        {
            if (!quiet)
            {
                ReportStatus(
                    FormatActionError("Marketplace refresh", exception),
                    NotificationKind.Error,
                    isError: true,
                    operationKey: "market-refresh");
            }
        }
        finally
        {
            if (!quiet)
            {
                IsBusy = false;
            }
        }
    }

    /// <summary>
    /// Allows a listing only while the chosen source slot is still among the offered slots and the
    /// price parses as plain digits. NumberStyles.None rejects signs, spaces, decimal points and
    /// group separators, so "1,000", " 50" and "-5" fail, while "0050" parses as 50. The price must
    /// also fall within the inclusive range set by ApplyBootstrap: with a minimum of 10 and a
    /// maximum of 500, "500" passes and "501" fails.
    /// </summary>
    private bool CanCreateMarketplaceListing()
    {
        if (!CanManageMarketplace
            || MarketplaceSourceSlot is not { } slot
            || !MarketplaceSourceSlots.Any(entry => entry.Slot == slot)
            || !int.TryParse(MarketplacePrice, NumberStyles.None, CultureInfo.InvariantCulture, out var parsedPrice))
        {
            return false;
        }

        return parsedPrice >= _marketplaceMinimumPrice
            && parsedPrice <= _marketplaceMaximumPrice;
    }

    /// <summary>
    /// The parameter is the listing the command was invoked on. Buying needs that listing's CanBuy
    /// flag and a destination slot that still appears in the offered destination list.
    /// </summary>
    private bool CanBuyMarketplaceListing(object parameter)
    {
        return CanManageMarketplace
            && parameter is MarketplaceListing listing
            && listing.CanBuy
            && MarketplaceDestinationSlot is { } slot
            && MarketplaceDestinationSlots.Any(entry => entry.Slot == slot);
    }

    private async Task CreateMarketplaceListingAsync()
    {
        // The checks run again at execution time because the selection or price may have changed
        // since CanExecute was last evaluated. The slot and price are extracted again so they can
        // be used below.
        if (!CanCreateMarketplaceListing()
            || MarketplaceSourceSlot is not { } slot
            || !int.TryParse(
                MarketplacePrice,
                NumberStyles.None,
                CultureInfo.InvariantCulture,
                out var parsedPrice))
        {
            return;
        }

        IsBusy = true;
        ReportStatus(
            "Sending marketplace listing request to the game server...",
            NotificationKind.Info,
            operationKey: "market-create");

        try
        {
            var response = await _apiClient.CreateMarketplaceListingAsync(
                slot,
                parsedPrice);
            // Waits up to about 25 seconds for the server to process the request. The marketplace
            // is then refreshed whatever the outcome, so the lists match the server either way.
            var action = await WaitForMarketplaceActionAsync(response.ActionId);
            await RefreshMarketplaceAsync(quiet: true);

            // On success the form resets to the minimum price with no slot selected and switches
            // to the "account" section. A null action (blank id), or one still queued or claimed
            // at the deadline, falls through to the last branch and is reported as queued.
            if (action?.Status == "succeeded")
            {
                MarketplacePrice = _marketplaceMinimumPrice.ToString(CultureInfo.InvariantCulture);
                MarketplaceSourceSlot = null;
                SelectedMarketplaceSection = "account";
                ReportStatus(
                    "The dinosaur marketplace listing was created.",
                    NotificationKind.Success);
            }
            else if (action?.Status is "failed" or "cancelled")
            {
                ReportStatus(
                    string.IsNullOrWhiteSpace(action.Result?.Message)
                        ? "The dinosaur marketplace listing could not be created."
                        : action.Result.Message,
                    NotificationKind.Error,
                    isError: true);
            }
            else
            {
                ReportStatus(
                    "The listing request was queued. The dinosaur will be removed from storage when the server processes it.",
                    NotificationKind.Info);
            }
        }
        catch (Exception exception)
        {
            // Catches failures of the create call or of status polling. The quiet marketplace
            // refresh handles its own errors.
            ReportStatus(
                FormatActionError("Marketplace listing", exception),
                NotificationKind.Error,
                isError: true,
                operationKey: "market-create");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Cancellation is not polled. The request is sent, the marketplace is refreshed quietly, and
    /// the server's message (or a default) is shown as info.
    /// </summary>
    private async Task CancelMarketplaceListingAsync(object parameter)
    {
        if (!CanManageMarketplace
            || parameter is not MarketplaceListing listing
            || !listing.CanCancel)
        {
            return;
        }

        IsBusy = true;
        ReportStatus(
            $"Queueing cancellation for {listing.Species}...",
            NotificationKind.Info,
            operationKey: "market-cancel");

        try
        {
            var response = await _apiClient.CancelMarketplaceListingAsync(listing.Id);
            await RefreshMarketplaceAsync(quiet: true);

            ReportStatus(
                string.IsNullOrWhiteSpace(response.Message)
                    ? "The marketplace cancellation request was queued."
                    : response.Message,
                NotificationKind.Info);
        }
        catch (Exception exception)
        {
            ReportStatus(
                FormatActionError("Marketplace cancellation", exception),
                NotificationKind.Error,
                isError: true,
                operationKey: "market-cancel");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Also used by SendActionAsync for every game-server action. It returns null only for a blank
    /// id; otherwise it returns the last action read, which may still be queued or claimed. The
    /// do-while always makes at least one request. The deadline is checked only after each 500 ms
    /// delay, so the total wait can slightly exceed 25 seconds plus request time.
    /// </summary>
    private async Task<QueuedAction> WaitForMarketplaceActionAsync(string actionId)
    {
        if (string.IsNullOrWhiteSpace(actionId))
        {
            return null;
        }

        var deadline = DateTimeOffset.UtcNow.AddSeconds(25);
        QueuedAction action;

        do
        {
            var envelope = await _apiClient.GetActionAsync(actionId);
            action = envelope.Action;
            // Any status other than "queued" or "claimed" ends polling, including values this code
            // does not recognise.
            if (action.Status is not "queued" and not "claimed")
            {
                break;
            }

            await Task.Delay(500);
        }
        while (DateTimeOffset.UtcNow < deadline);

        return action;
    }

    private async Task<MarketplacePurchase> WaitForMarketplacePurchaseAsync(
        MarketplacePurchase purchase)
    {
        // The deadline is 30 seconds. The status passed in is checked before any request, so a
        // purchase that is already completed, failed or in manual_review returns at once with no
        // request made. Each later poll replaces the local copy with the server's copy.
        var deadline = DateTimeOffset.UtcNow.AddSeconds(30);

        while (purchase.Status is not "completed" and not "failed" and not "manual_review"
            && DateTimeOffset.UtcNow < deadline)
        {
            await Task.Delay(500);
            var response = await _apiClient.GetMarketplacePurchaseAsync(purchase.Id);
            purchase = response.Purchase;
        }

        return purchase;
    }
    /// <summary>
    /// Neither voice method is async, so when unpaired the exception is thrown at the call itself
    /// rather than through the returned task.
    /// </summary>
    public Task<VoiceSessionResponse> GetVoiceSessionAsync(CancellationToken cancellationToken = default)
    {
        if (!IsPaired)
        {
            throw new InvalidOperationException("Pair this PC before connecting to voice.");
        }

        return _apiClient.GetVoiceSessionAsync(cancellationToken);
    }

    public Task<VoiceProximityResponse> GetVoiceProximityAsync(CancellationToken cancellationToken = default)
    {
        if (!IsPaired)
        {
            throw new InvalidOperationException("Pair this PC before connecting to voice.");
        }

        return _apiClient.GetVoiceProximityAsync(cancellationToken);
    }

    /// <summary>
    /// Exchanges the pairing code for a token. The token is persisted, then set on the client, and
    /// only then is IsPaired set, because RefreshAsync returns early while unpaired. The code field
    /// is cleared only after pairing succeeds. The refresh runs quietly because IsBusy is already
    /// held here.
    /// </summary>
    private async Task PairAsync()
    {
        IsBusy = true;
        ReportStatus(
            "Pairing this PC...",
            NotificationKind.Progress,
            operationKey: "pair-device");
        try
        {
            var response = await _apiClient.PairAsync(PairingCode);
            _token = response.Token;
            _sessionStore.Save(_token);
            _apiClient.SetToken(_token);
            IsPaired = true;
            PairingCode = string.Empty;
            await RefreshAsync(quiet: true);
            ReportStatus(
                "This PC is paired successfully.",
                NotificationKind.Success,
                operationKey: "pair-device");
        }
        catch (Exception exception)
        {
            ReportStatus(
                FormatActionError("Pairing", exception),
                NotificationKind.Error,
                isError: true,
                operationKey: "pair-device");
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task QueuePrimeAsync(object parameter)
    {
        // The parameter is converted with the invariant culture and parsed. A non-numeric
        // parameter does nothing and shows no status.
        if (!int.TryParse(Convert.ToString(parameter, CultureInfo.InvariantCulture), out var option))
        {
            return;
        }

        await SendActionAsync("growprime", new { option });
    }

    /// <summary>
    /// Purchase ids are kept per type and reused until a purchase succeeds. ??= creates a new GUID
    /// only when none is pending, so retrying after a failure sends the same id again. The
    /// response's Idempotent flag then selects the recovered-purchase message.
    /// </summary>
    private async Task PurchaseGrowAsync(string type)
    {
        if (!CanPurchaseGrows)
        {
            ReportStatus(GrowShopStatusText, NotificationKind.Warning, operationKey: "grow-purchase");
            return;
        }

        var isPrimePurchase = string.Equals(type, "prime", StringComparison.Ordinal);
        var itemLabel = isPrimePurchase ? "prime grow" : "normal grow";
        var purchaseId = isPrimePurchase
            ? _primeGrowPurchaseId ??= Guid.NewGuid().ToString("D")
            : _normalGrowPurchaseId ??= Guid.NewGuid().ToString("D");
        var operationKey = "grow-purchase:" + type;

        IsBusy = true;
        ReportStatus(
            "Buying 1 " + itemLabel + "...",
            NotificationKind.Progress,
            operationKey: operationKey);

        try
        {
            var response = await _apiClient.PurchaseGrowAsync(type, purchaseId);
            // Each balance and the tier keep their current values when the response carries no
            // account.
            GrowBalance = response.Bank.Account?.Grow.Remaining ?? GrowBalance;
            PrimeBalance = response.Bank.Account?.Prime.Remaining ?? PrimeBalance;
            CoinBalance = response.Bank.Account?.Coins.Balance ?? CoinBalance;
            Tier = response.Bank.Account?.Tier ?? Tier;
            // Clears the pending id only for the type just bought, so the next purchase of that
            // type gets a fresh id. An exception leaves the id in place for a retry.
            if (isPrimePurchase)
            {
                _primeGrowPurchaseId = null;
            }
            else
            {
                _normalGrowPurchaseId = null;
            }

            var message = response.Purchase.Idempotent
                ? "The completed " + itemLabel + " purchase was safely recovered. No second charge was made."
                : $"Bought 1 {itemLabel} for {FormatTerminalNumber(response.Purchase.Cost)} coins.";
            ReportStatus(
                message,
                NotificationKind.Success,
                operationKey: operationKey);
        }
        catch (Exception exception)
        {
            ReportStatus(
                FormatActionError("Grow purchase", exception),
                NotificationKind.Error,
                isError: true,
                operationKey: operationKey);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// The storage slot comes from the command parameter. A parameter that does not parse as an
    /// integer does nothing and shows no status.
    /// </summary>
    private async Task RestoreAsync(object parameter)
    {
        if (!int.TryParse(Convert.ToString(parameter, CultureInfo.InvariantCulture), out var slot))
        {
            return;
        }

        await SendActionAsync("storage_restore", new { slot });
    }

    /// <summary>
    /// Uses the same parsing as restore, and an unparseable slot is ignored in the same way.
    /// </summary>
    private async Task DeleteStorageAsync(object parameter)
    {
        if (!int.TryParse(Convert.ToString(parameter, CultureInfo.InvariantCulture), out var slot))
        {
            return;
        }

        await SendActionAsync("storage_delete", new { slot });
    }

    /// <summary>
    /// Uses the same parsing as restore, and an unparseable slot is ignored in the same way.
    /// </summary>
    private async Task LockStorageAsync(object parameter)
    {
        if (!int.TryParse(Convert.ToString(parameter, CultureInfo.InvariantCulture), out var slot))
        {
            return;
        }

        await SendActionAsync("storage_lock", new { slot });
    }

    private async Task TeleportAsync(object parameter)
    {
        // The id is trimmed and lowercased, then matched case-insensitively against the current
        // destinations. The matched entry's own Id is what gets sent. A destination removed by a
        // later refresh produces a warning instead of a request.
        var id = Convert.ToString(parameter, CultureInfo.InvariantCulture)?.Trim().ToLowerInvariant();
        if (string.IsNullOrWhiteSpace(id))
        {
            return;
        }

        var destination = TeleportDestinations.FirstOrDefault(entry =>
            string.Equals(entry.Id, id, StringComparison.OrdinalIgnoreCase));
        if (destination is null)
        {
            ReportStatus("That teleport destination is no longer available.", NotificationKind.Warning);
            return;
        }

        await SendActionAsync("teleport", new { destinationId = destination.Id });
    }

    /// <summary>
    /// A claim is not polled. The quest periods and balances returned by the call are applied
    /// directly, without a full refresh.
    /// </summary>
    private async Task ClaimQuestAsync(object parameter)
    {
        if (parameter is not QuestEntry quest || !quest.CanClaim)
        {
            return;
        }

        IsBusy = true;
        ReportStatus(
            "Claiming quest reward...",
            NotificationKind.Progress,
            operationKey: "quest-claim");

        try
        {
            var response = await _apiClient.ClaimQuestAsync(quest);
            ApplyQuestPeriods(response.Quests.Periods ?? System.Array.Empty<QuestPeriod>());
            GrowBalance = response.Bank.Account?.Grow.Remaining ?? GrowBalance;
            PrimeBalance = response.Bank.Account?.Prime.Remaining ?? PrimeBalance;
            CoinBalance = response.Bank.Account?.Coins.Balance ?? CoinBalance;
            Tier = response.Bank.Account?.Tier ?? Tier;
            ReportStatus(
                string.IsNullOrWhiteSpace(response.Message) ? "Quest reward claimed." : response.Message,
                NotificationKind.Success,
                operationKey: "quest-claim");
        }
        catch (Exception exception)
        {
            ReportStatus(
                FormatActionError("Quest claim", exception),
                NotificationKind.Error,
                isError: true,
                operationKey: "quest-claim");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Main path for game-server actions: queue the action, poll its status, then wait 900 ms and
    /// refresh quietly. The slay cooldown check sits inside the try block, so the finally block
    /// still clears IsBusy after the early return.
    /// </summary>
    private async Task SendActionAsync(string actionType, object payload = null)
    {
        IsBusy = true;
        ReportStatus(
            GetActionLabel(actionType) + "...",
            NotificationKind.Info,
            operationKey: actionType);

        try
        {
            if (actionType is "slay" && SlayCooldownRemaining > TimeSpan.Zero)
            {
                // With 90 seconds left, TotalMinutes is 1.5 and rounds up to "2 minutes". With 30
                // seconds left it gives the singular "1 minute".
                var minutes = Math.Max(1, (int)Math.Ceiling(SlayCooldownRemaining.TotalMinutes));
                ReportStatus(
                    $"You can slay again in {minutes} minute{(minutes == 1 ? string.Empty : "s")}.",
                    NotificationKind.Warning,
                    operationKey: actionType);
                return;
            }

            var result = await _apiClient.QueueActionAsync(actionType, payload);
            // A cooldown in any action's result sets the slay deadline, not only a slay's result.
            // The pattern is false for null as well as for zero or less. The notifications update
            // the button text and the slay command's enabled state.
            if (result.SlayCooldownMs is > 0)
            {
                _slayCooldownUntil = DateTimeOffset
                    .UtcNow
                    .AddMilliseconds(result.SlayCooldownMs.Value);
                OnPropertyChanged(nameof(SlayCooldownRemaining));
                OnPropertyChanged(nameof(SlayButtonText));
                SlayCommand.RaiseCanExecuteChanged();
            }

            // The default case covers an action still queued or claimed after the 25-second wait.
            var action = await WaitForMarketplaceActionAsync(result.Action.Id);
            if (action is not null)
            {
                switch (action.Status)
                {
                    case "succeeded":
                        ReportStatus(
                            string.IsNullOrWhiteSpace(action.Result?.Message)
                                ? GetActionLabel(actionType) + " succeeded."
                                : action.Result.Message,
                            NotificationKind.Success,
                            operationKey: actionType);
                        break;
                    case "failed":
                        ReportStatus(
                            string.IsNullOrWhiteSpace(action.Result?.Message)
                                ? "That game-server action failed."
                                : action.Result.Message,
                            NotificationKind.Error,
                            isError: true,
                            operationKey: actionType);
                        break;
                    case "cancelled":
                        ReportStatus(
                            string.IsNullOrWhiteSpace(action.Result?.Message)
                                ? "That game-server action was cancelled."
                                : action.Result.Message,
                            NotificationKind.Warning,
                            operationKey: actionType);
                        break;
                    default:
                        ReportStatus(
                            GetActionLabel(actionType) + " is still being processed by the game server.",
                            NotificationKind.Info,
                            operationKey: actionType);
                        break;
                }
            }
            else
            {
                ReportStatus(
                    GetActionLabel(actionType) + " queued for the game server.",
                    NotificationKind.Info,
                    operationKey: actionType);
            }

            // The quiet refresh itself queues a state refresh and waits 1250 ms. State therefore
            // updates about 2.15 seconds after the action result, plus request time.
            await Task.Delay(900);
            await RefreshAsync(quiet: true);
        }
        catch (OverlayApiException exception) when (exception.HasCooldown)
        {
            // An OverlayApiException with HasCooldown set, thrown by the queue call or the
            // polling, becomes a new slay deadline and a warning instead of an error.
            _slayCooldownUntil = DateTimeOffset
                .UtcNow
                .AddMilliseconds(exception.CooldownMs);
            OnPropertyChanged(nameof(SlayCooldownRemaining));
            OnPropertyChanged(nameof(SlayButtonText));
            SlayCommand.RaiseCanExecuteChanged();

            var minutes = Math.Max(1, (int)Math.Ceiling(SlayCooldownRemaining.TotalMinutes));
            ReportStatus(
                $"You can slay again in {minutes} minute{(minutes == 1 ? string.Empty : "s")}.",
                NotificationKind.Warning,
                operationKey: actionType);
        }
        catch (Exception exception)
        {
            ReportStatus(
                FormatActionError(GetActionLabel(actionType), exception),
                NotificationKind.Error,
                isError: true,
                operationKey: actionType);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Unknown action types get the generic label. The label is used for progress text, success
    /// text and the context of error messages.
    /// </summary>
    private static string GetActionLabel(string actionType)
    {
        return actionType switch
        {
            "grow" => "Starting normal growth",
            "growprime" => "Starting Prime growth",
            "hungry" => "Restoring food",
            "thirst" => "Restoring water",
            "slay" => "Sending slay request",
            "pause" => "Pausing growth",
            "unpause" => "Resuming growth",
            "skin_select" => "Applying preset skin",
            "skin_custom" => "Applying custom skin",
            "skin_apply" => "Applying Discord skin",
            "storage_store" => "Storing current dinosaur",
            "storage_restore" => "Restoring stored dinosaur",
            "storage_delete" => "Deleting stored dinosaur",
            "storage_lock" => "Updating storage lock",
            "teleport" => "Teleporting dinosaur",
            "rescue" => "Rescuing dinosaur",
            _ => "Sending game-server action"
        };
    }

    private async Task DisconnectAsync()
    {
        IsBusy = true;
        try
        {
            await _apiClient.RevokeAsync();
        }
        catch
        {
            // The local session is cleared even if the network request fails.
        }
        finally
        {
            // IsBusy is cleared after the session reset, whether or not revocation succeeded.
            ResetSession("This PC has been disconnected.");
            IsBusy = false;
        }
    }

    /// <summary>
    /// State, GrowShop, Marketplace and Quests may be null here and fall back to defaults. Player,
    /// Server and Bank are read without null checks. Derived properties are raised explicitly after
    /// the values they depend on are set.
    /// </summary>
    private void ApplyBootstrap(BootstrapResponse bootstrap)
    {
        ApplyAdminAccess(bootstrap.Admin);
        // A blank display name, or the literal "Player" in any letter case, is shown as "Steam
        // account".
        PlayerName = string.IsNullOrWhiteSpace(bootstrap.Player.DisplayName)
            || string.Equals(bootstrap.Player.DisplayName, "Player", StringComparison.OrdinalIgnoreCase)
                ? "Steam account"
                : bootstrap.Player.DisplayName;
        SteamId = bootstrap.Player.SteamId;
        ServerOnline = bootstrap.Server.Online;
        // The player counts as online if the state says so or if any species is reported. An
        // active dinosaur therefore shows online even when the online flag is false or missing.
        PlayerOnline = (bootstrap.State?.Online ?? false)
            || !string.IsNullOrWhiteSpace(bootstrap.State?.Species);
        Species = string.IsNullOrWhiteSpace(bootstrap.State?.Species)
            ? "No active dinosaur"
            : bootstrap.State.Species;
        Growth = bootstrap.State?.Growth ?? 0;
        Health = bootstrap.State?.Health;
        Stamina = bootstrap.State?.Stamina;
        Hunger = bootstrap.State?.Hunger;
        Thirst = bootstrap.State?.Thirst;
        Oxygen = bootstrap.State?.Oxygen;
        IsPrime = bootstrap.State?.Prime ?? false;
        IsGrowthPaused = bootstrap.State?.Paused ?? false;
        GrowBalance = bootstrap.Bank.Account?.Grow.Remaining ?? 0;
        PrimeBalance = bootstrap.Bank.Account?.Prime.Remaining ?? 0;
        CoinBalance = bootstrap.Bank.Account?.Coins.Balance ?? 0;
        Tier = bootstrap.Bank.Account?.Tier ?? "Unavailable";
        var growShop = bootstrap.GrowShop ?? new GrowShop();
        NormalGrowPrice = Math.Max(0, growShop.NormalPrice);
        PrimeGrowPrice = Math.Max(0, growShop.PrimePrice);
        // A blank reason becomes a default message, and a real reason is trimmed.
        // GrowShopStatusText is raised after GrowShopEnabled because it is derived from these
        // values.
        _growShopUnavailableReason = string.IsNullOrWhiteSpace(growShop.UnavailableReason)
            ? "Grow purchases are currently unavailable."
            : growShop.UnavailableReason.Trim();
        GrowShopEnabled = growShop.Enabled;
        OnPropertyChanged(nameof(GrowShopStatusText));

        var marketplace = bootstrap.Marketplace ?? new MarketplaceConfig();
        // Server limits are forced into workable ranges. The fee is 0 to 10000 basis points, that
        // is 0 to 100 percent. The minimum price is at least 1, the maximum never falls below the
        // minimum, active listings are 1 to 100, and the duration is at least 86,400,000 ms, which
        // is one day. For example, a server minimum and maximum of 0 and 0 become 1 and 1.
        _marketplaceFeeBps = Math.Clamp(marketplace.FeeBps, 0, 10000);
        _marketplaceMinimumPrice = Math.Max(1, marketplace.MinimumPrice);
        _marketplaceMaximumPrice = Math.Max(_marketplaceMinimumPrice, marketplace.MaximumPrice);
        _marketplaceMaxActiveListings = Math.Clamp(marketplace.MaxActiveListings, 1, 100);
        _marketplaceListingDurationMs = Math.Max(24L * 60L * 60L * 1000L, marketplace.ListingDurationMs);
        MarketplaceEnabled = marketplace.Enabled;
        OnPropertyChanged(nameof(MarketplaceAvailabilityText));
        OnPropertyChanged(nameof(MarketplaceMinimumPrice));
        OnPropertyChanged(nameof(MarketplaceMaximumPrice));
        OnPropertyChanged(nameof(MarketplaceListingDays));
        OnPropertyChanged(nameof(MarketplaceSellerFeePercent));

        // Palettes with a blank name, or without exactly six colors, are dropped. Names are
        // trimmed and matched case-insensitively, and the first palette of each name is kept.
        _skinPresetPalettes = (bootstrap.Server.SkinPresetPalettes ?? System.Array.Empty<SkinPresetPalette>())
            .Where(palette => !string.IsNullOrWhiteSpace(palette.Name)
                && palette.Colors?.Length == 6)
            .GroupBy(palette => palette.Name.Trim(), StringComparer.OrdinalIgnoreCase)
            .ToDictionary(group => group.Key, group => group.First(), StringComparer.OrdinalIgnoreCase);

        // Presets are trimmed, lowercased and de-duplicated. If none remain, the built-in
        // FallbackSkinPresets list is used instead.
        var presets = (bootstrap.Server.SkinPresets ?? System.Array.Empty<string>())
            .Where(preset => !string.IsNullOrWhiteSpace(preset))
            .Select(preset => preset.Trim().ToLowerInvariant())
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToArray();
        SkinPresets = presets.Length > 0 ? presets : FallbackSkinPresets;
        CopyPresetToCustomCommand.RaiseCanExecuteChanged();
        RaiseSkinPreviewState();
        StorageSlots = bootstrap.State?.StorageSlots ?? System.Array.Empty<StorageSlot>();
        // A destination needs both an id and a name. Duplicate ids, compared case-insensitively,
        // keep only their first entry, and the server's order is preserved.
        TeleportDestinations = (bootstrap.Server.TeleportDestinations ?? System.Array.Empty<TeleportDestination>())
            .Where(destination => !string.IsNullOrWhiteSpace(destination.Id)
                && !string.IsNullOrWhiteSpace(destination.Name))
            .GroupBy(destination => destination.Id, StringComparer.OrdinalIgnoreCase)
            .Select(group => group.First())
            .ToArray();
        ApplyQuestPeriods(bootstrap.Quests?.Periods ?? System.Array.Empty<QuestPeriod>());
        // The cooldown deadline is not changed here, but the derived text is raised again so the
        // countdown shown updates on every bootstrap, including the refresh after each action.
        OnPropertyChanged(nameof(SlayCooldownRemaining));
        OnPropertyChanged(nameof(SlayButtonText));
        SlayCommand.RaiseCanExecuteChanged();
    }
}
