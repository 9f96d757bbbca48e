/*
 * Implements the admin console part of the main view model: async commands whose can-execute
 * checks combine the permission set in _adminAccess, the AdminBusy flag, valid Steam IDs and a
 * trimmed audit reason of at least the configured minimum length. Setters clean typed input as it
 * arrives, by filtering digits, trimming and clamping against the loaded AdminSettings or against
 * fixed hard caps. Balance changes take two steps: a preview returns a token and preview id, and
 * only then does apply become possible. The setters for reason, target ID, operation, currency and
 * amount call ClearAdminBalancePreview, so editing any of them drops the pending preview.
 * ApplyAdminAccess must run whenever access changes, so that the permission bindings and command
 * states are raised again.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using GalriRix.Models;

namespace GalriRix.ViewModels;

public sealed partial class MainViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// Fixed ceilings for the settings editor fields. The AdminConfig* setters pass them to
    /// NormalizeAdminNumberInput instead of the limits from the loaded settings, so the editor
    /// cannot exceed these values even if the policy allows more.
    /// </summary>
    private const int AdminHardMaxGrows = 10000;
    private const int AdminHardMaxPrimeGrows = 10000;
    private const int AdminHardMaxCoins = 100000000;
    /// <summary>
    /// The "Exact" ceilings match the editor fields for the exact-balance limits, which
    /// AdminBalanceMaximum uses when the operation is "set".
    /// </summary>
    private const int AdminHardMaxGrowsExact = 10000000;
    private const int AdminHardMaxPrimeGrowsExact = 10000000;
    private const int AdminHardMaxCoinsExact = 2000000000;
    /// <summary>
    /// Also the upper bound of AdminReasonMinimumLength, so a stored minimum above 100 is clamped
    /// down to 100.
    /// </summary>
    private const int AdminHardMaxReasonLength = 100;

    private AdminPlayerSummary? _adminSelectedPlayer;
    private AdminPlayerDetailsResponse? _adminSelectedPlayerDetail;
    private AdminBalancePreviewResponse? _adminBalancePreview;
    private bool _adminBusy;
    /// <summary>
    /// Set elsewhere after a load. While false, EnsureAdminLoadedAsync triggers a refresh.
    /// </summary>
    private bool _adminLoaded;
    /// <summary>
    /// While true, assigning AdminSelectedPlayer updates the dependent fields but skips the
    /// automatic detail load in its setter.
    /// </summary>
    private bool _suppressAdminSelectionLoad;

    private const string AllMarketplaceSpecies = "All dinosaurs";
    private const string MarketplaceLandingMode = "landing";
    private const string MarketplaceSellMode = "sell";
    private const string MarketplaceBuyMode = "buy";
    private const int MarketplacePageSizeValue = 6;
    public const string MarketplaceSortNewest = "Newest listed";
    public const string MarketplaceSortPriceLow = "Price: low to high";
    public const string MarketplaceSortPriceHigh = "Price: high to low";
    public const string MarketplaceSortGrowthHigh = "Growth: high to low";
    public const string MarketplaceSortGrowthLow = "Growth: low to high";
    public const string MarketplaceSortSpecies = "Species: A to Z";
    public const string MarketplaceSortExpiry = "Expiring soon";

    private string? _token;
    private bool _isPaired;
    private bool _isBusy;
    private bool _serverOnline;
    private bool _playerOnline;
    private double _growth;
    private double? _health;
    private double? _stamina;
    private double? _hunger;
    private double? _thirst;
    private double? _oxygen;
    private bool _isPrime;
    private bool _isGrowthPaused;
    private int _growBalance;
    private int _primeBalance;
    private int _coinBalance;
    private bool _growShopEnabled;
    private int _normalGrowPrice;
    private int _primeGrowPrice;
    private string? _normalGrowPurchaseId;
    private string? _primeGrowPurchaseId;
    private bool _isCustomSkinMode;
    private bool _customSkinInitialized;
    private bool _updatingCustomSkinColors;
    private int _customSkinRevision;
    private bool _questCompletionSnapshotInitialized;
    private bool _questCompletionPumpRunning;
    private bool _isQuestCompletionVisible;
    private bool _marketplaceEnabled;
    private int? _marketplaceSourceSlot;
    private int? _marketplaceDestinationSlot;
    private DateTimeOffset? _slayCooldownUntil;

    /// <summary>
    /// Must run before the commands are bound, because the command properties start as null!
    /// placeholders. Each predicate is evaluated again only when RaiseAdminCommandStates is called
    /// from the setters below.
    /// </summary>
    private void InitializeAdminConsole()
    {
        // Manual refresh passes false, while EnsureAdminLoadedAsync passes true for the first
        // load.
        RefreshAdminCommand = new AsyncRelayCommand(_ => RefreshAdminAsync(false), _ => IsAdminVisible && !AdminBusy);
        SearchAdminPlayersCommand = new AsyncRelayCommand(_ => SearchAdminPlayersAsync(), _ => IsAdminVisible && !AdminBusy);
        AdminLoadAccountCommand = new AsyncRelayCommand(_ => LoadAdminGrantAccountAsync(), _ => CanLoadAdminGrantAccount);
        AdminGrantCommand = new AsyncRelayCommand(_ => GrantAdminBalancesAsync(), _ => CanSubmitAdminGrant);
        AdminBalancePreviewCommand = new AsyncRelayCommand(_ => PreviewAdminBalanceAsync(), _ => CanPreviewAdminBalance);
        AdminBalanceApplyCommand = new AsyncRelayCommand(_ => ApplyAdminBalanceAsync(), _ => CanApplyAdminBalance);
        // Cancel is offered only while a preview exists, whatever the reason or permission state.
        AdminBalanceCancelCommand = new AsyncRelayCommand(_ => CancelAdminBalancePreviewAsync(), _ => AdminBalancePreview is not null && !AdminBusy);
        // Both target actions use QueueAdminTargetActionAsync and differ only in the action name
        // string sent.
        AdminStateRefreshCommand = new AsyncRelayCommand(_ => QueueAdminTargetActionAsync("state_refresh"), _ => CanSubmitAdminTargetAction);
        AdminRescueCommand = new AsyncRelayCommand(_ => QueueAdminTargetActionAsync("rescue"), _ => CanSubmitAdminTargetAction);
        AdminSaveAccessCommand = new AsyncRelayCommand(_ => SaveAdminAccessAsync(), _ => CanSubmitAdminAccess);
        AdminSaveSettingsCommand = new AsyncRelayCommand(_ => SaveAdminSettingsAsync(), _ => CanSubmitAdminSettings);
        AdminRestoreSettingsDefaultsCommand = new AsyncRelayCommand(_ => RestoreAdminSettingsDefaultsAsync(), _ => CanManageAdminConfig && !AdminBusy);
        // The assignment to remove arrives as the command parameter. Assignments marked Immutable,
        // or a parameter of any other type, keep the command disabled. The reason-length check is
        // repeated here because no shared CanX property covers removal.
        AdminRemoveAccessCommand = new AsyncRelayCommand(RemoveAdminAccessAsync, parameter =>
            CanManageAdminAccess && !AdminBusy && AdminReason.Trim().Length >= AdminReasonMinimumLength &&
            parameter is AdminAssignment assignment && !assignment.Immutable);
    }

    /// <summary>
    /// These stay null until InitializeAdminConsole assigns them.
    /// </summary>
    public AsyncRelayCommand RefreshAdminCommand { get; private set; } = null!;
    public AsyncRelayCommand SearchAdminPlayersCommand { get; private set; } = null!;
    public AsyncRelayCommand AdminLoadAccountCommand { get; private set; } = null!;
    public AsyncRelayCommand AdminGrantCommand { get; private set; } = null!;
    public AsyncRelayCommand AdminBalancePreviewCommand { get; private set; } = null!;
    public AsyncRelayCommand AdminBalanceApplyCommand { get; private set; } = null!;
    public AsyncRelayCommand AdminBalanceCancelCommand { get; private set; } = null!;
    public AsyncRelayCommand AdminStateRefreshCommand { get; private set; } = null!;
    public AsyncRelayCommand AdminRescueCommand { get; private set; } = null!;
    public AsyncRelayCommand AdminSaveAccessCommand { get; private set; } = null!;
    public AsyncRelayCommand AdminSaveSettingsCommand { get; private set; } = null!;
    public AsyncRelayCommand AdminRestoreSettingsDefaultsCommand { get; private set; } = null!;
    public AsyncRelayCommand AdminRemoveAccessCommand { get; private set; } = null!;

    /// <summary>
    /// Requires both pairing and an enabled access grant. Losing either hides the console.
    /// </summary>
    public bool IsAdminVisible => IsPaired && _adminAccess.Enabled;
    /// <summary>
    /// The comparison is ordinal, so only a lowercase "owner" role counts.
    /// </summary>
    public bool IsAdminOwner => string.Equals(_adminAccess.Role, "owner", StringComparison.Ordinal);
    public bool CanReadAdminPlayers => _adminAccess.Has("admin.players.read");
    public bool CanWriteAdminGrants => _adminAccess.Has("admin.grants.write");
    public bool CanAdjustAdminBalances => _adminAccess.Has("admin.balances.adjust");
    public bool CanWriteAdminActions => _adminAccess.Has("admin.actions.write");
    public bool CanManageAdminAccess => _adminAccess.Has("admin.access.manage");
    public bool CanManageAdminConfig => _adminAccess.Has("admin.config.manage");
    /// <summary>
    /// A blank or whitespace role shows as "NO ACCESS". Any other role is upper-cased, for example
    /// "support" becomes "SUPPORT".
    /// </summary>
    public string AdminRoleText => string.IsNullOrWhiteSpace(_adminAccess.Role) ? "NO ACCESS" : _adminAccess.Role.ToUpperInvariant();

    public AdminDashboard AdminDashboard
    {
        get => _adminDashboard;
        // Null is replaced by an empty instance, so bindings never receive null. The collection
        // setters below do the same with empty arrays.
        private set => SetProperty(ref _adminDashboard, value ?? new AdminDashboard());
    }

    public AdminPlayerSummary[] AdminPlayers
    {
        get => _adminPlayers;
        private set => SetProperty(ref _adminPlayers, value ?? Array.Empty<AdminPlayerSummary>());
    }

    public AdminPlayerSummary? AdminSelectedPlayer
    {
        get => _adminSelectedPlayer;
        set
        {
            // Nothing below runs unless the selection actually changed, which avoids reloading the
            // same player on repeated assignment.
            if (!SetProperty(ref _adminSelectedPlayer, value)) return;
            AdminSelectedPlayerDetail = null;
            if (value is not null)
            {
                // Copying the ID into both fields runs it through their digit filters and raises
                // their command checks.
                AdminGrantSteamId = value.SteamId;
                AdminAccessSteamId = value.SteamId;
                AdminAccessDisplayName = value.DisplayName;
            }
            RaiseAdminCommandStates();
            if (!_suppressAdminSelectionLoad && value is not null && IsAdminVisible)
            {
                // The load task is discarded, so the setter returns before the player details
                // arrive.
                _ = LoadAdminPlayerAsync(value.SteamId, true);
            }
        }
    }

    public AdminPlayerDetailsResponse? AdminSelectedPlayerDetail
    {
        get => _adminSelectedPlayerDetail;
        private set
        {
            if (!SetProperty(ref _adminSelectedPlayerDetail, value)) return;
            // The bank summary is computed from the detail, so its binding must be notified by
            // hand.
            OnPropertyChanged(nameof(AdminSelectedBankText));
        }
    }

    public string AdminSelectedBankText
    {
        get
        {
            // Without an account, the server's bank message is shown, or a fixed fallback. With
            // one, the text reads like "1,200 grows | 3 Prime | 50,000 coins", using
            // current-culture N0 grouping.
            var account = AdminSelectedPlayerDetail?.Bank.Account;
            return account is null
                ? AdminSelectedPlayerDetail?.Bank.Message ?? "Bank account unavailable"
                : $"{account.Grow.Remaining:N0} grows  |  {account.Prime.Remaining:N0} Prime  |  {account.Coins.Balance:N0} coins";
        }
    }

    public AdminAuditEntry[] AdminAudit
    {
        get => _adminAudit;
        private set => SetProperty(ref _adminAudit, value ?? Array.Empty<AdminAuditEntry>());
    }

    public AdminAssignment[] AdminAssignments
    {
        get => _adminAssignments;
        private set => SetProperty(ref _adminAssignments, value ?? Array.Empty<AdminAssignment>());
    }

    public AdminSettings AdminSettings
    {
        get => _adminSettings;
        private set
        {
            // Null becomes a default settings object, so all the limit reads below always have an
            // instance.
            var settings = value ?? new AdminSettings();
            if (!SetProperty(ref _adminSettings, settings)) return;
            LoadAdminSettingsEditor(settings);
            // Each self-assignment passes the current text back through its setter, so it is
            // normalized again against the limits of the new settings.
            AdminGrantGrows = AdminGrantGrows;
            AdminGrantPrimeGrows = AdminGrantPrimeGrows;
            AdminGrantCoins = AdminGrantCoins;
            AdminBalanceAmount = AdminBalanceAmount;
            OnPropertyChanged(nameof(AdminReasonMinimumLength));
            OnPropertyChanged(nameof(AdminReasonRequirementText));
            OnPropertyChanged(nameof(AdminGrantLimitText));
            OnPropertyChanged(nameof(AdminBalanceMaximumText));
            OnPropertyChanged(nameof(AdminSettingsUpdatedText));
            RaiseAdminCommandStates();
        }
    }

    /// <summary>
    /// A stored minimum of 1 becomes 3, 500 becomes 100, and 10 stays 10. The reason is always
    /// required to have at least 3 characters.
    /// </summary>
    public int AdminReasonMinimumLength => Math.Clamp(AdminSettings.MinimumAuditReasonLength, 3, AdminHardMaxReasonLength);
    public string AdminReasonRequirementText => $"MANDATORY AUDIT REASON // MIN {AdminReasonMinimumLength} CHARACTERS";

    public string AdminGrantLimitText =>
        $"Maximum per request: {AdminSettings.MaxGrowsPerGrant:N0} grows, {AdminSettings.MaxPrimeGrowsPerGrant:N0} Prime, {AdminSettings.MaxCoinsPerGrant:N0} coins.";

    public string AdminSettingsUpdatedText
    {
        get
        {
            // A null timestamp means no policy update is recorded, so the defaults message is
            // shown.
            if (AdminSettings.UpdatedAt is not { } timestamp)
                return "Using built-in defaults. Changes are stored server-side and audited.";
            try
            {
                // The timestamp is read as Unix milliseconds. A value outside the DateTimeOffset
                // range throws, and the catch below falls back to a generic message.
                var when = DateTimeOffset.FromUnixTimeMilliseconds(timestamp).ToLocalTime();
                return "Last policy update: " + when.ToString("dd MMM yyyy HH:mm", CultureInfo.CurrentCulture);
            }
            catch (ArgumentOutOfRangeException)
            {
                return "Policy is stored server-side and audited.";
            }
        }
    }

    public string AdminSearchText
    {
        get => _adminSearchText;
        set => SetProperty(ref _adminSearchText, value ?? string.Empty);
    }

    public string AdminReason
    {
        get => _adminReason;
        set
        {
            // Changing the reason invalidates the preview, because a preview is tied to the reason
            // it was reviewed with.
            if (SetProperty(ref _adminReason, value ?? string.Empty))
            {
                ClearAdminBalancePreview();
                RaiseAdminCommandStates();
            }
        }
    }

    public string AdminGrantSteamId
    {
        get => _adminGrantSteamId;
        set
        {
            // Keeps only digits, at most 17 of them (the length of a Steam64 ID). For example,
            // "7656 1198-abc" becomes "76561198".
            var filtered = new string((value ?? string.Empty).Where(char.IsDigit).Take(17).ToArray());
            if (SetProperty(ref _adminGrantSteamId, filtered))
            {
                ClearAdminBalancePreview();
                RaiseAdminCommandStates();
            }
        }
    }

    public string AdminGrantGrows
    {
        get => _adminGrantGrows;
        // Math.Max(1, …) keeps the limit at least 1, even if the settings report 0 or a negative
        // value.
        set { if (SetProperty(ref _adminGrantGrows, NormalizeAdminNumberInput(value, Math.Max(1, AdminSettings.MaxGrowsPerGrant)))) RaiseAdminCommandStates(); }
    }

    public string AdminGrantPrimeGrows
    {
        get => _adminGrantPrimeGrows;
        set { if (SetProperty(ref _adminGrantPrimeGrows, NormalizeAdminNumberInput(value, Math.Max(1, AdminSettings.MaxPrimeGrowsPerGrant)))) RaiseAdminCommandStates(); }
    }

    public string AdminGrantCoins
    {
        get => _adminGrantCoins;
        set { if (SetProperty(ref _adminGrantCoins, NormalizeAdminNumberInput(value, Math.Max(1, AdminSettings.MaxCoinsPerGrant)))) RaiseAdminCommandStates(); }
    }

    public string[] AdminBalanceOperationOptions => AdminBalanceOperationValues;
    public string[] AdminBalanceCurrencyOptions => AdminBalanceCurrencyValues;

    public string AdminBalanceOperation
    {
        get => _adminBalanceOperation;
        set
        {
            // An unknown or null operation falls back to "deduct".
            var next = AdminBalanceOperationValues.Contains(value, StringComparer.Ordinal) ? value : "deduct";
            if (SetProperty(ref _adminBalanceOperation, next))
            {
                // Reassigning the amount re-clamps it, because AdminBalanceMaximum depends on the
                // operation. The currency setter below does the same.
                AdminBalanceAmount = AdminBalanceAmount;
                ClearAdminBalancePreview();
                RaiseAdminCommandStates();
                OnPropertyChanged(nameof(AdminBalanceMaximumText));
            }
        }
    }

    public string AdminBalanceCurrency
    {
        get => _adminBalanceCurrency;
        set
        {
            // An unknown or null currency falls back to "grows".
            var next = AdminBalanceCurrencyValues.Contains(value, StringComparer.Ordinal) ? value : "grows";
            if (SetProperty(ref _adminBalanceCurrency, next))
            {
                AdminBalanceAmount = AdminBalanceAmount;
                ClearAdminBalancePreview();
                RaiseAdminCommandStates();
                OnPropertyChanged(nameof(AdminBalanceMaximumText));
            }
        }
    }

    public string AdminBalanceAmount
    {
        get => _adminBalanceAmount;
        set { if (SetProperty(ref _adminBalanceAmount, NormalizeAdminNumberInput(value, AdminBalanceMaximum))) { ClearAdminBalancePreview(); RaiseAdminCommandStates(); } }
    }

    public AdminBalancePreviewResponse? AdminBalancePreview
    {
        get => _adminBalancePreview;
        // The derived preview properties and the apply and cancel commands all depend on this
        // value, so each is raised here.
        private set { if (SetProperty(ref _adminBalancePreview, value)) { OnPropertyChanged(nameof(HasAdminBalancePreview)); OnPropertyChanged(nameof(AdminBalancePreviewText)); RaiseAdminCommandStates(); } }
    }

    public bool HasAdminBalancePreview => AdminBalancePreview is not null;

    public string AdminBalancePreviewText
    {
        get
        {
            var preview = AdminBalancePreview?.Preview;
            return preview is null
                ? "Review creates a signed five-minute preview. No balance changes during review."
                : $"{preview.Currency}  //  {preview.Operation.ToUpperInvariant()} {preview.Amount:N0}  //  {preview.Before:N0} → {preview.After:N0}";
        }
    }

    /// <summary>
    /// "set" uses the exact-balance caps, and every other operation uses the per-grant caps. For
    /// example, set on coins uses MaxCoinsExactBalance, deduct on primeGrows uses
    /// MaxPrimeGrowsPerGrant, and any other currency uses the grows limits.
    /// </summary>
    private int AdminBalanceMaximum => AdminBalanceOperation == "set"
        ? AdminBalanceCurrency switch
        {
            "primeGrows" => Math.Max(1, AdminSettings.MaxPrimeGrowsExactBalance),
            "coins" => Math.Max(1, AdminSettings.MaxCoinsExactBalance),
            _ => Math.Max(1, AdminSettings.MaxGrowsExactBalance)
        }
        : AdminBalanceCurrency switch
        {
            "primeGrows" => Math.Max(1, AdminSettings.MaxPrimeGrowsPerGrant),
            "coins" => Math.Max(1, AdminSettings.MaxCoinsPerGrant),
            _ => Math.Max(1, AdminSettings.MaxGrowsPerGrant)
        };

    public string AdminBalanceMaximumText => $"Configured maximum for this operation: {AdminBalanceMaximum:N0}.";

    public string AdminConfigMaxGrows
    {
        get => _adminConfigMaxGrows;
        set { if (SetProperty(ref _adminConfigMaxGrows, NormalizeAdminNumberInput(value, AdminHardMaxGrows))) RaiseAdminCommandStates(); }
    }

    public string AdminConfigMaxPrimeGrows
    {
        get => _adminConfigMaxPrimeGrows;
        set { if (SetProperty(ref _adminConfigMaxPrimeGrows, NormalizeAdminNumberInput(value, AdminHardMaxPrimeGrows))) RaiseAdminCommandStates(); }
    }

    public string AdminConfigMaxCoins
    {
        get => _adminConfigMaxCoins;
        set { if (SetProperty(ref _adminConfigMaxCoins, NormalizeAdminNumberInput(value, AdminHardMaxCoins))) RaiseAdminCommandStates(); }
    }

    public string AdminConfigMaxGrowsExact
    {
        get => _adminConfigMaxGrowsExact;
        set { if (SetProperty(ref _adminConfigMaxGrowsExact, NormalizeAdminNumberInput(value, AdminHardMaxGrowsExact))) RaiseAdminCommandStates(); }
    }

    public string AdminConfigMaxPrimeGrowsExact
    {
        get => _adminConfigMaxPrimeGrowsExact;
        set { if (SetProperty(ref _adminConfigMaxPrimeGrowsExact, NormalizeAdminNumberInput(value, AdminHardMaxPrimeGrowsExact))) RaiseAdminCommandStates(); }
    }

    public string AdminConfigMaxCoinsExact
    {
        get => _adminConfigMaxCoinsExact;
        set { if (SetProperty(ref _adminConfigMaxCoinsExact, NormalizeAdminNumberInput(value, AdminHardMaxCoinsExact))) RaiseAdminCommandStates(); }
    }

    public string AdminConfigMinimumReasonLength
    {
        get => _adminConfigMinimumReasonLength;
        set { if (SetProperty(ref _adminConfigMinimumReasonLength, NormalizeAdminNumberInput(value, AdminHardMaxReasonLength))) RaiseAdminCommandStates(); }
    }

    public string AdminConfigDirectorySearchLimit
    {
        get => _adminConfigDirectorySearchLimit;
        // The directory search and audit display limits are capped at the literal value 100.
        set { if (SetProperty(ref _adminConfigDirectorySearchLimit, NormalizeAdminNumberInput(value, 100))) RaiseAdminCommandStates(); }
    }

    public string AdminConfigAuditDisplayLimit
    {
        get => _adminConfigAuditDisplayLimit;
        set { if (SetProperty(ref _adminConfigAuditDisplayLimit, NormalizeAdminNumberInput(value, 100))) RaiseAdminCommandStates(); }
    }

    public string AdminAccessSteamId
    {
        get => _adminAccessSteamId;
        // Uses the same digit-only, 17-character filter as AdminGrantSteamId.
        set { if (SetProperty(ref _adminAccessSteamId, new string((value ?? string.Empty).Where(char.IsDigit).Take(17).ToArray()))) RaiseAdminCommandStates(); }
    }

    public string AdminAccessDisplayName
    {
        get => _adminAccessDisplayName;
        // Leading whitespace is removed and the result is cut to 64 characters. For example, "
        // Name" becomes "Name". Trailing spaces are kept.
        set => SetProperty(ref _adminAccessDisplayName, (value ?? string.Empty).TrimStart().Length <= 64 ? (value ?? string.Empty).TrimStart() : (value ?? string.Empty).TrimStart()[..64]);
    }

    public string AdminAccessRole
    {
        get => _adminAccessRole;
        set
        {
            // The role is matched case-insensitively and stored lowercased. Anything unrecognized
            // becomes "support".
            var next = AdminRoleOptionValues.Contains(value, StringComparer.OrdinalIgnoreCase) ? value.ToLowerInvariant() : "support";
            if (SetProperty(ref _adminAccessRole, next)) RaiseAdminCommandStates();
        }
    }

    public string[] AdminRoleOptions => AdminRoleOptionValues;

    public bool AdminBusy
    {
        get => _adminBusy;
        // Almost every can-execute predicate checks !AdminBusy, so a change of busy state raises
        // them all again.
        private set { if (SetProperty(ref _adminBusy, value)) RaiseAdminCommandStates(); }
    }

    public bool CanLoadAdminGrantAccount => CanReadAdminPlayers && !AdminBusy && IsValidSteamId(AdminGrantSteamId);

    /// <summary>
    /// TryReadAdminGrant must also parse all three amounts. Its results are discarded, because only
    /// success matters here.
    /// </summary>
    public bool CanSubmitAdminGrant =>
        CanWriteAdminGrants && !AdminBusy && IsValidSteamId(AdminGrantSteamId) &&
        AdminReason.Trim().Length >= AdminReasonMinimumLength &&
        TryReadAdminGrant(out _, out _, out _);

    public bool CanPreviewAdminBalance =>
        CanAdjustAdminBalances && !AdminBusy && IsValidSteamId(AdminGrantSteamId) &&
        AdminReason.Trim().Length >= AdminReasonMinimumLength && TryReadAdminBalanceAmount(out _);

    /// <summary>
    /// Apply checks only the preview's token and id, not the reason or target. This holds because
    /// editing those inputs calls ClearAdminBalancePreview, which disables apply until a new
    /// review.
    /// </summary>
    public bool CanApplyAdminBalance =>
        CanAdjustAdminBalances && !AdminBusy &&
        !string.IsNullOrWhiteSpace(AdminBalancePreview?.Preview.Token) &&
        !string.IsNullOrWhiteSpace(AdminBalancePreview?.Preview.PreviewId);

    /// <summary>
    /// Target actions need a selected player from the list, not the typed grant Steam ID.
    /// </summary>
    public bool CanSubmitAdminTargetAction =>
        CanWriteAdminActions && !AdminBusy && AdminSelectedPlayer is not null &&
        AdminReason.Trim().Length >= AdminReasonMinimumLength;

    public bool CanSubmitAdminAccess =>
        CanManageAdminAccess && !AdminBusy && IsValidSteamId(AdminAccessSteamId) &&
        AdminRoleOptionValues.Contains(AdminAccessRole, StringComparer.Ordinal) &&
        AdminReason.Trim().Length >= AdminReasonMinimumLength;

    /// <summary>
    /// All nine settings fields must parse through TryReadAdminSettings before saving is offered.
    /// </summary>
    public bool CanSubmitAdminSettings =>
        CanManageAdminConfig && !AdminBusy && AdminReason.Trim().Length >= AdminReasonMinimumLength &&
        TryReadAdminSettings(out _, out _, out _, out _, out _, out _, out _, out _, out _);

    public async Task EnsureAdminLoadedAsync()
    {
        // Loads only once while _adminLoaded is false. It is skipped while another admin call is
        // busy or while the console is hidden.
        if (IsAdminVisible && !_adminLoaded && !AdminBusy)
        {
            await RefreshAdminAsync(true);
        }
    }

    private void ApplyAdminAccess(AdminAccess? access)
    {
        // Visibility is captured before access is replaced, so that a change from visible to
        // hidden can be detected.
        var wasVisible = IsAdminVisible;
        // Null access becomes a default AdminAccess object, which hides the console if its Enabled
        // flag is false.
        _adminAccess = access ?? new AdminAccess();
        OnPropertyChanged(nameof(IsAdminVisible));
        OnPropertyChanged(nameof(IsAdminOwner));
        OnPropertyChanged(nameof(CanReadAdminPlayers));
        OnPropertyChanged(nameof(CanWriteAdminGrants));
        OnPropertyChanged(nameof(CanAdjustAdminBalances));
        OnPropertyChanged(nameof(CanWriteAdminActions));
        OnPropertyChanged(nameof(CanManageAdminAccess));
        OnPropertyChanged(nameof(CanManageAdminConfig));
        OnPropertyChanged(nameof(AdminRoleText));
        // Data is cleared only when visibility is lost, so a change between two visible access
        // states keeps the loaded data.
        if (wasVisible && !IsAdminVisible)
        {
            ClearAdminData();
        }
        RaiseAdminCommandStates();
    }
}
