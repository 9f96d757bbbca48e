/*
 * Maps each supported species, matched case-insensitively, to its preview assets: model, scale,
 * position, normal map, ordered pattern textures and an optional animation clip. From these it
 * builds a DinosaurPreviewRequest for a marketplace listing, a storage slot or a chosen preset.
 * Listings and slots both go through one private TryCreate, which looks up the asset, decodes the
 * skin code, picks a pattern and takes colours from a valid stored six-colour palette, or else
 * from the decoded code. Preset previews check their own palette and never decode a skin code.
 * Asset paths are prefixed for the display URLs and also kept unprefixed in RemoteAssetPaths.
 */
namespace GalriRix.Models;

public static class DinosaurPreviewCatalog
{
    /// <summary>
    /// LocalUrl puts this in front of every catalogue path, so "/SkinViewer/Dilo/Dilophosaurus.glb"
    /// becomes "/assets/SkinViewer/Dilo/Dilophosaurus.glb".
    /// </summary>
    private const string LocalAssetPrefix = "/assets";

    /// <summary>
    /// Keys compare with OrdinalIgnoreCase, so "tyrannosaurus" finds the Tyrannosaurus entry;
    /// callers only trim and never change case. Pattern lists are ordered: a 1-based pattern index
    /// N selects Patterns[N-1]. Only Deinosuchus passes the trailing animation clip argument, so
    /// every other entry gets the empty default.
    /// </summary>
    private static readonly Dictionary<string, Asset> Assets = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Allosaurus"] = new("/SkinViewer/Allosaurus/Allosaurus.glb", 0.0261, [0, -2.4, 0],
            "/SkinViewer/Allosaurus/T_Allosaurus_N.png", [
                "/SkinViewer/Allosaurus/T_Allosaurus_Adult_Pattern_1.png",
                "/SkinViewer/Allosaurus/T_Allosaurus_Adult_Pattern_2.png",
                "/SkinViewer/Allosaurus/T_Allosaurus_Adult_Pattern_3.png"
            ]),
        ["Beipiaosaurus"] = new("/SkinViewer/Beipi/Beipiaosaurus.glb", 0.06, [0, -2.4, 0],
            "/SkinViewer/Beipi/Beipaosaurus_Adult_Normal.png", [
                "/SkinViewer/Beipi/T_Beipiaosaurus_Pattern_Adult_1.png",
                "/SkinViewer/Beipi/T_Beipiaosaurus_Pattern_Adult_2.png",
                "/SkinViewer/Beipi/T_Beipiaosaurus_Pattern_Adult_3.png"
            ]),
        ["Carnotaurus"] = new("/SkinViewer/Carno/Carnotaurus.glb", 0.0241, [0, -2.4, 0],
            "/SkinViewer/Carno/T_Carno_Default_New_N.png", [
                "/SkinViewer/Carno/T_Carno_Adult_Male_Pattern_1.png",
                "/SkinViewer/Carno/T_Carno_Adult_Pattern_2.png",
                "/SkinViewer/Carno/T_Carnotaurus_Adult_Pattern_3.png",
                "/SkinViewer/Carno/T_Carnotaurus_Adult_Pattern4.png"
            ]),
        ["Ceratosaurus"] = new("/SkinViewer/Cerato/Ceratosaurus.glb", 0.0315, [0, -2.4, 0],
            "/SkinViewer/Cerato/T_Cerato_Adult_N.png", [
                "/SkinViewer/Cerato/T_Ceratosaurus_Adult_Pattern_1.png",
                "/SkinViewer/Cerato/T_Ceratosaurus_Adult_Pattern_2.png",
                "/SkinViewer/Cerato/T_Ceratosaurus_Adult_Pattern_3.png"
            ]),
        ["Deinosuchus"] = new("/SkinViewer/Deino/Deinosuchus.glb", 0.0229, [0, -0.55, 1.5],
            "/SkinViewer/Deino/T_Deinosuchus_N.png", [
                "/SkinViewer/Deino/T_Deinosuchus_Adult_Pattern_M.png",
                "/SkinViewer/Deino/T_Deino_Adult_Pattern_2.png",
                "/SkinViewer/Deino/T_Deinosuchus_Adult_Pattern_3.png"
            ], "Swim_Idle_Surface"),
        ["Diabloceratops"] = new("/SkinViewer/Dibble/Diabloceratops.glb", 0.03, [0, -2.4, 0],
            "/SkinViewer/Dibble/T_Diablo_Adult_N.png", [
                "/SkinViewer/Dibble/T_Diabloceratops_Adult_Pattern_1.png",
                "/SkinViewer/Dibble/T_Diabloceratops_Adult_Pattern_2.png",
                "/SkinViewer/Dibble/T_Diabloceratops_Adult_Pattern_3.png"
            ]),
        ["Dilophosaurus"] = new("/SkinViewer/Dilo/Dilophosaurus.glb", 0.027, [0, -2.4, 0],
            "/SkinViewer/Dilo/T_Dilo_Base_N.png", [
                "/SkinViewer/Dilo/T_Dilophosaurus_Adult_Pattern_Default.png",
                "/SkinViewer/Dilo/T_Dilophosaurus_Adult_Pattern_2.png",
                "/SkinViewer/Dilo/T_Dilophosaurus_Adult_Pattern_3.png"
            ]),
        ["Dryosaurus"] = new("/SkinViewer/Dryo/Dryosaurus.glb", 0.047, [0, -2.4, 0],
            "/SkinViewer/Dryo/T_Dryosaurus_N.png", [
                "/SkinViewer/Dryo/T_Dryosaurus_Adult_Pattern_1.png",
                "/SkinViewer/Dryo/T_Dryosaurus_Adult_Pattern_2.png",
                "/SkinViewer/Dryo/T_Dryosaurus_Adult_Pattern_3.png"
            ]),
        ["Gallimimus"] = new("/SkinViewer/Galli/Gallimimus.glb", 0.03, [0, -2.45, 0.4],
            "/SkinViewer/Galli/T_Galli_Adult_Base_N.png", [
                "/SkinViewer/Galli/T_Gallimimus_Adult_Pattern_1.png",
                "/SkinViewer/Galli/T_Gallimimus_Adult_Pattern_2.png",
                "/SkinViewer/Galli/T_Gallimimus_Adult_Pattern_3.png"
            ]),
        ["Herrerasaurus"] = new("/SkinViewer/Herrera/Herrerasaurus.glb", 0.0574, [0, -2.4, 0],
            "/SkinViewer/Herrera/T_Herrerasaurus_N.png", [
                "/SkinViewer/Herrera/Herrera_Adult_Pattern.png",
                "/SkinViewer/Herrera/Herrera_Adult_Pattern_2.png",
                "/SkinViewer/Herrera/T_Herrerasaurus_Adult_Pattern_3.png",
                "/SkinViewer/Herrera/T_Herrerasaurus_Adult_Pattern_4.png"
            ]),
        ["Hypsilophodon"] = new("/SkinViewer/Hypsi/Hypsilophodon.glb", 0.085, [0, -2.4, 0],
            "/SkinViewer/Hypsi/T_Hypsilophodon_N.png", [
                "/SkinViewer/Hypsi/T_Hypsilophodon_Adult_Pattern_1_Male.png",
                "/SkinViewer/Hypsi/T_Hypsilophodon_Adult_Pattern_2_Male.png",
                "/SkinViewer/Hypsi/T_Hypsilophodon_Adult_Pattern_3_Male.png"
            ]),
        ["Kentrosaurus"] = new("/SkinViewer/Kentro/Kentrosaurus.glb", 0.039, [0, -2.4, 0],
            "/SkinViewer/Kentro/T_Kentrosaurus_Normal.png", [
                "/SkinViewer/Kentro/T_Kentrosaurus_Adult_Pattern_1.png",
                "/SkinViewer/Kentro/T_Kentrosaurus_Adult_Pattern_2.png",
                "/SkinViewer/Kentro/T_Kentrosaurus_Adult_Pattern_3.png"
            ]),
        ["Maiasaura"] = new("/SkinViewer/Maiasaura/Maiasaura.glb", 0.023, [-2.2, -2.25, 0.85],
            "/SkinViewer/Maiasaura/T_Maiasaura_N.png", [
                "/SkinViewer/Maiasaura/T_Maiasaura_Pattern_Adult_1.png",
                "/SkinViewer/Maiasaura/T_Maiasaura_Pattern_Adult_2.png",
                "/SkinViewer/Maiasaura/T_Maiasaura_Pattern_Adult_3.png"
            ]),
        ["Omniraptor"] = new("/SkinViewer/Omni/Omniraptor.glb", 0.047, [0, -2.4, 0],
            "/SkinViewer/Omni/T_Omniraptor_N.png", [
                "/SkinViewer/Omni/T_Omniraptor_Adult_Pattern_1.png",
                "/SkinViewer/Omni/T_Omniraptor_Adult_Pattern_2.png",
                "/SkinViewer/Omni/T_Omniraptor_Adult_Pattern_3.png",
                "/SkinViewer/Omni/T_Omniraptor_Adult_Pattern_4.png",
                "/SkinViewer/Omni/T_Omniraptor_Adult_Pattern_Python.png"
            ]),
        ["Pachycephalosaurus"] = new("/SkinViewer/Pachy/Pachycephalosaurus.glb", 0.037, [0, -2.4, 0],
            "/SkinViewer/Pachy/T_Pachy_Default_New_N.png", [
                "/SkinViewer/Pachy/T_Pachycephalosaurus_Adult_Pattern_1.png",
                "/SkinViewer/Pachy/T_Pachycephalosaurus_Adult_Pattern_2.png",
                "/SkinViewer/Pachy/T_Pachycephalosaurus_Adult_Pattern_3.png",
                "/SkinViewer/Pachy/T_Pachycephalosaurus_Adult_Pattern_Ram_Male.png"
            ]),
        ["Pteranodon"] = new("/SkinViewer/Pter/Pteranodon.glb", 0.051, [0, -2.15, 0],
            "/SkinViewer/Pter/T_Pteranodon_N.png", [
                "/SkinViewer/Pter/T_Pteranodon_Adult_Pattern_1.png",
                "/SkinViewer/Pter/T_Pteranodon_Adult_Pattern_2.png",
                "/SkinViewer/Pter/T_Pteranodon_Adult_Pattern_3.png"
            ]),
        ["Stegosaurus"] = new("/SkinViewer/Stego/Stegosaurus.glb", 0.0252, [0, -2.4, 0],
            "/SkinViewer/Stego/T_Stegosaurus_N.png", [
                "/SkinViewer/Stego/T_Stegosaurus_Adult_Pattern_1.png",
                "/SkinViewer/Stego/T_Stegosaurus_Adult_Pattern_2.png",
                "/SkinViewer/Stego/T_Stegosaurus_Adult_Pattern_3.png"
            ]),
        ["Tenontosaurus"] = new("/SkinViewer/Teno/Tenontosaurus.glb", 0.0248, [0, -2.4, 0],
            "/SkinViewer/Teno/T_Tenontosaurus_N.png", [
                "/SkinViewer/Teno/T_Tenontosaurus_Adult_Pattern_1.png",
                "/SkinViewer/Teno/T_Tenontosaurus_Adult_Pattern_2.png",
                "/SkinViewer/Teno/T_Tenontosaurus_Adult_Pattern_3.png"
            ]),
        ["Triceratops"] = new("/SkinViewer/Triceratops/Triceratops.glb", 0.019, [0, -2.4, 0],
            "/SkinViewer/Triceratops/T_Triceratops_N.png", [
                "/SkinViewer/Triceratops/T_Triceratops_Adult_Pattern_1.png",
                "/SkinViewer/Triceratops/T_Triceratops_Adult_Pattern_2.png",
                "/SkinViewer/Triceratops/T_Triceratops_Adult_Pattern_3.png"
            ]),
        ["Troodon"] = new("/SkinViewer/Troodon/Troodon.glb", 0.065, [0, -2.4, 0],
            "/SkinViewer/Troodon/T_Troodon_N.png", [
                "/SkinViewer/Troodon/T_Troodon_Adult_Pattern_1.png",
                "/SkinViewer/Troodon/T_Troodon_Adult_Pattern_2.png",
                "/SkinViewer/Troodon/T_Troodon_Adult_Pattern_3.png"
            ]),
        ["Tyrannosaurus"] = new("/SkinViewer/Tyrannosaurus/Tyrannosaurus.glb", 0.0195, [0, -2.55, 0],
            "/SkinViewer/Tyrannosaurus/T_Tyrannosaurus_N.png", [
                "/SkinViewer/Tyrannosaurus/T_Tyrannosaurus_Adult_Pattern_1.png",
                "/SkinViewer/Tyrannosaurus/T_Tyrannosaurus_Adult_Pattern_2.png",
                "/SkinViewer/Tyrannosaurus/T_Tyrannosaurus_Adult_Pattern_3.png"
            ])
    };

    /// <summary>
    /// Null or whitespace input gives false. The name is trimmed before lookup, so " Stegosaurus "
    /// is supported.
    /// </summary>
    public static bool Supports(string species) =>
        !string.IsNullOrWhiteSpace(species) && Assets.ContainsKey(species.Trim());

    /// <summary>
    /// Gives [1] for a blank or unknown species, so callers always have at least one choice. A
    /// known species gives 1 through its pattern count, for example [1, 2, 3, 4, 5] for Omniraptor.
    /// </summary>
    public static int[] GetPatternIndexes(string species) =>
        string.IsNullOrWhiteSpace(species) || !Assets.TryGetValue(species.Trim(), out var asset)
            ? [1]
            : [.. Enumerable.Range(1, asset.Patterns.Length)];

    /// <summary>
    /// Public entry for listings; it only adds the fixed context text shown in the preview.
    /// </summary>
    public static bool TryCreate(MarketplaceListing listing, out DinosaurPreviewRequest request, out string error)
    {
        return TryCreate(listing, "Marketplace skin inspection", out request, out error);
    }

    /// <summary>
    /// Shared builder for listings and storage slots. It returns false only when the species has no
    /// asset entry; a bad skin code or palette still produces a preview with fallback values.
    /// </summary>
    private static bool TryCreate(
        MarketplaceListing listing,
        string contextText,
        out DinosaurPreviewRequest request,
        out string error)
    {
        // Both out values are set before any early return, so a failure leaves an empty request
        // and a success leaves an empty error.
        request = new DinosaurPreviewRequest();
        error = string.Empty;
        // A null species becomes empty, which fails the lookup; the error message then shows an
        // empty name.
        var species = listing.Species?.Trim() ?? string.Empty;
        if (!Assets.TryGetValue(species, out var asset))
        {
            error = $"No approved 3D preview model is available for {species}.";
            return false;
        }

        // The decode result is kept apart from the colours, because ExactSkin and the status text
        // depend on it even when a stored palette supplies the colours.
        var validSkinCode = TryParseSkinCode(species, listing.SkinCode, out var decodedSkin);
        var hasStoredPalette = TryCreatePalette(listing.SkinColors, out var storedColors);
        // TryParseSkinCode leaves the skin null on failure, so a neutral pattern 1 with default
        // colours replaces it before any of its members are read.
        decodedSkin ??= new DinosaurSkinCode
        {
            PatternIndex = 1,
            Colors = new DinosaurPreviewColors()
        };

        // An explicit listing pattern wins when it is within 1..count. Otherwise the decoded index
        // is clamped: for Triceratops (3 patterns), SkinPattern 0 with a code digit of '7' decodes
        // to 8 and is clamped to 3.
        var patternIndex = listing.SkinPattern >= 1 && listing.SkinPattern <= asset.Patterns.Length
            ? listing.SkinPattern
            : Math.Clamp(decodedSkin.PatternIndex, 1, asset.Patterns.Length);
        // The index here is always between 1 and the pattern count, so subtracting one gives a
        // valid array position.
        var patternPath = asset.Patterns[patternIndex - 1];

        // A null Growth shows "0.0% grown", and 42.37 shows "42.4% grown". SkinStatus has four
        // cases: palette and code, palette only, code only, or neither. Colours come from the
        // stored palette whenever it is valid. RemoteAssetPaths keeps the unprefixed model,
        // pattern and normal-map paths.
        request = new DinosaurPreviewRequest
        {
            Species = species,
            ContextText = contextText,
            GrowthText = $"{listing.Growth ?? 0:0.0}% grown",
            Sex = string.IsNullOrWhiteSpace(listing.Sex) ? "Sex unknown" : listing.Sex,
            ModelUrl = LocalUrl(asset.Model),
            ModelScale = asset.Scale,
            ModelPosition = asset.Position,
            PatternUrl = LocalUrl(patternPath),
            NormalMapUrl = LocalUrl(asset.NormalMap),
            AnimationClip = asset.AnimationClip,
            PatternIndex = patternIndex,
            PatternVariation = decodedSkin.PatternVariation,
            Theme = decodedSkin.Theme,
            ExactSkin = validSkinCode,
            SkinStatus = hasStoredPalette
                ? validSkinCode
                    ? $"Stored custom colors - Pattern {patternIndex} - variation {decodedSkin.PatternVariation} - theme {decodedSkin.Theme}"
                    : $"Stored custom colors - Pattern {patternIndex} reference"
                : validSkinCode
                    ? $"Pattern {patternIndex} - variation {decodedSkin.PatternVariation} - theme {decodedSkin.Theme}"
                    : "The stored skin code could not be decoded; neutral preview colors are shown.",
            Colors = hasStoredPalette ? storedColors : decodedSkin.Colors,
            RemoteAssetPaths = [asset.Model, patternPath, asset.NormalMap]
        };
        return true;
    }

    /// <summary>
    /// Copies the slot into a listing-shaped object so that slots and listings share one preview
    /// path; the context text carries the slot number.
    /// </summary>
    public static bool TryCreate(StorageSlot slot, out DinosaurPreviewRequest request, out string error)
    {
        // A null slot throws instead of returning false, unlike the other failure cases.
        ArgumentNullException.ThrowIfNull(slot);

        return TryCreate(new MarketplaceListing
        {
            Species = slot.Species,
            Growth = slot.Growth,
            Sex = slot.Sex,
            SkinCode = slot.SkinCode,
            SkinPattern = slot.SkinPattern,
            SkinColors = slot.SkinColors
        }, $"Stored dinosaur - slot {slot.Slot}", out request, out error);
    }

    /// <summary>
    /// Builds a preview from a caller-supplied preset palette. No skin code is involved, so
    /// ExactSkin is false and variation and theme are 0.
    /// </summary>
    public static bool TryCreatePreset(
        string species,
        double growth,
        string presetName,
        IReadOnlyList<string> palette,
        int patternIndex,
        out DinosaurPreviewRequest request,
        out string error)
    {
        request = new DinosaurPreviewRequest();
        error = string.Empty;
        var normalizedSpecies = species?.Trim() ?? string.Empty;
        if (!Assets.TryGetValue(normalizedSpecies, out var asset))
        {
            error = $"No approved 3D preview model is available for {normalizedSpecies}.";
            return false;
        }

        // The palette must hold exactly six "#RRGGBB" entries. This is checked before the preset
        // name, so a bad palette is the error reported when both are wrong.
        if (palette is null || palette.Count != 6 || palette.Any(color => !IsHexColor(color)))
        {
            error = "The selected server skin preset does not have a valid preview palette yet.";
            return false;
        }

        var normalizedPreset = presetName?.Trim() ?? string.Empty;
        if (normalizedPreset.Length == 0)
        {
            error = "Select a skin preset first.";
            return false;
        }

        // Unlike the listing path, any index is accepted and then clamped: 0 becomes 1, and 9
        // becomes 3 for a species with three patterns.
        var selectedPatternIndex = Math.Clamp(patternIndex, 1, asset.Patterns.Length);
        var patternPath = asset.Patterns[selectedPatternIndex - 1];
        // Growth is clamped before formatting, so 120 shows "100.0% grown". Palette positions 0 to
        // 5 map to MaleDisplay, Markings, Body, Flank, Underbelly and Detail, the same order
        // TryCreatePalette uses.
        request = new DinosaurPreviewRequest
        {
            Species = normalizedSpecies,
            ContextText = "Selected preset color preview",
            GrowthText = $"{Math.Clamp(growth, 0, 100):0.0}% grown",
            Sex = "Current dinosaur",
            ModelUrl = LocalUrl(asset.Model),
            ModelScale = asset.Scale,
            ModelPosition = asset.Position,
            PatternUrl = LocalUrl(patternPath),
            NormalMapUrl = LocalUrl(asset.NormalMap),
            AnimationClip = asset.AnimationClip,
            PatternIndex = selectedPatternIndex,
            PatternVariation = 0,
            Theme = 0,
            ExactSkin = false,
            SkinStatus = $"{normalizedPreset} preset - Pattern {selectedPatternIndex} reference",
            Colors = new DinosaurPreviewColors
            {
                MaleDisplay = palette[0].ToUpperInvariant(),
                Markings = palette[1].ToUpperInvariant(),
                Body = palette[2].ToUpperInvariant(),
                Flank = palette[3].ToUpperInvariant(),
                Underbelly = palette[4].ToUpperInvariant(),
                Detail = palette[5].ToUpperInvariant()
            },
            RemoteAssetPaths = [asset.Model, patternPath, asset.NormalMap]
        };
        return true;
    }

    /// <summary>
    /// A valid code is the species name, matched case-insensitively after trimming, followed by
    /// exactly 43 characters: three digits and then five groups of eight hex digits (3 + 5 × 8 =
    /// 43). The pattern index is the first digit plus one, so 0..9 gives 1..10 with no clamping
    /// here. For example, digits "012" give pattern 1, variation 1 and theme 2.
    /// </summary>
    public static bool TryParseSkinCode(string species, string skinCode, out DinosaurSkinCode skin)
    {
        // On any failure the out value is null, so callers must check the return value before
        // using it.
        skin = null!;
        var normalizedSpecies = species?.Trim() ?? string.Empty;
        var normalizedCode = skinCode?.Trim() ?? string.Empty;
        // An empty species would match every code as a prefix, so it is rejected first.
        if (normalizedSpecies.Length == 0 ||
            !normalizedCode.StartsWith(normalizedSpecies, StringComparison.OrdinalIgnoreCase))
            return false;

        // Removes the species prefix; the remaining text must be exactly the fixed-length encoded
        // part.
        var encoded = normalizedCode[normalizedSpecies.Length..];
        if (encoded.Length != 43 ||
            encoded[0] is < '0' or > '9' ||
            encoded[1] is < '0' or > '9' ||
            encoded[2] is < '0' or > '9')
            return false;

        var colors = new string[5];
        for (var index = 0; index < colors.Length; index++)
        {
            // Groups start at offsets 3, 11, 19, 27 and 35, and the last one ends exactly at 43.
            // Uri.IsHexDigit accepts 0-9, a-f and A-F.
            var component = encoded.Substring(3 + index * 8, 8);
            if (!component.All(Uri.IsHexDigit)) return false;
            // Only the first six hex digits of each eight-digit group become "#RRGGBB"; the last
            // two are dropped.
            colors[index] = "#" + component[..6].ToUpperInvariant();
        }

        // Groups 0 to 4 map to Underbelly, Body, Flank, Markings and MaleDisplay. The code carries
        // only five colours, so Detail reuses the Markings colour.
        skin = new DinosaurSkinCode
        {
            PatternIndex = encoded[0] - '0' + 1,
            PatternVariation = encoded[1] - '0',
            Theme = encoded[2] - '0',
            Colors = new DinosaurPreviewColors
            {
                Underbelly = colors[0],
                Body = colors[1],
                Flank = colors[2],
                Markings = colors[3],
                MaleDisplay = colors[4],
                Detail = colors[3]
            }
        };
        return true;
    }

    /// <summary>
    /// A null value fails the property pattern. "#0d59f2" passes, but "0D59F2" and "#0D59F" fail.
    /// </summary>
    private static bool IsHexColor(string value) =>
        value is { Length: 7 } color &&
        color[0] == '#' &&
        color[1..].All(Uri.IsHexDigit);

    /// <summary>
    /// Uses the same six-entry rule as the preset path. On failure, colors is a fresh default
    /// instance rather than null.
    /// </summary>
    private static bool TryCreatePalette(IReadOnlyList<string> palette, out DinosaurPreviewColors colors)
    {
        colors = new DinosaurPreviewColors();
        if (palette is null || palette.Count != 6 || palette.Any(color => !IsHexColor(color)))
            return false;

        colors = new DinosaurPreviewColors
        {
            MaleDisplay = palette[0].ToUpperInvariant(),
            Markings = palette[1].ToUpperInvariant(),
            Body = palette[2].ToUpperInvariant(),
            Flank = palette[3].ToUpperInvariant(),
            Underbelly = palette[4].ToUpperInvariant(),
            Detail = palette[5].ToUpperInvariant()
        };
        return true;
    }

    /// <summary>
    /// Plain concatenation; every catalogue path already starts with "/", so no separator is added.
    /// </summary>
    private static string LocalUrl(string remotePath) => LocalAssetPrefix + remotePath;

    /// <summary>
    /// Position is passed through unchanged as ModelPosition. AnimationClip defaults to empty for
    /// entries that give none.
    /// </summary>
    private sealed record Asset(
        string Model,
        double Scale,
        double[] Position,
        string NormalMap,
        string[] Patterns,
        string AnimationClip = "");
}
