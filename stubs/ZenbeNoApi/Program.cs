// Replacement for the ZenbeNo web API (the original server is gone): the program. Every endpoint is POST /api/<Controller>/<Action> with a JSON body, answered with HTTP 200 and JSON.
//
//   dotnet run --project stubs/ZenbeNoApi -- --urls http://127.0.0.1:5080 [--data <file>] [--seed <file>] [--reset]
//
//   --data   the data file (default: the environment variable ZENBENO_API_DATA, else zenbeno-api-data.json in the working folder);
//            uploaded files go to the folder <data file>.blobs and are served at GET /blob/<name>
//   --seed   the seed file loaded when the data file is missing or empty (default: seed.json beside the program)
//   --reset  start again from the seed (deletes the data file and its blobs first)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace ZenbeNoApi
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataPath = Environment.GetEnvironmentVariable("ZENBENO_API_DATA");
            string seedPath = null;
            bool reset = false;
            var rest = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i], value = null;
                int eq = a.IndexOf('=');
                string key = eq > 0 ? a.Substring(0, eq) : a;
                if (key == "--data" || key == "--seed") value = eq > 0 ? a.Substring(eq + 1) : (i + 1 < args.Length ? args[++i] : null);
                if (key == "--data") dataPath = value;
                else if (key == "--seed") seedPath = value;
                else if (key == "--reset") reset = true;
                else rest.Add(a);
            }
            if (string.IsNullOrWhiteSpace(dataPath)) dataPath = "zenbeno-api-data.json";
            seedPath ??= new[] { Path.Combine(AppContext.BaseDirectory, "seed.json"), "seed.json", Path.Combine("stubs", "ZenbeNoApi", "seed.json") }.FirstOrDefault(File.Exists);

            var builder = WebApplication.CreateBuilder(rest.ToArray());
            builder.Logging.ClearProviders();
            builder.Logging.AddSimpleConsole(o => o.SingleLine = true);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            string urls = builder.Configuration["urls"];
            if (string.IsNullOrWhiteSpace(urls)) builder.WebHost.UseUrls(urls = "http://127.0.0.1:5080");
            foreach (var u in urls.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string host = Uri.TryCreate(u.Trim().Replace("*", "x").Replace("+", "x"), UriKind.Absolute, out var uri) ? uri.Host : "";
                bool loopback = host == "localhost" || (IPAddress.TryParse(host.Trim('[', ']'), out var ip) && IPAddress.IsLoopback(ip));
                if (!loopback) { Console.Error.WriteLine($"Refusing to listen on {u}: only loopback addresses (127.0.0.1, [::1], localhost) are allowed."); return 2; }
            }

            var store = new Store(dataPath);
            if (reset)
            {
                if (File.Exists(store.Path)) File.Delete(store.Path);
                if (Directory.Exists(store.BlobDir)) Directory.Delete(store.BlobDir, true);
            }
            Api.Init(store);
            store.Load(seedPath);
            Console.WriteLine($"ZenbeNo API replacement: data {store.Path}, seed {seedPath}, {Api.Routes.Count} endpoints, listening on {urls}");

            var app = builder.Build();
            app.MapPost("/api/{controller}/{action}", async (string controller, string action, HttpContext ctx) =>
            {
                string body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
                JsonObject request = null;
                try { request = string.IsNullOrWhiteSpace(body) ? null : JsonNode.Parse(body) as JsonObject; } catch (Exception) { }
                var answer = Api.Handle(controller + "/" + action, request, ctx.Request.Scheme + "://" + ctx.Request.Host.Value);
                Console.WriteLine($"POST /api/{controller}/{action} -> {(answer is JsonObject o && o["IsSuccessful"] is JsonNode s ? "IsSuccessful=" + s.ToJsonString() : "200")}");
                return Results.Content(answer?.ToJsonString() ?? "null", "application/json; charset=utf-8");
            });
            app.MapGet("/blob/{name}", (string name) => store.HasBlob(name)
                ? Results.File(store.BlobFile(name), ContentType(name))
                : Results.NotFound());
            app.MapGet("/", () => Results.Text("ZenbeNo API replacement: POST /api/<Controller>/<Action> with a JSON body.\n"));
            app.Run();
            return 0;
        }

        static string ContentType(string name) => Path.GetExtension(name).ToLowerInvariant() switch
        {
            ".jpg" or ".jpeg" => "image/jpeg",
            ".png" => "image/png",
            ".gif" => "image/gif",
            ".mp4" => "video/mp4",
            ".mp3" => "audio/mpeg",
            ".pdf" => "application/pdf",
            _ => "application/octet-stream",
        };
    }
}
