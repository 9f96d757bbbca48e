/*
 * Sends marketplace, admin and game-action requests through the API client and turns their
 * outcomes into status notifications. Listing and action requests share one shape. Each sets
 * IsBusy, reports a progress status under a key, awaits the server and refreshes state. It then
 * reports a final message under the same key, with a kind chosen from the returned status and
 * result, and clears IsBusy in finally. The admin loader fills the admin collections from one
 * bootstrap response, then picks a selected player and loads that player's details.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using GalriRix.Models;
using GalriRix.Services;

namespace GalriRix.ViewModels;

public sealed partial class MainViewModel : ObservableObject, IDisposable
{
	private async Task ListMarketplaceAsync()
	{
		// NumberStyles.None accepts only plain digits, so signs, separators and whitespace fail
		// the parse. Any failed check returns before IsBusy is set.
		if (!CanCreateMarketplaceListing() || MarketplaceSourceSlot is not int sourceSlot || !int.TryParse(MarketplacePrice, NumberStyles.None, CultureInfo.InvariantCulture, out var price))
		{
			ReportStatus($"Choose an occupied storage slot and a price from {_marketplaceMinimumPrice:N0} to {_marketplaceMaximumPrice:N0} coins.", NotificationKind.Warning);
			return;
		}
		IsBusy = true;
		ReportStatus("Securing the stored dinosaur for its listing...", NotificationKind.Progress, key: "market-list");
		try
		{
			var response = await _apiClient.CreateMarketplaceListingAsync(sourceSlot, price);
			// A null result or a still-pending status falls to the default arms below, which
			// report a warning that the request continues in the background.
			var queued = await WaitForMarketplaceActionAsync(response.ActionId);
			await RefreshAsync(true);
			// A "completed" status whose Ok is not true is treated like "failed" and reports the
			// server message or the fallback text.
			var message = queued?.Status switch
			{
				"completed" when queued.Result?.Ok == true => "Dinosaur listed on the marketplace.",
				"completed" or "failed" or "expired" => queued.Result?.Message ?? "The dinosaur could not be listed.",
				_ => "Listing request accepted. It will finish safely in the background.",
			};
			var state = queued?.Status switch
			{
				"completed" when queued.Result?.Ok == true => NotificationKind.Success,
				"completed" or "failed" or "expired" => NotificationKind.Error,
				_ => NotificationKind.Warning,
			};
			// Passes true for every non-success outcome and reuses the progress key.
			ReportStatus(message, state, state != NotificationKind.Success, "market-list");
		}
		catch (Exception exception)
		{
			ReportStatus(FormatActionError("Marketplace listing", exception), NotificationKind.Error, true, "market-list");
			// After an error, only the marketplace is reloaded, not the full RefreshAsync.
			await RefreshMarketplaceAsync(true);
		}
		finally
		{
			IsBusy = false;
		}
	}

	private async Task LoadAdminAsync(string? selectedSteamId)
	{
		var bootstrap = await _apiClient.GetAdminBootstrapAsync();
		ApplyAdminAccess(bootstrap.Access);
		AdminDashboard = bootstrap.Dashboard;
		AdminPlayers = bootstrap.Players;
		AdminAudit = bootstrap.Audit;
		AdminAssignments = bootstrap.Assignments;
		AdminSettings = bootstrap.Settings;
		_adminLoaded = true;
		AdminPlayerDetailsResponse? selectedDetail = null;
		// A valid requested player who is missing from the bootstrap list is fetched and placed
		// first. The fetched detail is kept so it is not requested twice.
		if (selectedSteamId is not null && IsValidSteamId(selectedSteamId) && !AdminPlayers.Any(player => string.Equals(player.SteamId, selectedSteamId, StringComparison.Ordinal)))
		{
			selectedDetail = await _apiClient.GetAdminPlayerAsync(selectedSteamId);
			AdminPlayers = [selectedDetail.Player, .. AdminPlayers];
		}
		// The flag stays set only during the selection assignment and is cleared in finally, even
		// if the assignment throws.
		_suppressAdminSelectionLoad = true;
		try
		{
			// Falls back to the first player when the id is null or unmatched, and gives null when
			// the list is empty.
			AdminSelectedPlayer = AdminPlayers.FirstOrDefault(player => string.Equals(player.SteamId, selectedSteamId, StringComparison.Ordinal))
				?? AdminPlayers.FirstOrDefault();
		}
		finally
		{
			_suppressAdminSelectionLoad = false;
		}
		if (AdminSelectedPlayer is not null)
		{
			AdminSelectedPlayerDetail = selectedDetail is not null && string.Equals(selectedDetail.Player.SteamId, AdminSelectedPlayer.SteamId, StringComparison.Ordinal)
				? selectedDetail
				: await _apiClient.GetAdminPlayerAsync(AdminSelectedPlayer.SteamId);
		}
	}

	private async Task ExecuteActionAsync(string actionType, object payload)
	{
		IsBusy = true;
		var actionLabel = GetActionLabel(actionType);
		var actionKey = "action:" + actionType;
		ReportStatus(actionLabel + "...", NotificationKind.Progress, key: actionKey);
		try
		{
			try
			{
				var envelope = await _apiClient.QueueActionAsync(actionType, payload);
				var queuedAction = envelope.Action;
				// Polling stops at whichever comes first, ExpiresAt or 20 seconds from now, both
				// in Unix milliseconds. For example, if the action expires in 8 s, there are at
				// most about 16 polls of 500 ms.
				var deadline = Math.Min(queuedAction.ExpiresAt, DateTimeOffset.UtcNow.AddSeconds(20).ToUnixTimeMilliseconds());
				while (queuedAction.Status is "queued" or "claimed" && DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() < deadline)
				{
					await Task.Delay(500);
					var actionResponse = await _apiClient.GetActionAsync(queuedAction.Id);
					queuedAction = actionResponse.Action;
				}
				// A non-empty server message takes priority over every status-based text.
				var resultMessage = queuedAction.Result?.Message is { Length: > 0 } message
					? message
					: queuedAction.Status == "completed"
						? "Action completed."
						: queuedAction.Status is "failed" or "expired"
							? "The action could not be completed."
							: "Action accepted. The game server is still processing it.";
				// The 20-minute cooldown starts only when a slay completes with that exact
				// message, compared case-insensitively. The bound properties and the command are
				// then notified.
				if (actionType == "slay" && queuedAction.Status == "completed" && string.Equals(queuedAction.Result?.Message, "Slay requested.", StringComparison.OrdinalIgnoreCase))
				{
					_slayCooldownUntil = DateTimeOffset.UtcNow.AddMinutes(20);
					OnPropertyChanged("SlayCooldownRemaining");
					OnPropertyChanged("SlayButtonText");
					SlayCommand.RaiseCanExecuteChanged();
				}
				await RefreshAsync(true);
				// player_offline is always a warning. If the refresh shows the player online, the
				// user is told to retry.
				var text = queuedAction.Result?.Code == "player_offline" && PlayerOnline ? "Player state refreshed. Try the action again." : resultMessage;
				var state = queuedAction.Result?.Code == "player_offline"
					? NotificationKind.Warning
					: queuedAction.Status switch
					{
						"completed" when queuedAction.Result?.Ok != false => NotificationKind.Success,
						"failed" or "expired" => NotificationKind.Error,
						_ => NotificationKind.Warning,
					};
				ReportStatus(text, state, state is NotificationKind.Warning or NotificationKind.Error, actionKey);
			}
			catch (Exception exception)
			{
				ReportStatus(FormatActionError(actionLabel, exception), NotificationKind.Error, true, actionKey);
			}
		}
		finally
		{
			IsBusy = false;
		}
	}
}
