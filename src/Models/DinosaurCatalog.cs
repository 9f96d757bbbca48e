/*
 * Maps species text to a diet and decides whether a species matches a search query, using one
 * fixed table of canonical names and aliases. Each comparison first reduces text to lowercase
 * letters and digits, so spacing, hyphens and case are ignored. Lookups scan the table in declared
 * order and take the first hit, so entry order matters for partial matches.
 */
using System;
using System.Linq;

namespace GalriRix.Models;

/// <summary>
/// The Eclipse dinosaur roster, diet markers, and shared search matching.
/// </summary>
public static class DinosaurCatalog
{
    /// <summary>
    /// The catch-all option comes first. The array can reference the constants declared below
    /// because they are compile-time constants.
    /// </summary>
    public static readonly string[] DietFilters =
    {
        AllDiets,
        Carnivore,
        Omnivore,
        Herbivore
    };

    public const string AllDiets = "All diets";
    public const string Carnivore = "Carnivore";
    public const string Omnivore = "Omnivore";
    public const string Herbivore = "Herbivore";
    public const string Unknown = "Unknown diet";

    /// <summary>
    /// Species that resolve to no entry, including null or blank input, yield Unknown rather than
    /// null.
    /// </summary>
    public static string GetDiet(string? species) => Find(species)?.Diet ?? Unknown;

    public static bool MatchesSearch(string? species, string? searchText)
    {
        if (string.IsNullOrWhiteSpace(searchText))
        {
            return true;
        }

        var entry = Find(species);
        var normalizedQuery = Normalize(searchText);
        // A query that names an entry outright by name or alias switches to exact mode. For
        // example, "t-rex" normalizes to "trex" and hits the Tyrannosaurus alias "TRex".
        var queryEntry = Entries.FirstOrDefault(candidate =>
            Normalize(candidate.Species) == normalizedQuery ||
            candidate.Aliases.Any(alias => Normalize(alias) == normalizedQuery));

        if (queryEntry is not null)
        {
            // In exact mode the species must resolve to the same entry, so "Raptor" matches
            // Omniraptor but not Troodon, and an unresolvable species never matches.
            return entry is not null &&
                string.Equals(entry.Species, queryEntry.Species, StringComparison.OrdinalIgnoreCase);
        }

        // Otherwise each space-separated term must appear, ignoring case, in the raw species text,
        // canonical name or aliases. For example, "deino croc" is no single entry, yet both terms
        // occur for Deinosuchus.
        var searchable = string.Join(' ', species ?? string.Empty, entry?.Species ?? string.Empty,
            entry is null ? string.Empty : string.Join(' ', entry.Aliases));
        return searchText.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .All(term => searchable.Contains(term, StringComparison.OrdinalIgnoreCase));
    }

    private static Entry? Find(string? species)
    {
        var key = Normalize(species);
        if (key.Length == 0)
        {
            return null;
        }

        // Only canonical names are tried here, not aliases. An exact normalized match wins;
        // failing that, the first entry whose name lies inside the key is used, so "Juvenile
        // Stegosaurus (F)" resolves to Stegosaurus.
        return Entries.FirstOrDefault(entry => Normalize(entry.Species) == key) ??
            Entries.FirstOrDefault(entry => key.Contains(Normalize(entry.Species), StringComparison.Ordinal));
    }

    private static string Normalize(string? value)
    {
        return new string((value ?? string.Empty).Where(char.IsLetterOrDigit).Select(char.ToLowerInvariant).ToArray());
    }

    private sealed record Entry(string Species, string Diet, params string[] Aliases);

    private static readonly Entry[] Entries =
    {
        new("Allosaurus", Carnivore, "Allo"),
        new("Avaceratops", Herbivore, "Ava"),
        new("Beipiaosaurus", Omnivore, "Beipi"),
        new("Carnotaurus", Carnivore, "Carno"),
        new("Ceratosaurus", Carnivore, "Cerato", "Cera"),
        new("Deinosuchus", Carnivore, "Deino", "Croc", "Crocodile"),
        new("Diabloceratops", Herbivore, "Diablo"),
        new("Dilophosaurus", Carnivore, "Dilo"),
        new("Dryosaurus", Herbivore, "Dryo"),
        new("Gallimimus", Omnivore, "Galli"),
        new("Herrerasaurus", Carnivore, "Herrera", "Herra"),
        new("Hypsilophodon", Herbivore, "Hypsi"),
        new("Kentrosaurus", Herbivore, "Kentro"),
        new("Maiasaura", Herbivore, "Maia"),
        new("Omniraptor", Carnivore, "Omni", "Raptor", "Utahraptor", "Utah"),
        new("Pachycephalosaurus", Herbivore, "Pachy"),
        new("Pteranodon", Carnivore, "Ptera", "Ptero"),
        new("Stegosaurus", Herbivore, "Stego"),
        new("Tenontosaurus", Herbivore, "Teno"),
        new("Triceratops", Herbivore, "Trike", "Triceratops horridus"),
        new("Troodon", Carnivore, "Troo"),
        new("Tyrannosaurus", Carnivore, "Tyrannosaurus Rex", "T-Rex", "T Rex", "TRex", "Rex")
    };
}
