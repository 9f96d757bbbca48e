/*
 * Drives the dinosaur marketplace through real view models that are paired against a `StandIn`
 * server. Each seller fills storage and creates listings through its own overlay in `StockAsync`.
 * Later assertions read coins, slots and listing status back after `RefreshCommand`. The tests
 * share the `SettingsScope` collection, so they run one at a time against the process-wide
 * settings folder and API address.
 */
using GalriRix.Models;
using GalriRix.ViewModels;

namespace EclipseOverlay.Tests;

[Collection(SettingsScope.Name)]
public sealed class MarketplaceTests
{
    /// <summary>
    /// Steam id of the default seller. Other sellers use ids that differ only in the last digit.
    /// </summary>
    private const string Seller = "76561190000000001";

    [Fact]
    public async Task SellingListsAStoredDinosaur()
    {
        await using var server = await StandIn.StartAsync();
        // A price of 0 stores the dinosaur in slot 1 without listing it, so the test itself can
        // create the listing.
        await StockAsync(server, Seller, ("Stegosaurus", 0));
        var seller = await server.PairAsync(new { steamId = Seller });
        // Sell mode is opened before the source slot and price are set; the assertion below shows
        // the mode is still active afterwards.
        await seller.ShowMarketplaceSellCommand.RunAsync();
        seller.MarketplaceSourceSlot = 1;
        seller.MarketplacePrice = "2500";
        await seller.CreateMarketplaceListingCommand.RunAsync();

        Assert.True(seller.IsMarketplaceSellMode);
        Assert.Equal("The dinosaur marketplace listing was created.", seller.StatusMessage);
        var listing = Assert.Single(seller.MyMarketplaceListings);
        // `SellerSlot` is 1-based like `MarketplaceSourceSlot`, while `StorageSlots` is indexed
        // from 0.
        Assert.Equal(("active", 2500, 1, "Stegosaurus", true), (listing.Status, listing.Price, listing.SellerSlot, listing.Species, listing.CanCancel));
    }

    [Fact]
    public async Task BuyingMovesTheDinosaurAndTheCoins()
    {
        await using var server = await StandIn.StartAsync();
        await StockAsync(server, Seller, ("Stegosaurus", 2000));
        // Pairing again for the same steam id gives the seller a fresh view model that shows the
        // listing created in `StockAsync`.
        var seller = await server.PairAsync(new { steamId = Seller, coins = 1000 });
        var buyer = await server.PairAsync(new { name = "Bea", coins = 5000 });
        await buyer.ShowMarketplaceBuyCommand.RunAsync();
        buyer.MarketplaceDestinationSlot = 3;
        // Destination slot 3 corresponds to `StorageSlots[2]` in the assertion below.
        await buyer.BuyMarketplaceListingCommand.RunAsync(Assert.Single(buyer.MarketplaceListings));
        // The seller's view model does not change when the buyer acts, so it must refresh to see
        // the sale.
        await seller.RefreshCommand.RunAsync();

        Assert.True(buyer.IsMarketplaceBuyMode);
        Assert.Equal("Purchase complete. The dinosaur is stored in slot 3.", buyer.StatusMessage);
        // The buyer pays the full 2000 price: 5000 - 2000 = 3000.
        Assert.Equal((3000, "Stegosaurus"), (buyer.CoinBalance, buyer.StorageSlots[2].Species));
        Assert.Equal("completed", Assert.Single(buyer.MarketplacePurchases).Status);
        // The seller gains only 1900 of the 2000 price (1000 becomes 2900), so 100 is kept back.
        // The source slot is emptied.
        Assert.Equal((2900, false), (seller.CoinBalance, seller.StorageSlots[0].Occupied));
        Assert.Equal("sold", Assert.Single(seller.MyMarketplaceListings).Status);
    }

    [Fact]
    public async Task CancellingFreesTheSlot()
    {
        await using var server = await StandIn.StartAsync();
        await StockAsync(server, Seller, ("Stegosaurus", 2000));
        var seller = await server.PairAsync(new { steamId = Seller });
        await seller.CancelMarketplaceListingCommand.RunAsync(Assert.Single(seller.MyMarketplaceListings));
        // The message is read before refreshing, because the refresh can replace `StatusMessage`.
        var message = seller.StatusMessage;
        await seller.RefreshCommand.RunAsync();

        Assert.Equal("Cancellation queued; your Stegosaurus returns to slot 1 when the game server confirms.", message);
        Assert.Equal("cancelled", Assert.Single(seller.MyMarketplaceListings).Status);
        // After the refresh the listing shows as cancelled and slot 1 can be listed again.
        Assert.True(seller.StorageSlots[0].CanList);
    }

    [Fact]
    public async Task BrowsingFiltersSortsAndPages()
    {
        await using var server = await StandIn.StartAsync();
        // The buyer is paired before any stock exists, so the listings only appear after
        // `RefreshMarketplaceCommand`.
        var buyer = await server.PairAsync(new { name = "Bea" });
        await StockAsync(server, Seller, ("Tyrannosaurus", 900), ("Stegosaurus", 300), ("Triceratops", 700));
        await StockAsync(server, "76561190000000002", ("Tyrannosaurus", 1500), ("Allosaurus", 200), ("Maiasaura", 450));
        await StockAsync(server, "76561190000000003", ("Omniraptor", 150));
        await buyer.RefreshMarketplaceCommand.RunAsync();
        // Seven listings with six per page give two pages, and the first page holds six.
        Assert.Equal((7, 6, 2), (buyer.MarketplaceListings.Length, buyer.PagedMarketplaceListings.Length, buyer.MarketplaceTotalPages));

        buyer.MarketplaceSortOption = MainViewModel.MarketplaceSortPriceLow;
        // Sorting applies to the whole set before paging, so the cheapest six fill page 1 and the
        // 1500 listing lands alone on page 2.
        Assert.Equal([150, 200, 300, 450, 700, 900], Prices(buyer.PagedMarketplaceListings));
        await buyer.NextMarketplacePageCommand.RunAsync();
        Assert.Equal(2, buyer.MarketplacePage);
        Assert.Equal([1500], Prices(buyer.PagedMarketplaceListings));
        await buyer.PreviousMarketplacePageCommand.RunAsync();
        Assert.Equal(1, buyer.MarketplacePage);

        // The search uses the catalog's alias rules, so "Rex" finds both Tyrannosaurus listings
        // (900 and 1500).
        buyer.MarketplaceSearchText = "Rex";
        Assert.Equal([900, 1500], Prices(buyer.FilteredMarketplaceListings));
        buyer.MarketplaceSearchText = string.Empty;
        // Stegosaurus, Maiasaura and Triceratops are the herbivores: 300, 450 and 700 in price
        // order.
        buyer.MarketplaceDietFilter = "Herbivore";
        Assert.Equal([300, 450, 700], Prices(buyer.FilteredMarketplaceListings));
        // "All diets" clears the diet filter so that only the species filter applies.
        buyer.MarketplaceDietFilter = "All diets";
        buyer.MarketplaceSpeciesFilter = "Allosaurus";
        Assert.Equal([200], Prices(buyer.FilteredMarketplaceListings));
    }

    [Fact]
    public async Task RefusesBadPriceFullStorageAndDisabledMarketplace()
    {
        await using var server = await StandIn.StartAsync();
        await StockAsync(server, Seller, ("Stegosaurus", 2000));
        // Ten unlisted dinosaurs fill every storage slot of the second seller, who therefore has
        // nowhere to put a purchase.
        await StockAsync(server, "76561190000000002", Enumerable.Repeat(("Troodon", 0), 10).ToArray());
        var full = await server.PairAsync(new { steamId = "76561190000000002" });
        full.MarketplaceSourceSlot = 1;
        full.MarketplacePrice = "99";
        // 99 is below the accepted price range. 1000001 is above it, and 100 is the lowest value
        // these tests show being accepted.
        Assert.False(full.CreateMarketplaceListingCommand.CanExecute(null));
        full.MarketplacePrice = "1000001";
        Assert.False(full.CreateMarketplaceListingCommand.CanExecute(null));
        full.MarketplacePrice = "100";
        Assert.True(full.CreateMarketplaceListingCommand.CanExecute(null));

        // With storage full there are no destination slots to offer. Forcing slot 1 anyway still
        // leaves the purchase disabled.
        Assert.Empty(full.MarketplaceDestinationSlots);
        full.MarketplaceDestinationSlot = 1;
        // The single listing visible here is the other seller's Stegosaurus, because the Troodons
        // were never listed.
        Assert.False(full.BuyMarketplaceListingCommand.CanExecute(Assert.Single(full.MarketplaceListings)));

        // Turning the marketplace off on the server takes effect on the next refresh: the listings
        // are emptied and the marketplace refresh command is disabled.
        server.State.MarketplaceEnabled = false;
        await full.RefreshCommand.RunAsync();
        Assert.Equal("The dinosaur marketplace is currently disabled.", full.MarketplaceAvailabilityText);
        Assert.Empty(full.MarketplaceListings);
        Assert.False(full.RefreshMarketplaceCommand.CanExecute(null));
    }

    /// <summary>
    /// Projects listings to their prices, so that order and filtering can be compared as integer
    /// arrays.
    /// </summary>
    private static int[] Prices(IEnumerable<MarketplaceListing> listings) => listings.Select(listing => listing.Price).ToArray();

    // Stocking through the seller's own overlay: each dinosaur is made in game, stored in slots 1, 2, ... and listed when a price is given.
    private static async Task StockAsync(StandIn server, string steamId, params (string Species, int Price)[] dinosaurs)
    {
        // Pairs one overlay for the seller and reuses it for every dinosaur in the list.
        var owner = await server.PairAsync(new { steamId });
        // `Index` gives a 0-based position that picks the storage slot. The marketplace slot is
        // that position + 1.
        foreach (var (index, (species, price)) in dinosaurs.Index())
        {
            // Puts the next species in game for this steam id, so that `StoreCommand` has an
            // active dinosaur to store.
            await server.LinkAsync(new { steamId, species });
            await owner.StoreCommand.RunAsync();
            Assert.Equal(species, owner.StorageSlots[index].Species);
            if (price == 0) continue;
            owner.MarketplaceSourceSlot = index + 1;
            owner.MarketplacePrice = price.ToString();
            await owner.CreateMarketplaceListingCommand.RunAsync();
            // Fails fast when a listing is refused, instead of letting a later assertion fail for
            // a less obvious reason.
            Assert.Equal("The dinosaur marketplace listing was created.", owner.StatusMessage);
        }
    }
}
