// Part of the in-memory stand-in of the Eclipse UI API (not the real game server): the admin routes.
using static EclipseApi.Api;

namespace EclipseApi;

internal static class AdminRoutes
{
    private static readonly Dictionary<string, string> CurrencyKeys = new() { ["grows"] = "grows", ["primegrows"] = "prime_grows", ["coins"] = "coins" };

    internal static void Map(WebApplication app, StubState state)
    {
        Reply? ReasonProblem(string? reason) => (reason ?? string.Empty).Trim().Length < state.Setting("minimum_audit_reason_length")
            ? Error(400, "validation_failed", $"An audit reason of at least {state.Setting("minimum_audit_reason_length")} characters is required.")
            : null;

        Player? Target(Body body) => state.Players.GetValueOrDefault(body.Text("identity")?.Trim() ?? string.Empty);

        Reply Unknown() => Error(404, "not_found", "No player with that SteamID is known.");

        MapAdmin(app, state, "GET", "/admin/api/v1/bootstrap", null, (player, access, _, _) =>
        {
            var read = StubState.PermissionsOf(access.Role).Contains("admin.players.read");
            return Ok(new
            {
                ok = true,
                access = state.AccessView(player.SteamId),
                dashboard = Dashboard(state),
                players = read ? Directory(state, string.Empty, string.Empty, "identity", false, state.Setting("directory_search_result_limit")).Players : [],
                audit = read ? Enumerable.Reverse(state.Audit).Take(state.Setting("audit_display_limit")).ToArray() : [],
                assignments = Assignments(state),
                settings = SettingsView(state)
            });
        });

        MapAdmin(app, state, "GET", "/admin/api/v1/players", "admin.players.read", (_, _, context, _) =>
        {
            var (players, warning) = Directory(state, Query(context, "search"), Query(context, "role"), Query(context, "sort"),
                Query(context, "desc") == "true", QueryInt(context, "limit", 50));
            return Ok(new { ok = true, players, directoryWarning = warning });
        });

        MapAdmin(app, state, "GET", "/admin/api/v1/player/details", "admin.players.read", (_, _, context, _) =>
        {
            if (state.Players.GetValueOrDefault(Query(context, "identity")) is not { } target) return Unknown();
            return Ok(new
            {
                ok = true, player = Summary(state, target), state = state.StateView(target), bank = state.Bank(target),
                recentActions = state.Actions.Where(action => action.SteamId == target.SteamId).Reverse()
                    .Take(Math.Clamp(QueryInt(context, "limit", 12), 1, 50)).Select(StubState.ActionView)
            });
        });

        MapAdmin(app, state, "GET", "/admin/api/v1/audit", "admin.players.read", (_, _, context, _) =>
        {
            var identity = Query(context, "identity");
            var actor = Query(context, "actor_identity");
            var source = Query(context, "source");
            return Ok(new
            {
                ok = true,
                audit = Enumerable.Reverse(state.Audit)
                    .Where(entry => (identity.Length == 0 || entry.TargetSteamId == identity) && (actor.Length == 0 || entry.ActorSteamId == actor)
                        && entry.Action.StartsWith(source, StringComparison.OrdinalIgnoreCase))
                    .Take(Math.Clamp(QueryInt(context, "limit", 25), 1, 100))
            });
        });

        MapAdmin(app, state, "POST", "/admin/api/v1/grants", "admin.grants.write", (player, access, _, body) =>
        {
            if (Target(body) is not { } target) return Unknown();
            if (ReasonProblem(body.Text("reason")) is { } problem) return problem;
            var grows = body.Int("grows") ?? 0;
            var primeGrows = body.Int("primeGrows") ?? 0;
            var coins = body.Int("coins") ?? 0;
            if (grows < 0 || primeGrows < 0 || coins < 0 || grows + (long)primeGrows + coins == 0 || grows > state.Setting("max_grows_per_grant")
                || primeGrows > state.Setting("max_prime_grows_per_grant") || coins > state.Setting("max_coins_per_grant"))
                return Error(400, "validation_failed", $"A grant needs a positive amount and at most {state.Setting("max_grows_per_grant")} grows, {state.Setting("max_prime_grows_per_grant")} Prime grows and {state.Setting("max_coins_per_grant")} coins.");
            target.Grows += grows;
            target.PrimeGrows += primeGrows;
            target.Coins += coins;
            var auditId = state.Write(player, access, target.SteamId, "grant", body.Text("reason")!.Trim());
            return Ok(new { ok = true, reward = new { grows, primeGrows, coins }, bank = state.Bank(target), auditId });
        });

        MapAdmin(app, state, "POST", "/admin/api/v1/actions", "admin.actions.write", (player, access, _, body) =>
        {
            if (Target(body) is not { } target) return Unknown();
            if (ReasonProblem(body.Text("reason")) is { } problem) return problem;
            var type = body.Text("type")?.Trim().ToLowerInvariant();
            if (type is not ("rescue" or "state_refresh")) return Error(400, "validation_failed", "Admin actions are rescue or state_refresh.");
            var action = new ActionItem { SteamId = target.SteamId, Type = type };
            state.Actions.Add(action);
            state.Write(player, access, target.SteamId, "action." + type, body.Text("reason")!.Trim());
            return Ok(new { ok = true, created = true, action = StubState.ActionView(action) });
        });

        MapAdmin(app, state, "POST", "/admin/api/v1/access/mod", "admin.access.manage", (player, access, _, body) =>
        {
            var steamId = body.Text("identity")?.Trim() ?? string.Empty;
            var role = body.Text("role")?.Trim().ToLowerInvariant();
            if (!PlayerRoutes.IsSteamId(steamId) || role is not ("admin" or "support"))
                return Error(400, "validation_failed", "Give a Steam64 ID and the role admin or support.");
            if (ReasonProblem(body.Text("reason")) is { } problem) return problem;
            if (state.Assignments.GetValueOrDefault(steamId) is { Immutable: true }) return Error(409, "admin_immutable", "The owner's access cannot be changed.");
            var assignment = new Assignment
            {
                SteamId = steamId, Role = role,
                DisplayName = body.Text("displayName")?.Trim() is { Length: > 0 } name ? name : state.Players.GetValueOrDefault(steamId)?.Name ?? string.Empty,
                UpdatedAt = StubState.Now, UpdatedBy = player.SteamId
            };
            state.Assignments[steamId] = assignment;
            state.Write(player, access, steamId, "access.set", body.Text("reason")!.Trim());
            return Ok(new { ok = true, assignment, removed = false });
        });

        MapAdmin(app, state, "POST", "/admin/api/v1/access/remove", "admin.access.manage", (player, access, _, body) =>
        {
            var steamId = body.Text("identity")?.Trim() ?? string.Empty;
            if (state.Assignments.GetValueOrDefault(steamId) is not { } assignment) return Error(404, "not_found", "That account has no admin access.");
            if (assignment.Immutable) return Error(409, "admin_immutable", "The owner's access cannot be removed.");
            if (ReasonProblem(body.Text("reason")) is { } problem) return problem;
            state.Assignments.Remove(steamId);
            state.Write(player, access, steamId, "access.remove", body.Text("reason")!.Trim());
            return Ok(new { ok = true, assignment, removed = true });
        });

        MapAdmin(app, state, "GET", "/admin/api/v1/settings", null, (_, _, _, _) => Ok(new { ok = true, settings = SettingsView(state) }));

        MapAdmin(app, state, "POST", "/admin/api/v1/settings/update", "admin.config.manage", (player, access, _, body) =>
        {
            if (ReasonProblem(body.Text("reason")) is { } problem) return problem;
            var values = new Dictionary<string, int>();
            foreach (var (key, min, max, _) in StubState.SettingBounds)
            {
                if (!body.Has(key)) continue;
                if (body.Long(key) is not { } value || value < min || value > max) return Error(400, "validation_failed", $"{key} must be from {min} to {max}.");
                values[key] = (int)value;
            }
            foreach (var (key, value) in values) state.Settings[key] = value;
            state.SettingsUpdatedAt = StubState.Now;
            state.SettingsUpdatedBy = player.SteamId;
            state.Write(player, access, null, "settings.update", body.Text("reason")!.Trim());
            return Ok(new { ok = true, settings = SettingsView(state) });
        });

        MapAdmin(app, state, "POST", "/admin/api/v1/player/balance/preview", "admin.balances.adjust", (_, _, _, body) =>
        {
            if (Target(body) is not { } target) return Unknown();
            if (ReasonProblem(body.Text("reason")) is { } problem) return problem;
            var operation = body.Text("operation")?.Trim().ToLowerInvariant() ?? string.Empty;
            var currency = body.Text("currency")?.Trim() ?? string.Empty;
            if (operation is not ("grant" or "deduct" or "set") || !CurrencyKeys.TryGetValue(Body.Key(currency), out var stem))
                return Error(400, "validation_failed", "Operation is grant, deduct or set; currency is grows, primeGrows or coins.");
            var limit = state.Setting(operation == "set" ? $"max_{stem}_exact_balance" : $"max_{stem}_per_grant");
            if (body.Int("amount") is not { } amount || amount < (operation == "set" ? 0 : 1) || amount > limit)
                return Error(400, "validation_failed", $"The amount must be from {(operation == "set" ? 0 : 1)} to {limit}.");
            var preview = new BalancePreview { SteamId = target.SteamId, Operation = operation, Currency = currency, Amount = amount, Reason = body.Text("reason")!.Trim() };
            if (Compute(target, preview) is { } error) return error;
            state.Previews.Add(preview);
            return Ok(new { ok = true, preview = PreviewView(preview), account = StubState.Account(target), auditId = string.Empty });
        });

        MapAdmin(app, state, "POST", "/admin/api/v1/player/balance/apply", "admin.balances.adjust", (player, access, context, body) =>
        {
            var key = context.Request.Headers["Idempotency-Key"].ToString().Trim();
            if (key.Length == 0) return Error(400, "validation_failed", "An Idempotency-Key header is required.");
            if (state.AppliedKeys.TryGetValue(key, out var done)) return Ok(Applied(state, done, true));
            var token = body.Text("token");
            if (state.Previews.FirstOrDefault(preview => preview.Token == token && preview.MultiplierBefore is null) is not { } preview)
                return Error(404, "not_found", "Unknown balance preview token.");
            if (preview.AuditId is not null) return Error(409, "preview_used", "This preview was already applied.");
            if (preview.ExpiresAt < StubState.Now) return Error(409, "preview_expired", "This preview expired; create a new one.");
            var target = state.Players[preview.SteamId];
            if (Compute(target, preview) is { } error) return error;
            var stem = CurrencyKeys[Body.Key(preview.Currency)];
            if (stem == "grows") target.Grows = preview.After;
            else if (stem == "coins") target.Coins = preview.After;
            else target.PrimeGrows = preview.After;
            preview.AuditId = state.Write(player, access, target.SteamId, "balance." + preview.Operation, preview.Reason);
            state.AppliedKeys[key] = preview;
            return Ok(Applied(state, preview, false));
        });

        MapAdmin(app, state, "POST", "/admin/api/v1/balance/preview", "admin.config.manage", (_, _, _, body) =>
        {
            var delta = body.Long("memberPowerPercentDelta") ?? 0;
            var multiplier = body.Decimal("sourceDamageMultiplier") ?? state.SourceDamageMultiplier;
            var after = state.MemberPowerPercent + delta;
            if (after is < 0 or > 1000 || multiplier is <= 0 or > 10)
                return Error(400, "validation_failed", "Member power must stay from 0 to 1000% and the source damage multiplier above 0 and at most 10.");
            var preview = new BalancePreview
            {
                Operation = "server_balance", Currency = "member_power_percent", Amount = (int)delta, Before = state.MemberPowerPercent, After = (int)after,
                MultiplierBefore = state.SourceDamageMultiplier, MultiplierAfter = multiplier
            };
            state.Previews.Add(preview);
            return Ok(new { ok = true, preview = PreviewView(preview), auditId = string.Empty });
        });

        MapAdmin(app, state, "POST", "/admin/api/v1/balance/apply", "admin.config.manage", (player, access, _, body) =>
        {
            var id = body.Text("previewId");
            if (state.Previews.FirstOrDefault(preview => preview.Id == id && preview.MultiplierBefore is not null) is not { } preview)
                return Error(404, "not_found", "Unknown balance preview.");
            if (body.Text("confirmation") != preview.Token) return Error(400, "validation_failed", "The confirmation does not match the preview token.");
            if (preview.AuditId is not null) return Ok(Applied(state, preview, true));
            if (preview.ExpiresAt < StubState.Now) return Error(409, "preview_expired", "This preview expired; create a new one.");
            if (ReasonProblem(body.Text("comment")) is { } problem) return problem;
            state.MemberPowerPercent = preview.After;
            state.SourceDamageMultiplier = preview.MultiplierAfter!.Value;
            preview.Reason = body.Text("comment")!.Trim();
            preview.AuditId = state.Write(player, access, null, "game_balance.apply", preview.Reason);
            return Ok(Applied(state, preview, false));
        });
    }

    private static Reply? Compute(Player target, BalancePreview preview)
    {
        var stem = CurrencyKeys[Body.Key(preview.Currency)];
        preview.Before = stem == "grows" ? target.Grows : stem == "coins" ? target.Coins : target.PrimeGrows;
        var after = preview.Operation switch { "grant" => preview.Before + (long)preview.Amount, "deduct" => preview.Before - (long)preview.Amount, _ => preview.Amount };
        if (after is < 0 or > int.MaxValue) return Error(409, "balance_out_of_range", $"The {preview.Currency} balance would become {after}.");
        preview.After = (int)after;
        return null;
    }

    private static object PreviewView(BalancePreview preview) => new
    {
        previewId = preview.Id, steamId = preview.SteamId, operation = preview.Operation, currency = preview.Currency, amount = preview.Amount,
        before = preview.Before, after = preview.After, createdAt = preview.CreatedAt, expiresAt = preview.ExpiresAt, token = preview.Token,
        sourceDamageMultiplierBefore = preview.MultiplierBefore, sourceDamageMultiplierAfter = preview.MultiplierAfter
    };

    private static object Applied(StubState state, BalancePreview preview, bool replayed) => new
    {
        ok = true,
        replayed,
        adjustment = new
        {
            steamId = preview.SteamId, operation = preview.Operation, currency = preview.Currency, amount = preview.Amount, before = preview.Before,
            after = preview.After, reason = preview.Reason, sourceDamageMultiplierBefore = preview.MultiplierBefore, sourceDamageMultiplierAfter = preview.MultiplierAfter
        },
        bank = state.Players.TryGetValue(preview.SteamId, out var target) ? state.Bank(target) : new { ok = false, code = "server_wide", message = "A server-wide change has no bank account." },
        auditId = preview.AuditId
    };

    private static (object[] Players, string Warning) Directory(StubState state, string search, string role, string sort, bool desc, int limit)
    {
        Func<Player, object?> key = Body.Key(sort) switch
        {
            "name" or "displayname" => player => player.Name.ToLowerInvariant(),
            "species" => player => player.Dino?.Species,
            "growth" => player => player.Dino?.Growth,
            "lastaction" or "lastactionat" => player => state.Actions.LastOrDefault(action => action.SteamId == player.SteamId)?.CreatedAt,
            _ => player => player.SteamId
        };
        var matches = state.Players.Values
            .Where(player => search.Length == 0 || player.SteamId.Contains(search, StringComparison.Ordinal) || player.Name.Contains(search, StringComparison.OrdinalIgnoreCase)
                || (player.Dino?.Species ?? string.Empty).Contains(search, StringComparison.OrdinalIgnoreCase))
            .Where(player => role.Length == 0 || string.Equals(state.Assignments.GetValueOrDefault(player.SteamId)?.Role, role, StringComparison.OrdinalIgnoreCase))
            .ToList();
        var ordered = desc ? matches.OrderByDescending(key) : matches.OrderBy(key);
        var shown = Math.Clamp(limit, 1, state.Setting("directory_search_result_limit"));
        return (ordered.Take(shown).Select(player => Summary(state, player)).ToArray(),
            matches.Count > shown ? $"Showing {shown} of {matches.Count} matching players; refine the search." : string.Empty);
    }

    private static object Summary(StubState state, Player player)
    {
        var actions = state.Actions.Where(action => action.SteamId == player.SteamId).ToList();
        return new
        {
            steamId = player.SteamId, discordId = string.Empty, discordName = string.Empty, displayName = player.Name, bankLinked = true,
            paired = state.Sessions.ContainsValue(player.SteamId), online = player.Online, growth = player.Dino?.Growth, prime = player.Dino?.Prime ?? false,
            species = player.Dino?.Species ?? string.Empty, stateUpdatedAt = player.StateUpdatedAt, storageOccupied = player.Slots.Count(slot => slot.Dino is not null),
            activeAction = actions.LastOrDefault(action => action.Open)?.Type, lastActionAt = actions.LastOrDefault()?.CreatedAt
        };
    }

    private static object Dashboard(StubState state)
    {
        var voicePlayers = state.Players.Values.Count(player => player.VoiceUntil > StubState.Now);
        return new
        {
            counts = new
            {
                knownPlayers = state.Players.Count, activeSessions = state.Sessions.Count, onlinePlayers = state.Players.Values.Count(player => player.Online),
                queuedActions = state.Actions.Count(action => action.Status == "queued"), claimedActions = state.Actions.Count(action => action.Status == "claimed"),
                failedActions = state.Actions.Count(action => action.Status == "failed"), activeListings = state.Listings.Count(listing => listing.Status == "active"),
                openPurchases = state.Purchases.Count(purchase => purchase.Open), voicePlayers, adminAccounts = state.Assignments.Count
            },
            servers = new[] { new { id = StubState.ServerId, online = true, version = typeof(StubState).Assembly.GetName().Version?.ToString(3), updatedAt = StubState.Now } },
            services = new object[]
            {
                new { ok = true, label = "Game server online", checkedAt = StubState.Now, playerCount = state.Players.Values.Count(player => player.Online) },
                new { ok = true, label = "Bank linked", checkedAt = StubState.Now, linkedAccounts = state.Players.Count },
                new { ok = true, label = "Voice ready", checkedAt = StubState.Now, playerCount = voicePlayers }
            }
        };
    }

    private static IEnumerable<Assignment> Assignments(StubState state) =>
        state.Assignments.Values.OrderByDescending(assignment => assignment.Immutable).ThenBy(assignment => assignment.SteamId, StringComparer.Ordinal);

    private static Dictionary<string, object?> SettingsView(StubState state)
    {
        var view = StubState.SettingBounds.ToDictionary(
            bound => string.Concat(bound.Key.Split('_').Select((part, index) => index == 0 ? part : char.ToUpperInvariant(part[0]) + part[1..])),
            bound => (object?)state.Setting(bound.Key));
        view["updatedAt"] = state.SettingsUpdatedAt;
        view["updatedBy"] = state.SettingsUpdatedBy;
        return view;
    }
}
