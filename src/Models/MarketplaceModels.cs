/*
 * Defines the JSON shapes exchanged with a marketplace service for dinosaur listings and
 * purchases, plus read-only display strings built from them. Listings and purchases arrive inside
 * response wrappers whose array and object members start non-null, so a payload that omits them
 * still yields empty data instead of null. Each [JsonIgnore] property is recomputed on every read
 * from the serialized fields and is never written to or read from JSON. Timestamps are Unix
 * milliseconds, converted through one helper that falls back to the epoch on out-of-range values.
 */
using System.Text.Json.Serialization;

namespace GalriRix.Models;

public sealed class MarketplaceListing
{
    public string Id { get; set; } = string.Empty;
    public string SellerName { get; set; } = "Player";
    /// <summary>
    /// A non-null slot switches SellerText to the own-listing wording, and SellerName is then not
    /// shown.
    /// </summary>
    public int? SellerSlot { get; set; }
    public int FeeBps { get; set; } = 500;
    public int Price { get; set; }
    public string Status { get; set; } = string.Empty;
    public string Species { get; set; } = "Unknown";
    public double? Growth { get; set; }
    public string SkinCode { get; set; } = string.Empty;
    public string[] SkinColors { get; set; } = Array.Empty<string>();
    public int SkinPattern { get; set; }
    public bool Prime { get; set; }
    public string[] Mutations { get; set; } = Array.Empty<string>();
    public string Sex { get; set; } = string.Empty;
    public bool Elder { get; set; }
    public int ElderStacks { get; set; }
    /// <summary>
    /// CreatedAt, ExpiresAt and UpdatedAt are Unix epoch milliseconds; 0 or an out-of-range value
    /// shows as no history timestamp or as expired.
    /// </summary>
    public long CreatedAt { get; set; }
    public long ExpiresAt { get; set; }
    public long UpdatedAt { get; set; }
    public bool CanBuy { get; set; }
    public bool CanCancel { get; set; }
    /// <summary>
    /// PreviewOnly flips every purchase-screen label below between preview wording and
    /// real-purchase wording.
    /// </summary>
    public bool PreviewOnly { get; set; }
    public MarketplaceFailure? Error { get; set; }

    /// <summary>
    /// N0 uses the current culture's group separator, e.g. 12500 becomes "12,500 coins" under
    /// en-US.
    /// </summary>
    [JsonIgnore]
    public string PriceText => $"{Price:N0} coins";

    [JsonIgnore]
    public string BuyButtonText => PreviewOnly ? "Preview" : "Buy";

    [JsonIgnore]
    public string PurchaseReviewTitle => PreviewOnly ? "PURCHASE PREVIEW" : "PURCHASE REVIEW";

    [JsonIgnore]
    public string PurchaseReviewSubtitle => PreviewOnly
        ? "PREVIEW MODE // NO COINS OR STORAGE WILL BE CHANGED"
        : "BIO-ASSET EXCHANGE // VERIFY BEFORE TRANSFER";

    [JsonIgnore]
    public string PurchaseSafetyText => PreviewOnly
        ? "Review the complete purchase screen without charging coins or transferring a dinosaur."
        : "Coins are held before transfer and automatically released if the dinosaur cannot be stored safely.";

    [JsonIgnore]
    public string PurchaseActionText => PreviewOnly ? "COMPLETE PREVIEW" : "CONFIRM PURCHASE";

    /// <summary>
    /// Matching is exact and case-sensitive, so "Sold" or an empty Status counts as not final.
    /// </summary>
    [JsonIgnore]
    public bool IsFinalStatus => Status is "sold" or "cancelled" or "expired" or "failed";

    /// <summary>
    /// Underscores become spaces before upper-casing, e.g. "pending_transfer" gives "PENDING
    /// TRANSFER"; a blank or whitespace Status gives "UNKNOWN".
    /// </summary>
    [JsonIgnore]
    public string StatusText => string.IsNullOrWhiteSpace(Status)
        ? "UNKNOWN"
        : Status.Replace('_', ' ').ToUpperInvariant();

    [JsonIgnore]
    public string HistoryTimestampText
    {
        get
        {
            // UpdatedAt is used only when positive; with both at 0 the conversion yields the epoch
            // and the text is empty, the same result an out-of-range value gets.
            var timestamp = TryUnixMilliseconds(UpdatedAt > 0 ? UpdatedAt : CreatedAt);
            return timestamp == DateTimeOffset.UnixEpoch
                ? string.Empty
                : timestamp.ToLocalTime().ToString("dd MMM yyyy · HH:mm");
        }
    }

    [JsonIgnore]
    public string DietText => DinosaurCatalog.GetDiet(Species);

    [JsonIgnore]
    public bool HasDinosaurPreview => DinosaurPreviewCatalog.Supports(Species);

    /// <summary>
    /// A null Growth prints as 0.0, so Growth 57.5 gives "57.5%" and null gives "0.0%"; a blank Sex
    /// shows "Sex --".
    /// </summary>
    [JsonIgnore]
    public string DinosaurText => $"{Species}  |  {Growth ?? 0:0.0}%  |  {(string.IsNullOrWhiteSpace(Sex) ? "Sex --" : Sex)}";

    [JsonIgnore]
    public string TraitsText
    {
        get
        {
            // E.g. Prime with ElderStacks 2 and no mutations gives "Prime  |  Elder 2"; elder with
            // 0 stacks shows plain "Elder".
            var traits = new System.Collections.Generic.List<string>();
            if (Prime) traits.Add("Prime");
            if (Elder) traits.Add(ElderStacks > 0 ? $"Elder {ElderStacks}" : "Elder");
            if (Mutations.Length > 0) traits.Add("Mutations: " + string.Join(", ", Mutations));
            return traits.Count == 0 ? "No Prime, elder, or mutation traits" : string.Join("  |  ", traits);
        }
    }

    [JsonIgnore]
    public string SkinText => string.IsNullOrWhiteSpace(SkinCode)
        ? "Skin: --"
        : "Skin: " + (SkinCode.Length <= 64 ? SkinCode : SkinCode[..61] + "...");

    [JsonIgnore]
    public string SellerText => SellerSlot is { } slot
        ? $"Your listing - storage slot {slot}"
        : "Seller: " + SellerName;

    [JsonIgnore]
    public string ExpiryText
    {
        get
        {
            // An out-of-range ExpiresAt falls back to the epoch, so remaining is negative and the
            // text is "Expired".
            var remaining = TryUnixMilliseconds(ExpiresAt) - DateTimeOffset.UtcNow;
            if (remaining <= TimeSpan.Zero) return "Expired";
            // E.g. 26h 30m left has TotalDays 1.1 and gives "Expires in 1d 2h"; 90 minutes left
            // gives "Expires in 1h 30m".
            if (remaining.TotalDays >= 1) return $"Expires in {(int)remaining.TotalDays}d {remaining.Hours}h";
            return $"Expires in {Math.Max(0, (int)remaining.TotalHours)}h {remaining.Minutes}m";
        }
    }

    /// <summary>
    /// FromUnixTimeMilliseconds accepts only values between years 1 and 9999; anything outside is
    /// caught and mapped to the epoch, which callers treat as no usable time.
    /// </summary>
    private static DateTimeOffset TryUnixMilliseconds(long value)
    {
        try
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(value);
        }
        catch (ArgumentOutOfRangeException)
        {
            return DateTimeOffset.UnixEpoch;
        }
    }
}

public sealed class MarketplacePurchase
{
    public string Id { get; set; } = string.Empty;
    public string ListingId { get; set; } = string.Empty;
    public string Role { get; set; } = string.Empty;
    public string Status { get; set; } = string.Empty;
    public int? TargetSlot { get; set; }
    public int Price { get; set; }
    public int? Fee { get; set; }
    public int? SellerProceeds { get; set; }
    public long CreatedAt { get; set; }
    public long UpdatedAt { get; set; }
    public long? CompletedAt { get; set; }
    public MarketplaceFailure? Error { get; set; }

    /// <summary>
    /// Only the exact role "buyer" gets purchase wording with the target slot ("--" when null); any
    /// other role is shown as a sale.
    /// </summary>
    [JsonIgnore]
    public string DisplayText => Role == "buyer"
        ? $"Purchase for {Price:N0} coins -> slot {TargetSlot?.ToString() ?? "--"}: {Status.Replace('_', ' ')}"
        : $"Sale for {Price:N0} coins: {Status.Replace('_', ' ')}";
}

public sealed class MarketplaceFailure
{
    public string Code { get; set; } = string.Empty;
    public string Message { get; set; } = string.Empty;
    public long At { get; set; }
}

public sealed class MarketplaceListingsResponse
{
    public bool Ok { get; set; }
    public MarketplaceListing[] Listings { get; set; } = Array.Empty<MarketplaceListing>();
}

public sealed class MarketplaceMineResponse
{
    public bool Ok { get; set; }
    public MarketplaceListing[] Listings { get; set; } = Array.Empty<MarketplaceListing>();
    public MarketplacePurchase[] Purchases { get; set; } = Array.Empty<MarketplacePurchase>();
}

public sealed class MarketplaceListingActionResponse
{
    public bool Ok { get; set; }
    public bool Created { get; set; }
    /// <summary>
    /// The new() defaults keep Listing non-null when the response omits it, so display properties
    /// can be read without a null check.
    /// </summary>
    public MarketplaceListing Listing { get; set; } = new();
    public string ActionId { get; set; } = string.Empty;
    public string Message { get; set; } = string.Empty;
}

public sealed class MarketplacePurchaseResponse
{
    public bool Ok { get; set; }
    public bool Created { get; set; }
    public MarketplacePurchase Purchase { get; set; } = new();
}

public sealed class MarketplacePurchaseStatusResponse
{
    public bool Ok { get; set; }
    public MarketplacePurchase Purchase { get; set; } = new();
}
