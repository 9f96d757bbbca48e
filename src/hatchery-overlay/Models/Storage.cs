using System.Text.Json;
using System.Text.Json.Serialization;

namespace GalriRix.Models;

public sealed class StorageSlot
{
    public int Slot { get; set; }
    public bool Occupied { get; set; }
    public string? Species { get; set; }
    public double? Growth { get; set; }
    public bool Locked { get; set; }
    public bool Marketplace { get; set; }
    public string? SkinCode { get; set; }
    public int SkinPattern { get; set; }
    public string[]? SkinColors { get; set; }
    public string[]? Mutations { get; set; }
    public bool Prime { get; set; }
    public bool Elder { get; set; }
    public int ElderStacks { get; set; }
    public string? Sex { get; set; }

    [JsonIgnore] public string? DisplayText { get; set; }
    [JsonIgnore] public string? MarketplaceDisplayText { get; set; }
    [JsonIgnore] public string? MarketplaceTileTitle { get; set; }
    [JsonIgnore] public string? DinosaurText { get; set; }
    [JsonIgnore] public string? DietText { get; set; }
    [JsonIgnore] public bool HasDinosaurPreview { get; set; }
    [JsonIgnore] public string? MarketplaceSellStatusText { get; set; }
    [JsonIgnore] public string? MarketplaceSellButtonText { get; set; }
    [JsonIgnore] public string? LockText { get; set; }
    [JsonIgnore] public bool CanDelete { get; set; }
    [JsonIgnore] public bool CanRestore { get; set; }
    [JsonIgnore] public bool CanLock { get; set; }
    [JsonIgnore] public bool CanList { get; set; }

    public override string ToString() => Occupied ? $"Slot {Slot + 1} - {Species ?? "?"}" : $"Slot {Slot + 1} - empty";
}
