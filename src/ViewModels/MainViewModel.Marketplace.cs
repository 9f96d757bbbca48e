/*
 * Holds the marketplace side of the main view model: settings, view mode, the price and slot
 * inputs, and three arrays of listings, my listings and purchases. Each incoming array is compared
 * field by field with the current one, and an equal refresh returns early, so it raises no change
 * notifications and does not rebuild filters. Listings flow from the MarketplaceListings setter
 * into RebuildMarketplaceFilters, then ApplyMarketplaceFilters (filter and sort), then
 * RebuildMarketplacePage, which slices the current page and raises the page-related properties.
 * Search, diet, species and sort setters re-run the filter and return to page 1. Price, slot and
 * enabled changes refresh the matching commands' CanExecute state.
 */
using GalriRix.Models;
using GalriRix.Services;

namespace GalriRix.ViewModels;

public sealed partial class MainViewModel : ObservableObject, IDisposable
{
    public string QuestCompletionTitle
    {
        get => _questCompletionTitle;
        private set => SetProperty(ref _questCompletionTitle, value);
    }

    public string QuestCompletionReward
    {
        get => _questCompletionReward;
        private set => SetProperty(ref _questCompletionReward, value);
    }
    public bool MarketplaceEnabled
    {
        get => _marketplaceEnabled;
        private set
        {
            // Notifications and command refreshes happen only on a real change, because the
            // availability text and several commands depend on this flag.
            if (SetProperty(ref _marketplaceEnabled, value))
            {
                OnPropertyChanged(nameof(MarketplaceAvailabilityText));
                RaiseMarketplaceCommandStates();
            }
        }
    }

    /// <summary>
    /// Fee is in basis points, so 250 becomes "2.5%". Duration is in milliseconds, divided by
    /// 86,400,000 with integer division: 172,800,000 gives 2 days, and anything under a day gives
    /// 0, which is raised to 1.
    /// </summary>
    public string MarketplaceAvailabilityText => MarketplaceEnabled
        ? $"Coins only | {_marketplaceFeeBps / 100.0:0.##}% seller fee | {_marketplaceMaxActiveListings} active listings | {Math.Max(1L, _marketplaceListingDurationMs / 86_400_000L)} days"
        : "The dinosaur marketplace is currently disabled.";

    public string MarketplaceViewMode
    {
        get => _marketplaceViewMode;
        private set
        {
            // The three Is*Mode flags are computed from this value, so they are notified by hand
            // when it changes.
            if (SetProperty(ref _marketplaceViewMode, value))
            {
                OnPropertyChanged(nameof(IsMarketplaceLandingMode));
                OnPropertyChanged(nameof(IsMarketplaceSellMode));
                OnPropertyChanged(nameof(IsMarketplaceBuyMode));
            }
        }
    }

    public bool IsMarketplaceLandingMode => MarketplaceViewMode == MarketplaceLandingMode;
    public bool IsMarketplaceSellMode => MarketplaceViewMode == MarketplaceSellMode;
    public bool IsMarketplaceBuyMode => MarketplaceViewMode == MarketplaceBuyMode;
    public string SelectedMarketplaceSection
    {
        get => _selectedMarketplaceSection;
        set => SetProperty(ref _selectedMarketplaceSection, value);
    }
    public int MarketplaceMinimumPrice => _marketplaceMinimumPrice;
    public int MarketplaceMaximumPrice => _marketplaceMaximumPrice;
    /// <summary>
    /// Same day count as the availability text, but cast to int before the minimum of 1 is applied.
    /// For example, 604,800,000 ms gives 7.
    /// </summary>
    public int MarketplaceListingDays => Math.Max(1, (int)(_marketplaceListingDurationMs / 86_400_000L));
    /// <summary>
    /// Basis points to percent: 500 becomes 5.0.
    /// </summary>
    public double MarketplaceSellerFeePercent => _marketplaceFeeBps / 100.0;

    public string MarketplacePrice
    {
        get => _marketplacePrice;
        set
        {
            // Keeps only ASCII digits and at most ten of them, so "1,250 coins" becomes "1250" and
            // null becomes "". Ten digits can exceed int.MaxValue (2,147,483,647).
            string digits = new((value ?? string.Empty).Where(char.IsAsciiDigit).Take(10).ToArray());
            // The create command is re-evaluated only when the cleaned text differs from the
            // stored text.
            if (SetProperty(ref _marketplacePrice, digits))
            {
                CreateMarketplaceListingCommand.RaiseCanExecuteChanged();
            }
        }
    }

    public int? MarketplaceSourceSlot
    {
        get => _marketplaceSourceSlot;
        set
        {
            // The selected source slot affects only the create-listing command, so only that
            // command is refreshed.
            if (SetProperty(ref _marketplaceSourceSlot, value))
            {
                CreateMarketplaceListingCommand.RaiseCanExecuteChanged();
            }
        }
    }

    public int? MarketplaceDestinationSlot
    {
        get => _marketplaceDestinationSlot;
        set
        {
            // The selected destination slot affects only the buy command, so only that command is
            // refreshed.
            if (SetProperty(ref _marketplaceDestinationSlot, value))
            {
                BuyMarketplaceListingCommand.RaiseCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// Each of these getters filters StorageSlots again and returns a new array on every read.
    /// Source slots are those with CanList, sell slots are all occupied slots, and destinations are
    /// empty slots not held by the marketplace.
    /// </summary>
    public StorageSlot[] MarketplaceSourceSlots => StorageSlots.Where(slot => slot.CanList).ToArray();
    public StorageSlot[] MarketplaceSellSlots => StorageSlots.Where(slot => slot.Occupied).ToArray();
    public bool HasMarketplaceSellSlots => MarketplaceSellSlots.Length > 0;
    public StorageSlot[] MarketplaceDestinationSlots => StorageSlots
        .Where(slot => !slot.Occupied && !slot.Marketplace)
        .ToArray();
    public bool HasMarketplaceDestinationSlots => MarketplaceDestinationSlots.Length > 0;
    /// <summary>
    /// Compares two slot arrays by position, so the same slots in a different order count as
    /// different. Same reference is a match, and a different length is not. Strings are compared
    /// case-sensitively, and the skin color and mutation arrays go through StringArraysMatch.
    /// </summary>
    private static bool StorageSlotsMatch(StorageSlot[] current, StorageSlot[] refreshed)
    {
        if (ReferenceEquals(current, refreshed))
        {
            return true;
        }

        if (current.Length != refreshed.Length)
        {
            return false;
        }

        for (int index = 0; index < current.Length; index++)
        {
            StorageSlot left = current[index];
            StorageSlot right = refreshed[index];
            if (left.Slot != right.Slot ||
                left.Occupied != right.Occupied ||
                !string.Equals(left.Species, right.Species, StringComparison.Ordinal) ||
                left.Growth != right.Growth ||
                left.Locked != right.Locked ||
                left.Marketplace != right.Marketplace ||
                !string.Equals(left.SkinCode, right.SkinCode, StringComparison.Ordinal) ||
                left.SkinPattern != right.SkinPattern ||
                !StringArraysMatch(left.SkinColors, right.SkinColors) ||
                !StringArraysMatch(left.Mutations, right.Mutations) ||
                left.Prime != right.Prime ||
                left.Elder != right.Elder ||
                left.ElderStacks != right.ElderStacks ||
                !string.Equals(left.Sex, right.Sex, StringComparison.Ordinal))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Positional comparison of listings that includes timestamps, the CanBuy, CanCancel and
    /// PreviewOnly flags, and the error. A refresh that only bumps UpdatedAt therefore still counts
    /// as a change.
    /// </summary>
    private static bool MarketplaceListingsMatch(MarketplaceListing[] current, MarketplaceListing[] refreshed)
    {
        if (ReferenceEquals(current, refreshed))
        {
            return true;
        }
        if (current.Length != refreshed.Length)
        {
            return false;
        }
        for (int index = 0; index < current.Length; index++)
        {
            MarketplaceListing left = current[index], right = refreshed[index];
            if (!string.Equals(left.Id, right.Id, StringComparison.Ordinal) ||
                !string.Equals(left.SellerName, right.SellerName, StringComparison.Ordinal) ||
                left.SellerSlot != right.SellerSlot ||
                left.Price != right.Price ||
                left.FeeBps != right.FeeBps ||
                !string.Equals(left.Status, right.Status, StringComparison.Ordinal) ||
                !string.Equals(left.Species, right.Species, StringComparison.Ordinal) ||
                left.Growth != right.Growth ||
                !string.Equals(left.SkinCode, right.SkinCode, StringComparison.Ordinal) ||
                left.SkinPattern != right.SkinPattern ||
                !StringArraysMatch(left.SkinColors, right.SkinColors) ||
                !StringArraysMatch(left.Mutations, right.Mutations) ||
                left.Prime != right.Prime ||
                left.Elder != right.Elder ||
                left.ElderStacks != right.ElderStacks ||
                !string.Equals(left.Sex, right.Sex, StringComparison.Ordinal) ||
                left.CreatedAt != right.CreatedAt ||
                left.ExpiresAt != right.ExpiresAt ||
                left.UpdatedAt != right.UpdatedAt ||
                left.CanBuy != right.CanBuy ||
                left.CanCancel != right.CanCancel ||
                left.PreviewOnly != right.PreviewOnly ||
                !MarketplaceFailuresMatch(left.Error, right.Error))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Positional comparison of purchases on ids, role, slot, amounts, status, timestamps and
    /// error. A different order or length counts as a change.
    /// </summary>
    private static bool MarketplacePurchasesMatch(MarketplacePurchase[] current, MarketplacePurchase[] refreshed)
    {
        if (ReferenceEquals(current, refreshed))
        {
            return true;
        }
        if (current.Length != refreshed.Length)
        {
            return false;
        }
        for (int index = 0; index < current.Length; index++)
        {
            MarketplacePurchase left = current[index], right = refreshed[index];
            if (!string.Equals(left.Id, right.Id, StringComparison.Ordinal) ||
                !string.Equals(left.ListingId, right.ListingId, StringComparison.Ordinal) ||
                !string.Equals(left.Role, right.Role, StringComparison.Ordinal) ||
                left.TargetSlot != right.TargetSlot ||
                left.Price != right.Price ||
                left.Fee != right.Fee ||
                left.SellerProceeds != right.SellerProceeds ||
                !string.Equals(left.Status, right.Status, StringComparison.Ordinal) ||
                left.CreatedAt != right.CreatedAt ||
                left.UpdatedAt != right.UpdatedAt ||
                left.CompletedAt != right.CompletedAt ||
                !MarketplaceFailuresMatch(left.Error, right.Error))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// A null array is treated as empty, so null and [] match. Elements must match in order,
    /// case-sensitively.
    /// </summary>
    private static bool StringArraysMatch(string[]? current, string[]? refreshed) =>
        (current ?? Array.Empty<string>()).SequenceEqual(refreshed ?? Array.Empty<string>(), StringComparer.Ordinal);

    /// <summary>
    /// Two nulls match through ReferenceEquals. A single null fails the not-null check. Otherwise
    /// code, message and time must all be equal.
    /// </summary>
    private static bool MarketplaceFailuresMatch(MarketplaceFailure? current, MarketplaceFailure? refreshed) =>
        ReferenceEquals(current, refreshed) ||
        current is not null && refreshed is not null &&
        string.Equals(current.Code, refreshed.Code, StringComparison.Ordinal) &&
        string.Equals(current.Message, refreshed.Message, StringComparison.Ordinal) &&
        current.At == refreshed.At;

    public MarketplaceListing[] MarketplaceListings
    {
        get => _marketplaceListings;
        private set
        {
            // Null becomes an empty array. An unchanged refresh then returns early, which also
            // keeps the species list, the filters and the current page as they are.
            value ??= [];
            if (MarketplaceListingsMatch(_marketplaceListings, value)) return;
            if (SetProperty(ref _marketplaceListings, value))
            {
                // The species choices come from these listings, so they are rebuilt before the buy
                // command re-checks its state.
                RebuildMarketplaceFilters();
                BuyMarketplaceListingCommand.RaiseCanExecuteChanged();
            }
        }
    }

    public MarketplaceListing[] FilteredMarketplaceListings
    {
        get => _filteredMarketplaceListings;
        private set
        {
            // Only the summary and the "has" flag are raised here. Page-related properties are
            // raised later by RaiseMarketplacePageState, once the page has been clamped.
            if (SetProperty(ref _filteredMarketplaceListings, value))
            {
                OnPropertyChanged(nameof(MarketplaceFilterSummary));
                OnPropertyChanged(nameof(HasFilteredMarketplaceListings));
            }
        }
    }

    public MarketplaceListing[] PagedMarketplaceListings
    {
        get => _pagedMarketplaceListings;
        private set => SetProperty(ref _pagedMarketplaceListings, value);
    }

    public int MarketplacePage => _marketplacePage;

    public int MarketplacePageSize => MarketplacePageSizeValue;
    /// <summary>
    /// Never below 1, so an empty result still shows "PAGE 1 OF 1". With a page size of 10, 25
    /// filtered listings give Ceiling(2.5) = 3 pages.
    /// </summary>
    public int MarketplaceTotalPages =>
        Math.Max(1, (int)Math.Ceiling(FilteredMarketplaceListings.Length / (double)MarketplacePageSize));

    public string MarketplacePageText => $"PAGE {MarketplacePage:N0} OF {MarketplaceTotalPages:N0}";
    public bool HasMarketplaceMultiplePages => MarketplaceTotalPages > 1;
    public bool CanGoToPreviousMarketplacePage => MarketplacePage > 1;
    public bool CanGoToNextMarketplacePage => MarketplacePage < MarketplaceTotalPages;

    public string MarketplaceSearchText
    {
        get => _marketplaceSearchText;
        set
        {
            // Null is stored as "". Any change filters again from page 1.
            if (SetProperty(ref _marketplaceSearchText, value ?? string.Empty))
            {
                ApplyMarketplaceFilters(resetPage: true);
            }
        }
    }

    public string[] MarketplaceDietFilters => DinosaurCatalog.DietFilters;

    public string MarketplaceDietFilter
    {
        get => _marketplaceDietFilter;
        set
        {
            // Accepted only if it appears in the catalog's diet list, ignoring case; otherwise it
            // falls back to the all-diets entry. An accepted value keeps the caller's casing.
            string next = DinosaurCatalog.DietFilters.Contains(value, StringComparer.OrdinalIgnoreCase)
                ? value
                : DinosaurCatalog.AllDiets;
            if (SetProperty(ref _marketplaceDietFilter, next))
            {
                ApplyMarketplaceFilters(resetPage: true);
            }
        }
    }

    public string[] MarketplaceSpeciesFilters
    {
        get => _marketplaceSpeciesFilters;
        private set => SetProperty(ref _marketplaceSpeciesFilters, value);
    }

    public string MarketplaceSpeciesFilter
    {
        get => _marketplaceSpeciesFilter;
        set
        {
            // Checked against the species list built from the current listings. An unknown or null
            // value selects all species.
            string next = MarketplaceSpeciesFilters.Contains(value, StringComparer.OrdinalIgnoreCase)
                ? value
                : AllMarketplaceSpecies;
            if (SetProperty(ref _marketplaceSpeciesFilter, next))
            {
                ApplyMarketplaceFilters(resetPage: true);
            }
        }
    }

    public string MarketplaceSortOption
    {
        get => _marketplaceSortOption;
        set
        {
            // Sort keys are matched case-sensitively. Anything unrecognised falls back to
            // newest-first.
            string next = MarketplaceSortOptions.Contains(value, StringComparer.Ordinal)
                ? value
                : MarketplaceSortNewest;
            if (SetProperty(ref _marketplaceSortOption, next))
            {
                ApplyMarketplaceFilters(resetPage: true);
            }
        }
    }

    public string MarketplaceFilterSummary =>
        $"{FilteredMarketplaceListings.Length:N0} of {MarketplaceListings.Length:N0} dinosaurs shown" +
        $" | page {MarketplacePage:N0}/{MarketplaceTotalPages:N0}";
    public bool HasFilteredMarketplaceListings => FilteredMarketplaceListings.Length > 0;

    public MarketplaceListing[] MyMarketplaceListings
    {
        get => _myMarketplaceListings;
        private set
        {
            // Null becomes empty, and unchanged data returns early. On a change, every derived
            // list, count text and flag is notified, and the cancel command is re-checked.
            value ??= [];
            if (MarketplaceListingsMatch(_myMarketplaceListings, value)) return;
            if (SetProperty(ref _myMarketplaceListings, value))
            {
                OnPropertyChanged(nameof(MarketplaceListingHistoryText));
                OnPropertyChanged(nameof(MarketplaceActiveListingsText));
                OnPropertyChanged(nameof(MarketplaceCompletedListingsText));
                OnPropertyChanged(nameof(ActiveMarketplaceListings));
                OnPropertyChanged(nameof(CompletedMarketplaceListings));
                OnPropertyChanged(nameof(HasActiveMarketplaceListings));
                OnPropertyChanged(nameof(HasCompletedMarketplaceListings));
                CancelMarketplaceListingCommand.RaiseCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// Listings not in a final status, newest created first. The list is filtered again on each
    /// read, so each count text and flag recomputes it.
    /// </summary>
    public MarketplaceListing[] ActiveMarketplaceListings =>
        MyMarketplaceListings
            .Where(listing => !listing.IsFinalStatus)
            .OrderByDescending(listing => listing.CreatedAt)
            .ToArray();

    /// <summary>
    /// Final-status listings, most recently updated first, with ties broken by newest created.
    /// </summary>
    public MarketplaceListing[] CompletedMarketplaceListings =>
        MyMarketplaceListings
            .Where(listing => listing.IsFinalStatus)
            .OrderByDescending(listing => listing.UpdatedAt)
            .ThenByDescending(listing => listing.CreatedAt)
            .ToArray();

    public bool HasActiveMarketplaceListings => ActiveMarketplaceListings.Length > 0;
    public bool HasCompletedMarketplaceListings => CompletedMarketplaceListings.Length > 0;

    public string MarketplaceListingHistoryText =>
        $"MY LISTINGS ({ActiveMarketplaceListings.Length:N0} ACTIVE | {CompletedMarketplaceListings.Length:N0} HISTORY)";

    public string MarketplaceActiveListingsText =>
        $"ACTIVE LISTINGS ({ActiveMarketplaceListings.Length:N0})";

    public string MarketplaceCompletedListingsText =>
        $"LISTING HISTORY ({CompletedMarketplaceListings.Length:N0})";

    public MarketplacePurchase[] MarketplacePurchases
    {
        get => _marketplacePurchases;
        private set
        {
            value ??= [];
            if (MarketplacePurchasesMatch(_marketplacePurchases, value)) return;
            // No derived properties depend on purchases here, so only this property is raised.
            SetProperty(ref _marketplacePurchases, value);
        }
    }

    /// <summary>
    /// All four conditions must hold; any one of them being false disables marketplace management.
    /// </summary>
    public bool CanManageMarketplace => IsPaired && !IsBusy && ServerOnline && MarketplaceEnabled;

    private void RebuildMarketplaceFilters()
    {
        // The all-species entry is always first. It is followed by trimmed, non-blank names,
        // deduplicated ignoring case and sorted. For example, ["rex", "Rex ", " "] gives [all,
        // "rex"], because Distinct keeps the first spelling it sees.
        List<string> species = new() { AllMarketplaceSpecies };
        species.AddRange(MarketplaceListings
            .Select(listing => listing.Species?.Trim() ?? string.Empty)
            .Where(name => name.Length > 0)
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(name => name, StringComparer.OrdinalIgnoreCase));
        MarketplaceSpeciesFilters = species.ToArray();
        // If the selected species has disappeared, the field is reset directly and notified. This
        // avoids the setter, which would filter once more with a page reset.
        if (!MarketplaceSpeciesFilters.Contains(_marketplaceSpeciesFilter, StringComparer.OrdinalIgnoreCase))
        {
            _marketplaceSpeciesFilter = AllMarketplaceSpecies;
            OnPropertyChanged(nameof(MarketplaceSpeciesFilter));
        }
        // Listings changed but the user's choices did not, so the current page is kept and only
        // clamped to the new page count.
        ApplyMarketplaceFilters(resetPage: false);
    }

    private void ApplyMarketplaceFilters(bool resetPage = false)
    {
        // A listing must pass all three tests: diet (any, or the catalog diet for its species),
        // species (any, or a case-insensitive name match) and the catalog search on species. The
        // Where stays lazy until ToArray below.
        IEnumerable<MarketplaceListing> results = MarketplaceListings.Where(listing =>
        {
            bool dietMatches = string.Equals(MarketplaceDietFilter, DinosaurCatalog.AllDiets, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(DinosaurCatalog.GetDiet(listing.Species), MarketplaceDietFilter, StringComparison.OrdinalIgnoreCase);
            bool speciesMatches = string.Equals(MarketplaceSpeciesFilter, AllMarketplaceSpecies, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(listing.Species, MarketplaceSpeciesFilter, StringComparison.OrdinalIgnoreCase);
            return dietMatches && speciesMatches &&
                DinosaurCatalog.MatchesSearch(listing.Species, MarketplaceSearchText);
        });

        // Each sort has a tie-breaker. Missing growth is mapped to -1 when sorting high-to-low and
        // to double.MaxValue when sorting low-to-high, so those listings end up last either way.
        // The default is newest created, then cheapest.
        IOrderedEnumerable<MarketplaceListing> sorted = MarketplaceSortOption switch
        {
            MarketplaceSortPriceLow => results.OrderBy(listing => listing.Price)
                .ThenByDescending(listing => listing.CreatedAt),
            MarketplaceSortPriceHigh => results.OrderByDescending(listing => listing.Price)
                .ThenByDescending(listing => listing.CreatedAt),
            MarketplaceSortGrowthHigh => results.OrderByDescending(listing => listing.Growth ?? -1D)
                .ThenBy(listing => listing.Price),
            MarketplaceSortGrowthLow => results.OrderBy(listing => listing.Growth ?? double.MaxValue)
                .ThenBy(listing => listing.Price),
            MarketplaceSortSpecies => results.OrderBy(listing => listing.Species, StringComparer.OrdinalIgnoreCase)
                .ThenBy(listing => listing.Price),
            MarketplaceSortExpiry => results.OrderBy(listing => listing.ExpiresAt)
                .ThenBy(listing => listing.Price),
            _ => results.OrderByDescending(listing => listing.CreatedAt)
                .ThenBy(listing => listing.Price)
        };

        // Assigned before the page rebuild, so MarketplaceTotalPages already reflects the new
        // count when the page is clamped.
        FilteredMarketplaceListings = sorted.ToArray();
        RebuildMarketplacePage(resetPage);
    }

    private void SetMarketplacePage(int page)
    {
        // Clamped to the valid range: page 5 with 3 pages becomes 3, and 0 becomes 1. The slice
        // and page state are rebuilt only if the page actually changed.
        int next = Math.Clamp(page, 1, MarketplaceTotalPages);
        if (SetProperty(ref _marketplacePage, next))
        {
            RebuildPagedMarketplaceListings();
            RaiseMarketplacePageState();
        }
    }

    private void RebuildMarketplacePage(bool resetPage)
    {
        // Unlike SetMarketplacePage, this always rebuilds the slice and raises the page state even
        // if the page number is unchanged, because the filtered set behind it may have changed.
        int next = resetPage ? 1 : Math.Clamp(MarketplacePage, 1, MarketplaceTotalPages);
        SetProperty(ref _marketplacePage, next);
        RebuildPagedMarketplaceListings();
        RaiseMarketplacePageState();
    }

    private void RebuildPagedMarketplaceListings()
    {
        // Page 3 with a page size of 10 skips 20 and takes up to 10. The last page can be shorter.
        int start = (MarketplacePage - 1) * MarketplacePageSize;
        PagedMarketplaceListings = FilteredMarketplaceListings
            .Skip(start)
            .Take(MarketplacePageSize)
            .ToArray();
    }

    private void RaiseMarketplacePageState()
    {
        // These properties are all computed from the page and the filtered count, so each is
        // raised explicitly, and the previous/next commands re-check whether they can run.
        OnPropertyChanged(nameof(MarketplaceFilterSummary));
        OnPropertyChanged(nameof(MarketplaceTotalPages));
        OnPropertyChanged(nameof(MarketplacePageText));
        OnPropertyChanged(nameof(HasMarketplaceMultiplePages));
        OnPropertyChanged(nameof(CanGoToPreviousMarketplacePage));
        OnPropertyChanged(nameof(CanGoToNextMarketplacePage));
        PreviousMarketplacePageCommand.RaiseCanExecuteChanged();
        NextMarketplacePageCommand.RaiseCanExecuteChanged();
    }
}
