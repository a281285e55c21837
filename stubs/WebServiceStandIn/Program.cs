// Stand-in for the program's web service (the real service cannot be had): a small local server on
// ASP.NET Core's Kestrel that answers every route the REST client of Telvibex.Web.RestFulServices calls
// (RestFulServiceProvider.2.cs, Provider/CustomerWebAppApiProvider.cs), in the shapes that client reads.
//
// Start:  dotnet run --project stubs/WebServiceStandIn -- --port 5087 [--password PW] [--work DIR]
// It listens on 127.0.0.1 only; point the program at http://localhost:5087 (app settings key
// "TelvibexServices.https" or "NewTelvibexServices.BaseUrl").
// Settings (appsettings.json, section "StandIn", or the command line): Port, User, Password, DataFolder
// (read: releases.json, customers.json, setups/<zip name>/), WorkFolder (written: logs/, mails.txt),
// LastLogLines, ReminderDays, ErrorsEmailTo, DataBaseConnectionString.
// Bodies sent by the client are JSON string literals holding JSON; most answers are the same
// (application/json, a string holding JSON). Nothing is sent: e-mails are appended to mails.txt.
// It makes no licence decision.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace WebServiceStandIn
{
    public record Release(string Software, string Version, DateTime Date, string SetupZip);

    public record Licence(string KundenNummer, string SwUserEMail, string SoftwareName, DateTime? BegrenztVon, DateTime? BegrenztBis);

    public record User(string SwUserEMail, string Name, string KundenNummer, bool WantsNews);

    public record CustomerData(List<Licence> Licences, List<User> Users, List<User> PossibleCustomers);

    public static class StandInServer
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        private static readonly object FileLock = new object();

        public static int Main(string[] args)
        {
            Create(args).Run();
            return 0;
        }

        /// <summary>Builds the server from the command line (--port N, --password, --user, --data, --work, or --StandIn:Key=value).</summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.Configuration.AddCommandLine(args, new Dictionary<string, string>
            {
                { "--port", "StandIn:Port" }, { "--user", "StandIn:User" }, { "--password", "StandIn:Password" },
                { "--data", "StandIn:DataFolder" }, { "--work", "StandIn:WorkFolder" }
            });
            var cfg = builder.Configuration.GetSection("StandIn");
            var port = cfg.GetValue("Port", 5087);
            builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));

            var dataFolder = string.IsNullOrWhiteSpace(cfg["DataFolder"]) ? AppContext.BaseDirectory : cfg["DataFolder"];
            var workFolder = string.IsNullOrWhiteSpace(cfg["WorkFolder"]) ? Path.Combine(AppContext.BaseDirectory, "work") : cfg["WorkFolder"];
            var logFolder = Path.Combine(workFolder, "logs");
            Directory.CreateDirectory(logFolder);
            var mailsFile = Path.Combine(workFolder, "mails.txt");
            var lastLines = cfg.GetValue("LastLogLines", 100);

            var app = builder.Build();

            // Basic authentication on every route but the setup download (the program downloads it without credentials).
            app.Use(async (ctx, next) =>
            {
                if (ctx.Request.Path.StartsWithSegments("/Setup") || IsAuthorized(ctx.Request, cfg["User"], cfg["Password"]))
                {
                    await next();
                    return;
                }
                ctx.Response.StatusCode = StatusCodes.Status401Unauthorized;
                ctx.Response.Headers.WWWAuthenticate = "Basic realm=\"WebServiceStandIn\"";
            });

            // Connection test: the caller is known (basic auth passed) and sent the (settings, hardware) tuple.
            app.MapPost("/Connection", async (HttpRequest req) =>
                await ReadInner(req) is JsonObject o && o.ContainsKey("Item1") && o.ContainsKey("Item2")
                    ? Results.Json(true) : Results.BadRequest());

            app.MapPost("/Updates/{software}", async (string software, HttpRequest req) =>
            {
                var inner = await ReadInner(req);
                if (!Version.TryParse((string)inner?["Item2"], out var clientVersion))
                    return Results.BadRequest();
                var newest = NewestRelease(dataFolder, software);
                if (newest == null)
                    return Results.NotFound();
                if (Version.Parse(newest.Version) <= clientVersion)
                    return Results.Json("null");
                return Results.Json(JsonSerializer.Serialize(new
                {
                    SoftwareName = newest.Software,
                    ReleaseVersion = newest.Version,
                    ReleaseDate = newest.Date,
                    SetupFileName = newest.SetupZip
                }, Json));
            });

            app.MapGet("/UpdateUrl", (HttpRequest req) =>
            {
                var newest = NewestRelease(dataFolder, req.Query["software"]);
                return newest == null
                    ? Results.NotFound()
                    : Results.Json($"{req.Scheme}://{req.Host}/Setup/{Uri.EscapeDataString(newest.Software)}/{Uri.EscapeDataString(newest.SetupZip)}");
            });

            // The setup zip, built from the folder setups/<zip name without .zip>.
            app.MapGet("/Setup/{software}/{zip}", (string software, string zip) =>
            {
                var release = ReadReleases(dataFolder).FirstOrDefault(r => r.Software == software && r.SetupZip == zip);
                var folder = Path.Combine(dataFolder, "setups", Path.GetFileNameWithoutExtension(zip));
                if (release == null || !Directory.Exists(folder))
                    return Results.NotFound();
                var stream = new MemoryStream();
                ZipFile.CreateFromDirectory(folder, stream);
                return Results.File(stream.ToArray(), "application/zip", zip);
            });

            app.MapPost("/ReleaseVersion/{software}", (string software) =>
            {
                var newest = NewestRelease(dataFolder, software);
                return newest == null
                    ? Results.NotFound()
                    : Results.Json(JsonSerializer.Serialize(new { Item1 = newest.Version, Item2 = newest.Date }, Json));
            });

            app.MapGet("/Logging/LogTraces", () =>
                Results.Json(string.Join("\n", ReadLines(Path.Combine(logFolder, "all.log")).TakeLast(lastLines))));

            app.MapGet("/Logging/AllTraces", () =>
                Results.Json(string.Join("\n", ReadLines(Path.Combine(logFolder, "all.log")))));

            // Posted log lines: context "<software>;<customer no.>", body (0, [lines]).
            app.MapPost("/Logging/{context}", async (string context, HttpRequest req) =>
            {
                var lines = (await ReadInner(req))?["Item2"]?.AsArray().Select(n => (string)n).ToList();
                if (lines == null)
                    return Results.BadRequest();
                var name = string.Concat(context.Select(c => char.IsLetterOrDigit(c) || c == '-' || c == '.' ? c : '_'));
                lock (FileLock)
                {
                    File.AppendAllLines(Path.Combine(logFolder, name + ".log"), lines);
                    File.AppendAllLines(Path.Combine(logFolder, "all.log"), lines.Select(l => context + " | " + l));
                }
                return Results.Ok();
            });

            app.MapGet("/System/DataBaseConnectionString", () => Results.Json(cfg["DataBaseConnectionString"]));

            app.MapGet("/System/ServiceConfigurations", () => Results.Json(JsonSerializer.Serialize(new
            {
                Softwares = ReadReleases(dataFolder).Select(r => r.Software).Distinct(),
                LastLogLines = lastLines,
                ReminderDays = cfg.GetValue("ReminderDays", 30),
                ErrorsEmailTo = cfg["ErrorsEmailTo"]
            }, Json)));

            app.MapPost("/System/SendLogErrorsEmail", async (HttpRequest req) =>
            {
                var inner = await ReadInner(req);
                var lines = inner?["Item2"]?.AsArray().Select(n => (string)n);
                if (lines == null)
                    return Results.BadRequest();
                RecordMail(mailsFile, cfg["ErrorsEmailTo"], null, "Log errors: " + (string)inner["Item1"], string.Join("\n", lines));
                return Results.Ok();
            });

            // Time-limited licences (those with an end date), from customers.json.
            app.MapGet("/Customer/allPossibleAblaufendeLizenzen", () =>
                Results.Json(JsonSerializer.Serialize(ReadCustomers(dataFolder).Licences.Where(l => l.BegrenztBis != null), Json)));

            // Reminder for each time-limited licence that ends within ReminderDays and has not ended yet.
            app.MapPost("/Customer/TryToSendAblaufErinnerungen", () =>
            {
                var now = DateTime.Now;
                var due = ReadCustomers(dataFolder).Licences
                    .Where(l => l.BegrenztBis > now && l.BegrenztBis <= now.AddDays(cfg.GetValue("ReminderDays", 30))).ToList();
                foreach (var l in due)
                    RecordMail(mailsFile, l.SwUserEMail, null, "Your licence of " + l.SoftwareName + " ends on " + l.BegrenztBis.Value.ToString("yyyy-MM-dd"),
                        "Customer no. " + l.KundenNummer + ": the licence ends on " + l.BegrenztBis.Value.ToString("yyyy-MM-dd") + ".");
                return Results.Json(due.Count + " reminder(s) recorded");
            });

            app.MapGet("/Customer/allDataForNewsEmail", (HttpRequest req) =>
            {
                var data = ReadCustomers(dataFolder);
                var users = req.Query["TypeOfData"] == "PossibleCustomers" ? data.PossibleCustomers : data.Users;
                return Results.Json(JsonSerializer.Serialize(users.Where(u => u.WantsNews), Json));
            });

            app.MapPost("/Customer/TryToSendNewsEMail", async (HttpRequest req) =>
            {
                var news = await ReadInner(req);
                var to = (string)news?["SwUserEMail"];
                if (string.IsNullOrWhiteSpace(to))
                    return Results.BadRequest();
                RecordMail(mailsFile, to, (string)news["BccEMail"], (string)news["Subject"], (string)news["Body"]);
                return Results.Text("E-mail to " + to + " recorded");
            });

            return app;
        }

        private static bool IsAuthorized(HttpRequest req, string user, string password)
        {
            var header = req.Headers.Authorization.ToString();
            if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(password))
                return false;
            try
            {
                var pair = Encoding.ASCII.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                return pair == user + ":" + password;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>The body is a JSON string literal holding JSON: decodes it twice.</summary>
        private static async Task<JsonNode> ReadInner(HttpRequest req)
        {
            try
            {
                using var reader = new StreamReader(req.Body, Encoding.UTF8);
                var inner = JsonSerializer.Deserialize<string>(await reader.ReadToEndAsync());
                return inner == null ? null : JsonNode.Parse(inner);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static List<Release> ReadReleases(string dataFolder) =>
            JsonSerializer.Deserialize<List<Release>>(File.ReadAllText(Path.Combine(dataFolder, "releases.json")), Json);

        private static Release NewestRelease(string dataFolder, string software) =>
            ReadReleases(dataFolder).Where(r => string.Equals(r.Software, software, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(r => Version.Parse(r.Version)).FirstOrDefault();

        private static CustomerData ReadCustomers(string dataFolder) =>
            JsonSerializer.Deserialize<CustomerData>(File.ReadAllText(Path.Combine(dataFolder, "customers.json")), Json);

        private static IEnumerable<string> ReadLines(string file)
        {
            lock (FileLock)
            {
                return File.Exists(file) ? File.ReadAllLines(file) : Array.Empty<string>();
            }
        }

        private static void RecordMail(string mailsFile, string to, string bcc, string subject, string body)
        {
            lock (FileLock)
            {
                File.AppendAllText(mailsFile, "--- " + DateTime.Now.ToString("s") + "\nTo: " + to + "\n"
                    + (string.IsNullOrWhiteSpace(bcc) ? "" : "Bcc: " + bcc + "\n") + "Subject: " + subject + "\n\n" + body + "\n");
            }
        }
    }
}
