// Part of the in-memory stand-in of the Eclipse UI API (not the real game server): its players, dinosaurs, actions, listings and admin state.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace EclipseApi;

public sealed class StubState(StubOptions options)
{
    internal const string FeedUrl = "https://ui-api.eclipse-rp.com/updates/stable/win-x64/";
    internal const string ServerId = "eclipse-stand-in";
    internal const int NormalGrowPrice = 500;
    internal const int PrimeGrowPrice = 2500;
    internal const int FeeBps = 500;
    internal const long ListingDurationMs = 604_800_000;
    internal const int MaxActiveListings = 3;
    internal const int MinimumPrice = 100;
    internal const int MaximumPrice = 1_000_000;

    internal static readonly string[] Permissions =
        ["admin.players.read", "admin.grants.write", "admin.balances.adjust", "admin.actions.write", "admin.access.manage", "admin.config.manage"];

    internal static readonly string[] ActionTypes =
        ["grow", "growprime", "hungry", "thirst", "slay", "pause", "unpause", "skin_select", "skin_custom", "skin_apply", "storage_list",
         "storage_store", "storage_restore", "storage_delete", "storage_lock", "teleport", "rescue", "state_refresh"];

    internal static readonly string[] NeedsDinosaur =
        ["grow", "growprime", "hungry", "thirst", "slay", "pause", "unpause", "skin_select", "skin_custom", "skin_apply", "storage_store", "teleport", "rescue"];

    internal static readonly (string Name, string[] Colors)[] Palettes =
    [
        ("magmatiger", ["#1A0A05", "#FF4500", "#FF8C00", "#2B1B17", "#FFD27F", "#8B0000"]),
        ("aurora", ["#0B1D3A", "#3DDC97", "#46B1C9", "#623CEA", "#E0F7FA", "#1B998B"]),
        ("peacock", ["#004E64", "#00A5CF", "#25A18E", "#7AE582", "#9FFFCB", "#2E294E"]),
        ("deepsea", ["#001F3F", "#003F5C", "#2F4B7C", "#00B4D8", "#90E0EF", "#03045E"]),
        ("galaxy", ["#0D0221", "#261447", "#6A0572", "#AB83A1", "#F5D0FE", "#3C096C"]),
        ("gold", ["#3D2B1F", "#B8860B", "#DAA520", "#FFD700", "#FFF8DC", "#8B6914"])
    ];

    internal static readonly (string Id, string Name, int Cost)[] Destinations =
        [("spawn", "Spawn Plains", 0), ("swamp", "Swamp Delta", 150), ("north-lake", "North Lake", 250), ("volcano", "Volcano Ridge", 500)];

    internal static readonly QuestDef[] Quests =
    [
        new("restore-food", "daily", "Restore food", "Refill your dinosaur's food once.", 1, ["hungry"], 150, 0, 0),
        new("restore-water", "daily", "Restore water", "Refill your dinosaur's water once.", 1, ["thirst"], 150, 0, 0),
        new("grow-up", "weekly", "Grow up", "Use normal or Prime grows three times.", 3, ["grow", "growprime"], 0, 1, 0)
    ];

    internal static readonly (string Key, int Min, int Max, int Default)[] SettingBounds =
    [
        ("max_grows_per_grant", 1, 10_000, 100), ("max_prime_grows_per_grant", 1, 10_000, 100), ("max_coins_per_grant", 1, 100_000_000, 1_000_000),
        ("max_grows_exact_balance", 1, 10_000_000, 100_000), ("max_prime_grows_exact_balance", 1, 10_000_000, 100_000),
        ("max_coins_exact_balance", 1, 2_000_000_000, 100_000_000), ("minimum_audit_reason_length", 3, 100, 3),
        ("directory_search_result_limit", 10, 100, 50), ("audit_display_limit", 10, 100, 40)
    ];

    public string MinimumOverlayVersion { get; set; } = options.MinimumOverlayVersion;
    public int SlayCooldownMs { get; set; } = options.SlayCooldownMs;
    public bool MarketplaceEnabled { get; set; } = options.MarketplaceEnabled;

    internal Dictionary<string, Player> Players { get; } = [];
    internal Dictionary<string, string> Codes { get; } = [];
    internal Dictionary<string, string> Sessions { get; } = [];
    internal List<ActionItem> Actions { get; } = [];
    internal List<Listing> Listings { get; } = [];
    internal List<Purchase> Purchases { get; } = [];
    internal Dictionary<string, Assignment> Assignments { get; } = [];
    internal List<AuditItem> Audit { get; } = [];
    internal List<BalancePreview> Previews { get; } = [];
    internal Dictionary<string, BalancePreview> AppliedKeys { get; } = [];
    internal Dictionary<string, int> Settings { get; } = SettingBounds.ToDictionary(bound => bound.Key, bound => bound.Default);
    internal long? SettingsUpdatedAt { get; set; }
    internal string? SettingsUpdatedBy { get; set; }
    internal int MemberPowerPercent { get; set; } = 100;
    internal decimal SourceDamageMultiplier { get; set; } = 1m;

    internal static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    internal static string NewId(string prefix) => prefix + "_" + Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();

    internal static string[] PermissionsOf(string role) => role switch
    {
        "owner" => Permissions,
        "admin" => Permissions[..4],
        "support" => [Permissions[0], Permissions[3]],
        _ => []
    };

    internal static (string Key, long Start, long End) Period(string scope)
    {
        var today = DateTime.UtcNow.Date;
        if (scope == "daily") return ("daily-" + today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), Ms(today), Ms(today.AddDays(1)));
        var monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
        return (FormattableString.Invariant($"weekly-{ISOWeek.GetYear(today)}-W{ISOWeek.GetWeekOfYear(today):00}"), Ms(monday), Ms(monday.AddDays(7)));
    }

    private static long Ms(DateTime utc) => new DateTimeOffset(utc, TimeSpan.Zero).ToUnixTimeMilliseconds();

    internal Dictionary<string, object?> Policy(string? current)
    {
        var minimum = ParseVersion(MinimumOverlayVersion);
        var reported = string.IsNullOrWhiteSpace(current) ? null : ParseVersion(current);
        var required = reported is not null && reported < minimum;
        var latest = reported is not null && reported > minimum ? reported : minimum;
        return new()
        {
            ["ok"] = true, ["latestVersion"] = latest.ToString(3), ["currentVersion"] = current, ["minimumVersion"] = minimum.ToString(3),
            ["updateAvailable"] = required, ["updateRequired"] = required, ["feedUrl"] = FeedUrl, ["installerUrl"] = FeedUrl + "EclipseOverlay-Setup.exe"
        };
    }

    private static Version ParseVersion(string text) =>
        Version.TryParse(text.Trim(), out var version) ? new Version(version.Major, version.Minor, Math.Max(0, version.Build)) : new Version(0, 0, 0);

    internal Player? Authenticate(HttpContext context) =>
        Sessions.TryGetValue(context.Request.Headers["X-Player-Token"].ToString(), out var steamId) ? Players.GetValueOrDefault(steamId) : null;

    internal int Setting(string key) => Settings[key];

    internal ActionItem? Queue(Player player, string type, Body payload, string? listingId = null)
    {
        if (Actions.Any(action => action.SteamId == player.SteamId && action.Open)) return null;
        var item = new ActionItem { SteamId = player.SteamId, Type = type, Payload = payload, ListingId = listingId };
        Actions.Add(item);
        return item;
    }

    internal void Tick(Player player)
    {
        foreach (var action in Actions.Where(action => action.SteamId == player.SteamId && action.Open).ToList())
        {
            if (action.Status == "queued")
            {
                action.Status = "claimed";
                continue;
            }
            action.Result = Execute(player, action);
            action.Status = action.Result.Ok ? "succeeded" : "failed";
            player.StateUpdatedAt = Now;
            if (!action.Result.Ok) continue;
            foreach (var quest in Quests.Where(quest => quest.Types.Contains(action.Type)))
            {
                var key = Period(quest.Scope).Key + "/" + quest.Id;
                player.QuestProgress[key] = Math.Min(quest.Target, player.QuestProgress.GetValueOrDefault(key) + 1);
            }
        }
        foreach (var purchase in Purchases.Where(purchase => purchase.BuyerSteamId == player.SteamId && purchase.Open).ToList())
            Advance(purchase);
    }

    private Outcome Execute(Player player, ActionItem action)
    {
        var dino = player.Dino;
        var payload = action.Payload;
        var slot = payload.Int("slot") is { } number && number is >= 1 and <= 10 ? player.Slots[number - 1] : null;
        if (dino is null && NeedsDinosaur.Contains(action.Type)) return Fail("no_dinosaur", "You have no active dinosaur in game.");
        switch (action.Type)
        {
            case "grow" or "growprime":
                var prime = action.Type == "growprime";
                if ((prime ? player.PrimeGrows : player.Grows) < 1) return Fail("no_grows", prime ? "You have no Prime grows left." : "You have no grows left.");
                if (dino!.Growth >= 100 && (!prime || dino.Prime)) return Fail("fully_grown", $"Your {dino.Species} is already fully grown.");
                if (prime) player.PrimeGrows--;
                else player.Grows--;
                dino.Growth = Math.Min(100, dino.Growth + 25);
                dino.Prime |= prime;
                return Done(FormattableString.Invariant($"{(prime ? "Prime growth" : "Growth")} applied: {dino.Species} is at {dino.Growth:0}%."));
            case "hungry":
                dino!.Hunger = 100;
                return Done("Food restored to 100%.");
            case "thirst":
                dino!.Thirst = 100;
                return Done("Water restored to 100%.");
            case "slay":
                player.Dino = null;
                return Done("Slay requested.");
            case "pause" or "unpause":
                var pause = action.Type == "pause";
                if (dino!.Paused == pause) return Fail("no_change", pause ? "Growth is already paused." : "Growth is not paused.");
                dino.Paused = pause;
                return Done(pause ? "Growth paused." : "Growth resumed.");
            case "skin_select":
                var preset = (payload.Text("preset") ?? string.Empty).Trim().ToLowerInvariant();
                if (Palettes.FirstOrDefault(palette => palette.Name == preset).Colors is not { } colors) return Fail("unknown_preset", $"Unknown skin preset '{preset}'.");
                return Skin(dino!, preset, colors, payload.Int("pattern") ?? 0, $"Preset skin {preset} applied.");
            case "skin_custom":
                var custom = payload.Texts("colors");
                if (custom.Length != 6 || !custom.All(color => Regex.IsMatch(color, "^#[0-9A-Fa-f]{6}$"))) return Fail("invalid_colors", "A custom skin needs six #RRGGBB colours.");
                return Skin(dino!, "custom", custom.Select(color => color.ToUpperInvariant()).ToArray(), payload.Int("pattern") ?? 0, "Custom skin applied.");
            case "skin_apply":
                return Skin(dino!, "discord", dino!.SkinColors, dino.SkinPattern, "Discord skin applied.");
            case "storage_list":
                return Done($"{player.Slots.Count(entry => entry.Dino is not null)} of 10 storage slots occupied.");
            case "storage_store":
                if (player.Slots.FirstOrDefault(entry => entry.Dino is null && !entry.Marketplace) is not { } empty) return Fail("storage_full", "All ten storage slots are occupied.");
                empty.Dino = dino;
                empty.Locked = false;
                player.Dino = null;
                return Done($"{dino!.Species} stored in slot {empty.Number}.");
            case "storage_restore" or "storage_delete" or "storage_lock":
                if (slot?.Dino is not { } stored) return Fail("slot_empty", "That storage slot is empty.");
                if (slot.Marketplace) return Fail("slot_listed", $"Slot {slot.Number} is listed on the marketplace.");
                if (action.Type == "storage_lock")
                {
                    slot.Locked = !slot.Locked;
                    return Done($"Slot {slot.Number} {(slot.Locked ? "locked" : "unlocked")}.");
                }
                if (action.Type == "storage_delete")
                {
                    if (slot.Locked) return Fail("slot_locked", $"Slot {slot.Number} is locked; unlock it first.");
                    slot.Dino = null;
                    return Done($"{stored.Species} deleted from slot {slot.Number}.");
                }
                if (dino is not null) return Fail("dinosaur_active", "Store or slay your current dinosaur before restoring.");
                player.Dino = stored;
                slot.Dino = null;
                slot.Locked = false;
                return Done($"{stored.Species} restored from slot {slot.Number}.");
            case "teleport":
                var id = payload.Text("destinationId");
                if (Destinations.FirstOrDefault(destination => destination.Id == id) is not { Name: not null } target) return Fail("unknown_destination", "Unknown teleport destination.");
                if (player.Coins < target.Cost) return Fail("insufficient_coins", $"Teleporting to {target.Name} costs {target.Cost} coins; you have {player.Coins}.");
                player.Coins -= target.Cost;
                player.Location = target.Id;
                return Done(target.Cost > 0 ? $"Teleported to {target.Name} for {target.Cost} coins." : $"Teleported to {target.Name}.");
            case "rescue":
                dino!.Oxygen = 100;
                player.Location = Destinations[0].Id;
                return Done($"{dino.Species} rescued to {Destinations[0].Name}.");
            case "marketplace_list" or "marketplace_cancel":
                var listing = Listings.First(entry => entry.Id == action.ListingId);
                var source = player.Slots[listing.Slot - 1];
                var cancel = action.Type == "marketplace_cancel";
                source.Marketplace = !cancel;
                listing.Status = cancel ? "cancelled" : "active";
                listing.UpdatedAt = Now;
                return Done(cancel
                    ? $"Listing cancelled; your {listing.Dino.Species} is back in slot {listing.Slot}."
                    : $"{listing.Dino.Species} listed for {listing.Price} coins.");
            default:
                return Done("State refreshed.");
        }
    }

    private static Outcome Skin(Dino dino, string code, string[] colors, int pattern, string message)
    {
        dino.SkinCode = code;
        dino.SkinColors = colors;
        dino.SkinPattern = pattern;
        return Done(message);
    }

    private static Outcome Done(string message) => new(true, "ok", message);

    private static Outcome Fail(string code, string message) => new(false, code, message);

    private void Advance(Purchase purchase)
    {
        purchase.UpdatedAt = Now;
        if (purchase.Status == "held")
        {
            purchase.Status = "delivering";
            return;
        }
        var buyer = Players[purchase.BuyerSteamId];
        var seller = Players[purchase.SellerSteamId];
        var listing = Listings.First(entry => entry.Id == purchase.ListingId);
        var target = buyer.Slots[purchase.TargetSlot - 1];
        listing.UpdatedAt = Now;
        if (target.Dino is not null || target.Marketplace)
        {
            buyer.Coins += purchase.Price;
            listing.Status = "active";
            purchase.Status = "failed";
            purchase.Error = new Failure("destination_occupied", $"Storage slot {purchase.TargetSlot} is no longer empty; the {purchase.Price} coin hold was released.", Now);
            return;
        }
        var source = seller.Slots[listing.Slot - 1];
        target.Dino = listing.Dino;
        target.Locked = true;
        source.Dino = null;
        source.Marketplace = false;
        seller.Coins += purchase.Price - purchase.Fee;
        listing.Status = "sold";
        purchase.Status = "completed";
        purchase.CompletedAt = Now;
    }

    internal string Write(Player actor, Assignment access, string? target, string action, string reason)
    {
        var entry = new AuditItem(NewId("aud"), Now, actor.SteamId, actor.Name, access.Role, target, action, reason);
        Audit.Add(entry);
        return entry.Id;
    }

    internal object PlayerInfo(Player player) => new { steamId = player.SteamId, displayName = player.Name, serverId = ServerId };

    internal object Bank(Player player) => new { ok = true, account = Account(player), code = string.Empty, message = string.Empty };

    internal static object Account(Player player) => new
    {
        tier = player.Tier,
        grow = new { remaining = player.Grows },
        prime = new { remaining = player.PrimeGrows },
        coins = new { balance = player.Coins, multiplier = 1 }
    };

    internal object AccessView(string steamId) => Assignments.GetValueOrDefault(steamId) is { } access
        ? new { enabled = true, role = access.Role, permissions = PermissionsOf(access.Role) }
        : new { enabled = false, role = string.Empty, permissions = Array.Empty<string>() };

    internal object StateView(Player player)
    {
        var dino = player.Dino;
        return new
        {
            online = player.Online, species = dino?.Species ?? string.Empty, growth = dino?.Growth, health = dino?.Health, stamina = dino?.Stamina,
            hunger = dino?.Hunger, thirst = dino?.Thirst, oxygen = dino?.Oxygen, prime = dino?.Prime ?? false, paused = dino?.Paused ?? false,
            storageSlots = player.Slots.Select(slot => new
            {
                slot = slot.Number, occupied = slot.Dino is not null, species = slot.Dino?.Species ?? string.Empty, growth = slot.Dino?.Growth,
                locked = slot.Locked, marketplace = slot.Marketplace, skinCode = slot.Dino?.SkinCode ?? string.Empty,
                skinColors = slot.Dino?.SkinColors ?? [], skinPattern = slot.Dino?.SkinPattern ?? 0, sex = slot.Dino?.Sex ?? string.Empty, prime = slot.Dino?.Prime ?? false
            }),
            skinCode = dino?.SkinCode ?? string.Empty, skinColors = dino?.SkinColors ?? [], skinPattern = dino?.SkinPattern ?? 0
        };
    }

    internal object QuestBoard(Player player) => new
    {
        enabled = true,
        serverTime = Now,
        periods = new[] { "daily", "weekly" }.Select(scope =>
        {
            var (key, start, end) = Period(scope);
            return new
            {
                scope, label = scope == "daily" ? "Daily" : "Weekly", periodKey = key, startsAt = start, endsAt = end,
                quests = Quests.Where(quest => quest.Scope == scope).Select(quest =>
                {
                    var progress = player.QuestProgress.GetValueOrDefault(key + "/" + quest.Id);
                    var claimed = player.QuestClaims.Contains(key + "/" + quest.Id);
                    var completed = progress >= quest.Target;
                    return new
                    {
                        scope, periodKey = key, id = quest.Id, title = quest.Title, description = quest.Description, unit = "count", progress,
                        target = quest.Target, completed, claimed, canClaim = completed && !claimed,
                        claimStatus = claimed ? "claimed" : completed ? "ready" : "in_progress", reward = quest.Reward
                    };
                })
            };
        })
    };

    internal object MarketplaceConfig() => new
    {
        enabled = MarketplaceEnabled, feeBps = FeeBps, listingDurationMs = ListingDurationMs, maxActiveListings = MaxActiveListings,
        minimumPrice = MinimumPrice, maximumPrice = MaximumPrice
    };

    internal static object ActionView(ActionItem action) => new
    {
        id = action.Id, targetSteamId = action.SteamId, type = action.Type, status = action.Status, createdAt = action.CreatedAt,
        expiresAt = action.CreatedAt + 300_000, result = action.Result
    };

    internal object ListingView(Listing listing, Player viewer)
    {
        var mine = listing.SellerSteamId == viewer.SteamId;
        var dino = listing.Dino;
        return new
        {
            id = listing.Id, sellerName = listing.SellerName, sellerSlot = mine ? listing.Slot : (int?)null, feeBps = listing.FeeBps, price = listing.Price,
            status = listing.Status, species = dino.Species, growth = dino.Growth, skinCode = dino.SkinCode, skinColors = dino.SkinColors,
            skinPattern = dino.SkinPattern, prime = dino.Prime, sex = dino.Sex, createdAt = listing.CreatedAt, expiresAt = listing.CreatedAt + ListingDurationMs,
            updatedAt = listing.UpdatedAt, canBuy = MarketplaceEnabled && !mine && listing.Status == "active", canCancel = mine && listing.Status == "active",
            previewOnly = false, error = listing.Error
        };
    }

    internal static object PurchaseView(Purchase purchase, Player viewer)
    {
        var buyer = purchase.BuyerSteamId == viewer.SteamId;
        return new
        {
            id = purchase.Id, listingId = purchase.ListingId, role = buyer ? "buyer" : "seller", status = purchase.Status,
            targetSlot = buyer ? purchase.TargetSlot : (int?)null, price = purchase.Price, fee = purchase.Fee, sellerProceeds = purchase.Price - purchase.Fee,
            createdAt = purchase.CreatedAt, updatedAt = purchase.UpdatedAt, completedAt = purchase.CompletedAt, error = purchase.Error
        };
    }
}

internal sealed record QuestDef(string Id, string Scope, string Title, string Description, double Target, string[] Types, int Coins, int Grows, int PrimeGrows)
{
    internal object Reward => new { coins = Coins, grows = Grows, primeGrows = PrimeGrows };
}

internal sealed record Outcome(bool Ok, string Code, string Message);

internal sealed record Failure(string Code, string Message, long At);

internal sealed record AuditItem(string Id, long At, string? ActorSteamId, string ActorName, string? ActorRole, string? TargetSteamId, string Action, string Reason);

internal sealed class Dino
{
    public string Species { get; set; } = string.Empty;
    public double Growth { get; set; }
    public double Health { get; set; } = 100;
    public double Stamina { get; set; } = 100;
    public double Hunger { get; set; } = 60;
    public double Thirst { get; set; } = 60;
    public double Oxygen { get; set; } = 100;
    public bool Prime { get; set; }
    public bool Paused { get; set; }
    public string Sex { get; set; } = RandomNumberGenerator.GetInt32(2) == 0 ? "Male" : "Female";
    public string SkinCode { get; set; } = string.Empty;
    public string[] SkinColors { get; set; } = [];
    public int SkinPattern { get; set; }
}

internal sealed class Slot
{
    public int Number { get; init; }
    public Dino? Dino { get; set; }
    public bool Locked { get; set; }
    public bool Marketplace { get; set; }
}

internal sealed class Player
{
    public string SteamId { get; init; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public Dino? Dino { get; set; }
    public Slot[] Slots { get; } = Enumerable.Range(1, 10).Select(number => new Slot { Number = number }).ToArray();
    public string Tier { get; set; } = "standard";
    public int Grows { get; set; }
    public int PrimeGrows { get; set; }
    public int Coins { get; set; }
    public bool Online { get; set; } = true;
    public string Location { get; set; } = "spawn";
    public long SlayCooldownUntil { get; set; }
    public long StateUpdatedAt { get; set; } = StubState.Now;
    public long VoiceUntil { get; set; }
    public Dictionary<string, (string Type, int Cost)> GrowPurchases { get; } = [];
    public Dictionary<string, double> QuestProgress { get; } = [];
    public HashSet<string> QuestClaims { get; } = [];
}

internal sealed class ActionItem
{
    public string Id { get; } = StubState.NewId("act");
    public string SteamId { get; init; } = string.Empty;
    public string Type { get; init; } = string.Empty;
    public Body Payload { get; init; } = Body.Empty;
    public string? ListingId { get; init; }
    public string Status { get; set; } = "queued";
    public long CreatedAt { get; } = StubState.Now;
    public Outcome? Result { get; set; }
    public bool Open => Status is "queued" or "claimed";
}

internal sealed class Listing
{
    public string Id { get; } = StubState.NewId("lst");
    public string SellerSteamId { get; init; } = string.Empty;
    public string SellerName { get; init; } = string.Empty;
    public int Slot { get; init; }
    public int Price { get; init; }
    public int FeeBps { get; init; }
    public Dino Dino { get; init; } = new();
    public string Status { get; set; } = "pending";
    public long CreatedAt { get; } = StubState.Now;
    public long UpdatedAt { get; set; } = StubState.Now;
    public Failure? Error { get; set; }
}

internal sealed class Purchase
{
    public string Id { get; } = StubState.NewId("pur");
    public string ListingId { get; init; } = string.Empty;
    public string BuyerSteamId { get; init; } = string.Empty;
    public string SellerSteamId { get; init; } = string.Empty;
    public int TargetSlot { get; init; }
    public int Price { get; init; }
    public int Fee { get; init; }
    public string Status { get; set; } = "held";
    public long CreatedAt { get; } = StubState.Now;
    public long UpdatedAt { get; set; } = StubState.Now;
    public long? CompletedAt { get; set; }
    public Failure? Error { get; set; }
    public bool Open => Status is "held" or "delivering";
}

internal sealed class Assignment
{
    public string SteamId { get; init; } = string.Empty;
    public string Role { get; init; } = string.Empty;
    public string DisplayName { get; init; } = string.Empty;
    public bool Immutable { get; init; }
    public long? UpdatedAt { get; init; }
    public string? UpdatedBy { get; init; }
}

internal sealed class BalancePreview
{
    public string Id { get; } = StubState.NewId("bpv");
    public string Token { get; } = "abt_" + Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
    public string SteamId { get; init; } = string.Empty;
    public string Operation { get; init; } = string.Empty;
    public string Currency { get; init; } = string.Empty;
    public int Amount { get; init; }
    public int Before { get; set; }
    public int After { get; set; }
    public string Reason { get; set; } = string.Empty;
    public long CreatedAt { get; } = StubState.Now;
    public long ExpiresAt { get; } = StubState.Now + 300_000;
    public decimal? MultiplierBefore { get; set; }
    public decimal? MultiplierAfter { get; set; }
    public string? AuditId { get; set; }
}
