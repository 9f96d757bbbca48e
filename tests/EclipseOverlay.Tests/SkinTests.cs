/*
 * Tests the skin features: copying a preset into the custom editor, saving edited colours to
 * settings, sending preset, custom and applied skins to the server, building 3D previews, and the
 * preview asset cache. Skin state is read back from the server's bootstrap response by
 * `SkinAsync`. The cache test builds its own `SettingsScope` and points the data folder inside it.
 * The class shares the `SettingsScope` collection, so it runs one at a time with the other setting
 * tests.
 */
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using GalriRix.Models;
using GalriRix.Services;

namespace EclipseOverlay.Tests;

[Collection(SettingsScope.Name)]
public sealed class SkinTests
{
    /// <summary>
    /// The six colours that the "aurora" preset is expected to load and send.
    /// </summary>
    private static readonly string[] Aurora = ["#0B1D3A", "#3DDC97", "#46B1C9", "#623CEA", "#E0F7FA", "#1B998B"];
    /// <summary>
    /// Custom colours written in upper case. One test enters them in lower case and expects the
    /// server to report this form.
    /// </summary>
    private static readonly string[] Custom = ["#112233", "#445566", "#778899", "#AABBCC", "#DDEEFF", "#010203"];

    [Fact]
    public async Task PresetCopiesIntoTheEditorAndCustomColoursAreKept()
    {
        await using var server = await StandIn.StartAsync();
        var viewModel = await server.PairAsync(new { species = "Omniraptor" });
        viewModel.SkinPreset = "aurora";
        // Copying a preset fills all six editor colours.
        await viewModel.CopyPresetToCustomCommand.RunAsync();
        Assert.Equal(Aurora, viewModel.CustomSkinColorValues);
        Assert.Equal("Preset colors loaded into the custom skin editor.", viewModel.StatusMessage);

        viewModel.CustomSkinColors[0].Hex = "#ABCDEF";
        viewModel.CustomSkinColors[5].Hex = "#7F3";
        // Editing any colour switches to custom mode.
        Assert.True(viewModel.IsCustomSkinMode);
        // A new view model reads the edited colours from settings, the three-digit value included,
        // so the edits are saved as they are changed.
        Assert.Equal(["#ABCDEF", .. Aurora[1..5], "#7F3"], server.NewViewModel().CustomSkinColorValues);
    }

    [Fact]
    public async Task PresetCustomAndDiscordSkinsReachTheStandIn()
    {
        await using var server = await StandIn.StartAsync();
        var viewModel = await server.PairAsync(new { species = "Omniraptor" });
        viewModel.SkinPreset = "aurora";
        viewModel.SkinPreviewPatternIndex = 4;
        await viewModel.SelectSkinCommand.RunAsync();
        Assert.Contains(viewModel.Notifications.Items, item => item is { Key: "skin_select", Message: "Preset skin aurora applied." });
        // The preset name, its colours and the chosen pattern reach the server together.
        Assert.Equal(("aurora", string.Join(' ', Aurora), 4), await SkinAsync(server));

        // Colours are entered in lower case; the server reports them in upper case.
        for (var index = 0; index < 6; index++) viewModel.CustomSkinColors[index].Hex = Custom[index].ToLowerInvariant();
        viewModel.SkinPreviewPatternIndex = 2;
        await viewModel.ApplyCustomSkinCommand.RunAsync();
        Assert.Contains(viewModel.Notifications.Items, item => item is { Key: "skin_custom", Message: "Custom skin applied." });
        Assert.Equal(("custom", string.Join(' ', Custom), 2), await SkinAsync(server));

        await viewModel.ApplySkinCommand.RunAsync();
        Assert.Contains(viewModel.Notifications.Items, item => item is { Key: "skin_apply", Message: "Discord skin applied." });
        // Applying this skin changes only the skin code on the server and keeps the custom colours
        // and pattern 2.
        Assert.Equal(("discord", string.Join(' ', Custom), 2), await SkinAsync(server));
    }

    [Fact]
    public async Task SelectedSkinPreviewForPresetCustomAndSpeciesWithoutModel()
    {
        await using var server = await StandIn.StartAsync();
        var viewModel = await server.PairAsync(new { species = "Omniraptor", growth = 75 });
        viewModel.SkinPreset = "aurora";
        viewModel.SkinPreviewPatternIndex = 5;
        Assert.True(viewModel.TryCreateSelectedSkinPreview(out var preset, out _));
        // The growth comes from the paired dinosaur's 75%. The status names the preset and the
        // pattern index chosen in the preview.
        Assert.Equal(("Omniraptor", "75.0% grown", "aurora preset - Pattern 5 reference"), (preset.Species, preset.GrowthText, preset.SkinStatus));
        // For this species, pattern 5 maps to a named texture file rather than a numbered one.
        Assert.Equal("/assets/SkinViewer/Omni/T_Omniraptor_Adult_Pattern_Python.png", preset.PatternUrl);
        // Palette position 0 feeds the male display colour and position 4 the underbelly.
        Assert.Equal((Aurora[0], Aurora[4]), (preset.Colors.MaleDisplay, preset.Colors.Underbelly));

        // Editing a custom colour switches the preview to the custom colours. Position 2 feeds the
        // body colour.
        viewModel.CustomSkinColors[2].Hex = "#778899";
        Assert.True(viewModel.TryCreateSelectedSkinPreview(out var custom, out _));
        Assert.Equal(("custom preset - Pattern 5 reference", "#778899"), (custom.SkinStatus, custom.Colors.Body));

        var spino = await server.PairAsync(new { species = "Spinosaurus" });
        spino.SkinPreset = "aurora";
        // A species with no preview model disables the preview and gives the reason as an error.
        Assert.False(spino.CanPreviewSelectedSkin);
        Assert.False(spino.TryCreateSelectedSkinPreview(out _, out var error));
        Assert.Equal("No approved 3D preview model is available for Spinosaurus.", error);
    }

    [Fact]
    public async Task CacheAnswersEveryCatalogPathFromItsFolderAndRefusesOthers()
    {
        using var scope = new SettingsScope();
        // On Linux, .NET resolves the local application data folder from `XDG_DATA_HOME`, so the
        // cache folder ends up inside the scope.
        scope.Set("XDG_DATA_HOME", Path.Combine(scope.Root, "data"));
        var folder = Directory.CreateDirectory(Path.Combine(scope.Root, "data", "Eclipse", "DinosaurPreviewCache", "v1")).FullName;
        Assert.True(DinosaurPreviewCatalog.TryCreate(new StorageSlot { Slot = 2, Occupied = true, Species = "Carnotaurus", SkinPattern = 4 }, out var request, out _));
        // Each cached file is named by the upper-case hex SHA-256 of the UTF-8 asset path plus the
        // path's extension. The returned map is keyed by "/assets" plus that path.
        var expected = request.RemoteAssetPaths.ToDictionary(path => "/assets" + path, path => Path.Combine(folder,
            Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(path))) + Path.GetExtension(path)));
        // Files are written in advance, so `EnsureAsync` has to answer every path from the folder.
        foreach (var file in expected.Values) File.WriteAllText(file, "cached");

        var cache = new DinosaurPreviewAssetCache();
        var assets = await cache.EnsureAsync(request.RemoteAssetPaths, null, CancellationToken.None);
        Assert.Equal(expected, assets);
        // The model, pattern and normal-map URLs all point to the pre-written files.
        Assert.All(new[] { request.ModelUrl, request.PatternUrl, request.NormalMapUrl }, url => Assert.Equal("cached", File.ReadAllText(assets[url])));

        // A ".." segment and a path outside the skin viewer root are refused with a message about
        // the path; a .jpg file is refused with a message about its type.
        foreach (var (path, message) in new[] { ("/SkinViewer/../secret.png", "path"), ("/preview-assets/v1/SkinViewer/Carno/Carnotaurus.glb", "path"), ("/SkinViewer/Carno/T_Carno.jpg", "type") })
            Assert.Contains(message, (await Assert.ThrowsAsync<InvalidOperationException>(() => cache.EnsureAsync([path], null, CancellationToken.None))).Message);
    }

    /// <summary>
    /// Returns the skin code, the colours joined by spaces and the pattern index from the bootstrap
    /// state.
    /// </summary>
    private static async Task<(string, string, int)> SkinAsync(StandIn server)
    {
        using var response = await server.SendAsync(HttpMethod.Get, "/api/v1/bootstrap");
        var state = (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("state");
        // Joining `JsonElement` values uses each element's `ToString`, which gives the raw text of
        // a JSON string without quotes.
        return (state.GetProperty("skinCode").GetString()!, string.Join(' ', state.GetProperty("skinColors").EnumerateArray()), state.GetProperty("skinPattern").GetInt32());
    }
}
