/*
 * Resolves the settings directory from an environment variable or a default under local
 * application data, creating it on every access, and replaces files by writing a temporary sibling
 * first.
 */
using System.IO;

namespace GalriRix.Services;

internal static class OverlaySettingsFolder
{
    internal static string Root
    {
        get
        {
            var configured = Environment.GetEnvironmentVariable("ECLIPSE_OVERLAY_SETTINGS_ROOT");
            var root = string.IsNullOrWhiteSpace(configured)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Eclipse", "UltimatesOverlay")
                : configured;
            Directory.CreateDirectory(root);
            return root;
        }
    }

    internal static void WriteAllTextAtomic(string path, string contents)
    {
        var temporary = path + ".tmp";
        File.WriteAllText(temporary, contents);
        // If the write above throws, the target file is left as it was; overwrite lets the move
        // replace an existing file.
        File.Move(temporary, path, true);
    }
}
