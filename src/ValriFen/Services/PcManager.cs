using System.Text;
using System.Text.RegularExpressions;
using ValriFen.Models;

namespace ValriFen.Services;

/// <summary>
/// Blocks web sites on the managed Windows PCs through their hosts file, over SSH as the PC's
/// admin user; SiteBlockStore records where and when a site was blocked.
/// </summary>
public static class PcManager
{
    private const string HostsPath = @"C:\Windows\System32\drivers\etc\hosts";

    /// <summary>The domains that the hosts file sends to 0.0.0.0 or 127.0.0.1, a www. twin folded into its domain.</summary>
    public static Task<List<string>> GetBlockedDomainsAsync(PcInfo pc, Action<string> log) => Task.Run(() =>
    {
        var domains = ReadBlockedHosts(pc).Select(WithoutWww).Distinct().ToList();
        log($"{pc.Label} ({pc.IP}): {domains.Count} sitios bloqueados en hosts");
        return domains;
    });

    public static Task BlockWebsiteAsync(PcInfo pc, string domain, Action<string> log) => Task.Run(() =>
    {
        var site = Normalize(domain);
        try
        {
            var present = ReadBlockedHosts(pc);
            var missing = new[] { site, "www." + site }.Where(h => !present.Contains(h)).ToList();
            var add = missing.Count == 0 ? "" :
                $"Add-Content -LiteralPath '{HostsPath}' -Value @({string.Join(",", missing.Select(h => $"'0.0.0.0 {h}'"))}); ";
            RunPowerShell(pc, add + "ipconfig /flushdns | Out-Null");
            SiteBlockStore.Register(new SiteBlock { Label = pc.Label, IP = pc.IP, User = pc.User, Domain = site });
            log($"{pc.Label} ({pc.IP}): {site} bloqueado");
        }
        catch (Exception ex)
        {
            log($"{pc.Label} ({pc.IP}): error al bloquear {site}: {ex.Message}");
        }
    });

    public static Task UnblockWebsiteAsync(PcInfo pc, string domain, Action<string> log) => Task.Run(() =>
    {
        var site = Normalize(domain);
        try
        {
            var line = @"^\s*(0\.0\.0\.0|127\.0\.0\.1)\s+(www\.)?" + Regex.Escape(site) + @"\s*(#.*)?$";
            RunPowerShell(pc,
                $"$p = '{HostsPath}'; Set-Content -LiteralPath $p -Value (Get-Content -LiteralPath $p | Where-Object {{ $_ -notmatch '{line}' }}); " +
                "ipconfig /flushdns | Out-Null");
            SiteBlockStore.Remove(pc.IP, site);
            log($"{pc.Label} ({pc.IP}): {site} desbloqueado");
        }
        catch (Exception ex)
        {
            log($"{pc.Label} ({pc.IP}): error al desbloquear {site}: {ex.Message}");
        }
    });

    private static List<string> ReadBlockedHosts(PcInfo pc) =>
        RunPowerShell(pc, $"Get-Content -LiteralPath '{HostsPath}'")
            .Split('\n')
            .Select(l => l.Split('#')[0].Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries))
            .Where(parts => parts.Length > 1 && (parts[0] == "0.0.0.0" || parts[0] == "127.0.0.1"))
            .SelectMany(parts => parts.Skip(1))
            .Select(h => h.ToLowerInvariant())
            .Where(h => h != "localhost")
            .ToList();

    private static string RunPowerShell(PcInfo pc, string script) =>
        SshService.Run(pc.IP, pc.AdminUser,
            "powershell -NoProfile -NonInteractive -EncodedCommand " + Convert.ToBase64String(Encoding.Unicode.GetBytes("$ErrorActionPreference = 'Stop'; " + script)));

    /// <summary>Trimmed, lower case, without scheme, path or leading www.</summary>
    private static string Normalize(string domain)
    {
        var site = domain.Trim().ToLowerInvariant();
        var scheme = site.IndexOf("://", StringComparison.Ordinal);
        if (scheme >= 0) site = site[(scheme + 3)..];
        return WithoutWww(site.Split('/')[0]);
    }

    private static string WithoutWww(string host) => host.StartsWith("www.") ? host[4..] : host;
}
