using System.Reflection;

namespace ValriFen.Services;

/// <summary>
/// Single source of truth for the running app's version, read from the
/// executing assembly's version.
/// </summary>
public static class AppVersion
{
    private static readonly string _current = ComputeCurrent();
    public static string Current => _current;

    private static string ComputeCurrent()
    {
        var v = Assembly.GetExecutingAssembly().GetName().Version;
        // Only Major.Minor.Build is kept and Revision is dropped. An assembly with no version
        // reports "0.0.0".
        return v is null ? "0.0.0" : $"{v.Major}.{v.Minor}.{v.Build}";
    }

    /// <summary>
    /// Split a 3-part semver into (Major, Minor, Patch). Missing parts default to 0;
    /// non-numeric parts also default to 0 — never throws.
    /// </summary>
    public static (int Major, int Minor, int Patch) Parse(string version)
    {
        int major = 0, minor = 0, patch = 0;
        var parts = (version ?? "").Split('.');
        // A part that fails to parse leaves its value at 0, so "1.x.3" parses as (1, 0, 3).
        if (parts.Length > 0) int.TryParse(parts[0], out major);
        if (parts.Length > 1) int.TryParse(parts[1], out minor);
        if (parts.Length > 2) int.TryParse(parts[2], out patch);
        return (major, minor, patch);
    }

    /// <summary>
    /// True only when a is strictly lower, so equal versions give false. Parts compare as numbers,
    /// so "1.10.0" is not older than "1.9.3".
    /// </summary>
    public static bool IsOlder(string a, string b)
    {
        var (ma, mia, pa) = Parse(a);
        var (mb, mib, pb) = Parse(b);
        if (ma != mb) return ma < mb;
        if (mia != mib) return mia < mib;
        return pa < pb;
    }
}
