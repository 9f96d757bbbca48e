/*
 * Holds everything a skin preview needs as init-only values with defaults, so a request built with
 * only some properties set is still complete. DinosaurSkinCode carries just the pattern,
 * variation, theme and color subset. Under System.Text.Json, RemoteAssetPaths is left out of the
 * serialized output.
 */
using System;
using System.Text.Json.Serialization;

namespace GalriRix.Models;

/// <summary>
/// Describes a dinosaur skin preview: model, textures, animation, pattern and colors.
/// </summary>
public sealed class DinosaurPreviewRequest
{
    public string Species { get; init; } = string.Empty;
    public string ContextText { get; init; } = "Dinosaur skin preview";
    public string GrowthText { get; init; } = string.Empty;
    public string Sex { get; init; } = string.Empty;
    public string ModelUrl { get; init; } = string.Empty;
    public double ModelScale { get; init; } = 1.0;
    /// <summary>
    /// Each instance gets its own three-element zero array, so instances never share one array.
    /// </summary>
    public double[] ModelPosition { get; init; } = new[] { 0.0, 0.0, 0.0 };
    public string PatternUrl { get; init; } = string.Empty;
    public string NormalMapUrl { get; init; } = string.Empty;
    public string AnimationClip { get; init; } = string.Empty;
    /// <summary>
    /// Defaults to 1, while PatternVariation and Theme default to 0.
    /// </summary>
    public int PatternIndex { get; init; } = 1;
    public int PatternVariation { get; init; }
    public int Theme { get; init; }
    public string SkinStatus { get; init; } = string.Empty;
    public bool ExactSkin { get; init; }
    /// <summary>
    /// Each request gets its own color set, which starts with the defaults below.
    /// </summary>
    public DinosaurPreviewColors Colors { get; init; } = new();

    /// <summary>
    /// Source asset paths referenced by this request (model, textures, animations).
    /// Not serialized.
    /// </summary>
    [JsonIgnore]
    public string[] RemoteAssetPaths { get; init; } = Array.Empty<string>();
}

public sealed class DinosaurPreviewColors
{
    /// <summary>
    /// Defaults are "#RRGGBB" hex strings; assigned values are stored unchecked.
    /// </summary>
    public string MaleDisplay { get; init; } = "#72604C";
    public string Underbelly { get; init; } = "#B9A889";
    public string Body { get; init; } = "#746553";
    public string Flank { get; init; } = "#8B7963";
    public string Markings { get; init; } = "#3A332C";
    public string Detail { get; init; } = "#3A332C";
}

public sealed class DinosaurSkinCode
{
    public int PatternIndex { get; init; }
    public int PatternVariation { get; init; }
    public int Theme { get; init; }
    public DinosaurPreviewColors Colors { get; init; } = new();
}
