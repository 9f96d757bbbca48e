/*
 * Holds an Initialized flag and six default "#RRGGBB" skin colours.
 */
namespace GalriRix.Models;

public sealed class SkinCustomizationSettings
{
    public bool Initialized { get; set; }
    public string[] Colors { get; set; } =
        ["#DBF2FF", "#8CC7FF", "#B8E0FF", "#F5FAFF", "#A3D1F2", "#0D59F2"];
}
