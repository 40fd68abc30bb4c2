using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using ValriFen.Locales;

namespace ValriFen.Services;

/// <summary>
/// Client of the licence server (JSON over HTTP), synchronous as the licence window calls it.
/// The address is the environment variable ELMERA_SERVER_URL, by default http://localhost:5080/.
/// A network or server failure gives Ok false and the error's text, never a throw.
/// </summary>
public static class ServerApi
{
    private static readonly HttpClient Http = new()
    {
        BaseAddress = new Uri(Environment.GetEnvironmentVariable("ELMERA_SERVER_URL") ?? "http://localhost:5080/"),
        Timeout = TimeSpan.FromSeconds(15),
    };

    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public class Result
    {
        public bool Ok { get; set; }
        public string? Error { get; set; }
    }

    public class PaymentResult : Result
    {
        public string? PaymentId { get; set; }
        public string? PaymentUrl { get; set; }
    }

    public class PaymentStatusResult : Result
    {
        public string? Status { get; set; }
        public string? LicenseKey { get; set; }
    }

    public class ActivateResult : Result
    {
        public string? PlanId { get; set; }
        public string? ExpiresAt { get; set; }
    }

    public static bool IsReachable()
    {
        try
        {
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(3));
            using var response = Http.Send(new HttpRequestMessage(HttpMethod.Get, "api/health"), timeout.Token);
            return response.IsSuccessStatusCode;
        }
        catch { return false; }
    }

    public static PaymentResult CreatePayment(string plan, string deviceId, string? existingKey) =>
        Call<PaymentResult>(HttpMethod.Post, "api/payments", new { plan, deviceId, key = existingKey });

    public static PaymentStatusResult GetPaymentStatus(string paymentId) =>
        Call<PaymentStatusResult>(HttpMethod.Get, "api/payments/" + Uri.EscapeDataString(paymentId), null);

    public static ActivateResult Activate(string key, string deviceId) =>
        Call<ActivateResult>(HttpMethod.Post, "api/activate", new { key, deviceId });

    /// <summary>The display name of the server's plan id.</summary>
    public static string MapServerPlan(string planId)
    {
        if (string.Equals(planId, L.PlanLifetime, StringComparison.OrdinalIgnoreCase)) return L.PlanLifetime;
        if (planId == L.PlanId3Months) return L.Plan3Months;
        if (planId == L.PlanId6Months) return L.Plan6Months;
        return L.PlanMonthly;
    }

    private static T Call<T>(HttpMethod method, string path, object? body) where T : Result, new()
    {
        try
        {
            using var request = new HttpRequestMessage(method, path);
            if (body != null) request.Content = JsonContent.Create(body, options: Json);
            using var response = Http.Send(request);
            using var stream = response.Content.ReadAsStream();
            return JsonSerializer.Deserialize<T>(stream, Json)
                ?? new T { Error = $"Empty answer from the server ({(int)response.StatusCode})." };
        }
        catch (Exception ex)
        {
            return new T { Error = ex.Message };
        }
    }
}
