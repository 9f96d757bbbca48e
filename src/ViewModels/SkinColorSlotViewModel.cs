/*
 * A bindable color slot with a fixed index and name and a notifying Hex. The static IsValid checks
 * text against the hex color pattern, and the setter does not call it.
 */
using CompiledPatterns;

namespace GalriRix.ViewModels;

public sealed class SkinColorSlotViewModel : ObservableObject
{
    private string _hex;

    public SkinColorSlotViewModel(int index, string name, string hex)
    {
        Index = index;
        Name = name;
        _hex = hex;
    }

    public int Index { get; }
    public string Name { get; }
    public string Hex { get => _hex; set => SetProperty(ref _hex, value); }

    public static bool IsValid(string hex) => RegexPatterns.HexColor().IsMatch(hex);
}
