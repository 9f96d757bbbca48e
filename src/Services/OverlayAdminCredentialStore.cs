/*
 * Adds credential headers from environment variables to an outgoing request: the key header is
 * always added, empty when unset, and the player token only when non-empty.
 */
namespace GalriRix.Services;

using System.Net.Http;

public static class OverlayAdminCredentialStore
{
    public static void Apply(HttpRequestMessage request)
    {
        request.Headers.TryAddWithoutValidation("X-Overlay-Key", Environment.GetEnvironmentVariable("ECLIPSE_APP_KEY") ?? string.Empty);
        if (Environment.GetEnvironmentVariable("ECLIPSE_PLAYER_TOKEN") is { Length: > 0 } token)
        {
            request.Headers.TryAddWithoutValidation("X-Player-Token", token);
        }
    }
}
