/*
 * Reads the assembly version once as major.minor.build, falling back to "0.0.0" when there is no
 * version or the text fails the version pattern.
 */
using System.Reflection;
using CompiledPatterns;

namespace GalriRix.Services;

public static class AppVersion
{
    public static string Current { get; } = Read();

    private static string Read()
    {
        var version = typeof(AppVersion).Assembly.GetName().Version;
        var text = version is null ? string.Empty : $"{version.Major}.{version.Minor}.{version.Build}";
        return RegexPatterns.Version().IsMatch(text) ? text : "0.0.0";
    }
}
