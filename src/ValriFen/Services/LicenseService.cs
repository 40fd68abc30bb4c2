using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using ValriFen.Models;

namespace ValriFen.Services;

/// <summary>
/// The licence saved on this computer, as JSON in the per-user folder of the preferences,
/// and the id of this computer that the licence server binds a key to.
/// </summary>
public static class LicenseService
{
    private static readonly string FilePath = Path.Combine(PreferencesService.Dir, "license.json");

    /// <summary>A short hash of the machine name: stable for this computer.</summary>
    public static string DeviceId { get; } =
        Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName)))[..16];

    /// <summary>The saved licence, or null when there is none or it can't be read.</summary>
    public static LicenseInfo? Load()
    {
        try
        {
            if (!File.Exists(FilePath)) return null;
            return JsonSerializer.Deserialize<LicenseInfo>(File.ReadAllText(FilePath));
        }
        catch { return null; }
    }

    public static void Save(LicenseInfo license)
    {
        Directory.CreateDirectory(PreferencesService.Dir);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(license, new JsonSerializerOptions { WriteIndented = true }));
    }
}
