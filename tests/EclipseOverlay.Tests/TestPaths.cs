/*
 * Finds the src folder beside EclipseOverlay.slnx by walking up from the test output directory,
 * throwing DirectoryNotFoundException when no ancestor holds it.
 */
namespace EclipseOverlay.Tests;

internal static class TestPaths
{
    internal static string Source { get; } = Find();

    private static string Find()
    {
        var directory = new DirectoryInfo(AppContext.BaseDirectory);
        while (directory is not null && !File.Exists(Path.Combine(directory.FullName, "EclipseOverlay.slnx")))
        {
            directory = directory.Parent;
        }

        return Path.Combine(directory?.FullName ?? throw new DirectoryNotFoundException("EclipseOverlay.slnx"), "src");
    }
}
