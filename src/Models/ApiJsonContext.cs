using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GalriRix.Models;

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
[JsonSerializable(typeof(Dictionary<string, object?>))]
internal partial class ApiJsonContext : JsonSerializerContext
{
}
