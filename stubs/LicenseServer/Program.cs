// Stand-in for the ELMERA licence and payment server, which belongs to the product's maker and
// can't be had. It serves the protocol that ServerApi speaks on the port that it is given (5080 by
// default): it refuses every activation and keeps every payment pending, so nothing is ever paid.
using System.Net;
using System.Text;
using System.Text.Json;

var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
var prefix = $"http://localhost:{port}/";
var payments = new HashSet<string>();
var json = new JsonSerializerOptions(JsonSerializerDefaults.Web);

var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine($"Licence server stand-in on {prefix}");

while (true)
{
    var context = listener.GetContext();
    try
    {
        Handle(context);
    }
    catch (Exception ex)
    {
        Reply(context, 500, new { ok = false, error = ex.Message });
    }
}

void Handle(HttpListenerContext context)
{
    var method = context.Request.HttpMethod;
    var path = context.Request.Url!.AbsolutePath.Trim('/');

    if (method == "GET" && path == "api/health")
        Reply(context, 200, new { ok = true });
    else if (method == "POST" && path == "api/payments")
    {
        var id = Guid.NewGuid().ToString("N");
        payments.Add(id);
        Reply(context, 200, new { ok = true, paymentId = id, paymentUrl = $"{prefix}pay/{id}" });
    }
    else if (method == "GET" && path.StartsWith("api/payments/"))
    {
        var id = path["api/payments/".Length..];
        if (payments.Contains(id))
            Reply(context, 200, new { ok = true, status = "pending", licenseKey = (string?)null });
        else
            Reply(context, 404, new { ok = false, error = "Unknown payment." });
    }
    else if (method == "POST" && path == "api/activate")
        Reply(context, 200, new { ok = false, error = "This stand-in licence server activates no key." });
    else if (method == "GET" && path.StartsWith("pay/"))
        Send(context, 200, "text/plain", "No payment is taken here: this is a stand-in of the licence server.");
    else
        Reply(context, 404, new { ok = false, error = "Not found." });
}

void Reply(HttpListenerContext context, int status, object value) =>
    Send(context, status, "application/json", JsonSerializer.Serialize(value, json));

void Send(HttpListenerContext context, int status, string contentType, string text)
{
    var bytes = Encoding.UTF8.GetBytes(text);
    context.Response.StatusCode = status;
    context.Response.ContentType = contentType;
    context.Response.OutputStream.Write(bytes);
    context.Response.Close();
}
