/*
 * Source-generated regular expressions, each anchored at both ends so the whole string must match:
 * dotted three-part versions, six-digit hex colors, session tokens, and installer download paths.
 */
using System.Text.RegularExpressions;

namespace CompiledPatterns;

internal static partial class RegexPatterns
{
    [GeneratedRegex(@"^\d+\.\d+\.\d+$")]
    internal static partial Regex Version();

    [GeneratedRegex("^#[0-9A-Fa-f]{6}$")]
    internal static partial Regex HexColor();

    [GeneratedRegex("^uio_[A-Za-z0-9_-]{43}$")]
    internal static partial Regex SessionToken();

    [GeneratedRegex(@"^/updates/(dev|stable)/win-x64/EclipseOverlay-Setup\.exe$")]
    internal static partial Regex InstallerPath();
}
