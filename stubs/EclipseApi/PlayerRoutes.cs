// Part of the in-memory stand-in of the Eclipse UI API (not the real game server): the game-side link route and the player routes.
using System.Buffers.Text;
using System.Security.Cryptography;
using static EclipseApi.Api;

namespace EclipseApi;

internal static class PlayerRoutes
{
    internal static void Map(WebApplication app, StubState state)
    {
        Api.Map(app, state, "POST", "/game/link", (_, body) =>
        {
            var steamId = body.Text("steamId")?.Trim() ?? "7656119" + RandomNumberGenerator.GetString("0123456789", 10);
            if (!IsSteamId(steamId)) return Error(400, "validation_failed", "steamId must be a Steam64 ID (17 digits starting 7656119).");
            if (!state.Players.TryGetValue(steamId, out var player))
            {
                player = new Player { SteamId = steamId, Name = "Survivor " + steamId[^4..], Dino = new Dino { Species = "Omniraptor", Growth = 50 }, Grows = 5, PrimeGrows = 1, Coins = 1000 };
                state.Players[steamId] = player;
            }
            if (body.Text("name") is { Length: > 0 } name) player.Name = name.Trim();
            if (body.Text("species") is { } species) player.Dino = species.Trim().Length == 0 ? null : new Dino { Species = species.Trim(), Growth = 50 };
            if (body.Decimal("growth") is { } growth && player.Dino is not null) player.Dino.Growth = (double)Math.Clamp(growth, 0, 100);
            player.Grows = body.Int("grows") ?? player.Grows;
            player.PrimeGrows = body.Int("primeGrows") ?? player.PrimeGrows;
            player.Coins = body.Int("coins") ?? player.Coins;
            player.StateUpdatedAt = StubState.Now;
            if (body.Text("adminRole")?.Trim().ToLowerInvariant() is { Length: > 0 } role)
            {
                if (StubState.PermissionsOf(role).Length == 0) state.Assignments.Remove(steamId);
                else state.Assignments[steamId] = new Assignment
                {
                    SteamId = steamId, Role = role, DisplayName = player.Name, Immutable = role == "owner", UpdatedAt = StubState.Now, UpdatedBy = "game"
                };
            }
            var code = RandomNumberGenerator.GetString("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", 8);
            state.Codes[code] = steamId;
            return Ok(new { ok = true, steamId, code });
        });

        Api.Map(app, state, "GET", "/api/v1/update-policy", (context, _) =>
            Ok(state.Policy(context.Request.Headers["X-Eclipse-Overlay-Version"].ToString())));

        Api.Map(app, state, "POST", "/api/v1/pair", (_, body) =>
        {
            var code = (body.Text("code") ?? string.Empty).Trim().ToUpperInvariant();
            if (!state.Codes.Remove(code, out var steamId) || !state.Players.TryGetValue(steamId, out var player))
                return Error(400, "validation_failed", "That pairing code is unknown or already used. Type !linkui in game chat for a new one.");
            var token = "uio_" + Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(32));
            state.Sessions[token] = steamId;
            return Ok(new { ok = true, token, expiresAt = StubState.Now + 30L * 86_400_000, player = state.PlayerInfo(player) });
        });

        MapPlayer(app, state, "POST", "/api/v1/session/revoke", (_, context, _) =>
            Ok(new { ok = true, revoked = state.Sessions.Remove(context.Request.Headers["X-Player-Token"].ToString()) }));

        MapPlayer(app, state, "GET", "/api/v1/bootstrap", (player, _, _) => Ok(new
        {
            ok = true,
            player = state.PlayerInfo(player),
            server = new
            {
                online = true,
                updatedAt = StubState.Now,
                skinPresets = StubState.Palettes.Select(palette => palette.Name),
                skinPresetPalettes = StubState.Palettes.Select(palette => new { name = palette.Name, colors = palette.Colors }),
                teleportDestinations = StubState.Destinations.Select(destination => new { id = destination.Id, name = destination.Name, costCoins = destination.Cost })
            },
            bank = state.Bank(player),
            growShop = new { enabled = true, normalPrice = StubState.NormalGrowPrice, primePrice = StubState.PrimeGrowPrice, currency = "coins", quantity = 1 },
            quests = state.QuestBoard(player),
            marketplace = state.MarketplaceConfig(),
            admin = state.AccessView(player.SteamId),
            state = state.StateView(player),
            actions = StubState.ActionTypes.Where(type => player.Dino is not null || !StubState.NeedsDinosaur.Contains(type))
        }));

        MapPlayer(app, state, "POST", "/api/v1/actions", (player, _, body) =>
        {
            var type = (body.Text("type") ?? string.Empty).Trim().ToLowerInvariant();
            if (!StubState.ActionTypes.Contains(type)) return Error(400, "validation_failed", $"Unknown action type '{type}'.");
            var remaining = player.SlayCooldownUntil - StubState.Now;
            if (type == "slay" && remaining > 0)
                return new Reply(429, new { ok = false, code = "slay_cooldown", message = $"You can slay again in {(remaining + 59_999) / 60_000} minute(s).", cooldownMs = remaining });
            if (state.Queue(player, type, body.Object("payload")) is not { } action)
                return Busy;
            if (type == "slay") player.SlayCooldownUntil = StubState.Now + state.SlayCooldownMs;
            return Ok(new { ok = true, created = true, action = StubState.ActionView(action), slayCooldownMs = type == "slay" ? state.SlayCooldownMs : (int?)null });
        });

        MapPlayer(app, state, "GET", "/api/v1/action", (player, context, _) =>
            state.Actions.FirstOrDefault(action => action.Id == Query(context, "id") && action.SteamId == player.SteamId) is { } found
                ? Ok(new { ok = true, created = false, action = StubState.ActionView(found) })
                : Error(404, "not_found", "Unknown action id."));

        MapPlayer(app, state, "POST", "/api/v1/grow-shop/purchase", (player, _, body) =>
        {
            var type = body.Text("type")?.Trim().ToLowerInvariant();
            var purchaseId = body.Text("purchaseId")?.Trim();
            if (type is not ("grow" or "prime") || string.IsNullOrEmpty(purchaseId))
                return Error(400, "validation_failed", "A purchase needs type 'grow' or 'prime' and a purchase_id.");
            if (player.GrowPurchases.TryGetValue(purchaseId, out var earlier))
                return Ok(new
                {
                    ok = true, created = false, message = "This purchase was already completed; nothing was charged again.",
                    purchase = new { type = earlier.Type, cost = earlier.Cost, idempotent = true }, bank = state.Bank(player)
                });
            var cost = type == "prime" ? StubState.PrimeGrowPrice : StubState.NormalGrowPrice;
            if (player.Coins < cost) return Error(409, "insufficient_coins", $"A {type} grow costs {cost} coins; you have {player.Coins}.");
            player.Coins -= cost;
            if (type == "prime") player.PrimeGrows++;
            else player.Grows++;
            player.GrowPurchases[purchaseId] = (type, cost);
            return Ok(new
            {
                ok = true, created = true, message = $"Bought one {(type == "prime" ? "Prime" : "normal")} grow for {cost} coins.",
                purchase = new { type, cost, idempotent = false }, bank = state.Bank(player)
            });
        });

        MapPlayer(app, state, "POST", "/api/v1/quests/claim", (player, _, body) =>
        {
            var id = body.Text("questId") ?? body.Text("id");
            if (StubState.Quests.FirstOrDefault(quest => quest.Id == id) is not { } quest) return Error(404, "not_found", "Unknown quest.");
            var period = StubState.Period(quest.Scope).Key;
            if (body.Text("periodKey") is { Length: > 0 } asked && asked != period) return Error(409, "quest_expired", "That quest period has ended.");
            var key = period + "/" + quest.Id;
            var created = !player.QuestClaims.Contains(key);
            if (created && player.QuestProgress.GetValueOrDefault(key) < quest.Target)
                return Error(409, "quest_incomplete", $"Finish '{quest.Title}' before claiming its reward.");
            if (created)
            {
                player.QuestClaims.Add(key);
                player.Coins += quest.Coins;
                player.Grows += quest.Grows;
                player.PrimeGrows += quest.PrimeGrows;
            }
            return Ok(new
            {
                ok = true, created, message = created ? $"Reward for '{quest.Title}' claimed." : $"The reward for '{quest.Title}' was already claimed.",
                reward = quest.Reward, bank = state.Bank(player), quests = state.QuestBoard(player)
            });
        });

        MapPlayer(app, state, "GET", "/api/v1/voice/session", (player, context, _) =>
        {
            player.VoiceUntil = StubState.Now + 3_600_000;
            return Ok(new
            {
                ok = true, enabled = true, url = $"ws://{context.Request.Host}/voice", room = StubState.ServerId + "-proximity", identity = player.SteamId,
                token = "vt_" + Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(24)), expiresAt = player.VoiceUntil
            });
        });

        MapPlayer(app, state, "GET", "/api/v1/voice/proximity", (player, _, _) =>
        {
            var active = player.VoiceUntil > StubState.Now && player.Dino is not null;
            return Ok(new
            {
                ok = true, active, stale = false, radius = 60.0, fullVolumeRadius = 15.0, intervalMs = 250, updatedAt = StubState.Now,
                participants = state.Players.Values
                    .Where(other => active && other != player && other.VoiceUntil > StubState.Now && other.Dino is not null && other.Location == player.Location)
                    .Select(other => new { identity = other.SteamId, volume = 1.0, right = 0.0, up = 0.0, forward = 0.0 })
            });
        });
    }

    internal static bool IsSteamId(string? value) =>
        value is { Length: 17 } && value.StartsWith("7656119", StringComparison.Ordinal) && value.All(char.IsAsciiDigit);
}
