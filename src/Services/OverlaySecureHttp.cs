/*
 * Creates a new client with the given timeout, plus a user agent and a version header that both
 * carry AppVersion.Current; the caller disposes it.
 */
namespace GalriRix.Services;

using System.Net.Http;

public static class OverlaySecureHttp
{
    public static HttpClient CreateClient(TimeSpan timeout)
    {
        var client = new HttpClient { Timeout = timeout };
        client.DefaultRequestHeaders.UserAgent.ParseAdd("EclipseOverlay/" + AppVersion.Current);
        client.DefaultRequestHeaders.TryAddWithoutValidation("X-Eclipse-Overlay-Version", AppVersion.Current);
        return client;
    }
}
