/*
 * A WPF dialog that collects a PC's label, IP, user and admin credentials and network settings,
 * either prefilled from an existing PcInfo or blank for a new entry. Accept_Click copies the
 * trimmed field texts into the Result properties only after the label, IP and user fields pass a
 * non-blank check, then closes the dialog with a true result so the caller can read them.
 */
using System.Windows;
using ValriFen.Models;

namespace ValriFen;

public partial class PcEditDialog : Window
{
    public string ResultLabel { get; private set; } = "";
    public string ResultIp { get; private set; } = "";
    public string ResultUser { get; private set; } = "";
    public string ResultPassword { get; private set; } = "";
    public string ResultAdminUser { get; private set; } = "";
    public string ResultAdminPassword { get; private set; } = "";
    /// <summary>
    /// This default only reaches the caller if Accept never ran; Accept overwrites it with the
    /// trimmed subnet box text, even when that is empty.
    /// </summary>
    public string ResultSubnet { get; private set; } = "255.255.255.0";
    public string ResultGateway { get; private set; } = "";
    public string ResultDns { get; private set; } = "";

    /// <summary>
    /// A null argument means add mode, where only the user box is prefilled with "user".
    /// </summary>
    public PcEditDialog(PcInfo? existing)
    {
        InitializeComponent();
        if (existing != null)
        {
            Title = $"Editar PC — {existing.Label}";
            lblLabel.Text  = existing.Label;
            lblIp.Text = existing.IP;
            lblUser.Text  = existing.User;
            lblPassword.Text  = existing.Password;
            lblAdminUser.Text = existing.AdminUser;
            lblAdminPassword.Text = existing.AdminPassword;
            lblSubnet.Text  = existing.Subnet;
            lblGateway.Text = existing.Gateway;
            lblDns.Text     = existing.Dns;
        }
        else
        {
            Title = "Añadir PC";
            lblUser.Text = "user";
        }
    }

    private void Accept_Click(object s, RoutedEventArgs e)
    {
        // Each failed check warns and returns without setting DialogResult, so the dialog stays
        // open for correction.
        if (string.IsNullOrWhiteSpace(lblLabel.Text))
        { MessageBox.Show("Introduce un nombre de PC.", "ELMERA Panel", MessageBoxButton.OK, MessageBoxImage.Warning); return; }
        if (string.IsNullOrWhiteSpace(lblIp.Text))
        { MessageBox.Show("Introduce la IP del PC.", "ELMERA Panel", MessageBoxButton.OK, MessageBoxImage.Warning); return; }
        if (string.IsNullOrWhiteSpace(lblUser.Text))
        { MessageBox.Show("Introduce un usuario.", "ELMERA Panel", MessageBoxButton.OK, MessageBoxImage.Warning); return; }

        ResultLabel = lblLabel.Text.Trim();
        ResultIp    = lblIp.Text.Trim();
        ResultUser  = lblUser.Text.Trim();
        ResultPassword = lblPassword.Text.Trim();
        ResultAdminUser     = lblAdminUser.Text.Trim();
        ResultAdminPassword = lblAdminPassword.Text.Trim();
        // A blank admin user falls back to the normal credentials and discards any typed admin
        // password; user "user", password "x", admin blank gives admin "user"/"x".
        if (string.IsNullOrEmpty(ResultAdminUser)) { ResultAdminUser = ResultUser; ResultAdminPassword = ResultPassword; }
        ResultSubnet  = lblSubnet.Text.Trim();
        ResultGateway = lblGateway.Text.Trim();
        ResultDns     = lblDns.Text.Trim();
        // Setting DialogResult closes the window and makes ShowDialog return true.
        DialogResult  = true;
    }

    private void Cancel_Click(object s, RoutedEventArgs e) => DialogResult = false;
}
