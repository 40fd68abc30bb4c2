using System.Windows;
using ValriFen.Services;

namespace ValriFen;

public partial class App : Application
{
    /// <summary>A message for the main window to show once the licence window has closed.</summary>
    public static string? PendingNotify { get; set; }

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        ThemeManager.Apply(PreferencesService.LoadDarkTheme());
        new MainWindow().Show();
    }
}
