using System.IO;
using ValriFen.Locales;
using ValriFen.Models;
using ValriFen.Services;
using Xunit;

namespace ValriFen.Tests;

/// <summary>Runs against the licence server stand-in that tests/run.sh starts (ELMERA_SERVER_URL).</summary>
public class ServerApiTests
{
    [Fact]
    public void Activate_is_refused_with_the_servers_reason()
    {
        Assert.True(ServerApi.IsReachable());
        var result = ServerApi.Activate("ABCD-EFGH", LicenseService.DeviceId);
        Assert.False(result.Ok);
        Assert.Contains("activates no key", result.Error);
    }

    [Fact]
    public void A_payment_is_created_and_stays_pending()
    {
        var payment = ServerApi.CreatePayment(L.PlanIdMonthly, LicenseService.DeviceId, null);
        Assert.True(payment.Ok, payment.Error);
        Assert.False(string.IsNullOrEmpty(payment.PaymentId));
        Assert.StartsWith("http", payment.PaymentUrl);

        var status = ServerApi.GetPaymentStatus(payment.PaymentId!);
        Assert.True(status.Ok, status.Error);
        Assert.Equal("pending", status.Status);

        var unknown = ServerApi.GetPaymentStatus("no-such-payment");
        Assert.False(unknown.Ok);
        Assert.False(string.IsNullOrEmpty(unknown.Error));
    }

    [Fact]
    public void MapServerPlan_gives_the_display_name()
    {
        Assert.Equal(L.Plan3Months, ServerApi.MapServerPlan("3months"));
        Assert.Equal(L.Plan6Months, ServerApi.MapServerPlan("6months"));
        Assert.Equal(L.PlanLifetime, ServerApi.MapServerPlan("LIFETIME"));
        Assert.Equal(L.PlanMonthly, ServerApi.MapServerPlan("monthly"));
    }
}

public class LicenseServiceTests
{
    [Fact]
    public void Save_then_Load_keeps_the_licence_and_an_unreadable_file_gives_null()
    {
        var expiry = new DateTime(2020, 1, 31, 12, 0, 0);
        LicenseService.Save(new LicenseInfo { Key = "KEY-1", Plan = L.Plan3Months, ExpiresAt = expiry, DeviceId = LicenseService.DeviceId });

        var loaded = LicenseService.Load()!;
        Assert.Equal(("KEY-1", L.Plan3Months, expiry), (loaded.Key, loaded.PlanName, loaded.ExpiresAt));
        Assert.False(loaded.IsActive);
        Assert.False(loaded.IsLifetime);

        File.WriteAllText(Path.Combine(PreferencesService.Dir, "license.json"), "{ not json");
        Assert.Null(LicenseService.Load());
    }

    [Fact]
    public void A_lifetime_licence_never_expires()
    {
        var lifetime = new LicenseInfo { Plan = L.PlanLifetime, ExpiresAt = DateTime.MaxValue };
        Assert.True(lifetime.IsLifetime);
        Assert.True(lifetime.IsActive);
    }
}
