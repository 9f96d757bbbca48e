/*
 * Defines the shapes that JSON responses from the backend are deserialized into with
 * System.Text.Json. They cover the admin dashboard, access, settings, balance adjustments and
 * audit log, plus pairing, bootstrap, quests, the grow shop, voice, storage slots, bank balances
 * and marketplace settings. Responses nest inside one another: a bootstrap response, for example,
 * carries player, server, bank, shop, quest, marketplace and admin-access objects. Properties
 * marked JsonIgnore are computed from the deserialized fields on every read and only supply
 * ready-made text and flags. Initializers give non-nullable reference properties an empty string,
 * an empty array, a new object or a fixed default, so a field absent from the JSON still leaves a
 * usable value.
 */
using System.Text.Json.Serialization;

namespace GalriRix.Models;

/// <summary>
/// One entry of the dashboard's Services list. Label starts as "Status unavailable", so an entry
/// that arrives without a label still reads sensibly.
/// </summary>
public sealed class AdminServiceHealthItem
{
    public bool Ok { get; set; }
    public string Label { get; set; } = "Status unavailable";
    public long? CheckedAt { get; set; }
    public long? LastHeartbeatAt { get; set; }
    public long? AgeMs { get; set; }
    public string? ReadyAt { get; set; }
    public int LinkedAccounts { get; set; }
    public int PlayerCount { get; set; }
    public long? UpdatedAt { get; set; }

    /// <summary>
    /// Picks exactly one detail line by priority. A heartbeat age wins, then a positive
    /// linked-account count, then a positive player count. Only when none of these applies does Ok
    /// choose between the two fixed texts.
    /// </summary>
    [JsonIgnore]
    public string DetailText
    {
        get
        {
            // AgeMs is cut to whole seconds by integer division and floored at zero. For example,
            // 12_345 gives "Heartbeat 12s ago", while -1_500 divides to -1 and shows as 0s.
            if (AgeMs is { } age)
                return $"Heartbeat {Math.Max(0, age / 1000):N0}s ago";

            if (LinkedAccounts > 0)
                return $"{LinkedAccounts:N0} linked accounts";

            if (PlayerCount > 0)
                return $"{PlayerCount:N0} active voice users";

            return Ok ? "Healthy" : "Check service connection";
        }
    }
}

public sealed class AdminServerSummary
{
    public string Id { get; set; } = string.Empty;
    public bool Online { get; set; }
    public string Version { get; set; } = string.Empty;
    public long? UpdatedAt { get; set; }
}

public sealed class AdminDashboardCounts
{
    public int KnownPlayers { get; set; }
    public int ActiveSessions { get; set; }
    public int OnlinePlayers { get; set; }
    public int QueuedActions { get; set; }
    public int ClaimedActions { get; set; }
    public int FailedActions { get; set; }
    public int ActiveListings { get; set; }
    public int OpenPurchases { get; set; }
    public int VoicePlayers { get; set; }
    public int AdminAccounts { get; set; }
}

/// <summary>
/// Top-level dashboard payload. Counts, Servers and Services default to an empty object and empty
/// arrays, so the dashboard can be shown even when the server omits a section.
/// </summary>
public sealed class AdminDashboard
{
    public AdminDashboardCounts Counts { get; set; } = new();
    public AdminServerSummary[] Servers { get; set; } = Array.Empty<AdminServerSummary>();
    public AdminServiceHealthItem[] Services { get; set; } = Array.Empty<AdminServiceHealthItem>();
}

public sealed class AdminAccess
{
    public bool Enabled { get; set; }
    public string Role { get; set; } = string.Empty;
    public string[] Permissions { get; set; } = Array.Empty<string>();

    /// <summary>
    /// Returns false for every permission while Enabled is false, even if Permissions is filled.
    /// The match is exact and case-sensitive, so "Grant" does not satisfy a check for "grant".
    /// </summary>
    public bool Has(string permission) => Enabled && Permissions.Contains(permission, StringComparer.Ordinal);
}

/// <summary>
/// Admin limits whose initializers serve as fallbacks when the server omits a value. All of them
/// fit in int; the largest is 100_000_000 for the exact coin balance. UpdatedAt and UpdatedBy stay
/// null unless the response sets them.
/// </summary>
public sealed class AdminSettings
{
    public int MaxGrowsPerGrant { get; set; } = 100;
    public int MaxPrimeGrowsPerGrant { get; set; } = 100;
    public int MaxCoinsPerGrant { get; set; } = 1_000_000;
    public int MaxGrowsExactBalance { get; set; } = 100_000;
    public int MaxPrimeGrowsExactBalance { get; set; } = 100_000;
    public int MaxCoinsExactBalance { get; set; } = 100_000_000;
    public int MinimumAuditReasonLength { get; set; } = 3;
    public int DirectorySearchResultLimit { get; set; } = 50;
    public int AuditDisplayLimit { get; set; } = 40;
    public long? UpdatedAt { get; set; }
    public string? UpdatedBy { get; set; }
}

public sealed class AdminSettingsResponse
{
    public bool Ok { get; set; }
    public AdminSettings Settings { get; set; } = new();
}

/// <summary>
/// Everything the admin view receives from one call: access, dashboard, player list, audit entries,
/// role assignments and settings, each defaulting to empty.
/// </summary>
public sealed class AdminBootstrapResponse
{
    public bool Ok { get; set; }
    public AdminAccess Access { get; set; } = new();
    public AdminDashboard Dashboard { get; set; } = new();
    public AdminPlayerSummary[] Players { get; set; } = Array.Empty<AdminPlayerSummary>();
    public AdminAuditEntry[] Audit { get; set; } = Array.Empty<AdminAuditEntry>();
    public AdminAssignment[] Assignments { get; set; } = Array.Empty<AdminAssignment>();
    public AdminSettings Settings { get; set; } = new();
}

/// <summary>
/// One row of the admin player directory. DisplayName defaults to "Steam player", and the nullable
/// fields stay null when the server has no state or action to report.
/// </summary>
public sealed class AdminPlayerSummary
{
    public string SteamId { get; set; } = string.Empty;
    public string DiscordId { get; set; } = string.Empty;
    public string DiscordName { get; set; } = string.Empty;
    public string DisplayName { get; set; } = "Steam player";
    public bool BankLinked { get; set; }
    public bool Paired { get; set; }
    public bool Online { get; set; }
    public double? Growth { get; set; }
    public bool Prime { get; set; }
    public string Species { get; set; } = string.Empty;
    public long? StateUpdatedAt { get; set; }
    public int StorageOccupied { get; set; }
    public string? ActiveAction { get; set; }
    public long? LastActionAt { get; set; }

    /// <summary>
    /// Falls back to SteamId only when DisplayName is null, empty or whitespace. The default never
    /// is, so the fallback applies only when the JSON supplies a blank or null name.
    /// </summary>
    [JsonIgnore]
    public string HeaderText => string.IsNullOrWhiteSpace(DisplayName) ? SteamId : DisplayName;

    [JsonIgnore]
    public string StatusText => (Online ? "ONLINE" : "OFFLINE") + "  //  " + (Paired ? "PAIRED" : "NOT PAIRED");

    /// <summary>
    /// A null Growth prints as 0.0 and one decimal is kept. So Species "Raptor", Growth 47.26 and
    /// Prime true give "Raptor  |  47.3%  |  PRIME". With no species, the whole line is replaced by
    /// a fixed message.
    /// </summary>
    [JsonIgnore]
    public string DinosaurText => string.IsNullOrWhiteSpace(Species)
        ? "No active dinosaur state"
        : $"{Species}  |  {Growth ?? 0:0.0}%{(Prime ? "  |  PRIME" : string.Empty)}";

    /// <summary>
    /// The total of 10 is fixed in the text and only StorageOccupied comes from the server, so 3
    /// reads "3/10 storage slots occupied".
    /// </summary>
    [JsonIgnore]
    public string StorageText => $"{StorageOccupied}/10 storage slots occupied";

    /// <summary>
    /// The Discord part appears only when DiscordId is non-blank. DiscordName is printed as it is,
    /// so an empty name still leaves the parentheses with the id.
    /// </summary>
    [JsonIgnore]
    public string IdentityText => string.IsNullOrWhiteSpace(DiscordId)
        ? SteamId
        : $"{SteamId}  //  DISCORD {DiscordName} ({DiscordId})";
}

public sealed class AdminPlayersResponse
{
    public bool Ok { get; set; }
    public AdminPlayerSummary[] Players { get; set; } = Array.Empty<AdminPlayerSummary>();
    public string DirectoryWarning { get; set; } = string.Empty;
}

/// <summary>
/// Result of a balance preview. Preview holds Before and After for the proposed operation along
/// with PreviewId, Token and ExpiresAt. Account is nullable and may be absent.
/// </summary>
public sealed class AdminBalancePreviewResponse
{
    public bool Ok { get; set; }
    public AdminBalancePreview Preview { get; set; } = new();
    public BankAccount? Account { get; set; }
    public string AuditId { get; set; } = string.Empty;
}

public sealed class AdminBalancePreview
{
    public string PreviewId { get; set; } = string.Empty;
    public string SteamId { get; set; } = string.Empty;
    public string Operation { get; set; } = string.Empty;
    public string Currency { get; set; } = string.Empty;
    public int Amount { get; set; }
    public int Before { get; set; }
    public int After { get; set; }
    public long CreatedAt { get; set; }
    public long ExpiresAt { get; set; }
    public string Token { get; set; } = string.Empty;
}

/// <summary>
/// Result of applying a balance change. Replayed is a separate flag the server returns alongside
/// the Adjustment, the refreshed Bank status and the AuditId.
/// </summary>
public sealed class AdminBalanceApplyResponse
{
    public bool Ok { get; set; }
    public bool Replayed { get; set; }
    public AdminBalanceAdjustment Adjustment { get; set; } = new();
    public BankStatus Bank { get; set; } = new();
    public string AuditId { get; set; } = string.Empty;
}

public sealed class AdminBalanceAdjustment
{
    public string SteamId { get; set; } = string.Empty;
    public string Operation { get; set; } = string.Empty;
    public string Currency { get; set; } = string.Empty;
    public int Amount { get; set; }
    public int Before { get; set; }
    public int After { get; set; }
    public string Reason { get; set; } = string.Empty;
}

public sealed class AdminPlayerDetailsResponse
{
    public bool Ok { get; set; }
    public AdminPlayerSummary Player { get; set; } = new();
    public PlayerState? State { get; set; }
    public BankStatus Bank { get; set; } = new();
    public AdminQueuedAction[] RecentActions { get; set; } = Array.Empty<AdminQueuedAction>();
}

public sealed class AdminQueuedAction
{
    public string Id { get; set; } = string.Empty;
    public string TargetSteamId { get; set; } = string.Empty;
    public string Type { get; set; } = string.Empty;
    public string Status { get; set; } = string.Empty;
    public long CreatedAt { get; set; }
    public long ExpiresAt { get; set; }
    public ActionResult? Result { get; set; }

    /// <summary>
    /// Underscores become spaces and both parts are upper-cased. For example, Type "grant_reward"
    /// with Status "queued" gives "GRANT REWARD  //  QUEUED".
    /// </summary>
    [JsonIgnore]
    public string DisplayText => Type.Replace('_', ' ').ToUpperInvariant() + "  //  " + Status.ToUpperInvariant();
}

public sealed class AdminActionResponse
{
    public bool Ok { get; set; }
    public bool Created { get; set; }
    public AdminQueuedAction Action { get; set; } = new();
}

public sealed class AdminGrantResponse
{
    public bool Ok { get; set; }
    public AdminGrantReward Reward { get; set; } = new();
    public BankStatus Bank { get; set; } = new();
    public string AuditId { get; set; } = string.Empty;
}

public sealed class AdminGrantReward
{
    public int Grows { get; set; }
    public int PrimeGrows { get; set; }
    public int Coins { get; set; }
}

public sealed class AdminAuditResponse
{
    public bool Ok { get; set; }
    public AdminAuditEntry[] Audit { get; set; } = Array.Empty<AdminAuditEntry>();
}

public sealed class AdminAuditEntry
{
    public string Id { get; set; } = string.Empty;
    public long At { get; set; }
    public string? ActorSteamId { get; set; }
    public string ActorName { get; set; } = string.Empty;
    public string? ActorRole { get; set; }
    public string? TargetSteamId { get; set; }
    public string Action { get; set; } = string.Empty;
    public string Reason { get; set; } = string.Empty;

    /// <summary>
    /// Recomputed on each read, so it follows the machine's current time zone and culture.
    /// </summary>
    [JsonIgnore]
    public string TimestampText => TryFormatTimestamp();

    /// <summary>
    /// Tries three sources in order: a non-blank ActorName, then ActorSteamId, then the literal
    /// "System" when both are missing.
    /// </summary>
    [JsonIgnore]
    public string ActorText => !string.IsNullOrWhiteSpace(ActorName)
        ? ActorName
        : (ActorSteamId ?? "System");

    /// <summary>
    /// Both dots and underscores become spaces, so "admin.grant_reward" reads "ADMIN GRANT REWARD".
    /// </summary>
    [JsonIgnore]
    public string ActionText => Action.Replace('.', ' ').Replace('_', ' ').ToUpperInvariant();

    private string TryFormatTimestamp()
    {
        try
        {
            // At is read as Unix milliseconds and shifted to local time before formatting as day,
            // abbreviated month name and 24-hour time. At 0 shows 01 Jan 1970, adjusted by the
            // local offset.
            return DateTimeOffset.FromUnixTimeMilliseconds(At).ToLocalTime().ToString("dd MMM HH:mm");
        }
        catch (ArgumentOutOfRangeException)
        {
            // FromUnixTimeMilliseconds throws for values outside the DateTimeOffset range. The
            // catch turns that into "--" so a bad timestamp cannot throw out of the getter.
            return "--";
        }
    }
}

public sealed class AdminAssignment
{
    public string SteamId { get; set; } = string.Empty;
    public string Role { get; set; } = string.Empty;
    public string DisplayName { get; set; } = string.Empty;
    public bool Immutable { get; set; }
    public long? UpdatedAt { get; set; }
    public string? UpdatedBy { get; set; }

    /// <summary>
    /// The role is always upper-cased. The display name segment is dropped when blank, giving for
    /// example "ADMIN  //  7656" instead of an empty middle part.
    /// </summary>
    [JsonIgnore]
    public string DisplayText => string.IsNullOrWhiteSpace(DisplayName)
        ? Role.ToUpperInvariant() + "  //  " + SteamId
        : $"{Role.ToUpperInvariant()}  //  {DisplayName}  //  {SteamId}";
}

public sealed class AdminAccessResponse
{
    public bool Ok { get; set; }
    public AdminAssignment[] Assignments { get; set; } = Array.Empty<AdminAssignment>();
}

public sealed class AdminAccessMutationResponse
{
    public bool Ok { get; set; }
    public AdminAssignment Assignment { get; set; } = new();
    public bool Removed { get; set; }
}

/// <summary>
/// Pairing result: a Token with its ExpiresAt and the player it belongs to.
/// </summary>
public sealed class PairResponse
{
    public bool Ok { get; set; }
    public string Token { get; set; } = string.Empty;
    public long ExpiresAt { get; set; }
    public PlayerInfo Player { get; set; } = new();
}

/// <summary>
/// Only CurrentVersion is nullable; the other strings default to empty when absent. UpdateAvailable
/// and UpdateRequired arrive as separate flags rather than being worked out here.
/// </summary>
public sealed class UpdatePolicyResponse
{
    public bool Ok { get; set; }
    public string LatestVersion { get; set; } = string.Empty;
    public string? CurrentVersion { get; set; }
    public string MinimumVersion { get; set; } = string.Empty;
    public bool UpdateAvailable { get; set; }
    public bool UpdateRequired { get; set; }
    public string FeedUrl { get; set; } = string.Empty;
    public string InstallerUrl { get; set; } = string.Empty;
}

/// <summary>
/// Player-side startup payload. State is nullable, so it is null when the server sends no dinosaur
/// state, while every other section defaults to an empty object or array.
/// </summary>
public sealed class BootstrapResponse
{
    public bool Ok { get; set; }
    public PlayerInfo Player { get; set; } = new();
    public ServerInfo Server { get; set; } = new();
    public BankStatus Bank { get; set; } = new();
    public GrowShop GrowShop { get; set; } = new();
    public QuestBoard Quests { get; set; } = new();
    public MarketplaceConfig Marketplace { get; set; } = new();
    public AdminAccess Admin { get; set; } = new();
    public PlayerState? State { get; set; }
    public string[] Actions { get; set; } = Array.Empty<string>();
}

/// <summary>
/// A claim returns the reward together with refreshed Bank and Quests, so both can be replaced from
/// one response.
/// </summary>
public sealed class ClaimQuestResponse
{
    public bool Ok { get; set; }
    public bool Created { get; set; }
    public string Message { get; set; } = string.Empty;
    public QuestReward Reward { get; set; } = new();
    public BankStatus Bank { get; set; } = new();
    public QuestBoard Quests { get; set; } = new();
}

public sealed class GrowPurchaseResponse
{
    public bool Ok { get; set; }
    public bool Created { get; set; }
    public string Message { get; set; } = string.Empty;
    public GrowPurchase Purchase { get; set; } = new();
    public BankStatus Bank { get; set; } = new();
}

public sealed class GrowPurchase
{
    public string Type { get; set; } = string.Empty;
    public int Cost { get; set; }
    public bool Idempotent { get; set; }
}

/// <summary>
/// When absent, Currency defaults to "coins" and Quantity to 1, while both prices read 0.
/// </summary>
public sealed class GrowShop
{
    public bool Enabled { get; set; }
    public int NormalPrice { get; set; }
    public int PrimePrice { get; set; }
    public string Currency { get; set; } = "coins";
    public int Quantity { get; set; } = 1;
    public string UnavailableReason { get; set; } = string.Empty;
}

public sealed class QuestBoard
{
    public bool Enabled { get; set; }
    public long ServerTime { get; set; }
    public QuestPeriod[] Periods { get; set; } = Array.Empty<QuestPeriod>();
}

public sealed class QuestPeriod
{
    public string Scope { get; set; } = string.Empty;
    public string Label { get; set; } = string.Empty;
    public string PeriodKey { get; set; } = string.Empty;
    public long StartsAt { get; set; }
    public long EndsAt { get; set; }
    public QuestEntry[] Quests { get; set; } = Array.Empty<QuestEntry>();

    [JsonIgnore]
    public string ResetText
    {
        get
        {
            // EndsAt is read as Unix milliseconds and compared with the current UTC time on every
            // read. The text only changes when the property is read again.
            var remaining = DateTimeOffset.FromUnixTimeMilliseconds(EndsAt) - DateTimeOffset.UtcNow;
            if (remaining <= TimeSpan.Zero) return "Resetting...";
            // Each scope uses its own units. An hourly period with 90 s left shows "Resets in 1m".
            // A daily one with 27.5 h left shows "Resets in 27h 30m". Any other scope, with 2 days
            // 3 hours left, shows "Resets in 2d 3h".
            return Scope switch
            {
                "hourly" => $"Resets in {Math.Max(0, (int)remaining.TotalMinutes)}m",
                "daily" => $"Resets in {(int)remaining.TotalHours}h {remaining.Minutes}m",
                _ => $"Resets in {(int)remaining.TotalDays}d {remaining.Hours}h"
            };
        }
    }
}

public sealed class QuestEntry
{
    public string Scope { get; set; } = string.Empty;
    public string PeriodKey { get; set; } = string.Empty;
    public string Id { get; set; } = string.Empty;
    public string Title { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    /// <summary>
    /// Defaults to "count", which falls to the plain number branch of ProgressText.
    /// </summary>
    public string Unit { get; set; } = "count";
    public double Progress { get; set; }
    public double Target { get; set; }
    public bool Completed { get; set; }
    public bool Claimed { get; set; }
    public bool CanClaim { get; set; }
    public string ClaimStatus { get; set; } = string.Empty;
    public QuestReward Reward { get; set; } = new();

    /// <summary>
    /// Progress 3 of Target 4 gives 75. Progress 5 of 4 is clamped to 100. A Target of 0 or below
    /// returns 0 instead of dividing.
    /// </summary>
    [JsonIgnore]
    public double ProgressPercent => Target > 0 ? Math.Clamp(Progress / Target * 100, 0, 100) : 0;

    /// <summary>
    /// Values are rounded to whole numbers for display, so 2.6 of 5 reads "3 / 5". The "seconds"
    /// unit goes through FormatDuration instead.
    /// </summary>
    [JsonIgnore]
    public string ProgressText => Unit switch
    {
        "seconds" => FormatDuration(Progress) + " / " + FormatDuration(Target),
        "locations" => $"{Progress:0} / {Target:0} locations",
        _ => $"{Progress:0} / {Target:0}"
    };

    /// <summary>
    /// Joins only the non-zero parts with " + " and singularises a count of 1. Coins 50 and Grows 1
    /// give "50 coins + 1 normal grow", and an all-zero reward gives an empty string.
    /// </summary>
    [JsonIgnore]
    public string RewardText
    {
        get
        {
            var parts = new List<string>();
            if (Reward.Coins > 0) parts.Add($"{Reward.Coins} coins");
            if (Reward.Grows > 0) parts.Add($"{Reward.Grows} normal grow{(Reward.Grows == 1 ? "" : "s")}");
            if (Reward.PrimeGrows > 0) parts.Add($"{Reward.PrimeGrows} prime grow{(Reward.PrimeGrows == 1 ? "" : "s")}");
            return string.Join(" + ", parts);
        }
    }

    /// <summary>
    /// Claimed is checked first, so a claimed quest never shows "Retry claim". A "failed"
    /// ClaimStatus shows retry even when Completed is false. CanClaim is not consulted here.
    /// </summary>
    [JsonIgnore]
    public string ClaimButtonText
    {
        get
        {
            if (Claimed) return "Claimed";
            if (ClaimStatus == "failed") return "Retry claim";
            return Completed ? "Claim reward" : "In progress";
        }
    }

    private static string FormatDuration(double seconds)
    {
        // Negative input is floored at zero. Hours appear only from one full hour: 5400 gives "1h
        // 30m", while 3599 gives "59m" because minutes are truncated.
        var time = TimeSpan.FromSeconds(Math.Max(0, seconds));
        return time.TotalHours >= 1
            ? $"{(int)time.TotalHours}h {time.Minutes}m"
            : $"{Math.Max(0, (int)time.TotalMinutes)}m";
    }
}

public sealed class QuestReward
{
    public int Coins { get; set; }
    public int Grows { get; set; }
    public int PrimeGrows { get; set; }
}

public sealed class VoiceSessionResponse
{
    public bool Ok { get; set; }
    public bool Enabled { get; set; }
    public string Url { get; set; } = string.Empty;
    public string Room { get; set; } = string.Empty;
    public string Identity { get; set; } = string.Empty;
    public string Token { get; set; } = string.Empty;
    public long ExpiresAt { get; set; }
}

/// <summary>
/// Participants starts as an empty collection expression. IntervalMs and UpdatedAt are nullable, so
/// an absent value stays distinguishable from zero.
/// </summary>
public sealed class VoiceProximityResponse
{
    public bool Ok { get; set; }
    public bool Active { get; set; }
    public bool Stale { get; set; }
    public double Radius { get; set; }
    public double FullVolumeRadius { get; set; }
    public int? IntervalMs { get; set; }
    public long? UpdatedAt { get; set; }
    public VoiceProximityParticipant[] Participants { get; set; } = [];
}

public sealed class VoiceProximityParticipant
{
    public string Identity { get; set; } = string.Empty;
    public double Volume { get; set; }
    public double Right { get; set; }
    public double Up { get; set; }
    public double Forward { get; set; }
}

/// <summary>
/// DisplayName defaults to "Player" when the server omits it.
/// </summary>
public sealed class PlayerInfo
{
    public string SteamId { get; set; } = string.Empty;
    public string DisplayName { get; set; } = "Player";
    public string ServerId { get; set; } = string.Empty;
}

public sealed class ServerInfo
{
    public bool Online { get; set; }
    public long? UpdatedAt { get; set; }
    public string[] SkinPresets { get; set; } = Array.Empty<string>();
    public SkinPresetPalette[] SkinPresetPalettes { get; set; } = Array.Empty<SkinPresetPalette>();
    public TeleportDestination[] TeleportDestinations { get; set; } = Array.Empty<TeleportDestination>();
}

public sealed class SkinPresetPalette
{
    public string Name { get; set; } = string.Empty;
    public string[] Colors { get; set; } = Array.Empty<string>();
}

public sealed class TeleportDestination
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public int CostCoins { get; set; }

    /// <summary>
    /// Any cost of zero or less is shown as free. Positive costs use N0 grouping in the current
    /// culture, for example "1,500 COINS" under en-US. The newline splits name and price onto two
    /// lines.
    /// </summary>
    [JsonIgnore]
    public string DisplayText => CostCoins <= 0
        ? Name + "\nFREE"
        : $"{Name}\n{CostCoins:N0} COINS";

    /// <summary>
    /// Uses the same zero-or-less test as DisplayText, so the two texts always agree on whether a
    /// destination is free.
    /// </summary>
    [JsonIgnore]
    public string ConfirmationText => CostCoins <= 0
        ? "CLICK AGAIN — TELEPORT FREE"
        : $"CLICK AGAIN — PAY {CostCoins:N0} COINS";
}

/// <summary>
/// The vital stats are nullable, so a missing reading stays null rather than becoming 0.
/// </summary>
public sealed class PlayerState
{
    public bool Online { get; set; }
    public string Species { get; set; } = string.Empty;
    public double? Growth { get; set; }
    public double? Health { get; set; }
    public double? Stamina { get; set; }
    public double? Hunger { get; set; }
    public double? Thirst { get; set; }
    public double? Oxygen { get; set; }
    public bool Prime { get; set; }
    public bool Paused { get; set; }
    public StorageSlot[] StorageSlots { get; set; } = Array.Empty<StorageSlot>();
}

public sealed class StorageSlot
{
    public int Slot { get; set; }
    public bool Occupied { get; set; }
    public string Species { get; set; } = string.Empty;
    public double? Growth { get; set; }
    public bool Locked { get; set; }
    public bool Marketplace { get; set; }
    public string SkinCode { get; set; } = string.Empty;
    public string[] SkinColors { get; set; } = Array.Empty<string>();
    public int SkinPattern { get; set; }
    public string[] Mutations { get; set; } = Array.Empty<string>();
    public string Sex { get; set; } = string.Empty;
    public bool Prime { get; set; }
    public bool Elder { get; set; }
    public int ElderStacks { get; set; }

    /// <summary>
    /// An empty slot shows only its number. An occupied one shows species, growth with one decimal
    /// (null as 0.0) and a " [MARKET]" tag when listed, for example "Slot 2: Raptor (55.0%)
    /// [MARKET]".
    /// </summary>
    [JsonIgnore]
    public string DisplayText => Occupied
        ? $"Slot {Slot}: {Species} ({Growth ?? 0:0.0}%){(Marketplace ? " [MARKET]" : "")}"
        : $"Slot {Slot}: Empty";

    /// <summary>
    /// Returns exactly DisplayText, so both always read the same.
    /// </summary>
    [JsonIgnore]
    public string MarketplaceDisplayText => DisplayText;

    [JsonIgnore]
    public string MarketplaceTileTitle => $"STORAGE SLOT {Slot}";

    [JsonIgnore]
    public string DinosaurText => $"{Species}  |  {Growth ?? 0:0.0}%  |  {(string.IsNullOrWhiteSpace(Sex) ? "Sex --" : Sex)}";

    /// <summary>
    /// Delegates to DinosaurCatalog.GetDiet with the slot's species on every read.
    /// </summary>
    [JsonIgnore]
    public string DietText => DinosaurCatalog.GetDiet(Species);

    /// <summary>
    /// The &amp;&amp; short-circuits, so DinosaurPreviewCatalog.Supports is not called for empty
    /// slots.
    /// </summary>
    [JsonIgnore]
    public bool HasDinosaurPreview => Occupied && DinosaurPreviewCatalog.Supports(Species);

    /// <summary>
    /// Marketplace is checked before Locked, so a listed slot reports as listed whatever its lock
    /// state.
    /// </summary>
    [JsonIgnore]
    public string MarketplaceSellStatusText => Marketplace
        ? "Already listed on the marketplace"
        : Locked
            ? "Stored and locked - ready to list"
            : "Stored and ready to list";

    [JsonIgnore]
    public string MarketplaceSellButtonText => Marketplace ? "Already listed" : "Sell this dinosaur";

    [JsonIgnore]
    public string LockText => Locked ? "Unlock" : "Lock";

    /// <summary>
    /// Only deletion also requires the slot to be unlocked. Restore, lock and list need just an
    /// occupied slot that is not on the marketplace.
    /// </summary>
    [JsonIgnore]
    public bool CanDelete => Occupied && !Locked && !Marketplace;

    [JsonIgnore]
    public bool CanRestore => Occupied && !Marketplace;

    [JsonIgnore]
    public bool CanLock => Occupied && !Marketplace;

    [JsonIgnore]
    public bool CanList => Occupied && !Marketplace;
}

/// <summary>
/// Account is nullable, so a failed bank lookup can arrive with just Code and Message.
/// </summary>
public sealed class BankStatus
{
    public bool Ok { get; set; }
    public BankAccount? Account { get; set; }
    public string Code { get; set; } = string.Empty;
    public string Message { get; set; } = string.Empty;
}

/// <summary>
/// Tier defaults to "none" and the three balances to fresh objects, so balances read as zero when
/// absent.
/// </summary>
public sealed class BankAccount
{
    public string Tier { get; set; } = "none";
    public GrowBalance Grow { get; set; } = new();
    public PrimeBalance Prime { get; set; } = new();
    public CoinBalance Coins { get; set; } = new();
}

public sealed class GrowBalance
{
    public int Remaining { get; set; }
    public int Limit { get; set; }
    public int Banked { get; set; }
    public int FreeDailyRemaining { get; set; }
    public int FreeDailyLimit { get; set; }
}

public sealed class PrimeBalance
{
    public int Remaining { get; set; }
    public int Limit { get; set; }
}

public sealed class CoinBalance
{
    public int Balance { get; set; }
    /// <summary>
    /// Multiplier defaults to 1 rather than 0 when the server omits it.
    /// </summary>
    public double Multiplier { get; set; } = 1;
}

public sealed class MarketplaceConfig
{
    public bool Enabled { get; set; }
    public int FeeBps { get; set; } = 500;
    /// <summary>
    /// 604800000 ms is seven days. MaximumPrice of 1000000000 stays below int.MaxValue.
    /// </summary>
    public long ListingDurationMs { get; set; } = 604800000;
    public int MaxActiveListings { get; set; } = 3;
    public int MinimumPrice { get; set; } = 1;
    public int MaximumPrice { get; set; } = 1000000000;
}
