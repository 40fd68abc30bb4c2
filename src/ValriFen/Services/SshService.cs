using Renci.SshNet;

namespace ValriFen.Services;

/// <summary>Runs commands on the managed PCs over SSH, with the password kept for each PC and user.</summary>
public static class SshService
{
    private static readonly object _lock = new();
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
        client.Connect();
        using var cmd = client.RunCommand(command);
        if (cmd.ExitStatus != 0)
            throw new InvalidOperationException(string.IsNullOrWhiteSpace(cmd.Error) ? cmd.Result : cmd.Error);
        return cmd.Result;
    }
}
