/*
 * Stores one window position, size and maximized flag as web-style JSON in the settings folder;
 * Load gives null when the file is missing, unreadable or malformed, and Reset deletes it.
 */
using System.IO;
using System.Text.Json;

namespace GalriRix.Services;

public sealed record WindowLayout(double Left, double Top, double Width, double Height, bool Maximized);

public sealed class WindowLayoutStore
{
    private static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web);

    private static string FilePath => Path.Combine(OverlaySettingsFolder.Root, "window-layout.json");

    public WindowLayout? Load()
    {
        try
        {
            // Web defaults write camelCase names and match them case-insensitively, so a file from
            // Save round-trips through the record constructor.
            return JsonSerializer.Deserialize<WindowLayout>(File.ReadAllText(FilePath), Options);
        }
        catch (Exception exception) when (exception is IOException or JsonException or UnauthorizedAccessException)
        {
            return null;
        }
    }

    public void Save(WindowLayout layout) => OverlaySettingsFolder.WriteAllTextAtomic(FilePath, JsonSerializer.Serialize(layout, Options));

    public void Reset() => File.Delete(FilePath);
}
