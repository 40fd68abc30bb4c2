using System.Diagnostics;
using System.Net.Sockets;
using Renci.SshNet.Common;
using ValriFen.Services;
using Xunit;

namespace ValriFen.Tests;

/// <summary>Against the machine's OpenSSH server (.ci/run installs it) on port 22 of this machine.</summary>
public class SshServiceTests
{
    [Fact]
    public void Run_TrustsANewPcAndRefusesItWhenItsHostKeyChanges()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        // The first key is recorded and the connection goes on to the login, which fails: there is no password.
        Assert.Throws<SshAuthenticationException>(() => WithServer(dir, "first", () => SshService.Run("localhost", "nobody", "hostname")));
        Assert.Throws<SshConnectionException>(() => WithServer(dir, "second", () => SshService.Run("localhost", "nobody", "hostname")));
    }

    private static void WithServer(string dir, string keyName, Action action)
    {
        var key = Path.Combine(dir, keyName);
        Process.Start("ssh-keygen", ["-q", "-t", "ed25519", "-N", "", "-f", key]).WaitForExit();
        Directory.CreateDirectory("/run/sshd");
        using var server = Process.Start("/usr/sbin/sshd", ["-D", "-f", "/dev/null", "-h", key, "-o", "ListenAddress=127.0.0.1"]);
        try
        {
            for (var i = 0; ; i++)
            {
                try { using var probe = new TcpClient("127.0.0.1", 22); break; }
                catch (SocketException) when (i < 100) { Thread.Sleep(100); }
            }
            action();
        }
        finally
        {
            server.Kill();
            server.WaitForExit();
        }
    }
}
