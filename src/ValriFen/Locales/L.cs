namespace ValriFen.Locales;

/// <summary>Texts of the licence window, and the licence server's words that it compares with.</summary>
public static class L
{
    // Server words
    public static string PlanIdMonthly => "monthly";
    public static string PlanId3Months => "3months";
    public static string PlanId6Months => "6months";
    public static string PayStatusPaid => "paid";
    public static string PayStatusFailed => "failed";
    public static string PayStatusCancelled => "cancelled";

    // Plans and prices
    public static string PlanMonthly => "Monthly";
    public static string Plan3Months => "3 months";
    public static string Plan6Months => "6 months";
    public static string PlanLifetime => "Lifetime";
    public static string Price1Month => "1 month of access";
    public static string Price1MonthSub => "The price is shown on the payment page.";
    public static string Price3Months => "3 months of access";
    public static string Price3MonthsSub => "The price is shown on the payment page.";
    public static string Price6Months => "6 months of access";
    public static string Price6MonthsSub => "The price is shown on the payment page.";
    public static string PriceLifetime => "Lifetime access";
    public static string PriceLifetimeSub => "One payment, no expiry. The price is shown on the payment page.";

    // Window
    public static string LicenseTitle => "ELMERA Panel licence";
    public static string TxtPay => "Pay";
    public static string TxtActive => "Active";
    public static string TxtNotActive => "Not active";
    public static string TxtNoLicense => "No licence";
    public static string TxtNoExpiry => "No expiry date";
    public static string TxtActivate => "Activate";
    public static string TxtRenew => "Renew";
    public static string TxtNothing => "";
    public static string LifetimeAccess => "Lifetime access";
    public static string PanelPlan => "Plan";
    public static string StatusWaiting => "Waiting for the payment…";
    public static string StatusChecking => "Checking the key…";
    public static string StatusInvalidKey => "Invalid key.";
    public static string StatusPaymentFailed => "The payment failed or was cancelled.";

    // Messages
    public static string MsgServerShortError => "The licence server can't be reached. Check the connection and try again.";
    public static string MsgServerShortErrorTitle => "Server unreachable";
    public static string MsgPayOpenError => "The payment could not be started: ";
    public static string MsgErrorTitle => "Error";
    public static string MsgKeyEmpty => "Enter a licence key.";
    public static string MsgActivateTitle => "Activation";
    public static string MsgKeyErrorTitle => "Key not accepted";
    public static string MsgSuccessTitle => "Success";
    public static string AuthMsgFailCheck => "The key could not be checked.";

    public static string LicenseExpires(DateTime expiresAt, string daysLeft) =>
        $"Expires on {expiresAt:dd.MM.yyyy} ({daysLeft} days left)";

    public static string MsgActivateSuccess(string planName, bool isLifetime, DateTime expiresAt) =>
        isLifetime
            ? $"Licence activated: {planName}, lifetime access."
            : $"Licence activated: {planName}, valid until {expiresAt:dd.MM.yyyy}.";
}
