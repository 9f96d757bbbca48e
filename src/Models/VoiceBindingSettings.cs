/*
 * Stores the three voice action bindings, input and output volumes (default 100) and the open-mic
 * setting. UsesMouse and Id are computed, and JsonIgnore keeps them out of serialized JSON.
 */
using System.Text.Json.Serialization;

namespace GalriRix.Models;

public sealed class VoiceBindingSettings
{
    public VoiceInputBinding PushToTalk { get; set; }
    public VoiceInputBinding MuteMicrophone { get; set; }
    public VoiceInputBinding Deafen { get; set; }

    public int InputVolume { get; set; } = 100;
    public int OutputVolume { get; set; } = 100;

    public bool OpenMic { get; set; } = true;

    /// <summary>
    /// True if any of the three bindings has Kind "mouse". A null binding counts as false.
    /// </summary>
    [JsonIgnore]
    public bool UsesMouse =>
        PushToTalk?.Kind == "mouse" ||
        MuteMicrophone?.Kind == "mouse" ||
        Deafen?.Kind == "mouse";
}

public sealed class VoiceInputBinding
{
    public string Kind { get; set; } = string.Empty;
    public int Code { get; set; }
    public string DisplayName { get; set; } = string.Empty;

    /// <summary>
    /// Any Kind other than "keyboard", including empty, gets the M prefix; for example, keyboard
    /// code 32 gives "K:32".
    /// </summary>
    [JsonIgnore]
    public string Id => $"{(Kind == "keyboard" ? 'K' : 'M')}:{Code}";
}
