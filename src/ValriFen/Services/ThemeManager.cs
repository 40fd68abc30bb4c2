using System.Windows;
using System.Windows.Media;

namespace ValriFen.Services;

/// <summary>The dark and light palettes: Apply puts one into the application's resources.</summary>
public static class ThemeManager
{
    private static readonly Dictionary<string, string> DarkPalette = new()
    {
        ["PrimaryBrush"] = "#4F8EF7",
        ["PrimaryLightBrush"] = "#24365A",
        ["ErrorBrush"] = "#FF5D5D",
        ["BorderBrush"] = "#3C3C52",
        ["CardBrush"] = "#2A2A3C",
        ["TextPrimaryBrush"] = "#E6E6EF",
        ["BgPanel"] = "#1E1E2E",
        ["BgElement"] = "#2A2A3C",
        ["FgPrimary"] = "#E6E6EF",
    };

    private static readonly Dictionary<string, string> LightPalette = new()
    {
        ["PrimaryBrush"] = "#2F6FE0",
        ["PrimaryLightBrush"] = "#DCE7FB",
        ["ErrorBrush"] = "#D93030",
        ["BorderBrush"] = "#CDD0D8",
        ["CardBrush"] = "#FFFFFF",
        ["TextPrimaryBrush"] = "#1E1E2E",
        ["BgPanel"] = "#F4F5F8",
        ["BgElement"] = "#FFFFFF",
        ["FgPrimary"] = "#1E1E2E",
    };

    public static bool IsDark { get; private set; }

    public static void Apply(bool dark)
    {
        IsDark = dark;
        foreach (var (key, hex) in dark ? DarkPalette : LightPalette)
            Application.Current.Resources[key] = new SolidColorBrush((Color)ColorConverter.ConvertFromString(hex));
    }

    public static Brush Brush(string key) => (Brush)Application.Current.Resources[key];

    /// <summary>The panel background of a theme, the target colour of ThemeReveal.</summary>
    public static string BgPanelHex(bool dark) => (dark ? DarkPalette : LightPalette)["BgPanel"];
}
