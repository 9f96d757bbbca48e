// Part of the in-memory stand-in of the Eclipse UI API (not the real game server): the marketplace routes.
using static EclipseApi.Api;

namespace EclipseApi;

internal static class MarketplaceRoutes
{
    internal static void Map(WebApplication app, StubState state)
    {
        void MapMarket(string method, string path, Func<Player, HttpContext, Body, Reply> handler) =>
            MapPlayer(app, state, method, path, (player, context, body) => state.MarketplaceEnabled
                ? handler(player, context, body)
                : Error(403, "marketplace_disabled", "The dinosaur marketplace is currently disabled."));

        MapMarket("GET", "/api/v1/marketplace/listings", (player, _, _) => Ok(new
        {
            ok = true,
            listings = state.Listings.Where(listing => listing.Status == "active" && listing.SellerSteamId != player.SteamId)
                .OrderByDescending(listing => listing.CreatedAt).Select(listing => state.ListingView(listing, player))
        }));

        MapMarket("GET", "/api/v1/marketplace/mine", (player, _, _) => Ok(new
        {
            ok = true,
            listings = state.Listings.Where(listing => listing.SellerSteamId == player.SteamId)
                .OrderByDescending(listing => listing.CreatedAt).Select(listing => state.ListingView(listing, player)),
            purchases = state.Purchases.Where(purchase => purchase.BuyerSteamId == player.SteamId || purchase.SellerSteamId == player.SteamId)
                .OrderByDescending(purchase => purchase.CreatedAt).Select(purchase => StubState.PurchaseView(purchase, player))
        }));

        MapMarket("POST", "/api/v1/marketplace/listings/create", (player, _, body) =>
        {
            var number = body.Int("slot") ?? 0;
            var price = body.Int("price") ?? 0;
            if (number is < 1 or > 10 || player.Slots[number - 1] is not { Dino: { } dino, Marketplace: false })
                return Error(400, "validation_failed", "Choose an occupied storage slot that is not already listed.");
            if (price is < StubState.MinimumPrice or > StubState.MaximumPrice)
                return Error(400, "validation_failed", $"The price must be from {StubState.MinimumPrice} to {StubState.MaximumPrice} coins.");
            if (state.Listings.Count(listing => listing.SellerSteamId == player.SteamId && listing.Status is "pending" or "active" or "reserved" or "cancelling") >= StubState.MaxActiveListings)
                return Error(409, "listing_limit", $"You already have {StubState.MaxActiveListings} active listings.");
            var listing = new Listing { SellerSteamId = player.SteamId, SellerName = player.Name, Slot = number, Price = price, FeeBps = StubState.FeeBps, Dino = dino };
            if (state.Queue(player, "marketplace_list", Body.Empty, listing.Id) is not { } action)
                return Busy;
            state.Listings.Add(listing);
            return Ok(new { ok = true, created = true, listing = state.ListingView(listing, player), actionId = action.Id });
        });

        MapMarket("POST", "/api/v1/marketplace/listings/cancel", (player, _, body) =>
        {
            var id = body.Text("listingId");
            if (state.Listings.FirstOrDefault(listing => listing.Id == id && listing.SellerSteamId == player.SteamId) is not { } listing)
                return Error(404, "not_found", "You have no listing with that id.");
            if (listing.Status != "active") return Error(409, "listing_not_active", $"This listing is {listing.Status} and cannot be cancelled.");
            if (state.Queue(player, "marketplace_cancel", Body.Empty, listing.Id) is not { } action)
                return Busy;
            listing.Status = "cancelling";
            listing.UpdatedAt = StubState.Now;
            return Ok(new
            {
                ok = true, created = true, listing = state.ListingView(listing, player), actionId = action.Id,
                message = $"Cancellation queued; your {listing.Dino.Species} returns to slot {listing.Slot} when the game server confirms."
            });
        });

        MapMarket("POST", "/api/v1/marketplace/purchase", (player, _, body) =>
        {
            var id = body.Text("listingId");
            var number = body.Int("destinationSlot") ?? 0;
            if (state.Listings.FirstOrDefault(listing => listing.Id == id) is not { } listing) return Error(404, "not_found", "Unknown listing.");
            if (listing.Status != "active") return Error(409, "listing_unavailable", $"This listing is {listing.Status}.");
            if (listing.SellerSteamId == player.SteamId) return Error(400, "validation_failed", "You cannot buy your own listing.");
            if (number is < 1 or > 10 || player.Slots[number - 1] is not { Dino: null, Marketplace: false })
                return Error(400, "validation_failed", "Choose an empty storage slot for the dinosaur.");
            if (player.Coins < listing.Price) return Error(409, "insufficient_coins", $"This dinosaur costs {listing.Price} coins; you have {player.Coins}.");
            player.Coins -= listing.Price;
            listing.Status = "reserved";
            listing.UpdatedAt = StubState.Now;
            var purchase = new Purchase
            {
                ListingId = listing.Id, BuyerSteamId = player.SteamId, SellerSteamId = listing.SellerSteamId, TargetSlot = number,
                Price = listing.Price, Fee = (int)((long)listing.Price * listing.FeeBps / 10_000)
            };
            state.Purchases.Add(purchase);
            return Ok(new { ok = true, created = true, purchase = StubState.PurchaseView(purchase, player) });
        });

        MapMarket("GET", "/api/v1/marketplace/purchase", (player, context, _) =>
            state.Purchases.FirstOrDefault(purchase => purchase.Id == Query(context, "id") && (purchase.BuyerSteamId == player.SteamId || purchase.SellerSteamId == player.SteamId)) is { } found
                ? Ok(new { ok = true, purchase = StubState.PurchaseView(found, player) })
                : Error(404, "not_found", "Unknown purchase id."));
    }
}
