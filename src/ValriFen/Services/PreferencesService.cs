using System.IO;
using c = ch768895128styling_xpath.cc.ds;

namespace ValriFen.Services;

/// <summary>
/// User preferences: currently only the theme (dark/light).
/// Stored in AppData\Roaming — a simple text file, no password
/// (contains no sensitive data).</summary>
public static class PreferencesService
{
    internal static readonly string Dir = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), c.ew.atl());

    public static bool LoadDarkTheme()
    {
        try
        {
            var path = Path.Combine(Dir, c.ew.bhj());
            if (!File.Exists(path)) return true; // dark theme by default
            return File.ReadAllText(path).Trim() != c.ew.bhk();
        }
        catch { return true; }
    }

    public static void SaveDarkTheme(bool dark)
    {
        try
        {
            Directory.CreateDirectory(Dir);
            File.WriteAllText(Path.Combine(Dir, c.ew.bhj()),
                dark ? c.ew.bhl() : c.ew.bhk(),
                System.Text.Encoding.UTF8);
        }
        catch { /* silent fail — not critical */ }
    }
}
