/*
 * Drives the admin console of MainViewModel end to end against a server started through StandIn.
 * Each view-model test links a target player, pairs an owner-role admin named Ada and loads the
 * admin data. It then runs commands and checks status messages, balances, audit entries and
 * whether commands can execute. The last test uses OverlayApiClient directly to read settings,
 * preview and apply a balance change, and filter the audit by source. It also checks that an HTML
 * 502 from a gateway reaches the caller as OverlayApiException with that status.
 */
using GalriRix.Services;
using GalriRix.ViewModels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace EclipseOverlay.Tests;

/// <summary>
/// xUnit never runs tests of one collection in parallel, which keeps changes to the shared settings
/// scope, such as the ECLIPSE_API_BASE_URL set in the last test, from reaching another test while
/// it runs.
/// </summary>
[Collection(SettingsScope.Name)]
public sealed class AdminConsoleTests
{
    /// <summary>
    /// Starts a fresh server and links the target described by the anonymous object, whose fields
    /// (name, species, grows, coins) seed that player; only its Steam ID is kept. It then pairs a
    /// second player as owner and loads the admin data. The caller owns the returned server, and
    /// each test disposes it with await using.
    /// </summary>
    private static async Task<(StandIn Server, MainViewModel Admin, string Target)> StartAsync(object target)
    {
        var server = await StandIn.StartAsync();
        var (steamId, _) = await server.LinkAsync(target);
        // Pairing returns a MainViewModel signed in as this new player, so every test acts through
        // the admin's view model while the target exists only on the server.
        var admin = await server.PairAsync(new { name = "Ada", adminRole = "owner" });
        // Loads role, dashboard, players and assignments before any test reads them; the first
        // test's counts depend on this.
        await admin.EnsureAdminLoadedAsync();
        return (server, admin, steamId);
    }

    [Fact]
    public async Task RefreshSearchAndSelectShowThePlayers()
    {
        var (server, admin, borin) = await StartAsync(new { name = "Borin", species = "Stegosaurus" });
        await using var _ = server;
        Assert.True(admin.IsAdminVisible);
        Assert.Equal("OWNER", admin.AdminRoleText);
        // Two known players: the linked target and the admin paired in StartAsync.
        Assert.Equal(2, admin.AdminDashboard.Counts.KnownPlayers);
        Assert.Equal(3, admin.AdminDashboard.Services.Length);
        Assert.Equal(2, admin.AdminPlayers.Length);
        Assert.Equal("Ada", Assert.Single(admin.AdminAssignments).DisplayName);

        await admin.RefreshAdminCommand.RunAsync();
        Assert.Equal("Admin console refreshed.", admin.StatusMessage);
        // Takes whichever listed player is not already selected, so the assignment below is a real
        // change and starts a detail load.
        var other = admin.AdminPlayers.First(player => player != admin.AdminSelectedPlayer);
        admin.AdminSelectedPlayer = other;
        // The detail loads asynchronously after selection; this polls every 20 ms for at most
        // about 2 seconds (100 × 20 ms), and the next assertion fails if it never arrives.
        for (var i = 0; i < 100 && admin.AdminSelectedPlayerDetail is null; i++) await Task.Delay(20);
        Assert.Equal(other.SteamId, admin.AdminSelectedPlayerDetail?.Player.SteamId);
        // Selecting a player also copies its Steam ID into the grant field.
        Assert.Equal(other.SteamId, admin.AdminGrantSteamId);

        // "stego" appears in no display name, only in the species, so the search is expected to
        // match on species regardless of case; the single result becomes the selected player and
        // its detail carries the game state.
        admin.AdminSearchText = "stego";
        await admin.SearchAdminPlayersCommand.RunAsync();
        Assert.Equal("Borin", Assert.Single(admin.AdminPlayers).DisplayName);
        Assert.Equal(borin, admin.AdminSelectedPlayerDetail?.Player.SteamId);
        Assert.Equal("Stegosaurus", admin.AdminSelectedPlayerDetail?.State?.Species);
    }

    [Fact]
    public async Task GrantRaisesTheBalanceAndIsAudited()
    {
        var (server, admin, target) = await StartAsync(new { name = "Cato", grows = 5, primeGrows = 1, coins = 500 });
        await using var _ = server;
        admin.AdminGrantSteamId = target;
        // Loading by Steam ID selects that player and fills the bank summary in the "grows | Prime
        // | coins" format.
        await admin.AdminLoadAccountCommand.RunAsync();
        Assert.Equal("Cato", admin.AdminSelectedPlayer?.DisplayName);
        Assert.Equal("5 grows  |  1 Prime  |  500 coins", admin.AdminSelectedBankText);

        admin.AdminGrantGrows = "3";
        admin.AdminGrantCoins = "250";
        admin.AdminReason = "Event prize";
        await admin.AdminGrantCommand.RunAsync();
        Assert.Equal("Admin grant completed and audited. The player did not need to be online.", admin.StatusMessage);
        // Grants add to the current balance: 5 + 3 = 8 grows and 500 + 250 = 750 coins, while
        // Prime stays 1 because no Prime amount was entered.
        Assert.Equal("8 grows  |  1 Prime  |  750 coins", admin.AdminSelectedBankText);
        // AdminAudit lists the newest entry first.
        Assert.Equal(("grant", "Event prize", target), (admin.AdminAudit[0].Action, admin.AdminAudit[0].Reason, admin.AdminAudit[0].TargetSteamId));
        // A successful grant clears the reason, so the next action needs a new one.
        Assert.Equal(string.Empty, admin.AdminReason);
    }

    [Fact]
    public async Task BalancePreviewApplyOnceAndCancel()
    {
        var (server, admin, target) = await StartAsync(new { name = "Dara", grows = 5 });
        await using var _ = server;
        admin.AdminGrantSteamId = target;
        admin.AdminBalanceOperation = "deduct";
        admin.AdminBalanceAmount = "2";
        admin.AdminReason = "Duplicate refund";
        await admin.AdminBalancePreviewCommand.RunAsync();
        // The preview computes before and after without changing anything yet: 5 − 2 = 3.
        Assert.Equal((5, 3), (admin.AdminBalancePreview!.Preview.Before, admin.AdminBalancePreview.Preview.After));
        Assert.Equal("grows  //  DEDUCT 2  //  5 → 3", admin.AdminBalancePreviewText);

        await admin.AdminBalanceApplyCommand.RunAsync();
        Assert.Equal("Balance correction completed and audited by both services.", admin.StatusMessage);
        Assert.Equal(3, admin.AdminSelectedPlayerDetail?.Bank.Account?.Grow.Remaining);
        Assert.Equal("balance.deduct", admin.AdminAudit[0].Action);
        // Applying the same preview a second time must change neither the balance nor the audit
        // length, so a preview can be applied only once.
        var audited = admin.AdminAudit.Length;
        await admin.AdminBalanceApplyCommand.RunAsync();
        await admin.RefreshAdminCommand.RunAsync();
        Assert.Equal(3, admin.AdminSelectedPlayerDetail?.Bank.Account?.Grow.Remaining);
        Assert.Equal(audited, admin.AdminAudit.Length);

        admin.AdminBalanceOperation = "set";
        admin.AdminBalanceAmount = "40";
        admin.AdminReason = "Season reset";
        await admin.AdminBalancePreviewCommand.RunAsync();
        // "set" replaces the balance instead of adding: before is 3, left by the deduct above, and
        // after is 40.
        Assert.Equal((3, 40), (admin.AdminBalancePreview!.Preview.Before, admin.AdminBalancePreview.Preview.After));
        await admin.AdminBalanceCancelCommand.RunAsync();
        Assert.Null(admin.AdminBalancePreview);
        Assert.Equal("Balance preview cancelled; nothing was changed.", admin.StatusMessage);
        // With the preview discarded, Apply has nothing to send and stays disabled.
        Assert.False(admin.AdminBalanceApplyCommand.CanExecute(null));
    }

    [Fact]
    public async Task AdminRescueAndStateRefreshAreQueuedForTheSelectedPlayer()
    {
        var (server, admin, target) = await StartAsync(new { name = "Eryn", species = "Allosaurus" });
        await using var _ = server;
        admin.AdminGrantSteamId = target;
        await admin.AdminLoadAccountCommand.RunAsync();
        admin.AdminReason = "Stuck in rocks";
        await admin.AdminRescueCommand.RunAsync();
        Assert.Equal("Admin rescue queued and audited.", admin.StatusMessage);
        admin.AdminReason = "Stale state";
        await admin.AdminStateRefreshCommand.RunAsync();
        Assert.Equal("State refresh queued and audited.", admin.StatusMessage);
        // RecentActions lists newest first, so the later state refresh comes before the rescue;
        // the audit names each queued action with an "action." prefix.
        Assert.Equal(["STATE REFRESH  //  QUEUED", "RESCUE  //  QUEUED"], admin.AdminSelectedPlayerDetail!.RecentActions.Select(action => action.DisplayText));
        Assert.Equal(["action.state_refresh", "action.rescue"], admin.AdminAudit.Take(2).Select(entry => entry.Action));
    }

    [Fact]
    public async Task AccessIsSavedAndRemoved()
    {
        var (server, admin, target) = await StartAsync(new { name = "Fenn" });
        await using var _ = server;
        admin.AdminAccessSteamId = target;
        admin.AdminAccessRole = "admin";
        admin.AdminAccessDisplayName = "Fenn the mod";
        admin.AdminReason = "New moderator";
        await admin.AdminSaveAccessCommand.RunAsync();
        Assert.Equal("Admin access updated and audited.", admin.StatusMessage);
        var assignment = admin.AdminAssignments.Single(entry => entry.SteamId == target);
        // The display text is the upper-cased role, the display name and the Steam ID, joined by "
        // // ".
        Assert.Equal("ADMIN  //  Fenn the mod  //  " + target, assignment.DisplayText);
        // Two admin accounts: the owner from StartAsync and the newly saved admin.
        Assert.Equal(2, admin.AdminDashboard.Counts.AdminAccounts);

        admin.AdminReason = "Stepped down";
        // The owner's own assignment is marked immutable, so Remove refuses it locally.
        Assert.False(admin.AdminRemoveAccessCommand.CanExecute(admin.AdminAssignments.Single(entry => entry.Immutable)));
        await admin.AdminRemoveAccessCommand.RunAsync(assignment);
        Assert.Equal("Admin access removed and audited.", admin.StatusMessage);
        Assert.DoesNotContain(admin.AdminAssignments, entry => entry.SteamId == target);
        // Newest first: the removal, then the earlier save.
        Assert.Equal(["access.remove", "access.set"], admin.AdminAudit.Take(2).Select(entry => entry.Action));
    }

    [Fact]
    public async Task PolicyIsSavedAndDefaultsRestored()
    {
        var (server, admin, _) = await StartAsync(new { name = "Gale" });
        await using var _ = server;
        admin.AdminConfigMaxGrows = "250";
        admin.AdminConfigMinimumReasonLength = "8";
        admin.AdminReason = "Raise grant cap";
        await admin.AdminSaveSettingsCommand.RunAsync();
        Assert.Equal("Global admin policy saved and audited.", admin.StatusMessage);
        Assert.Equal((250, 8), (admin.AdminSettings.MaxGrowsPerGrant, admin.AdminSettings.MinimumAuditReasonLength));
        Assert.StartsWith("Last policy update: ", admin.AdminSettingsUpdatedText);

        // Restoring defaults only resets the form fields to 100 and 3 and writes no audit entry;
        // the final audit holds just the two saves.
        await admin.AdminRestoreSettingsDefaultsCommand.RunAsync();
        Assert.Equal(("100", "3"), (admin.AdminConfigMaxGrows, admin.AdminConfigMinimumReasonLength));
        // "short" has 5 characters, fewer than the minimum of 8 saved above, so Save is disabled
        // even though the form field already reads 3.
        admin.AdminReason = "short";
        Assert.False(admin.AdminSaveSettingsCommand.CanExecute(null));
        admin.AdminReason = "Back to defaults";
        await admin.AdminSaveSettingsCommand.RunAsync();
        Assert.Equal((100, 3), (admin.AdminSettings.MaxGrowsPerGrant, admin.AdminSettings.MinimumAuditReasonLength));
        Assert.Equal(["settings.update", "settings.update"], admin.AdminAudit.Select(entry => entry.Action));
    }

    [Fact]
    public async Task ShortReasonsOverLimitAmountsAndMissingAccessAreRefused()
    {
        var (server, admin, target) = await StartAsync(new { name = "Hale", grows = 5 });
        await using var _ = server;
        // Changes the policy directly through the API to at most 5 grows per grant and reasons of
        // at least 12 characters, so the view model keeps its old limits until it refreshes.
        using var owner = new OverlayApiClient(null, null, new SessionStore().Load());
        await owner.UpdateAdminSettingsAsync(new Dictionary<string, object?> { ["max_grows_per_grant"] = 5, ["minimum_audit_reason_length"] = 12, ["reason"] = "Tighter rules" });
        admin.AdminGrantSteamId = target;
        admin.AdminGrantGrows = "10";
        admin.AdminReason = "ab";
        // "ab" is shorter than the old minimum of 3 that the view model still holds, so Grant is
        // disabled locally.
        Assert.False(admin.AdminGrantCommand.CanExecute(null));
        // "Long reason" has 11 characters, enough for the stale local minimum of 3, so the request
        // is sent, but the server requires 12 and answers validation_failed.
        admin.AdminReason = "Long reason";
        await admin.AdminGrantCommand.RunAsync();
        Assert.Equal("Admin grant failed. Eclipse API request failed (validation_failed): An audit reason of at least 12 characters is required.", admin.StatusMessage);
        admin.AdminReason = "Reason long enough";
        admin.AdminBalanceOperation = "grant";
        admin.AdminBalanceAmount = "10";
        await admin.AdminBalancePreviewCommand.RunAsync();
        // An amount of 10 exceeds the new cap of 5, so the preview is refused and none is kept.
        Assert.Equal("Balance preview failed. Eclipse API request failed (validation_failed): The amount must be from 1 to 5.", admin.StatusMessage);
        Assert.Null(admin.AdminBalancePreview);
        await admin.RefreshAdminCommand.RunAsync();
        // After the refresh the view model takes the new minimum of 12 and lowers both amount
        // fields from 10 to 5.
        Assert.Equal((12, "5", "5"), (admin.AdminReasonMinimumLength, admin.AdminGrantGrows, admin.AdminBalanceAmount));
        // Only the direct policy change is audited; the refused requests left no entry.
        Assert.Equal(["settings.update"], admin.AdminAudit.Select(entry => entry.Action));

        // A player paired without an admin role gets no admin console, and its refresh command
        // cannot run.
        var player = await server.PairAsync(new { name = "Ivo" });
        await player.EnsureAdminLoadedAsync();
        Assert.False(player.IsAdminVisible);
        Assert.False(player.RefreshAdminCommand.CanExecute(null));
        Assert.Empty(player.AdminPlayers);

        // Re-linking the admin's Steam ID with role "none" revokes access on the server; the next
        // refresh detects this, hides the console and clears its lists.
        await server.LinkAsync(new { steamId = admin.SteamId, adminRole = "none" });
        await admin.RefreshAdminCommand.RunAsync();
        Assert.Equal("Your admin access is no longer active.", admin.StatusMessage);
        Assert.False(admin.IsAdminVisible);
        Assert.Empty(admin.AdminPlayers);
    }

    [Fact]
    public async Task ClientReadsAdminSettingsAndAudit()
    {
        await using var server = await StandIn.StartAsync();
        // Linking returns a pairing code, and pairing with it yields the token that the second
        // client sends.
        var (_, code) = await server.LinkAsync(new { name = "Juno", adminRole = "owner" });
        using var pairing = new OverlayApiClient();
        using var client = new OverlayApiClient(null, null, (await pairing.PairAsync(code)).Token);
        var settings = await client.GetAdminSettingsAsync();
        Assert.True(settings.Ok);
        Assert.Equal((100, 3, 50, 40), (settings.Settings.MaxGrowsPerGrant, settings.Settings.MinimumAuditReasonLength, settings.Settings.DirectorySearchResultLimit, settings.Settings.AuditDisplayLimit));
        // No policy update has been made yet, so UpdatedAt is null.
        Assert.Null(settings.Settings.UpdatedAt);

        var preview = await client.PreviewAdminBalanceAsync(25, 1.5m);
        // Before 100, after 125, which is 100 + 25.
        Assert.Equal((100, 125), (preview.Preview.Before, preview.Preview.After));
        // Applying needs both the preview ID and its token.
        await client.ApplyAdminBalanceAsync(preview.Preview.PreviewId, preview.Preview.Token, "Weekend event");
        var audit = await client.GetAdminAuditAsync(source: "game_balance");
        Assert.Equal(("game_balance.apply", "Weekend event", "owner"), (audit.Audit[0].Action, audit.Audit[0].Reason, audit.Audit[0].ActorRole));
        // The audit filters by source: the apply appears under game_balance with the owner's role,
        // and the grant source is empty because no grant was made here.
        Assert.Empty((await client.GetAdminAuditAsync(source: "grant")).Audit);

        // A gateway's HTML error page still reaches the caller as an API error with its status.
        await using var gateway = WebApplication.Create(["--urls", "http://127.0.0.1:0"]);
        // Every request to this app gets status 502 with an HTML body instead of JSON.
        gateway.Run(context => { context.Response.StatusCode = 502; return context.Response.WriteAsync("<html>Bad Gateway</html>"); });
        await gateway.StartAsync();
        // OverlayApiClient instances created without arguments after this point are expected to
        // send their requests to the gateway.
        server.Scope.Set("ECLIPSE_API_BASE_URL", gateway.Urls.First());
        using var behindGateway = new OverlayApiClient();
        Assert.Equal(502, (await Assert.ThrowsAsync<OverlayApiException>(() => behindGateway.GetAdminSettingsAsync())).StatusCode);
    }
}
