using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Windows;

namespace GalriRix.Models
{
    [JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true)]
    [JsonSerializable(typeof(PairResponse))]
    [JsonSerializable(typeof(UpdatePolicyResponse))]
    [JsonSerializable(typeof(BootstrapResponse))]
    [JsonSerializable(typeof(ClaimQuestResponse))]
    [JsonSerializable(typeof(GrowPurchaseResponse))]
    [JsonSerializable(typeof(VoiceSessionResponse))]
    [JsonSerializable(typeof(VoiceProximityResponse))]
    [JsonSerializable(typeof(ActionEnvelope))]
    [JsonSerializable(typeof(MarketplaceListingsResponse))]
    [JsonSerializable(typeof(MarketplaceMineResponse))]
    [JsonSerializable(typeof(MarketplaceListingActionResponse))]
    [JsonSerializable(typeof(MarketplacePurchaseResponse))]
    [JsonSerializable(typeof(MarketplacePurchaseStatusResponse))]
    [JsonSerializable(typeof(AdminBootstrapResponse))]
    [JsonSerializable(typeof(AdminPlayersResponse))]
    [JsonSerializable(typeof(AdminPlayerDetailsResponse))]
    [JsonSerializable(typeof(AdminActionResponse))]
    [JsonSerializable(typeof(AdminGrantResponse))]
    [JsonSerializable(typeof(AdminAuditResponse))]
    [JsonSerializable(typeof(AdminAccessResponse))]
    [JsonSerializable(typeof(AdminAccessMutationResponse))]
    [JsonSerializable(typeof(AdminSettingsResponse))]
    [JsonSerializable(typeof(AdminBalancePreviewResponse))]
    [JsonSerializable(typeof(AdminBalanceApplyResponse))]
    [JsonSerializable(typeof(ApiErrorPayload))]
    [JsonSerializable(typeof(Dictionary<string, object>))]
    internal partial class ApiJsonContext : JsonSerializerContext { }

    public class ApiResponseBase
    {
        public bool Ok { get; set; }
    }
    
    public class PairResponse : ApiResponseBase
    {
        public PairedPlayerDto? Player { get; set; }
    }

    public class UpdatePolicyResponse : ApiResponseBase
    {
        public OverlayUpdatePolicyDto? Current { get; set; }
        public OverlayUpdatePolicyDto? Override { get; set; }
        public OverlayUpdatePolicyDto? Defaults { get; set; }
    }
    
    public class BootstrapResponse : ApiResponseBase
    {
        public PairedPlayerDto? player { get; set; }
        public OverlayPollingDataDto? data { get; set; }
    }

    public class ClaimQuestResponse : ApiResponseBase
    {
        public PairedPlayerDto? player { get; set; }
        public string message { get; set; } = string.Empty;
    }

    public class GrowPurchaseResponse : ApiResponseBase
    {
        public PairedPlayerDto? player { get; set; }
        public PurchaseStateDto? purchaseState { get; set; }
    }

    public class VoiceSessionResponse : ApiResponseBase
    {
        public VoiceSessionDto? Session { get; set; }
        public string? DeafenState { get; set; }
    }

    public class VoiceProximityResponse : ApiResponseBase
    {
        public Dictionary<uint, VoiceAffinityMetadataDto>? affinities { get; set; }
        public int pushMaxDistanceYalms { get; set; }
        public int updatedAtTicks { get; set; }
        public bool allowSelfUnmuteWhenForceMuted { get; set; }
    }

    public class ActionEnvelope
    {
        public string type { get; set; } = string.Empty;
        public JsonElement payload { get; set; }
    }

    public class MarketplaceListingsResponse : ApiResponseBase
    {
        public MarketplaceMarketDto market { get; set; } = new();
    }

    public class MarketplaceMineResponse : ApiResponseBase
    {
        public MarketplaceMyListingsDto myListings { get; set; } = new();
    }

    public class MarketplaceListingActionResponse : ApiResponseBase
    {
        public MarketplaceListingDto listing { get; set; } = new();
    }

    public class MarketplacePurchaseResponse : ApiResponseBase
    {
        public JsonElement? requestPayload { get; set; }
        public string message { get; set; } = string.Empty;
    }

    public class MarketplacePurchaseStatusResponse : ApiResponseBase
    {
        public OverlayActionLogDto? actionLog { get; set; }
    }

    public class AdminBootstrapResponse : ApiResponseBase
    {
        public AdminWebsiteSessionDto? Session { get; set; }
        public AdminAccess? access { get; set; }
    }

    public class AdminPlayersResponse : ApiResponseBase
    {
        public List<AdminPlayerSummary> players { get; set; } = new();
    }

    public class AdminPlayerDetailsResponse : ApiResponseBase
    {
        public AdminPlayerDetails? player { get; set; }
        public object? blueMage { get; set; }
    }

    public class AdminActionResponse
    {
        public bool Ok { get; set; }
        public bool Created { get; set; }
        public AdminQueuedAction? Action { get; set; }
    }

    public class AdminGrantResponse : ApiResponseBase
    {
        public bool Created { get; set; }
        public AdminGrantLedgerItem? Grant { get; set; }
    }

    public class AdminAuditResponse : ApiResponseBase
    {
        public List<AdminAuditEntry> Entries { get; set; } = new();
    }

    public class AdminAccessResponse
    {
        public bool Ok { get; set; }
        public AdminAssignment[] Assignments { get; set; } = Array.Empty<AdminAssignment>();
    }

    public class AdminAccessMutationResponse
    {
        public bool Ok { get; set; }
        public AdminAssignment? Assignment { get; set; }
        public bool Removed { get; set; }
    }

    public class AdminSettingsResponse : ApiResponseBase
    {
        public AdminRuntimeSettings? Runtime { get; set; }
    }

    public class AdminBalancePreviewResponse : ApiResponseBase
    {
        public Dictionary<string, object>? Diff { get; set; }
    }

    public class AdminBalanceApplyResponse : ApiResponseBase
    {
        public AdminBalanceProfilesDto? Profiles { get; set; }
    }

    public class ApiErrorPayload
    {
        public bool Ok { get; set; }
        public string? Error { get; set; }
        public string? ErrorCode { get; set; }
    }
}
