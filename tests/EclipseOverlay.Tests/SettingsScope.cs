/*
 * Gives each test a fresh temporary settings folder and an optional API address through
 * environment variables, and puts every original value back on dispose. The values are
 * process-wide, so the collection named here turns off parallel runs for the test classes that
 * join it.
 */
namespace EclipseOverlay.Tests;

[CollectionDefinition(Name, DisableParallelization = true)]
public sealed class SettingsScope : IDisposable
{
    public const string Name = "Settings folder and API address";

    /// <summary>
    /// Holds each variable's value from before the first `Set`. Null means the variable was not
    /// set.
    /// </summary>
    private readonly Dictionary<string, string?> _previous = new();

    public SettingsScope(string? apiBaseUrl = null)
    {
        // Each scope gets its own new temp folder, so no test sees another test's session or cache
        // files.
        Root = Directory.CreateTempSubdirectory("eclipse-overlay-").FullName;
        Set("ECLIPSE_OVERLAY_SETTINGS_ROOT", Root);
        // Passing null removes the variable for the lifetime of the scope.
        Set("ECLIPSE_API_BASE_URL", apiBaseUrl);
    }

    public string Root { get; }

    public void Set(string name, string? value)
    {
        // `TryAdd` keeps only the first earlier value. A name that is set twice is still restored
        // to what it held before the scope.
        _previous.TryAdd(name, Environment.GetEnvironmentVariable(name));
        Environment.SetEnvironmentVariable(name, value);
    }

    public void Dispose()
    {
        foreach (var (name, value) in _previous)
        {
            // A null earlier value removes the variable again.
            Environment.SetEnvironmentVariable(name, value);
        }

        // Deletes the folder and everything written into it.
        Directory.Delete(Root, true);
    }
}
