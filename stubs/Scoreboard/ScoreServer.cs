// Stand-in for the game's online score server: the Kestrel server on 127.0.0.1 behind Program.cs,
// which keeps the posted scores and answers the best rows of each board.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Primitives;

namespace Scoreboard
{
    /// <summary>Starts the stand-in score server on 127.0.0.1 (Kestrel; absolute-form proxy requests are routed by path).</summary>
    public static class ScoreServer
    {
        /// <summary>The game's hash key (LeaderBoardController.hashKey).</summary>
        public const string HashKey = "HASH_KEY_PLACEHOLDER";
        public const int MaxRows = 15;

        /// <summary>Lowercase hex MD5 of the UTF-8 text level + score + HashKey, as the game sends it.</summary>
        public static string Hash(string level, string score)
        {
            byte[] digest = MD5.HashData(Encoding.UTF8.GetBytes((level ?? "") + (score ?? "") + HashKey));
            return Convert.ToHexStringLower(digest);
        }

        /// <summary>Starts a server with empty boards on 127.0.0.1:port (0 = a free port); it accepts connections on return.</summary>
        public static ScoreServerHandle Start(int port)
        {
            WebApplicationBuilder builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
            builder.WebHost.UseKestrelCore().ConfigureKestrel(o =>
            {
                o.AddServerHeader = false;
                o.Listen(IPAddress.Loopback, port);
            });
            // No console lifetime: in-process the server must not take over Ctrl+C / SIGTERM.
            builder.Services.AddSingleton<IHostLifetime, QuietLifetime>();
            WebApplication app = builder.Build();
            Boards boards = new Boards();
            app.Run(ctx => Handle(ctx, boards));
            app.StartAsync().GetAwaiter().GetResult();

            IServerAddressesFeature addresses = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>();
            int bound = new Uri(addresses.Addresses.First()).Port;
            return new ScoreServerHandle(app, bound);
        }

        static async Task Handle(HttpContext ctx, Boards boards)
        {
            // For "POST http://www.scoreboard.example/scoreboard/viewscore.php" Kestrel gives Path = /scoreboard/viewscore.php.
            string[] parts = (ctx.Request.Path.Value ?? "").Trim('/').Split('/');
            if (parts.Length != 2 || (parts[0] != "scoreboard" && parts[0] != "scoreboard_events")
                || (parts[1] != "viewscore.php" && parts[1] != "view_careerscore.php" && parts[1] != "viewcombo.php"))
            {
                ctx.Response.StatusCode = 404;
                return;
            }

            Dictionary<string, StringValues> fields = QueryHelpers.ParseQuery(ctx.Request.QueryString.Value);
            string body = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
            foreach (KeyValuePair<string, StringValues> f in QueryHelpers.ParseQuery(body))
                fields[f.Key] = f.Value;
            Func<string, string> field = name => fields.TryGetValue(name, out StringValues v) ? v.ToString() : "";

            string board = parts[0];
            string page = parts[1];
            string level = field("level");
            string name = field("name").Replace(",", "").Replace(";", "");
            string text;
            if (page == "view_careerscore.php")
            {
                text = boards.Rows(board + "|career|" + level);
            }
            else
            {
                string scoreText = field(page == "viewscore.php" ? "score" : "combo_score");
                if (!string.Equals(field("hash"), Hash(level, scoreText), StringComparison.OrdinalIgnoreCase))
                {
                    ctx.Response.StatusCode = 403;
                    return;
                }
                if (page == "viewscore.php")
                {
                    string key = board + "|track|" + field("track") + "|" + level;
                    boards.Add(key, name, ParseScore(scoreText));
                    boards.SetCareer(board + "|career|" + level, field("uuid"), name, ParseScore(field("career_score")));
                    text = boards.Rows(key);
                }
                else
                {
                    string key = board + "|combo|" + level;
                    boards.Add(key, name, ParseScore(scoreText));
                    text = boards.Rows(key);
                }
            }
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            await ctx.Response.WriteAsync(text);
        }

        static float ParseScore(string text)
        {
            float value;
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && float.IsFinite(value) ? value : 0f;
        }

        sealed class Row
        {
            public string Name;
            public float Score;
        }

        /// <summary>All boards of one server, by key; career rows are kept by uuid.</summary>
        sealed class Boards
        {
            readonly Dictionary<string, List<Row>> rows = new Dictionary<string, List<Row>>();
            readonly Dictionary<string, Dictionary<string, Row>> careers = new Dictionary<string, Dictionary<string, Row>>();

            public void Add(string key, string name, float score)
            {
                if (score <= 0f) return;
                lock (this)
                {
                    if (!rows.TryGetValue(key, out List<Row> list)) rows[key] = list = new List<Row>();
                    list.Add(new Row { Name = name, Score = score });
                }
            }

            public void SetCareer(string key, string uuid, string name, float total)
            {
                if (total <= 0f) return;
                lock (this)
                {
                    if (!careers.TryGetValue(key, out Dictionary<string, Row> byUuid)) careers[key] = byUuid = new Dictionary<string, Row>();
                    Row row;
                    if (byUuid.TryGetValue(uuid, out row))
                    {
                        // The latest total replaces the earlier one; the row stays where it was first made, so ties keep their order.
                        row.Name = name;
                        row.Score = total;
                    }
                    else
                    {
                        byUuid[uuid] = row = new Row { Name = name, Score = total };
                        if (!rows.TryGetValue(key, out List<Row> list)) rows[key] = list = new List<Row>();
                        list.Add(row);
                    }
                }
            }

            /// <summary>"rank,name,score;" for the best rows first, at most MaxRows.</summary>
            public string Rows(string key)
            {
                StringBuilder sb = new StringBuilder();
                lock (this)
                {
                    if (!rows.TryGetValue(key, out List<Row> list)) return "";
                    int rank = 0;
                    foreach (Row row in list.OrderByDescending(r => r.Score).Take(MaxRows))
                    {
                        rank++;
                        sb.Append(rank.ToString(CultureInfo.InvariantCulture)).Append(',').Append(row.Name).Append(',')
                          .Append(((long)row.Score).ToString(CultureInfo.InvariantCulture)).Append(';');
                    }
                }
                return sb.ToString();
            }
        }

        sealed class QuietLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken) { return Task.CompletedTask; }
            public Task StopAsync(CancellationToken cancellationToken) { return Task.CompletedTask; }
        }
    }

    /// <summary>A running score server: its bound port and address; Stop/Dispose shut it down.</summary>
    public sealed class ScoreServerHandle : IDisposable
    {
        readonly WebApplication app;
        int stopped;

        internal ScoreServerHandle(WebApplication app, int port)
        {
            this.app = app;
            Port = port;
        }

        public int Port { get; }

        /// <summary>http://127.0.0.1:PORT — also the value for http_proxy.</summary>
        public string Url { get { return "http://127.0.0.1:" + Port.ToString(CultureInfo.InvariantCulture); } }

        public void Stop()
        {
            if (Interlocked.Exchange(ref stopped, 1) != 0) return;
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        public void Dispose() { Stop(); }
    }
}
