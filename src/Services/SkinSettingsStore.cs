/*
 * Reads and writes skin colors as web-style JSON in the settings folder, falling back to new
 * default settings when the file is missing, unreadable or malformed, or does not hold exactly six
 * colors.
 */
using System.IO;
using System.Text.Json;
using GalriRix.Models;

namespace GalriRix.Services;

public sealed class SkinSettingsStore
{
    private static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web);

    private static string FilePath => Path.Combine(OverlaySettingsFolder.Root, "skin-customization.json");

    public SkinCustomizationSettings Load()
    {
        try
        {
            var settings = JsonSerializer.Deserialize<SkinCustomizationSettings>(File.ReadAllText(FilePath), Options);
            // A JSON null gives null settings, and any Colors value other than a six-element array
            // also falls through to the defaults below.
            if (settings?.Colors is { Length: 6 })
            {
                return settings;
            }
        }
        catch (Exception exception) when (exception is IOException or JsonException or UnauthorizedAccessException)
        {
        }

        return new SkinCustomizationSettings();
    }

    /// <summary>
    /// Save always sets Initialized and writes whatever count it is given, but only a six-color
    /// list is accepted by the next Load.
    /// </summary>
    public void Save(IReadOnlyList<string> colors)
        => OverlaySettingsFolder.WriteAllTextAtomic(
            FilePath,
            JsonSerializer.Serialize(new SkinCustomizationSettings { Initialized = true, Colors = colors.ToArray() }, Options));
}
