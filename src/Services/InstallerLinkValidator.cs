/*
 * Accepts an installer link only when it parses as an absolute HTTPS URI on one fixed host,
 * compared case-insensitively, and its path matches the installer pattern.
 */
using CompiledPatterns;

namespace GalriRix.Services;

public static class InstallerLinkValidator
{
    private const string TrustedHost = "ui-api.eclipse-rp.com";

    /// <summary>
    /// Null or relative input fails TryCreate and returns false, and any query string is ignored
    /// because only AbsolutePath is tested.
    /// </summary>
    public static bool IsValid(string? url)
        => Uri.TryCreate(url, UriKind.Absolute, out var uri)
            && uri.Scheme == Uri.UriSchemeHttps
            && string.Equals(uri.Host, TrustedHost, StringComparison.OrdinalIgnoreCase)
            && RegexPatterns.InstallerPath().IsMatch(uri.AbsolutePath);
}
