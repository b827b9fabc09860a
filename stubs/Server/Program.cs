// The council's servers stand-in for the SELRIREN app, on 127.0.0.1:
//   - the SharePoint site (BaseUrl2): list REST under {web}/_api/web/lists/GetByTitle('T')/..., the
//     two page methods under _layouts/15/SendEmail/Pages/Emailnotification.aspx/, and the files;
//   - the JSON API (BaseUrl): serviceCard/, Application/, Book/;
//   - an SMTP mailbox (see Mailbox.cs).
// Every answer is computed from data/ (read at start, "{Y}" there meaning the current year, "{SITE}"
// in an answer meaning this server's own address as the client reached it) and from what was posted.
//
//   dotnet run --project stubs/Server [-- --urls http://127.0.0.1:5080 --smtp-port 2525
//       --mail-dir DIR --state-dir DIR --cert-file FILE --data-dir DIR]
// Environment instead of arguments: ASPNETCORE_URLS, SELRIREN_SERVER_SMTP_PORT,
// SELRIREN_SERVER_MAIL_DIR, SELRIREN_SERVER_STATE_DIR, SELRIREN_SERVER_CERT_FILE, SELRIREN_SERVER_DATA_DIR.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.StaticFiles;
using SELRIREN.Stubs.Server;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
builder.Logging.AddSimpleConsole(o => { o.SingleLine = true; o.TimestampFormat = "HH:mm:ss "; });

string Setting(string arg, string env, string fallback) =>
    builder.Configuration[arg] is { Length: > 0 } a ? a : Environment.GetEnvironmentVariable(env) is { Length: > 0 } e ? e : fallback;

var work = Path.Combine(Path.GetTempPath(), "selriren-server");
var dataDir = Path.GetFullPath(Setting("data-dir", "SELRIREN_SERVER_DATA_DIR", Path.Combine(AppContext.BaseDirectory, "data")));
var mailDir = Path.GetFullPath(Setting("mail-dir", "SELRIREN_SERVER_MAIL_DIR", Path.Combine(work, "mail")));
var stateDir = Path.GetFullPath(Setting("state-dir", "SELRIREN_SERVER_STATE_DIR", Path.Combine(work, "state")));
var certFile = Path.GetFullPath(Setting("cert-file", "SELRIREN_SERVER_CERT_FILE", Path.Combine(Path.GetDirectoryName(mailDir)!, "mailbox.cer")));
var smtpPort = int.Parse(Setting("smtp-port", "SELRIREN_SERVER_SMTP_PORT", "2525"));
if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:5080");

Directory.CreateDirectory(mailDir);
Directory.CreateDirectory(stateDir);
int year = DateTime.Now.Year;
JsonNode Load(string path) => JsonNode.Parse(File.ReadAllText(path).Replace("{Y}", year.ToString()))!;

// ---------------------------------------------------------------- data
var lists = new Dictionary<string, SpList>(StringComparer.OrdinalIgnoreCase);
foreach (var file in Directory.EnumerateFiles(dataDir, "*.json", SearchOption.AllDirectories)
                              .Where(f => Path.GetFileName(Path.GetDirectoryName(f)) == "_lists"))
{
    var json = Load(file).AsObject();
    var web = Path.GetRelativePath(dataDir, Path.GetDirectoryName(Path.GetDirectoryName(file))!).Replace('\\', '/');
    var list = new SpList
    {
        Web = web == "." ? "" : web,
        Title = (string)json["Title"]!,
        HtmlFields = json["HtmlFields"]?.AsArray().Select(f => (string)f!).ToHashSet() ?? new HashSet<string>(),
    };
    foreach (var item in json["Items"]!.AsArray()) list.Add(item!.AsObject().DeepClone().AsObject());
    lists[list.Web + "|" + list.Title] = list;
}
var cards = Load(Path.Combine(dataDir, "_records", "service-cards.json")).AsArray();
var mediaContent = Load(Path.Combine(dataDir, "_records", "media-content.json")).AsObject();
var mediaLicences = Load(Path.Combine(dataDir, "_records", "media-licences.json")).AsObject();
var books = Load(Path.Combine(dataDir, "_records", "books.json")).AsArray();

// ---------------------------------------------------------------- state (what was posted)
var stateLock = new object();
var ratingsFile = Path.Combine(stateDir, "ratings.json");
var surveysFile = Path.Combine(stateDir, "surveys.json");
var ratingList = lists["|Mobile Rating"];
JsonArray ReadState(string file) => File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file))!.AsArray() : new JsonArray();
void AppendState(string file, JsonObject entry)
{
    var all = ReadState(file);
    all.Add(entry);
    Mailbox.WriteAtomically(file, System.Text.Encoding.UTF8.GetBytes(all.ToJsonString(JsonOut.Indented)));
}
foreach (var rating in ReadState(ratingsFile)) ratingList.AddNew(rating!.AsObject());

var contentTypes = new FileExtensionContentTypeProvider();

// ---------------------------------------------------------------- app
var app = builder.Build();
var log = app.Logger;

app.Use(async (ctx, next) =>
{
    // Server-relative paths are appended to a base URL that already ends in '/', giving '//'.
    var path = ctx.Request.Path.Value ?? "/";
    if (path.Contains("//")) ctx.Request.Path = new PathString(Regex.Replace(path, "/{2,}", "/"));
    await next();
    log.LogInformation("{Method} {Path}{Query} -> {Status}", ctx.Request.Method, ctx.Request.Path, ctx.Request.QueryString, ctx.Response.StatusCode);
});
app.UseRouting();

// ---- JSON API (BaseUrl)
app.MapGet("/serviceCard/GetByService", ctx =>
{
    if (!int.TryParse(ctx.Request.Query["ServiceCardId"], out var id))
        return Reply(ctx, 400, new JsonObject { ["Message"] = "ServiceCardId must be a number." });
    return Reply(ctx, 200, new JsonArray(cards.Where(c => (int?)c!["ServiceID"] == id).Select(c => c!.DeepClone()).ToArray()));
});
app.MapGet("/Application/MediaContentDetails", ctx => Record(ctx, mediaContent, ctx.Request.Query["ApplicationNumber"], "application"));
app.MapGet("/Application/MediaLiceneseDetails", ctx => Record(ctx, mediaLicences, ctx.Request.Query["mlnumber"], "media licence"));
app.MapGet("/Book/GetApprovedBook", ctx =>
{
    var isbn = Isbn(ctx.Request.Query["isbn"]);
    var found = books.Where(b => isbn.Length > 0 && Isbn((string?)b!["Isbn"]) == isbn).Select(b => b!.DeepClone()).ToArray();
    return found.Length == 0
        ? Reply(ctx, 404, new JsonObject { ["Message"] = $"No approved book has the ISBN '{ctx.Request.Query["isbn"]}'." })
        : Reply(ctx, 200, new JsonArray(found));
});

// ---- SharePoint page methods
app.MapPost("/_layouts/15/SendEmail/Pages/Emailnotification.aspx/{method}", async ctx =>
{
    JsonObject? body = null;
    try { body = JsonNode.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync()) as JsonObject; }
    catch (JsonException) { }
    await PageMethod(ctx, (string)ctx.Request.RouteValues["method"]!, body);
});

Task PageMethod(HttpContext ctx, string method, JsonObject? body)
{
    if (method.Equals("CustomerHappinessSurveyMobile", StringComparison.OrdinalIgnoreCase))
    {
        var answers = new JsonObject { ["Received"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ") };
        for (int q = 1; q <= 6; q++)
        {
            var value = body?[$"Question{q}"];
            if ((value is not null && value.GetValueKind() != JsonValueKind.String) || (q < 6 && value is null))
                return Reply(ctx, 400, new JsonObject { ["d"] = "false", ["Message"] = $"Question{q} is missing or not text." });
            answers[$"Question{q}"] = value?.DeepClone();
        }
        lock (stateLock) AppendState(surveysFile, answers);
        return Reply(ctx, 200, new JsonObject { ["d"] = "true" });
    }
    if (method.Equals("UserRatingsMobile", StringComparison.OrdinalIgnoreCase))
    {
        var device = body?["DeviceID"];
        if (body?["UserRating"] is not JsonValue r || !r.TryGetValue(out int rating) || rating is < 1 or > 5
            || (device is not null && device.GetValueKind() != JsonValueKind.String))
            return Reply(ctx, 400, new JsonObject { ["d"] = "false", ["Message"] = "UserRating must be a whole number from 1 to 5, DeviceID text." });
        var entry = new JsonObject
        {
            ["Title"] = "",
            ["DeviceID"] = (string?)device ?? "",
            ["UserRating"] = rating,
            ["Created"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"),
        };
        lock (stateLock)
        {
            AppendState(ratingsFile, entry);
            ratingList.AddNew(entry);
        }
        return Reply(ctx, 200, new JsonObject { ["d"] = "true" });
    }
    return Reply(ctx, 404, new JsonObject { ["Message"] = $"Unknown web method {method}." });
}

// ---- SharePoint list REST and files
var listApi = new Regex(@"^/(?:(?<web>.+?)/)?_api/web/lists/getbytitle\('(?<title>(?:[^']|'')*)'\)(?<items>/items(?:\((?<id>\d+)\))?(?:/(?<op>fieldvaluesashtml|attachmentfiles))?)?/?$",
    RegexOptions.IgnoreCase | RegexOptions.Compiled);
// Only GET and HEAD reach the lists and files, so nothing can be written through the list REST
// API, which SharePoint allows with POST; the one write path into a list here is the
// UserRatingsMobile page method.
app.MapMethods("/{**path}", ["GET", "HEAD"], async ctx =>
{
    var path = ctx.Request.Path.Value ?? "/";
    var m = listApi.Match(path);
    if (m.Success)
    {
        await ListRest(ctx, m);
        return;
    }
    if (Regex.IsMatch(path, @"(^|/)_(api|layouts|vti_bin)(/|$)", RegexOptions.IgnoreCase))
    {
        await SpError(ctx, 404, "-1, Microsoft.SharePoint.Client.InvalidClientQueryException", $"The path '{path}' is not served by this stand-in.");
        return;
    }
    await SendFile(ctx, path);
});

Task ListRest(HttpContext ctx, Match m)
{
    var web = m.Groups["web"].Value.Trim('/');
    var title = m.Groups["title"].Value.Replace("''", "'");
    var accept = ctx.Request.Headers.Accept.ToString();
    // Any Accept without odata=nometadata or odata=minimalmetadata, an empty one included, gets
    // the verbose d wrapper; minimalmetadata gets the same bare shape as nometadata here, whereas
    // SharePoint adds odata.metadata and per-item type annotations to it.
    bool verbose = !accept.Contains("odata=nometadata", StringComparison.OrdinalIgnoreCase)
                && !accept.Contains("odata=minimalmetadata", StringComparison.OrdinalIgnoreCase);
    if (!lists.TryGetValue(web + "|" + title, out var list))
        return SpError(ctx, 404, "-1, System.ArgumentException", $"List '{title}' does not exist at site with URL '{{SITE}}/{web}'.");
    var q = ctx.Request.Query;
    try
    {
        if (!m.Groups["items"].Success)
        {
            var info = new JsonObject();
            if (verbose) info["__metadata"] = new JsonObject { ["uri"] = list.ApiUri, ["type"] = "SP.List" };
            info["Id"] = list.Id.ToString();
            info["Title"] = list.Title;
            // Only Id, Title and ItemCount are sent, with ItemCount counted from the items held
            // now; SharePoint's list resource returns many more properties.
            info["ItemCount"] = list.Snapshot().Count;
            return Reply(ctx, 200, verbose ? new JsonObject { ["d"] = info } : info, SpJson(verbose));
        }
        var select = list.Select(q["$select"]);
        if (!m.Groups["id"].Success)
        {
            var rows = list.Query(q["$filter"], q["$orderby"], Option(q, "$skip"), Option(q, "$top"))
                           .Select(item => (JsonNode?)list.Item(item, select, verbose)).ToArray();
            return Reply(ctx, 200, Collection(rows, verbose), SpJson(verbose));
        }
        int id = int.Parse(m.Groups["id"].Value);
        var found = list.Snapshot().FirstOrDefault(i => SpList.ItemId(i) == id);
        if (found is null)
            return SpError(ctx, 404, "-2147024809, System.ArgumentException", "Item does not exist. It may have been deleted by another user.");
        switch (m.Groups["op"].Value.ToLowerInvariant())
        {
            case "fieldvaluesashtml":
                var html = list.FieldValuesAsHtml(found, select, verbose);
                return Reply(ctx, 200, verbose ? new JsonObject { ["d"] = html } : html, SpJson(verbose));
            case "attachmentfiles":
                return Reply(ctx, 200, Collection(list.Attachments(found, verbose).ToArray(), verbose), SpJson(verbose));
            default:
                var one = list.Item(found, select, verbose);
                return Reply(ctx, 200, verbose ? new JsonObject { ["d"] = one } : one, SpJson(verbose));
        }
    }
    catch (ODataException e)
    {
        return SpError(ctx, 400, "-1, Microsoft.SharePoint.Client.InvalidClientQueryException", e.Message);
    }
}

static string? Option(IQueryCollection q, string name) => q.ContainsKey(name) ? q[name].ToString() : null;
static string SpJson(bool verbose) => verbose ? "application/json;odata=verbose;charset=utf-8" : "application/json;odata=nometadata;charset=utf-8";
static JsonObject Collection(JsonNode?[] rows, bool verbose) =>
    verbose ? new JsonObject { ["d"] = new JsonObject { ["results"] = new JsonArray(rows) } } : new JsonObject { ["value"] = new JsonArray(rows) };

// Errors always take the verbose error object and content type, whatever Accept asked for;
// SharePoint answers a nometadata or minimalmetadata request with an odata.error object instead.
Task SpError(HttpContext ctx, int status, string code, string message) =>
    Reply(ctx, status, new JsonObject
    {
        ["error"] = new JsonObject { ["code"] = code, ["message"] = new JsonObject { ["lang"] = "en-US", ["value"] = message } },
    }, "application/json;odata=verbose;charset=utf-8");

Task Record(HttpContext ctx, JsonObject records, string? number, string what)
{
    var key = Regex.Replace(number ?? "", @"\s+", "").ToUpperInvariant();
    var found = records.FirstOrDefault(r => r.Key.ToUpperInvariant() == key && key.Length > 0).Value;
    return found is null
        ? Reply(ctx, 404, new JsonObject { ["Message"] = $"No {what} has the number '{number}'." })
        : Reply(ctx, 200, found.DeepClone());
}

static string Isbn(string? s) => Regex.Replace(s ?? "", "[^0-9Xx]", "").ToUpperInvariant();

/// <summary>Writes the JSON with "{SITE}" as the address the client used for this server.</summary>
static Task Reply(HttpContext ctx, int status, JsonNode body, string contentType = "application/json; charset=utf-8")
{
    var site = $"{ctx.Request.Scheme}://{ctx.Request.Host}";
    ctx.Response.StatusCode = status;
    ctx.Response.ContentType = contentType;
    return ctx.Response.WriteAsync(body.ToJsonString(JsonOut.Compact).Replace("{SITE}", site));
}

async Task SendFile(HttpContext ctx, string path)
{
    var file = FindFile(path);
    if (file is null)
    {
        ctx.Response.StatusCode = 404;
        ctx.Response.ContentType = "text/plain; charset=utf-8";
        await ctx.Response.WriteAsync("404 NOT FOUND");
        return;
    }
    ctx.Response.ContentType = contentTypes.TryGetContentType(file, out var type) ? type : "application/octet-stream";
    ctx.Response.ContentLength = new FileInfo(file).Length;
    if (HttpMethods.IsGet(ctx.Request.Method)) await ctx.Response.SendFileAsync(file);
}

// A file under data/, with each path segment matched without regard to case as SharePoint does;
// folders whose name starts with '_' (the lists, the records) are not served.
string? FindFile(string path)
{
    var dir = dataDir;
    var segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
    if (segments.Length == 0 || segments.Any(s => s.StartsWith('_') || s == "." || s == "..")) return null;
    for (int i = 0; i < segments.Length; i++)
    {
        var last = i == segments.Length - 1;
        IEnumerable<string> entries = last ? Directory.EnumerateFiles(dir) : Directory.EnumerateDirectories(dir);
        var hit = entries.FirstOrDefault(e => Path.GetFileName(e) == segments[i])
               ?? entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), segments[i], StringComparison.OrdinalIgnoreCase));
        if (hit is null) return null;
        dir = hit;
    }
    return dir;
}

// ---------------------------------------------------------------- SMTP mailbox, then run
try { var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, smtpPort); probe.Start(); probe.Stop(); }
catch (System.Net.Sockets.SocketException e)
{
    Console.Error.WriteLine($"The SMTP port 127.0.0.1:{smtpPort} is not free ({e.Message}); choose another with --smtp-port.");
    Environment.ExitCode = 1;
    return;
}
var cert = Mailbox.MakeCertificate(certFile);
var smtp = Mailbox.Create(smtpPort, cert, mailDir, log);
using var stopSmtp = new CancellationTokenSource();
var smtpRun = smtp.StartAsync(stopSmtp.Token);
_ = smtpRun.ContinueWith(t =>
{
    log.LogCritical("SMTP mailbox on 127.0.0.1:{Port} failed: {Error}", smtpPort, t.Exception?.GetBaseException().Message);
    app.Lifetime.StopApplication();
}, TaskContinuationOptions.OnlyOnFaulted);

app.Lifetime.ApplicationStarted.Register(() =>
{
    log.LogInformation("Data {DataDir} (current year {Year}): {Count} lists", dataDir, year, lists.Count);
    log.LogInformation("State (posted surveys and ratings) in {StateDir}", stateDir);
    log.LogInformation("SMTP mailbox on 127.0.0.1:{Port}, STARTTLS, any AUTH; mail kept in {MailDir}", smtpPort, mailDir);
    log.LogInformation("Mailbox certificate {CertFile} (DER) and {Pem} (PEM), SHA-1 thumbprint {Thumbprint}",
        certFile, Path.ChangeExtension(certFile, ".pem"), cert.Thumbprint);
});

try { await app.RunAsync(); }
catch (IOException e)
{
    Console.Error.WriteLine($"The HTTP server could not start: {e.Message} Choose another address with --urls.");
    Environment.ExitCode = 1;
}
stopSmtp.Cancel();
smtp.Shutdown();
await Task.WhenAny(smtp.ShutdownTask, Task.Delay(TimeSpan.FromSeconds(5)));

static class JsonOut
{
    public static readonly JsonSerializerOptions Compact = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    public static readonly JsonSerializerOptions Indented = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };
}
