/*
 * Checks the catalog rules that need no server or settings folder: species search and diet lookup,
 * skin-code parsing, preset preview building and the installer link check. Each test calls the
 * static catalog or validator methods and compares the result with fixed values.
 */
using GalriRix.Models;
using GalriRix.Services;

namespace EclipseOverlay.Tests;

public sealed class CatalogRulesTests
{
    /// <summary>
    /// Species name followed by six fixed segments. The tests change one segment at a time to show
    /// that a malformed part makes parsing fail.
    /// </summary>
    private const string AlloCode = "Allosaurus" + "210" + "AABBCCFF" + "11223344" + "55667788" + "99AABBCC" + "DDEEFF00";
    private static readonly string[] Palette = ["#112233", "#445566", "#778899", "#AABBCC", "#DDEEFF", "#010203"];

    [Fact]
    public void SearchMatchesAliasesSeveralWordsAndDiets()
    {
        // An alias also matches. The same word is refused for a different species whose name
        // contains "rex".
        Assert.True(DinosaurCatalog.MatchesSearch("Tyrannosaurus", "t-rex"));
        Assert.False(DinosaurCatalog.MatchesSearch("Carnotaurus", "rex"));
        // With several words, every word must match: both words fit Triceratops here, while
        // "stego" does not.
        Assert.True(DinosaurCatalog.MatchesSearch("Triceratops", "trike horridus"));
        Assert.False(DinosaurCatalog.MatchesSearch("Triceratops", "trike stego"));
        // A species the catalog does not know matches no search text at all.
        Assert.False(DinosaurCatalog.MatchesSearch("Mystery", "rex"));
        // The diet still resolves when a leading word comes before the species name and the name
        // is in a different case.
        Assert.Equal(DinosaurCatalog.Carnivore, DinosaurCatalog.GetDiet("Adult Tyrannosaurus"));
        Assert.Equal(DinosaurCatalog.Omnivore, DinosaurCatalog.GetDiet("gallimimus"));
        Assert.Equal(DinosaurCatalog.Unknown, DinosaurCatalog.GetDiet("Mystery"));
    }

    [Fact]
    public void SkinCodeDecodesPatternAndColorsOnlyForItsSpecies()
    {
        Assert.True(DinosaurPreviewCatalog.TryParseSkinCode("Allosaurus", AlloCode, out var skin));
        Assert.Equal((3, 1, 0), (skin.PatternIndex, skin.PatternVariation, skin.Theme));
        Assert.Equal(("#AABBCC", "#112233", "#DDEEFF"), (skin.Colors.Underbelly, skin.Colors.Body, skin.Colors.MaleDisplay));

        // A valid code is refused when the species passed in is different from the one the code
        // names.
        Assert.False(DinosaurPreviewCatalog.TryParseSkinCode("Carnotaurus", AlloCode, out _));
        Assert.False(DinosaurPreviewCatalog.TryParseSkinCode("Allosaurus", AlloCode.Replace("210", "2X0"), out _));
        Assert.False(DinosaurPreviewCatalog.TryParseSkinCode("Allosaurus", AlloCode.Replace("11223344", "1122334G"), out _));
    }

    [Fact]
    public void PresetPreviewRefusesBadPalettesAndClampsThePattern()
    {
        // Five colours are one too few, and the error text names the palette.
        Assert.False(DinosaurPreviewCatalog.TryCreatePreset("Allosaurus", 50, "neon", Palette[..5], 1, out _, out var error));
        Assert.Contains("palette", error);
        // Six colours are still refused when one of them lacks the leading '#'.
        Assert.False(DinosaurPreviewCatalog.TryCreatePreset("Allosaurus", 50, "neon", [.. Palette[..5], "123456"], 1, out _, out _));

        // Out-of-range inputs are clamped rather than refused: growth 150 becomes "100.0% grown"
        // and pattern 99 becomes index 3, which also sets the asset file name.
        Assert.True(DinosaurPreviewCatalog.TryCreatePreset("Allosaurus", 150, "neon", Palette, 99, out var request, out _));
        Assert.Equal(3, request.PatternIndex);
        Assert.Equal("/assets/SkinViewer/Allosaurus/T_Allosaurus_Adult_Pattern_3.png", request.PatternUrl);
        Assert.Equal("100.0% grown", request.GrowthText);
        // The first palette entry becomes the male display colour.
        Assert.Equal("#112233", request.Colors.MaleDisplay);
    }

    /// <summary>
    /// Only the https setup link on the expected host and stable channel passes. Plain http, a host
    /// with an extra suffix, another channel and text that is not a link all fail.
    /// </summary>
    [Theory]
    [InlineData("https://ui-api.eclipse-rp.com/updates/stable/win-x64/EclipseOverlay-Setup.exe", true)]
    [InlineData("http://ui-api.eclipse-rp.com/updates/stable/win-x64/EclipseOverlay-Setup.exe", false)]
    [InlineData("https://ui-api.eclipse-rp.com.evil.example/updates/stable/win-x64/EclipseOverlay-Setup.exe", false)]
    [InlineData("https://ui-api.eclipse-rp.com/updates/beta/win-x64/EclipseOverlay-Setup.exe", false)]
    [InlineData("not a link", false)]
    public void InstallerLinkMustBeTheTrustedHttpsSetup(string url, bool valid)
        => Assert.Equal(valid, InstallerLinkValidator.IsValid(url));
}
