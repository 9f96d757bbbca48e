/*
 * Covers the session lifecycle of the overlay: pairing, restoring from the saved session file,
 * refreshing, buying grows, disconnecting, session expiry, required updates and the voice
 * endpoints. Each test pairs through `StandIn`, changes state on the server, then refreshes or
 * calls the view model and checks what it shows and what stays on disk in the scope's settings
 * root. The tests share the `SettingsScope` collection, so they run one at a time.
 */
using System.Net;
using GalriRix.Models;
using GalriRix.Services;

namespace EclipseOverlay.Tests;

[Collection(SettingsScope.Name)]
public sealed class PlayerJobsTests
{
    [Fact]
    public async Task PairingKeepsTheTokenAndShowsTheAccount()
    {
        await using var server = await StandIn.StartAsync();
        var viewModel = await server.PairAsync(new { name = "Rexa", species = "Tyrannosaurus", coins = 4200 });

        Assert.Equal("Rexa", viewModel.PlayerName);
        Assert.Equal("Tyrannosaurus", viewModel.Species);
        Assert.Equal(4200, viewModel.CoinBalance);
        // The token is saved as session.bin in the scope's settings root.
        Assert.True(File.Exists(Path.Combine(server.Scope.Root, "session.bin")));
    }

    [Fact]
    public async Task ANewViewModelRestoresTheSessionAndRefreshes()
    {
        await using var server = await StandIn.StartAsync();
        var paired = await server.PairAsync(new { name = "Mira", species = "Stegosaurus", coins = 700 });
        // A fresh view model reads the saved session during `InitializeAsync` and shows the
        // account without pairing again.
        var restored = server.NewViewModel();
        await restored.InitializeAsync();
        Assert.True(restored.IsPaired);
        Assert.Equal(("Mira", "Stegosaurus", 700), (restored.PlayerName, restored.Species, restored.CoinBalance));

        // Changes the server-side state for the same steam id. The restored view model only sees
        // it after a refresh.
        await server.LinkAsync(new { steamId = paired.SteamId, coins = 900, growth = 80 });
        await restored.RefreshCommand.RunAsync();
        Assert.Equal((900, 80d), (restored.CoinBalance, restored.Growth));
    }

    [Fact]
    public async Task BuyingGrowsSpendsCoins()
    {
        await using var server = await StandIn.StartAsync();
        var viewModel = await server.PairAsync(new { coins = 3200, grows = 2, primeGrows = 0 });

        await viewModel.BuyNormalGrowCommand.RunAsync();
        // A normal grow costs 500 coins (3200 becomes 2700) and adds one grow.
        Assert.Equal((2700, 3), (viewModel.CoinBalance, viewModel.GrowBalance));
        await viewModel.BuyPrimeGrowCommand.RunAsync();
        // A prime grow costs 2500 coins (2700 becomes 200) and adds one prime grow.
        Assert.Equal((200, 1), (viewModel.CoinBalance, viewModel.PrimeBalance));
    }

    [Fact]
    public async Task DisconnectClearsTheSessionAndTheServerRefusesItsToken()
    {
        await using var server = await StandIn.StartAsync();
        var viewModel = await server.PairAsync(new { name = "Kato" });
        // The token is read before disconnecting, so it can be replayed against the server
        // afterwards.
        var token = new SessionStore().Load();
        Assert.NotNull(token);

        await viewModel.DisconnectCommand.RunAsync();
        Assert.False(viewModel.IsPaired);
        Assert.Equal(("Steam account", "This PC has been disconnected."), (viewModel.PlayerName, viewModel.StatusMessage));
        Assert.False(File.Exists(Path.Combine(server.Scope.Root, "session.bin")));
        // The old token is refused with 401 and "session_invalid", so disconnecting also ends the
        // session on the server, not only on disk.
        using var response = await server.SendAsync(HttpMethod.Get, "/api/v1/bootstrap", token);
        Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        Assert.Contains("session_invalid", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task VoiceCallsAnswerWhenPairedAndAreRefusedOtherwise()
    {
        await using var server = await StandIn.StartAsync();
        var viewModel = await server.PairAsync(new { name = "Vox" });
        var nearby = await server.PairAsync(new { name = "Echo" });
        // The second player must request a voice session before it counts as a nearby participant.
        await nearby.GetVoiceSessionAsync();

        var session = await viewModel.GetVoiceSessionAsync();
        Assert.True(session.Enabled);
        Assert.Equal(viewModel.SteamId, session.Identity);
        // Voice tokens carry the "vt_" prefix.
        Assert.StartsWith("vt_", session.Token);
        var proximity = await viewModel.GetVoiceProximityAsync();
        Assert.True(proximity.Active);
        Assert.Equal(nearby.SteamId, Assert.Single(proximity.Participants).Identity);

        var unpaired = server.NewViewModel();
        // Without a session both voice calls throw instead of returning a disabled result.
        await Assert.ThrowsAsync<InvalidOperationException>(() => unpaired.GetVoiceSessionAsync());
        await Assert.ThrowsAsync<InvalidOperationException>(() => unpaired.GetVoiceProximityAsync());
    }

    [Fact]
    public async Task AnExpiredSessionResetsToPairing()
    {
        await using var server = await StandIn.StartAsync();
        var viewModel = await server.PairAsync(new { name = "Ivo" });
        var reset = false;
        viewModel.SessionReset += (_, _) => reset = true;
        // Revoking through the server makes the next authenticated call fail.
        using var revoked = await server.SendAsync(HttpMethod.Post, "/api/v1/session/revoke");
        Assert.Equal(HttpStatusCode.OK, revoked.StatusCode);

        // The failed refresh raises `SessionReset`, clears pairing, sets the expiry message and
        // deletes the session file.
        await viewModel.RefreshCommand.RunAsync();
        Assert.True(reset);
        Assert.False(viewModel.IsPaired);
        Assert.Equal("Your overlay session expired. Pair this PC again.", viewModel.StatusMessage);
        Assert.False(File.Exists(Path.Combine(server.Scope.Root, "session.bin")));
    }

    [Fact]
    public async Task AnOutdatedOverlayRaisesUpdateRequired()
    {
        await using var server = await StandIn.StartAsync();
        var viewModel = await server.PairAsync(new { name = "Old" });
        UpdatePolicyResponse? policy = null;
        viewModel.UpdateRequired += (_, args) => policy = args;
        // The minimum version is set above the running version, so the next refresh is refused.
        server.State.MinimumOverlayVersion = "999.0.0";

        await viewModel.RefreshCommand.RunAsync();
        // The event reports both the required version and `AppVersion.Current`, and the refresh
        // shows as failed.
        Assert.True(policy?.UpdateRequired);
        Assert.Equal(("999.0.0", AppVersion.Current), (policy!.MinimumVersion, policy.CurrentVersion));
        Assert.StartsWith("Refresh failed.", viewModel.StatusMessage);
    }
}
