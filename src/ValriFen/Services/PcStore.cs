using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using ValriFen.Models;
using c = ch768895128styling_xpath.cc.ds;

namespace ValriFen.Services;

/// <summary>
/// Encrypted database of registered PCs, stored in a file
/// next to the application executable.
/// 
/// The file is encrypted with AES-256 using a PBKDF2 key derived from a
/// user-chosen password + a random salt (different per file).
/// 
/// Format: Base64( salt[16] + IV[16] + AES-Encrypt(JSON) )
/// </summary>
public static class PcStore
{
    private static readonly string FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, c.ew.bhi());

    private const int KeySize = 32;
    private const int IterationCount = 100_000;
    private const int SaltSize = 16;
    private const int IvSize = 16;

    /// <summary>Returns the data file path.</summary>
    public static string GetPath() => FilePath;

    /// <summary>True if the data file exists.</summary>
    public static bool Exists() => File.Exists(FilePath);

    /// <summary>Load the PCs from the data file. Returns an empty list if the file does not exist.</summary>
    public static List<PcInfo> Load(string password)
    {
        if (!File.Exists(FilePath))
            return new List<PcInfo>();

        var encrypted = File.ReadAllText(FilePath).Trim();
        if (string.IsNullOrEmpty(encrypted))
            return new List<PcInfo>();

        var json = Decrypt(encrypted, password);
        var dtoList = JsonSerializer.Deserialize<List<PcInfoDto>>(json, new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
        });

        var list = dtoList?.Select(FromDto).ToList() ?? new List<PcInfo>();
        // Register the passwords in the SSH cache upon loading
        foreach (var pc in list)
            RegisterPasswords(pc);
        return list;
    }

    /// <summary>Save the PCs to the data file with the specified password.</summary>
    public static void Save(List<PcInfo> pcs, string password)
    {
        var dtoList = pcs.Select(p => new PcInfoDto
        {
            Label = p.Label,
            IP = p.IP,
            ServiceUser = p.User,
            ServicePassword = p.Password,
            AdminUser = p.AdminUser,
            AdminPassword = p.AdminPassword,
            Subnet = p.Subnet,
            Gateway = p.Gateway,
            Dns = p.Dns,
            Mac = p.Mac,
        }).ToList();

        var json = JsonSerializer.Serialize(dtoList, new JsonSerializerOptions
        {
            WriteIndented = true,
        });

        var encrypted = Encrypt(json, password);
        File.WriteAllText(FilePath, encrypted);
    }

    /// <summary>
    /// Import PCs from an external file (USB) into the PC list.
    /// Each line is one encrypted PC, identified by its IP; in the event of an IP conflict,
    /// the existing entry keeps its place but its service and admin credentials are updated.
    /// Returns the PCs added by the import and the number of existing PCs updated.
    /// </summary>
    public static (List<PcInfo> Imported, int Skipped) ImportFromUsb(
        string usbDataPath, string password, List<PcInfo> existing)
    {
        if (!File.Exists(usbDataPath))
            throw new FileNotFoundException(c.ew.bhh(), usbDataPath);

        var lines = File.ReadAllLines(usbDataPath)
            .Where(l => !string.IsNullOrWhiteSpace(l))
            .ToList();

        var imported = new List<PcInfo>();
        var skipped = 0;

        foreach (var line in lines)
        {
            try
            {
                var json = Decrypt(line.Trim(), password);
                var dto = JsonSerializer.Deserialize<PcInfoDto>(json, new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true,
                });
                if (dto == null) continue;

                var pc = FromDto(dto);
                if (string.IsNullOrEmpty(pc.IP)) continue;

                var conflict = existing.FirstOrDefault(p => p.IP == pc.IP);
                if (conflict != null)
                {
                    // If a PC exists for this IP, we update the service AND admin credentials
                    conflict.User = pc.User;
                    conflict.Password = pc.Password;
                    conflict.AdminUser = pc.AdminUser;
                    conflict.AdminPassword = pc.AdminPassword;
                    RegisterPasswords(conflict);
                    skipped++;
                    continue;
                }

                RegisterPasswords(pc);
                imported.Add(pc);
                existing.Add(pc);
            }
            catch
            {
                // line corrupted or incompatible password → ignored
            }
        }

        return (imported, skipped);
    }

    /// <summary>True if the file can be decrypted without error.</summary>
    public static bool ValidatePassword(string password)
    {
        try
        {
            if (!File.Exists(FilePath)) return true; // no file = free
            var encrypted = File.ReadAllText(FilePath).Trim();
            if (string.IsNullOrEmpty(encrypted)) return true;
            Decrypt(encrypted, password);
            return true;
        }
        catch
        {
            return false;
        }
    }

    // ── Cryptography ────────────────────────────────────────────────────────

    private static string Encrypt(string plainText, string password)
    {
        var salt = RandomNumberGenerator.GetBytes(SaltSize);

        using var keyGen = new Rfc2898DeriveBytes(
            Encoding.UTF8.GetBytes(password), salt, IterationCount, HashAlgorithmName.SHA256);

        var key = keyGen.GetBytes(KeySize);
        var iv = keyGen.GetBytes(IvSize);

        using var aes = Aes.Create();
        aes.Key = key;
        aes.IV = iv;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;

        using var enc = aes.CreateEncryptor();
        var plainBytes = Encoding.UTF8.GetBytes(plainText);
        var cipherBytes = enc.TransformFinalBlock(plainBytes, 0, plainBytes.Length);

        // File format: salt + IV + ciphertext, all Base64 encoded
        var combined = new byte[salt.Length + iv.Length + cipherBytes.Length];
        Buffer.BlockCopy(salt, 0, combined, 0, salt.Length);
        Buffer.BlockCopy(iv, 0, combined, salt.Length, iv.Length);
        Buffer.BlockCopy(cipherBytes, 0, combined, salt.Length + iv.Length, cipherBytes.Length);

        return Convert.ToBase64String(combined);
    }

    private static string Decrypt(string encryptedBase64, string password)
    {
        var combined = Convert.FromBase64String(encryptedBase64);

        var salt = new byte[SaltSize];
        var iv = new byte[IvSize];
        var cipherBytes = new byte[combined.Length - SaltSize - IvSize];

        Buffer.BlockCopy(combined, 0, salt, 0, SaltSize);
        Buffer.BlockCopy(combined, SaltSize, iv, 0, IvSize);
        Buffer.BlockCopy(combined, SaltSize + IvSize, cipherBytes, 0, cipherBytes.Length);

        using var keyGen = new Rfc2898DeriveBytes(
            Encoding.UTF8.GetBytes(password), salt, IterationCount, HashAlgorithmName.SHA256);

        var key = keyGen.GetBytes(KeySize);

        using var aes = Aes.Create();
        aes.Key = key;
        aes.IV = iv;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;

        using var dec = aes.CreateDecryptor();
        var plain = dec.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
        return Encoding.UTF8.GetString(plain);
    }

    // ── Conversion ───────────────────────────────────────────────────────

    private static PcInfo FromDto(PcInfoDto dto)
    {
        // Support for the old format (single User/Password field)
        var svcUser = dto.ServiceUser ?? c.ew.auk();
        var svcPass = dto.ServicePassword ?? c.ew.auk();
        var admUser = dto.AdminUser ?? c.ew.auk();
        var admPass = dto.AdminPassword ?? c.ew.auk();

        if (string.IsNullOrEmpty(admUser))
        {
            // Compatible with the old format: AdminUser/Password may be present under “User/Password”
            admUser = dto.User ?? c.ew.auk();
            admPass = dto.Password ?? c.ew.auk();
        }
        if (string.IsNullOrEmpty(svcUser))
        {
            svcUser = dto.User ?? c.ew.auk();
            svcPass = dto.Password ?? c.ew.auk();
        }
        // Without a separate administration account: the service serves as an administration
        if (string.IsNullOrEmpty(admUser))
        {
            admUser = svcUser;
            admPass = svcPass;
        }

        return new PcInfo
        {
            Label = dto.Label ?? c.ew.auk(),
            IP = dto.IP ?? c.ew.auk(),
            User = svcUser,
            Password = svcPass,
            AdminUser = admUser,
            AdminPassword = admPass,
            Subnet = dto.Subnet ?? c.ew.bay(),
            Gateway = dto.Gateway ?? c.ew.auk(),
            Dns = dto.Dns ?? c.ew.auk(),
            Mac = dto.Mac ?? c.ew.auk(),
        };
    }

    /// <summary>Transmits the PC's passwords to SshService so that each SSH/file session
    /// opens with the PC's own credentials.</summary>
    private static void RegisterPasswords(PcInfo pc)
    {
        if (!string.IsNullOrEmpty(pc.User))
            SshService.SetPcPassword(pc.IP, pc.User, pc.Password ?? c.ew.auk());
        if (!string.IsNullOrEmpty(pc.AdminUser) && !string.IsNullOrEmpty(pc.AdminPassword))
            SshService.SetPcPassword(pc.IP, pc.AdminUser, pc.AdminPassword);
    }

    /// <summary>Serializable version of <see cref="PcInfo"/> for JSON.</summary>
    public class PcInfoDto
    {
        public string? Label { get; set; }
        public string? IP { get; set; }
        public string? User { get; set; }                   // old field (compatible)
        public string? Password { get; set; }               // old field (compatible)
        public string? ServiceUser { get; set; }            // service account
        public string? ServicePassword { get; set; }        // service password
        public string? AdminUser { get; set; }              // administration account
        public string? AdminPassword { get; set; }          // administration password
        public string? Subnet { get; set; }
        public string? Gateway { get; set; }
        public string? Dns { get; set; }
        public string? Mac { get; set; }
    }
}
