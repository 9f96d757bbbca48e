/*
 * Runs the in-game player actions through a paired view model and checks their visible effects:
 * stats, quests, coins, slay cooldown, storage slots and notifications. Helpers read quests by id
 * and take a locked snapshot of the notification list, which can change while a test reads it. The
 * tests share the `SettingsScope` collection, so they run one at a time.
 */
using GalriRix.Models;
using GalriRix.ViewModels;

namespace EclipseOverlay.Tests;

[Collection(SettingsScope.Name)]
public sealed class PlayerActionsTests
{
    [Fact]
    public async Task FoodRefillCompletesAQuestWhoseRewardIsClaimedOnce()
    {
        await using var server = await StandIn.StartAsync();
        var viewModel = await server.PairAsync(new { species = "Carnotaurus", coins = 1000 });
        // Carnotaurus starts at 60% food, so a refill has something to complete.
        Assert.Equal("60.0%", viewModel.HungerText);

        await viewModel.HungryCommand.RunAsync();
        // Refilling food also completes the "Restore food" quest and shows the completion panel.
        Assert.Equal("100.0%", viewModel.HungerText);
        Assert.True(viewModel.IsQuestCompletionVisible);
        Assert.Equal("Restore food", viewModel.QuestCompletionTitle);

        await viewModel.ClaimQuestCommand.RunAsync(Quest(viewModel, "restore-food"));
        // Claiming the quest pays 150 coins (1000 becomes 1150).
        Assert.Equal(1150, viewModel.CoinBalance);
        Assert.True(Quest(viewModel, "restore-food").Claimed);
        // A claimed quest cannot be claimed a second time.
        Assert.False(viewModel.ClaimQuestCommand.CanExecute(Quest(viewModel, "restore-food")));
    }

    [Fact]
    public async Task SlayStartsACooldownAndASecondSlayIsRefused()
    {
        await using var server = await StandIn.StartAsync();
        // 300000 ms is five minutes, which the button shows as "Slay (5m)".
        server.State.SlayCooldownMs = 300_000;
        var viewModel = await server.PairAsync(new { species = "Allosaurus" });

        await viewModel.SlayCommand.RunAsync();
        // Slaying removes the active dinosaur and disables the command while the cooldown runs.
        Assert.Equal(("No active dinosaur", "Slay (5m)"), (viewModel.Species, viewModel.SlayButtonText));
        Assert.False(viewModel.SlayCommand.CanExecute(null));

        var restored = server.NewViewModel();
        await restored.InitializeAsync();
        // A new view model starts without the cooldown. It only learns about it when the server
        // refuses its slay, and after that the button shows the remaining time.
        Assert.Equal("Slay", restored.SlayButtonText);
        await restored.SlayCommand.RunAsync();
        Assert.Equal(("You can slay again in 5 minutes.", "Slay (5m)"), (restored.StatusMessage, restored.SlayButtonText));
    }

    [Fact]
    public async Task StoreLockRefusedDeleteAndRestoreASlot()
    {
        await using var server = await StandIn.StartAsync();
        var viewModel = await server.PairAsync(new { species = "Pachycephalosaurus" });

        await viewModel.StoreCommand.RunAsync();
        Assert.Equal("No active dinosaur", viewModel.Species);
        Assert.Equal((true, "Pachycephalosaurus"), (viewModel.StorageSlots[0].Occupied, viewModel.StorageSlots[0].Species));
        // Slot numbers passed to the storage commands are 1-based; slot 1 is `StorageSlots[0]`.
        await viewModel.LockStorageCommand.RunAsync(1);
        Assert.True(viewModel.StorageSlots[0].Locked);
        await viewModel.DeleteStorageCommand.RunAsync(1);
        // Deleting a locked slot is refused with an error notification, and the dinosaur stays
        // stored.
        Assert.Equal(("Slot 1 is locked; unlock it first.", NotificationKind.Error), Note(viewModel, "storage_delete"));
        Assert.True(viewModel.StorageSlots[0].Occupied);
        // Restoring makes the stored dinosaur active again and empties the slot.
        await viewModel.RestoreCommand.RunAsync(1);
        Assert.Equal("Pachycephalosaurus", viewModel.Species);
        Assert.False(viewModel.StorageSlots[0].Occupied);
    }

    [Fact]
    public async Task OtherActionsShowTheirEffectsAndNotificationsKeepOnlyErrors()
    {
        await using var server = await StandIn.StartAsync();
        var viewModel = await server.PairAsync(new { species = "Tyrannosaurus", grows = 2, primeGrows = 1, coins = 400 });
        // Pairing first leaves a success notification. By the end of the test it is gone.
        Assert.Equal(("This PC is paired successfully.", NotificationKind.Success), Note(viewModel, "pair-device"));
        await viewModel.BuyPrimeGrowCommand.RunAsync();
        var refused = Note(viewModel, "grow-purchase:prime");
        Assert.Equal(NotificationKind.Error, refused.Kind);
        // A prime grow costs 2500 coins and the account has 400, so the purchase is refused as an
        // error.
        Assert.EndsWith("A prime grow costs 2500 coins; you have 400.", refused.Message);

        await viewModel.GrowCommand.RunAsync();
        // A normal grow sets growth to 75 and uses one of the two grows.
        Assert.Equal((75d, 1), (viewModel.Growth, viewModel.GrowBalance));
        // Using the single prime grow brings growth to 100 and marks the dinosaur as prime.
        await viewModel.GrowPrimeCommand.RunAsync("1");
        Assert.Equal((100d, 0, true), (viewModel.Growth, viewModel.PrimeBalance, viewModel.IsPrime));
        await viewModel.ThirstCommand.RunAsync();
        Assert.Equal("100.0%", viewModel.ThirstText);
        await viewModel.PauseCommand.RunAsync();
        Assert.True(viewModel.IsGrowthPaused);
        await viewModel.UnpauseCommand.RunAsync();
        Assert.False(viewModel.IsGrowthPaused);
        await viewModel.RescueCommand.RunAsync();
        Assert.Equal("Tyrannosaurus rescued to Spawn Plains.", Note(viewModel, "rescue").Message);
        await viewModel.TeleportCommand.RunAsync("swamp");
        // Teleporting costs 150 coins (400 becomes 250). The failed prime purchase spent nothing.
        Assert.Equal(("Teleported to Swamp Delta for 150 coins.", 250), (Note(viewModel, "teleport").Message, viewModel.CoinBalance));

        // Success notifications such as pairing and growing are dropped over time, while the error
        // from the refused purchase stays unchanged.
        Assert.DoesNotContain(Notes(viewModel), item => item.Key is "pair-device" or "grow" or "growprime");
        Assert.Equal(refused, Note(viewModel, "grow-purchase:prime"));
    }

    /// <summary>
    /// Throws unless exactly one quest across all periods has the id.
    /// </summary>
    private static QuestEntry Quest(MainViewModel viewModel, string id) =>
        viewModel.QuestPeriods.SelectMany(period => period.Quests).Single(quest => quest.Id == id);

    private static NotificationItem[] Notes(MainViewModel viewModel)
    {
        // Takes a copy of the items while holding the lock that the notification list itself is
        // locked on, so the query runs on a stable array.
        lock (viewModel.Notifications.Items) return [.. viewModel.Notifications.Items];
    }

    private static (string Message, NotificationKind Kind) Note(MainViewModel viewModel, string key)
    {
        // `Single` also checks that each key appears only once.
        var item = Notes(viewModel).Single(entry => entry.Key == key);
        return (item.Message, item.Kind);
    }
}
