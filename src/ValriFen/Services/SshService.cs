using System.IO;
using Renci.SshNet;

namespace ValriFen.Services;

/// <summary>
/// Runs commands on the managed PCs over SSH, with the password kept for each PC and user.
/// A PC's host key is recorded in known_hosts the first time; a PC that shows another key after that is refused.
/// </summary>
public static class SshService
{
    private static readonly object _lock = new();
    private static readonly string KnownHostsPath = Path.Combine(PreferencesService.Dir, "known_hosts");
    private static readonly Dictionary<(string Ip, string User), string> _passwords = new();

    public static void SetPcPassword(string ip, string user, string password)
    {
        lock (_lock) _passwords[(ip, user)] = password;
    }

    /// <summary>Runs the command and returns what it printed; a non-zero exit throws with its message.</summary>
    public static string Run(string ip, string user, string command)
    {
        string? password;
        lock (_lock) _passwords.TryGetValue((ip, user), out password);

        using var client = new SshClient(ip, user, password ?? "");
        client.HostKeyReceived += (_, e) => e.CanTrust = IsKnownOrNew(ip, $"{e.HostKeyName} {Convert.ToBase64String(e.HostKey)}");
        client.Connect();
        using var cmd = client.RunCommand(command);
        if (cmd.ExitStatus != 0)
            throw new InvalidOperationException(string.IsNullOrWhiteSpace(cmd.Error) ? cmd.Result : cmd.Error);
        return cmd.Result;
    }

    private static bool IsKnownOrNew(string ip, string key)
    {
        var entry = $"{ip} {key}";
        lock (_lock)
        {
            var known = File.Exists(KnownHostsPath) ? File.ReadAllLines(KnownHostsPath) : [];
            var recorded = known.Where(l => l.StartsWith(ip + " ")).ToList();
            if (recorded.Count > 0) return recorded.Contains(entry);
            Directory.CreateDirectory(PreferencesService.Dir);
            File.AppendAllLines(KnownHostsPath, [entry]);
            return true;
        }
    }
}
