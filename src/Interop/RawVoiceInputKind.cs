/*
 * Distinguishes keyboard input from mouse-button input, with fixed numeric values.
 */
namespace GalriRix.Interop;

internal enum RawVoiceInputKind
{
    Keyboard = 0,
    MouseButton = 1
}
