/*
 * Shows this device's license state and offers two ways to activate: buying a plan or typing a
 * key. The constructor maps plan names to buttons, fills in the device id and the saved license,
 * then selects the monthly plan. In the purchase path, PayBtn_Click creates a payment on the
 * server, starts a two-second timer that polls the payment's status, and opens the payment page in
 * the browser. Once the payment reads as paid with a key, the tick activates that key and
 * ActivateServerKey saves it and closes the window. In the manual path, ActivateBtn_Click
 * activates the entered key and refreshes the panel in place.
 */
using System.Windows;
using ValriFen.Services;

namespace ValriFen;

public partial class LicenseWindow : Window
{
    /// <summary>
    /// Keys are the localized plan names, so SelectPlan finds buttons by comparing against the same
    /// Locales.L strings. The buttons exist only after InitializeComponent, so this map is built
    /// after it.
    /// </summary>
    private readonly Dictionary<string, System.Windows.Controls.Button> _planButtons;
    /// <summary>
    /// Read by PayBtn_Click to decide which plan to buy. It changes only through SelectPlan.
    /// </summary>
    private string _selectedPlan = Locales.L.PlanMonthly;
    /// <summary>
    /// Set once a payment is created and cleared after its key is saved.
    /// </summary>
    private string? _paymentUrl;
    /// <summary>
    /// Null until the first payment. StartPaymentPolling stops the previous timer before replacing
    /// it, so only one polls at a time.
    /// </summary>
    private System.Windows.Threading.DispatcherTimer? _pollTimer;

    public LicenseWindow()
    {
        InitializeComponent();
        _planButtons = new Dictionary<string, System.Windows.Controls.Button>
        {
            [Locales.L.PlanMonthly]  = BtnMonthly,
            [Locales.L.Plan3Months]  = Btn3Months,
            [Locales.L.Plan6Months]  = Btn6Months,
            [Locales.L.PlanLifetime] = BtnLifetime,
        };
        LoadDeviceId();
        LoadCurrentLicense();
        SelectPlan(Locales.L.PlanMonthly);
    }

    private void LoadDeviceId() => DeviceIdText.Text = LicenseService.DeviceId;

    private void LoadCurrentLicense()
    {
        var lic = LicenseService.Load();
        // A missing license (null) and an inactive one both take the else branch.
        if (lic?.IsActive == true)
        {
            PlanText.Text        = lic.PlanName;
            KeyText.Text         = lic.Key;
            // Lifetime licenses show fixed text. Other licenses show the expiry date plus the days
            // left.
            ExpiryText.Text      = lic.IsLifetime ? Locales.L.LifetimeAccess : Locales.L.LicenseExpires(lic.ExpiresAt, lic.DaysLeftText);
            StatusText.Text      = Locales.L.TxtActive;
            StatusText.Foreground = ThemeManager.Brush("PrimaryBrush");
            PlanText.Foreground   = ThemeManager.Brush("PrimaryBrush");
            // With an active license the button offers renewal in the secondary style. Without one
            // it offers activation in the primary style.
            CloseBtn.Content      = Locales.L.TxtRenew;
            CloseBtn.Style        = (System.Windows.Style)FindResource("SecondaryButtonStyle");
        }
        else
        {
            PlanText.Text      = Locales.L.TxtNoLicense;
            KeyText.Text       = Locales.L.TxtNothing;
            ExpiryText.Text    = Locales.L.TxtNoExpiry;
            StatusText.Text    = Locales.L.TxtNotActive;
            StatusText.Foreground = ThemeManager.Brush("ErrorBrush");
            PlanText.Foreground   = ThemeManager.Brush("ErrorBrush");
            CloseBtn.Content      = Locales.L.TxtActivate;
            CloseBtn.Style        = (System.Windows.Style)FindResource("PrimaryButtonStyle");
        }
    }

    // ── Plan tanlash ─────────────────────────────────────────────────
    private void PlanMonthly_Click(object sender, RoutedEventArgs e)  => SelectPlan(Locales.L.PlanMonthly);
    private void Plan3Months_Click(object sender, RoutedEventArgs e)  => SelectPlan(Locales.L.Plan3Months);
    private void Plan6Months_Click(object sender, RoutedEventArgs e)  => SelectPlan(Locales.L.Plan6Months);
    private void PlanLifetime_Click(object sender, RoutedEventArgs e) => SelectPlan(Locales.L.PlanLifetime);

    /// <summary>
    /// Restyles every plan button so only the one whose key equals plan is highlighted, then shows
    /// its prices. For example, choosing 3 months highlights Btn3Months, resets the other three and
    /// shows Price3Months. An unmatched plan highlights nothing and falls back to monthly prices.
    /// </summary>
    private void SelectPlan(string plan)
    {
        _selectedPlan = plan;
        bool activeSel;
        foreach (var kvp in _planButtons)
        {
            activeSel = kvp.Key == plan;
            kvp.Value.BorderBrush = activeSel ? ThemeManager.Brush("PrimaryBrush") : ThemeManager.Brush("BorderBrush");
            kvp.Value.Background  = activeSel ? ThemeManager.Brush("PrimaryLightBrush") : ThemeManager.Brush("CardBrush");
            kvp.Value.Foreground  = activeSel ? ThemeManager.Brush("PrimaryBrush") : ThemeManager.Brush("TextPrimaryBrush");
        }
        (PriceText.Text, PriceSubText.Text) = plan switch
        {
            var p when p == Locales.L.PlanMonthly  => (Locales.L.Price1Month,  Locales.L.Price1MonthSub),
            var p when p == Locales.L.Plan3Months  => (Locales.L.Price3Months, Locales.L.Price3MonthsSub),
            var p when p == Locales.L.Plan6Months  => (Locales.L.Price6Months, Locales.L.Price6MonthsSub),
            var p when p == Locales.L.PlanLifetime => (Locales.L.PriceLifetime,    Locales.L.PriceLifetimeSub),
            _                        => (Locales.L.Price1Month,  Locales.L.Price1MonthSub),
        };
    }

    // ── To'lovga o'tish ──────────────────────────────────────────────
    private void PayBtn_Click(object sender, RoutedEventArgs e)
    {
        // Stops before any payment is created when the server cannot be reached.
        if (!ServerApi.IsReachable())
        {
            System.Windows.MessageBox.Show(Locales.L.MsgServerShortError,
                Locales.L.MsgServerShortErrorTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }

        // Turns the localized display name into the plan value sent to the server. Anything
        // unmatched is sent as the monthly id.
        var serverPlan = _selectedPlan switch
        {
            var p when p == Locales.L.PlanMonthly  => Locales.L.PlanIdMonthly,
            var p when p == Locales.L.Plan3Months  => Locales.L.PlanId3Months,
            var p when p == Locales.L.Plan6Months  => Locales.L.PlanId6Months,
            var p when p == Locales.L.PlanLifetime => Locales.L.PlanLifetime,
            _                        => Locales.L.PlanIdMonthly,
        };

        var existing = LicenseService.Load();
        // The saved key, or null when there is no license, is sent along with the device id.
        var result = ServerApi.CreatePayment(serverPlan, LicenseService.DeviceId, existing?.Key);

        // A reply without a payment id counts as a failure even if Ok is true, because polling
        // needs that id.
        if (!result.Ok || string.IsNullOrEmpty(result.PaymentId))
        {
            System.Windows.MessageBox.Show(Locales.L.MsgPayOpenError + result.Error,
                Locales.L.MsgErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }

        // Disables the pay button so a second payment cannot start while this one is pending. It
        // is re-enabled only when polling sees a failed or cancelled status.
        SetActivateStatus(Locales.L.StatusWaiting, busy: true);

        // Avtomatik polling (har 2 soniyada)
        StartPaymentPolling(result.PaymentId);
        _paymentUrl = result.PaymentUrl;

        // Browser'da to'lov sahifasini ochish
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(result.PaymentUrl)
        { UseShellExecute = true });
    }

    /// <summary>
    /// DispatcherTimer ticks run on the UI thread. The server calls go through Task.Run, and each
    /// await resumes on the UI thread, so the handler can update controls directly.
    /// </summary>
    private void StartPaymentPolling(string paymentId)
    {
        _pollTimer?.Stop();
        _pollTimer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
        _pollTimer.Tick += async (_, _) =>
        {
            var status = await Task.Run(() => ServerApi.GetPaymentStatus(paymentId));
            if (!status.Ok) return; // tarmoq muammosi — keyingi tickda yana urinib ko'ramiz
            // A paid status without a key yet keeps polling.
            if (status.Status == Locales.L.PayStatusPaid && !string.IsNullOrEmpty(status.LicenseKey))
            {
                // Stops the timer before awaiting activation, so later ticks cannot start a second
                // activation while this one is in flight.
                _pollTimer!.Stop();
                // Yangi (yoki yangilangan) kalitni server'da fa'ollashtirish
                var keyToActivate = status.LicenseKey!;
                var r = await Task.Run(() => ServerApi.Activate(keyToActivate, LicenseService.DeviceId));
                // The saved plan and expiry come from the activation reply, not from the payment
                // status.
                ActivateServerKey(keyToActivate, r);
            }
            else if (status.Status == Locales.L.PayStatusFailed || status.Status == Locales.L.PayStatusCancelled)
            {
                _pollTimer!.Stop();
                SetActivateStatus(Locales.L.StatusPaymentFailed, busy: false);
            }
        };
        _pollTimer.Start();
    }

    /// <summary>
    /// Reuses the expiry text as a status line, overwriting what LoadCurrentLicense put there.
    /// </summary>
    private void SetActivateStatus(string msg, bool busy = false)
    {
        ExpiryText.Text = msg;
        PayBtn.IsEnabled = !busy;
    }

    // ── Aktivatsiya ──────────────────────────────────────────────────
    private void ActivateBtn_Click(object sender, RoutedEventArgs e)
    {
        // Trimming makes a whitespace-only entry count as empty.
        var key = KeyInput.Text.Trim();
        if (string.IsNullOrEmpty(key))
        {
            System.Windows.MessageBox.Show(Locales.L.MsgKeyEmpty,
                Locales.L.MsgActivateTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }

        // Server mavjudligini tekshirish
        if (!ServerApi.IsReachable())
        {
            System.Windows.MessageBox.Show(Locales.L.MsgServerShortError,
                Locales.L.MsgServerShortErrorTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }

        SetActivateStatus(Locales.L.StatusChecking, busy: true);
        // This call runs synchronously on the UI thread, so the window is unresponsive until it
        // returns.
        var result = ServerApi.Activate(key, LicenseService.DeviceId);

        if (!result.Ok)
        {
            // The server's error text is preferred, and the pay button is enabled again.
            SetActivateStatus(result.Error ?? Locales.L.StatusInvalidKey, busy: false);
            System.Windows.MessageBox.Show(result.Error ?? Locales.L.AuthMsgFailCheck,
                Locales.L.MsgKeyErrorTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }

        // Serverdan kelgan rejaga mos keladigan kualifikatsiyalangan nom
        var planName = ServerApi.MapServerPlan(result.PlanId ?? Locales.L.PlanIdMonthly);
        // A null or unparseable expiry becomes now plus one month. A parsed value is converted to
        // local time.
        var expiry   = result.ExpiresAt != null && DateTime.TryParse(result.ExpiresAt, out var exp) ? exp.ToLocalTime() : DateTime.Now.AddMonths(1);
        // Lifetime plans get DateTime.MaxValue as the expiry, so that license never runs out.
        var license  = new Models.LicenseInfo
        {
            Key      = key,
            Plan     = planName,
            IssuedAt = DateTime.Now,
            ExpiresAt = planName == Locales.L.PlanLifetime ? DateTime.MaxValue : expiry,
            DeviceId = LicenseService.DeviceId
        };

        LicenseService.Save(license);
        KeyInput.Text = Locales.L.TxtNothing;
        // Re-reads the license just saved so the panel shows it as active.
        LoadCurrentLicense();
        System.Windows.MessageBox.Show(Locales.L.MsgActivateSuccess(license.PlanName, license.IsLifetime, license.ExpiresAt),
            Locales.L.MsgSuccessTitle, MessageBoxButton.OK, MessageBoxImage.Information);
    }

    /// <summary>
    /// Builds and saves the license the same way as the manual path, for a key obtained through
    /// payment. Instead of refreshing the panel, it leaves a summary in App.PendingNotify and
    /// closes the window with DialogResult true.
    /// </summary>
    private void ActivateServerKey(string key, ServerApi.ActivateResult result)
    {
        var planName = ServerApi.MapServerPlan(result.PlanId ?? Locales.L.PlanIdMonthly);
        var expiry   = result.ExpiresAt != null && DateTime.TryParse(result.ExpiresAt, out var exp) ? exp.ToLocalTime() : DateTime.Now.AddMonths(1);
        var license  = new Models.LicenseInfo
        {
            Key      = key,
            Plan     = planName,
            IssuedAt = DateTime.Now,
            ExpiresAt = planName == Locales.L.PlanLifetime ? DateTime.MaxValue : expiry,
            DeviceId = LicenseService.DeviceId
        };
        LicenseService.Save(license);
        KeyInput.Text = Locales.L.TxtNothing;
        _paymentUrl = null;

        App.PendingNotify = $"✅ {Locales.L.TxtActive}!\n{Locales.L.PanelPlan}: {license.PlanName}\nKey: {license.Key}";
        DialogResult = true;
        Close();
    }

    // ── Yopish ───────────────────────────────────────────────────────
    private void CloseBtn_Click(object sender, RoutedEventArgs e)
    {
        // Stops polling so no tick runs after the window is gone.
        _pollTimer?.Stop();
        Close();
    }

    protected override void OnClosed(EventArgs e)
    {
        // Also covers closing by other means than the close button.
        _pollTimer?.Stop();
        base.OnClosed(e);
    }
}
