/*
 * Persists a single session token as a JSON object with a token property, checking it against the
 * token pattern both before saving and after loading.
 */
using System.IO;
using System.Text.Json;
using CompiledPatterns;

namespace GalriRix.Services;

public sealed class SessionStore
{
    private static string FilePath => Path.Combine(OverlaySettingsFolder.Root, "session.bin");

    public string? Load()
    {
        try
        {
            using var document = JsonDocument.Parse(File.ReadAllText(FilePath));
            var token = document.RootElement.GetProperty("token").GetString();
            // A missing property throws KeyNotFoundException, a non-object root or non-string
            // value throws InvalidOperationException, and these, like a missing file or bad JSON,
            // all end as null.
            return token is not null && RegexPatterns.SessionToken().IsMatch(token) ? token : null;
        }
        catch (Exception exception) when (exception is IOException or JsonException or KeyNotFoundException or InvalidOperationException or UnauthorizedAccessException)
        {
            return null;
        }
    }

    public void Save(string token)
    {
        if (!RegexPatterns.SessionToken().IsMatch(token))
        {
            throw new ArgumentException("Invalid overlay session token.", nameof(token));
        }

        OverlaySettingsFolder.WriteAllTextAtomic(FilePath, JsonSerializer.Serialize(new Dictionary<string, string> { ["token"] = token }));
    }

    /// <summary>
    /// File.Delete does not throw when the file is absent, and Root has already created its folder.
    /// </summary>
    public void Clear() => File.Delete(FilePath);
}
