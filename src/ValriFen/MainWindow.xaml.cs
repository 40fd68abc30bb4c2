using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using ValriFen.Models;
using ValriFen.Services;

namespace ValriFen;

public partial class MainWindow : Window
{
    private readonly ObservableCollection<LogEntry> _log = new();
    private List<PcInfo> _pcs = new();
    private string? _password;

    public MainWindow()
    {
        InitializeComponent();
        Title = "ELMERA Panel " + AppVersion.Current;
        LogList.ItemsSource = _log;
    }

    /// <summary>Adds a line to the log; PcManager calls it from worker threads.</summary>
    public void Log(string text) => Dispatcher.BeginInvoke(() =>
        _log.Add(new LogEntry { Time = DateTime.Now.ToString("HH:mm:ss"), Text = text }));

    private static void Warn(string text) =>
        MessageBox.Show(text, "ELMERA Panel", MessageBoxButton.OK, MessageBoxImage.Warning);

    private void Open_Click(object sender, RoutedEventArgs e)
    {
        var password = PasswordInput.Password;
        if (string.IsNullOrEmpty(password)) { Warn("Introduce la contraseña."); return; }
        if (!PcStore.ValidatePassword(password))
        {
            MessageBox.Show("Contraseña incorrecta.", "ELMERA Panel", MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }
        _password = password;
        Reload();
        Log($"Lista abierta: {_pcs.Count} PC");
    }

    private void Reload()
    {
        _pcs = PcStore.Load(_password!);
        PcGrid.ItemsSource = _pcs;
    }

    private void SaveAndReload()
    {
        PcStore.Save(_pcs, _password!);
        Reload();
    }

    private bool IsOpen()
    {
        if (_password != null) return true;
        Warn("Abre primero la lista con su contraseña.");
        return false;
    }

    private void Add_Click(object sender, RoutedEventArgs e)
    {
        if (IsOpen()) EditPc(null);
    }

    private void Edit_Click(object sender, RoutedEventArgs e)
    {
        if (!IsOpen()) return;
        if (PcGrid.SelectedItem is PcInfo pc) EditPc(pc);
        else Warn("Selecciona un PC.");
    }

    private void EditPc(PcInfo? existing)
    {
        var dialog = new PcEditDialog(existing) { Owner = this };
        if (dialog.ShowDialog() != true) return;

        var pc = existing ?? new PcInfo();
        pc.Label = dialog.ResultLabel;
        pc.IP = dialog.ResultIp;
        pc.User = dialog.ResultUser;
        pc.Password = dialog.ResultPassword;
        pc.AdminUser = dialog.ResultAdminUser;
        pc.AdminPassword = dialog.ResultAdminPassword;
        pc.Subnet = dialog.ResultSubnet;
        pc.Gateway = dialog.ResultGateway;
        pc.Dns = dialog.ResultDns;
        if (existing == null) _pcs.Add(pc);

        SaveAndReload();
        Log((existing == null ? "PC añadido: " : "PC editado: ") + pc.Label);
    }

    private void Import_Click(object sender, RoutedEventArgs e)
    {
        if (!IsOpen()) return;
        var dialog = new OpenFileDialog();
        if (dialog.ShowDialog(this) != true) return;

        var (imported, updated) = PcStore.ImportFromUsb(dialog.FileName, _password!, _pcs);
        SaveAndReload();
        Log($"Importación USB: {imported.Count} PC añadidos, {updated} actualizados");
    }

    private void Blocked_Click(object sender, RoutedEventArgs e)
    {
        if (!IsOpen()) return;
        var selected = _pcs.Where(p => p.IsSelected).ToList();
        if (selected.Count == 0) { Warn("Marca al menos un PC."); return; }

        Log($"Sitios bloqueados: {selected.Count} PC");
        new BlockManagerWindow(selected, _pcs, Log) { Owner = this }.ShowDialog();
    }

    private void License_Click(object sender, RoutedEventArgs e)
    {
        Log("Licencia");
        new LicenseWindow { Owner = this }.ShowDialog();
        if (App.PendingNotify == null) return;
        MessageBox.Show(App.PendingNotify, "ELMERA Panel", MessageBoxButton.OK, MessageBoxImage.Information);
        App.PendingNotify = null;
    }

    private void Theme_Click(object sender, RoutedEventArgs e)
    {
        var dark = !ThemeManager.IsDark;
        ThemeReveal.Run(this, Mouse.GetPosition(Root), ThemeManager.BgPanelHex(dark), dark, () =>
        {
            ThemeManager.Apply(dark);
            PreferencesService.SaveDarkTheme(dark);
        });
        Log(dark ? "Tema oscuro" : "Tema claro");
    }
}
