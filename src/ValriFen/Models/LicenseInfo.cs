namespace ValriFen.Models;

/// <summary>The licence saved on this computer; a lifetime plan expires at DateTime.MaxValue.</summary>
public class LicenseInfo
{
    public string Key { get; set; } = "";
    public string Plan { get; set; } = "";
    public DateTime IssuedAt { get; set; }
    public DateTime ExpiresAt { get; set; }
    public string DeviceId { get; set; } = "";

    public bool IsActive => ExpiresAt > DateTime.Now;
    public bool IsLifetime => ExpiresAt == DateTime.MaxValue;
    public string PlanName => Plan;
    public string DaysLeftText => Math.Max(0, (int)Math.Ceiling((ExpiresAt - DateTime.Now).TotalDays)).ToString();
}
