/*
 * Carries the JSON shapes for queued actions and error bodies: an envelope wraps one action with
 * its optional result, and the error payload also holds version-update fields and an optional
 * cooldown.
 */
namespace GalriRix.Models;

public sealed class ActionEnvelope
{
    public bool Ok { get; set; }
    public bool Created { get; set; }
    public QueuedAction Action { get; set; } = new();
    /// <summary>
    /// Null when the response gives no cooldown; otherwise a length in milliseconds.
    /// </summary>
    public long? SlayCooldownMs { get; set; }
}

public sealed class QueuedAction
{
    public string Id { get; set; } = string.Empty;
    public string Type { get; set; } = string.Empty;
    public string Status { get; set; } = string.Empty;
    public long CreatedAt { get; set; }
    public long ExpiresAt { get; set; }
    public ActionResult? Result { get; set; }
}

public sealed class ActionResult
{
    public bool Ok { get; set; }
    public string Code { get; set; } = string.Empty;
    public string Message { get; set; } = string.Empty;
}

public sealed class ApiErrorPayload
{
    public bool Ok { get; set; }
    /// <summary>
    /// These defaults remain when an error body omits code or message, so the caller still has a
    /// code and readable text.
    /// </summary>
    public string Code { get; set; } = "request_failed";
    public string Message { get; set; } = "Request failed.";
    public string LatestVersion { get; set; } = string.Empty;
    public string? CurrentVersion { get; set; }
    public string MinimumVersion { get; set; } = string.Empty;
    public bool UpdateAvailable { get; set; }
    public bool UpdateRequired { get; set; }
    public string FeedUrl { get; set; } = string.Empty;
    public string InstallerUrl { get; set; } = string.Empty;
    public long? CooldownMs { get; set; }
}
