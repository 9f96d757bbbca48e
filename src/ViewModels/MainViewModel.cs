/*
 * View-model state and commands for an overlay client that pairs with a game server using a short
 * code. It mirrors the player's dinosaur, balances, skins, storage, quests and marketplace, and
 * holds the admin console's input fields. Property setters use SetProperty and act only when the
 * value really changed. They then raise notifications for the computed properties that read them,
 * and call RaiseCommandStates or individual RaiseCanExecuteChanged calls so bound controls
 * re-query the command predicates. The constructor runs in a fixed order: admin console setup,
 * saved custom-skin colors, color-slot wiring, the API event subscription, then every command with
 * its can-execute predicate.
 */
using CompiledPatterns;
using GalriRix.Models;
using GalriRix.Services;

namespace GalriRix.ViewModels;

public sealed partial class MainViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// Admin console state. Numeric inputs are kept as raw text with defaults such as "0" or "100",
    /// not as numbers, so whatever reads them must handle text that does not parse.
    /// </summary>
    private AdminAccess _adminAccess = new();
    private AdminDashboard _adminDashboard = new();
    private AdminPlayerSummary[] _adminPlayers = Array.Empty<AdminPlayerSummary>();
    private AdminAuditEntry[] _adminAudit = Array.Empty<AdminAuditEntry>();
    private AdminAssignment[] _adminAssignments = Array.Empty<AdminAssignment>();
    private AdminSettings _adminSettings = new();
    private string _adminSearchText = string.Empty;
    private string _adminReason = string.Empty;
    private string _adminGrantSteamId = string.Empty;
    /// <summary>
    /// Grant amounts start at "0" for each currency, so a grant that is sent unchanged asks for
    /// nothing.
    /// </summary>
    private string _adminGrantGrows = "0";
    private string _adminGrantPrimeGrows = "0";
    private string _adminGrantCoins = "0";
    /// <summary>
    /// Balance adjustments default to deducting grows, and the idempotency key starts empty until
    /// something fills it.
    /// </summary>
    private string _adminBalanceOperation = "deduct";
    private string _adminBalanceCurrency = "grows";
    private string _adminBalanceAmount = "0";
    private string _adminBalanceIdempotencyKey = string.Empty;
    /// <summary>
    /// Limits shown in the admin configuration form. The plain maximums are much smaller than the
    /// "Exact" variants, for example "100" against "100000" for grows.
    /// </summary>
    private string _adminConfigMaxGrows = "100";
    private string _adminConfigMaxPrimeGrows = "100";
    private string _adminConfigMaxCoins = "1000000";
    private string _adminConfigMaxGrowsExact = "100000";
    private string _adminConfigMaxPrimeGrowsExact = "100000";
    private string _adminConfigMaxCoinsExact = "100000000";
    private string _adminConfigMinimumReasonLength = "3";
    private string _adminConfigDirectorySearchLimit = "50";
    private string _adminConfigAuditDisplayLimit = "40";
    private string _adminAccessSteamId = string.Empty;
    private string _adminAccessDisplayName = string.Empty;
    private string _adminAccessRole = "support";
    /// <summary>
    /// A single API client lives as long as this view model, and the constructor subscribes to its
    /// UpdateRequired event.
    /// </summary>
    private readonly OverlayApiClient _apiClient = new("https://ui-api.game-server.example");
    private readonly SessionStore _sessionStore = new();
    private readonly SkinSettingsStore _skinCustomizationStore = new();
    private string _pairingCode = string.Empty;
    private string _statusMessage = "Join FRONTIER, type !linkui in game chat, then enter the private SERVER code above.";
    private string _playerName = "Steam account";
    private string _steamId = "Not linked";
    private string _species = "No active dinosaur";
    private string _growShopUnavailableReason = "Grow purchases are currently unavailable.";
    private string _tier = "Unlinked";
    private string _skinPreset = "neon";
    /// <summary>
    /// The preset list starts from FallbackSkinPresets, so the picker is never empty before the
    /// SkinPresets setter replaces it.
    /// </summary>
    private string[] _skinPresets = FallbackSkinPresets;
    /// <summary>
    /// The pattern list must never be empty, because the SkinPreviewPatternIndex setter falls back
    /// to element 0 and would throw on an empty array.
    /// </summary>
    private int[] _skinPreviewPatterns = [1];
    /// <summary>
    /// Starts at 1 so the selected pattern is a member of the initial pattern list.
    /// </summary>
    private int _skinPreviewPatternIndex = 1;
    /// <summary>
    /// Palettes are keyed case-insensitively, and callers look them up with SkinPreset.Trim(), so a
    /// selection of " Neon " still finds a "neon" palette.
    /// </summary>
    private IReadOnlyDictionary<string, SkinPresetPalette> _skinPresetPalettes =
        new Dictionary<string, SkinPresetPalette>(StringComparer.OrdinalIgnoreCase);
    private StorageSlot[] _storageSlots = Array.Empty<StorageSlot>();
    private TeleportDestination[] _teleportDestinations = Array.Empty<TeleportDestination>();
    private QuestPeriod[] _questPeriods = Array.Empty<QuestPeriod>();
    /// <summary>
    /// Quest completion states use ordinal, case-sensitive keys, unlike the skin palettes.
    /// </summary>
    private readonly Dictionary<string, bool> _questCompletionStates = new(StringComparer.Ordinal);
    private readonly Queue<QuestCompletionNotice> _questCompletionQueue = new();
    private CancellationTokenSource _questCompletionCancellation = new();
    private string _questCompletionTitle = string.Empty;
    private string _questCompletionReward = string.Empty;
    /// <summary>
    /// The fee is in basis points: 500 bps is 5%, so a 1000-coin sale carries a 50-coin fee.
    /// </summary>
    private int _marketplaceFeeBps = 500;
    private int _marketplaceMinimumPrice = 1;
    /// <summary>
    /// One billion still fits in int, whose maximum is about 2.147 billion.
    /// </summary>
    private int _marketplaceMaximumPrice = 1_000_000_000;
    private int _marketplaceMaxActiveListings = 3;
    /// <summary>
    /// 604,800,000 ms equals 7 days (7 × 24 × 3600 × 1000).
    /// </summary>
    private long _marketplaceListingDurationMs = 604_800_000L;
    /// <summary>
    /// The sell price is held as text and starts at "1000".
    /// </summary>
    private string _marketplacePrice = "1000";
    /// <summary>
    /// The full listing set and its narrower views are stored as separate arrays, each starting
    /// empty rather than null.
    /// </summary>
    private MarketplaceListing[] _marketplaceListings = Array.Empty<MarketplaceListing>();
    private MarketplaceListing[] _filteredMarketplaceListings = Array.Empty<MarketplaceListing>();
    private MarketplaceListing[] _pagedMarketplaceListings = Array.Empty<MarketplaceListing>();
    private MarketplaceListing[] _myMarketplaceListings = Array.Empty<MarketplaceListing>();
    private MarketplacePurchase[] _marketplacePurchases = Array.Empty<MarketplacePurchase>();
    private string _marketplaceSearchText = string.Empty;
    private string _marketplaceDietFilter = DinosaurCatalog.AllDiets;
    private string _marketplaceSpeciesFilter = AllMarketplaceSpecies;
    private string[] _marketplaceSpeciesFilters = [AllMarketplaceSpecies];
    private string _marketplaceSortOption = MarketplaceSortNewest;
    private string _marketplaceViewMode = MarketplaceLandingMode;
    private string _selectedMarketplaceSection = "browse";
    /// <summary>
    /// Page numbers are 1-based, and the previous and next commands step them by one through
    /// SetMarketplacePage.
    /// </summary>
    private int _marketplacePage = 1;

    public NotificationCenter Notifications { get; } = new();

    /// <summary>
    /// The order here is the order the sort picker shows. Newest comes first, matching the default
    /// _marketplaceSortOption.
    /// </summary>
    public string[] MarketplaceSortOptions { get; } = new[]
    {
        MarketplaceSortNewest,
        MarketplaceSortPriceLow,
        MarketplaceSortPriceHigh,
        MarketplaceSortGrowthHigh,
        MarketplaceSortGrowthLow,
        MarketplaceSortSpecies,
        MarketplaceSortExpiry
    };

    public MainViewModel()
    {
        // Runs before everything else, so the admin fields are prepared before any other state.
        InitializeAdminConsole();
        // Restores custom-skin colors saved earlier. The Initialized flag decides whether
        // switching to custom mode seeds the colors from a preset.
        var savedCustomization = _skinCustomizationStore.Load();
        _customSkinInitialized = savedCustomization.Initialized;
        // Builds one color slot per entry in CustomSkinSlotNames, reading the saved color at the
        // same index. The saved Colors must therefore hold at least as many entries as there are
        // slot names, or the indexer throws.
        CustomSkinColors = CustomSkinSlotNames
            .Select((name, index) => new SkinColorSlotViewModel(
                index,
                name,
                savedCustomization.Colors[index]))
            .ToArray();

        // Each slot's PropertyChanged goes to OnCustomSkinColorChanged, so editing any single
        // color reaches this view model.
        foreach (var color in CustomSkinColors)
        {
            color.PropertyChanged += OnCustomSkinColorChanged;
        }
        _apiClient.UpdateRequired += OnUpdateRequired;

        // The PairingCode setter cuts input to 8 characters, so "length >= 8" in effect means
        // exactly 8.
        PairCommand = new AsyncRelayCommand(_ => PairAsync(), _ => !IsBusy && PairingCode.Length >= 8);
        RefreshCommand = new AsyncRelayCommand(_ => RefreshAsync(), _ => IsPaired && !IsBusy);
        GrowCommand = new AsyncRelayCommand(_ => SendActionAsync("grow"), _ => CanUseActions);
        GrowPrimeCommand = new AsyncRelayCommand(QueuePrimeAsync, _ => CanUseActions);
        BuyNormalGrowCommand = new AsyncRelayCommand(
            _ => PurchaseGrowAsync("grow"),
            _ => CanPurchaseGrows);
        BuyPrimeGrowCommand = new AsyncRelayCommand(
            _ => PurchaseGrowAsync("prime"),
            _ => CanPurchaseGrows);
        HungryCommand = new AsyncRelayCommand(_ => SendActionAsync("hungry"), _ => CanUseActions);
        ThirstCommand = new AsyncRelayCommand(_ => SendActionAsync("thirst"), _ => CanUseActions);
        // Slay adds a cooldown check to CanUseActions. A remaining time of zero or less enables
        // it.
        SlayCommand = new AsyncRelayCommand(_ => SendActionAsync("slay"), _ => CanUseActions && SlayCooldownRemaining <= TimeSpan.Zero);
        PauseCommand = new AsyncRelayCommand(_ => SendActionAsync("pause"), _ => CanUseActions);
        UnpauseCommand = new AsyncRelayCommand(_ => SendActionAsync("unpause"), _ => CanUseActions);
        // The preset name is trimmed and lower-cased before it is sent, so " Neon " goes out as
        // "neon", together with the selected pattern number.
        SelectSkinCommand = new AsyncRelayCommand(
            _ => SendActionAsync(
                "skin_select",
                new { preset = SkinPreset.Trim().ToLowerInvariant(), pattern = SkinPreviewPatternIndex }),
            _ => CanUseActions && !string.IsNullOrWhiteSpace(SkinPreset));
        // Sends the colors in slot Index order, and stays disabled while any slot holds a value
        // that SkinColorSlotViewModel.IsValid rejects.
        ApplyCustomSkinCommand = new AsyncRelayCommand(
            _ => SendActionAsync(
                "skin_custom",
                new
                {
                    colors = CustomSkinColorValues,
                    pattern = SkinPreviewPatternIndex
                }),
            _ => CanUseActions &&
                 CustomSkinColorValues.All(SkinColorSlotViewModel.IsValid));
        // Runs synchronously and returns an already completed task. It needs only a known palette,
        // not pairing or an online player.
        CopyPresetToCustomCommand = new AsyncRelayCommand(
            _ =>
            {
                CopySelectedPresetToCustom();
                ReportStatus(
                    "Preset colors loaded into the custom skin editor.",
                    NotificationKind.Success);
                return Task.CompletedTask;
            },
            _ => _skinPresetPalettes.ContainsKey(SkinPreset.Trim()));
        ApplySkinCommand = new AsyncRelayCommand(_ => SendActionAsync("skin_apply"), _ => CanUseActions);
        StoreCommand = new AsyncRelayCommand(_ => SendActionAsync("storage_store"), _ => CanUseActions);
        // Restore, delete and lock share CanRestoreStorage. Unlike CanUseActions, that does not
        // require the player to be online.
        RestoreCommand = new AsyncRelayCommand(RestoreAsync, _ => CanRestoreStorage);
        DeleteStorageCommand = new AsyncRelayCommand(DeleteStorageAsync, _ => CanRestoreStorage);
        LockStorageCommand = new AsyncRelayCommand(LockStorageAsync, _ => CanRestoreStorage);
        TeleportCommand = new AsyncRelayCommand(TeleportAsync, _ => CanUseActions);
        RescueCommand = new AsyncRelayCommand(_ => SendActionAsync("rescue"), _ => CanUseActions);
        // Enabled only when the command parameter is a QuestEntry whose CanClaim is true. Any
        // other parameter, including null, disables it.
        ClaimQuestCommand = new AsyncRelayCommand(
            ClaimQuestAsync,
            parameter => IsPaired && !IsBusy && parameter is QuestEntry quest && quest.CanClaim);
        RefreshMarketplaceCommand = new AsyncRelayCommand(_ => RefreshMarketplaceAsync(), _ => IsPaired && !IsBusy && MarketplaceEnabled);
        // The two view-mode switches have no predicate, so they are always executable.
        ShowMarketplaceSellCommand = new AsyncRelayCommand(_ =>
        {
            MarketplaceViewMode = MarketplaceSellMode;
            return Task.CompletedTask;
        });
        ShowMarketplaceBuyCommand = new AsyncRelayCommand(_ =>
        {
            MarketplaceViewMode = MarketplaceBuyMode;
            return Task.CompletedTask;
        });
        PreviousMarketplacePageCommand = new AsyncRelayCommand(_ =>
        {
            SetMarketplacePage(MarketplacePage - 1);
            return Task.CompletedTask;
        }, _ => CanGoToPreviousMarketplacePage);
        NextMarketplacePageCommand = new AsyncRelayCommand(_ =>
        {
            SetMarketplacePage(MarketplacePage + 1);
            return Task.CompletedTask;
        }, _ => CanGoToNextMarketplacePage);
        CreateMarketplaceListingCommand = new AsyncRelayCommand(
            _ => CreateMarketplaceListingAsync(),
            _ => CanCreateMarketplaceListing());
        BuyMarketplaceListingCommand = new AsyncRelayCommand(
            BuyMarketplaceListingAsync,
            CanBuyMarketplaceListing);
        // Cancelling needs both marketplace access and a listing that reports CanCancel.
        CancelMarketplaceListingCommand = new AsyncRelayCommand(
            CancelMarketplaceListingAsync,
            parameter => CanManageMarketplace
                && parameter is MarketplaceListing listing
                && listing.CanCancel);
        // Disconnect depends only on IsPaired, so it stays available while another operation keeps
        // IsBusy true.
        DisconnectCommand = new AsyncRelayCommand(_ => DisconnectAsync(), _ => IsPaired);
    }

    /// <summary>
    /// IsPaired, IsBusy and ServerOnline feed CanUseActions and CanManageMarketplace, so each
    /// change re-raises those and refreshes command states.
    /// </summary>
    public bool IsPaired
    {
        get => _isPaired;
        private set
        {
            if (SetProperty(ref _isPaired, value))
            {
                OnPropertyChanged(nameof(CanUseActions));
                OnPropertyChanged(nameof(CanManageMarketplace));
                RaiseCommandStates();
            }
        }
    }

    public bool IsBusy
    {
        get => _isBusy;
        private set
        {
            if (SetProperty(ref _isBusy, value))
            {
                OnPropertyChanged(nameof(CanUseActions));
                OnPropertyChanged(nameof(CanManageMarketplace));
                RaiseCommandStates();
            }
        }
    }

    /// <summary>
    /// Also refreshes the skin preview state, because CanPreviewSelectedSkin and
    /// SkinPreviewHelpText read ServerOnline.
    /// </summary>
    public bool ServerOnline
    {
        get => _serverOnline;
        private set
        {
            if (SetProperty(ref _serverOnline, value))
            {
                OnPropertyChanged(nameof(CanUseActions));
                OnPropertyChanged(nameof(CanManageMarketplace));
                RaiseSkinPreviewState();
                RaiseCommandStates();
            }
        }
    }

    /// <summary>
    /// Raises CanUseActions and the preview state, but not CanManageMarketplace.
    /// </summary>
    public bool PlayerOnline
    {
        get => _playerOnline;
        private set
        {
            if (SetProperty(ref _playerOnline, value))
            {
                OnPropertyChanged(nameof(CanUseActions));
                RaiseSkinPreviewState();
                RaiseCommandStates();
            }
        }
    }

    /// <summary>
    /// Actions on the dinosaur need all four conditions. For example, paired and idle with the
    /// server up but the player offline leaves them disabled.
    /// </summary>
    public bool CanUseActions => IsPaired && !IsBusy && ServerOnline && PlayerOnline;
    public bool CanRestoreStorage => IsPaired && !IsBusy && ServerOnline;

    /// <summary>
    /// Input is normalized before storing: null becomes empty, text is upper-cased, only letters
    /// and digits are kept, and at most 8 remain. "ab-12 cd34xyz" becomes "AB12CD34".
    /// </summary>
    public string PairingCode
    {
        get => _pairingCode;
        set
        {
            var normalized = new string((value ?? string.Empty)
                .ToUpperInvariant()
                .Where(char.IsLetterOrDigit)
                .Take(8)
                .ToArray());
            if (SetProperty(ref _pairingCode, normalized))
            {
                PairCommand.RaiseCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// The setter routes through ReportStatus instead of assigning the field directly.
    /// </summary>
    public string StatusMessage
    {
        get => _statusMessage;
        private set => ReportStatus(value);
    }

    public string PlayerName { get => _playerName; private set => SetProperty(ref _playerName, value); }
    public string SteamId { get => _steamId; private set => SetProperty(ref _steamId, value); }
    /// <summary>
    /// A species change calls RefreshSkinPreviewPatterns first, then raises the preview state, so
    /// the preview is re-evaluated for the new species.
    /// </summary>
    public string Species
    {
        get => _species;
        private set
        {
            if (SetProperty(ref _species, value))
            {
                RefreshSkinPreviewPatterns();
                RaiseSkinPreviewState();
            }
        }
    }
    /// <summary>
    /// GrowthText rounds to one decimal, so 42.57 is shown as "42.6%".
    /// </summary>
    public double Growth { get => _growth; private set { if (SetProperty(ref _growth, value)) OnPropertyChanged(nameof(GrowthText)); } }
    public string GrowthText => $"{Growth:0.0}%";

    /// <summary>
    /// Survival stats are nullable. Each one is stored through SetSurvivalValue and displayed
    /// through FormatSurvivalValue.
    /// </summary>
    public double? Health
    {
        get => _health;
        private set => SetSurvivalValue(ref _health, value);
    }

    public string HealthText => FormatSurvivalValue(Health);

    public double? Stamina
    {
        get => _stamina;
        private set => SetSurvivalValue(ref _stamina, value);
    }

    public string StaminaText => FormatSurvivalValue(Stamina);

    public double? Hunger
    {
        get => _hunger;
        private set => SetSurvivalValue(ref _hunger, value);
    }

    public string HungerText => FormatSurvivalValue(Hunger);

    public double? Thirst
    {
        get => _thirst;
        private set => SetSurvivalValue(ref _thirst, value);
    }

    public string ThirstText => FormatSurvivalValue(Thirst);

    public double? Oxygen
    {
        get => _oxygen;
        private set => SetSurvivalValue(ref _oxygen, value);
    }

    public string OxygenText => FormatSurvivalValue(Oxygen);

    public bool IsPrime { get => _isPrime; private set => SetProperty(ref _isPrime, value); }
    public bool IsGrowthPaused { get => _isGrowthPaused; private set => SetProperty(ref _isGrowthPaused, value); }
    public int GrowBalance { get => _growBalance; private set => SetProperty(ref _growBalance, value); }
    public int PrimeBalance { get => _primeBalance; private set => SetProperty(ref _primeBalance, value); }
    /// <summary>
    /// The shop balance line is built from CoinBalance, so a coin change re-raises it.
    /// </summary>
    public int CoinBalance
    {
        get => _coinBalance;
        private set { if (SetProperty(ref _coinBalance, value)) OnPropertyChanged(nameof(GrowShopBalanceText)); }
    }
    /// <summary>
    /// Toggling the shop switches GrowShopStatusText between the enabled banner and
    /// _growShopUnavailableReason, and re-checks the purchase commands.
    /// </summary>
    public bool GrowShopEnabled
    {
        get => _growShopEnabled;
        private set
        {
            if (SetProperty(ref _growShopEnabled, value))
            {
                OnPropertyChanged(nameof(GrowShopStatusText));
                RaiseCommandStates();
            }
        }
    }
    public int NormalGrowPrice
    {
        get => _normalGrowPrice;
        private set { if (SetProperty(ref _normalGrowPrice, value)) OnPropertyChanged(nameof(NormalGrowPurchaseButtonText)); }
    }
    public int PrimeGrowPrice
    {
        get => _primeGrowPrice;
        private set { if (SetProperty(ref _primeGrowPrice, value)) OnPropertyChanged(nameof(PrimeGrowPurchaseButtonText)); }
    }
    public string GrowShopStatusText => GrowShopEnabled
        ? "AUTHORITATIVE BANK LINK // EACH PURCHASE ADDS 1 CREDIT"
        : _growShopUnavailableReason;
    public string GrowShopBalanceText => "AVAILABLE BALANCE // " + FormatTerminalNumber(CoinBalance) + " COINS";
    public string NormalGrowPurchaseButtonText =>
        "BUY 1 NORMAL GROW  //  " + FormatTerminalNumber(NormalGrowPrice) + " COINS";
    public string PrimeGrowPurchaseButtonText =>
        "BUY 1 PRIME GROW  //  " + FormatTerminalNumber(PrimeGrowPrice) + " COINS";
    /// <summary>
    /// Grow purchases do not require ServerOnline or PlayerOnline, unlike CanUseActions.
    /// </summary>
    public bool CanPurchaseGrows => IsPaired && !IsBusy && GrowShopEnabled;
    public string Tier { get => _tier; private set => SetProperty(ref _tier, value); }
    /// <summary>
    /// Re-checks the two commands whose predicates depend on the preset name, and refreshes the
    /// preview.
    /// </summary>
    public string SkinPreset
    {
        get => _skinPreset;
        set
        {
            if (SetProperty(ref _skinPreset, value))
            {
                SelectSkinCommand.RaiseCanExecuteChanged();
                CopyPresetToCustomCommand.RaiseCanExecuteChanged();
                RaiseSkinPreviewState();
            }
        }
    }

    public string[] SkinPresets { get => _skinPresets; private set => SetProperty(ref _skinPresets, value); }

    public int[] SkinPreviewPatterns
    {
        get => _skinPreviewPatterns;
        private set => SetProperty(ref _skinPreviewPatterns, value);
    }

    /// <summary>
    /// A value that is not in SkinPreviewPatterns falls back to the first entry. With patterns [1,
    /// 3], setting 2 stores 1.
    /// </summary>
    public int SkinPreviewPatternIndex
    {
        get => _skinPreviewPatternIndex;
        set
        {
            var nextValue = SkinPreviewPatterns.Contains(value)
                ? value
                : SkinPreviewPatterns[0];
            if (SetProperty(ref _skinPreviewPatternIndex, nextValue))
            {
                RaiseSkinPreviewState();
            }
        }
    }

    public SkinColorSlotViewModel[] CustomSkinColors { get; }

    /// <summary>
    /// A new array is built on every read, ordered by slot Index rather than by position in
    /// CustomSkinColors.
    /// </summary>
    public string[] CustomSkinColorValues => CustomSkinColors
        .OrderBy(color => color.Index)
        .Select(color => color.Hex)
        .ToArray();

    public int CustomSkinRevision => _customSkinRevision;

    /// <summary>
    /// Returns early when the value did not change. The first time custom mode is entered without
    /// saved colors, the current preset's palette is copied in.
    /// </summary>
    public bool IsCustomSkinMode
    {
        get => _isCustomSkinMode;
        set
        {
            if (!SetProperty(ref _isCustomSkinMode, value))
            {
                return;
            }

            if (value && !_customSkinInitialized)
            {
                CopySelectedPresetToCustom();
            }

            OnPropertyChanged(nameof(SkinPatternSelectorLabel));
            RaiseSkinPreviewState();
        }
    }

    public string SkinPatternSelectorLabel => "SKIN PATTERN";

    /// <summary>
    /// Preview needs the server and player online and a species that DinosaurPreviewCatalog
    /// supports. After that, custom mode needs all colors valid and preset mode needs a non-blank
    /// preset with a palette.
    /// </summary>
    public bool CanPreviewSelectedSkin
    {
        get
        {
            if (!ServerOnline ||
                !PlayerOnline ||
                !DinosaurPreviewCatalog.Supports(Species))
            {
                return false;
            }

            if (IsCustomSkinMode)
            {
                return CustomSkinColorValues.All(SkinColorSlotViewModel.IsValid);
            }

            var presetName = SkinPreset.Trim();
            return presetName.Length > 0 &&
                   _skinPresetPalettes.ContainsKey(presetName);
        }
    }

    /// <summary>
    /// Checks the same conditions in the same order as CanPreviewSelectedSkin and returns the
    /// message for the first one that fails.
    /// </summary>
    public string SkinPreviewHelpText
    {
        get
        {
            if (!ServerOnline || !PlayerOnline)
            {
                return "Join the server and spawn a dinosaur to preview skin colors.";
            }

            if (!DinosaurPreviewCatalog.Supports(Species))
            {
                return "No approved 3D preview model is available for " + Species + ".";
            }

            if (IsCustomSkinMode)
            {
                return $"Pick each region's color and Pattern {SkinPreviewPatternIndex}. Apply Custom Skin sends both the selected pattern and these six colors to your current dinosaur.";
            }

            var presetName = SkinPreset.Trim();
            if (presetName.Length == 0)
            {
                return "Select a skin preset first.";
            }

            if (!_skinPresetPalettes.ContainsKey(presetName))
            {
                return "This preset is missing its server preview palette; refresh after the game-server update.";
            }

            return $"Shows the exact preset colors on Pattern {SkinPreviewPatternIndex}. Apply Preset sends both the selected pattern and the preset colors to your current dinosaur.";
        }
    }

    /// <summary>
    /// Custom mode previews under the name "custom" with the slot colors. An unknown preset returns
    /// false with an empty request. Otherwise DinosaurPreviewCatalog builds the request from
    /// species, growth, colors and pattern.
    /// </summary>
    public bool TryCreateSelectedSkinPreview(
        out DinosaurPreviewRequest request,
        out string error)
    {
        var presetName = SkinPreset.Trim();
        IReadOnlyList<string> colors;
        var previewPresetName = presetName;

        if (IsCustomSkinMode)
        {
            colors = CustomSkinColorValues;
            previewPresetName = "custom";
        }
        else if (_skinPresetPalettes.TryGetValue(presetName, out var palette))
        {
            colors = palette.Colors;
        }
        else
        {
            request = new DinosaurPreviewRequest();
            error = "The selected preset is missing its server preview palette. Refresh and try again.";
            return false;
        }

        return DinosaurPreviewCatalog.TryCreatePreset(
            Species,
            Growth,
            previewPresetName,
            colors,
            SkinPreviewPatternIndex,
            out request,
            out error);
    }
    /// <summary>
    /// Null becomes an empty array, and a list that StorageSlotsMatch considers unchanged raises
    /// nothing. A changed list clears a selected source slot that can no longer be listed, and a
    /// destination that is no longer empty or is in the marketplace.
    /// </summary>
    public StorageSlot[] StorageSlots
    {
        get => _storageSlots;
        private set
        {
            value ??= Array.Empty<StorageSlot>();
            if (StorageSlotsMatch(_storageSlots, value))
            {
                return;
            }

            if (!SetProperty(ref _storageSlots, value))
            {
                return;
            }

            OnPropertyChanged(nameof(MarketplaceSourceSlots));
            OnPropertyChanged(nameof(MarketplaceSellSlots));
            OnPropertyChanged(nameof(HasMarketplaceSellSlots));
            OnPropertyChanged(nameof(MarketplaceDestinationSlots));
            OnPropertyChanged(nameof(HasMarketplaceDestinationSlots));
            if (MarketplaceSourceSlot is int source &&
                !value.Any(slot => slot.Slot == source && slot.CanList))
            {
                MarketplaceSourceSlot = null;
            }

            if (MarketplaceDestinationSlot is int destination &&
                !value.Any(slot => slot.Slot == destination && !slot.Occupied && !slot.Marketplace))
            {
                MarketplaceDestinationSlot = null;
            }

            RaiseMarketplaceCommandStates();
        }
    }
    public TeleportDestination[] TeleportDestinations { get => _teleportDestinations; private set => SetProperty(ref _teleportDestinations, value); }
    public QuestPeriod[] QuestPeriods { get => _questPeriods; private set => SetProperty(ref _questPeriods, value); }
    /// <summary>
    /// Private setter. Only this class decides when the quest completion notice is shown.
    /// </summary>
    public bool IsQuestCompletionVisible
    {
        get => _isQuestCompletionVisible;
        private set => SetProperty(ref _isQuestCompletionVisible, value);
    }
}
