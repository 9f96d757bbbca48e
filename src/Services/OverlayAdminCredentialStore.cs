namespace GalriRix.Services;

using System.Net.Http;

public static class OverlayAdminCredentialStore
{
    public static string? PlayerToken { get; } = Environment.GetEnvironmentVariable("ECLIPSE_PLAYER_TOKEN");

    public static void Apply(HttpRequestMessage request)
    {
        request.Headers.TryAddWithoutValidation("X-Overlay-Key", Environment.GetEnvironmentVariable("ECLIPSE_APP_KEY") ?? string.Empty);
        if (!string.IsNullOrWhiteSpace(PlayerToken))
        {
            request.Headers.TryAddWithoutValidation("X-Player-Token", PlayerToken);
        }
    }
}

