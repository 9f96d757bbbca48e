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
        Assert.True(File.Exists(Path.Combine(server.Scope.Root, "session.bin")));
    }
}
