// Stand-in for the module web service (SDP101 and Module101), which cannot be had here. It binds to
// the host and port of the service config it is given, learns from that config which path serves
// which request class, and answers from the small catalogue in catalogue/ as ../shared/PROTOCOL.md
// describes. Start: dotnet run --project stubs/ModuleService -- config/ModuleServiceConfig.json
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace ModuleServiceStub
{
    public sealed class ModuleServiceHost : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<KeyValuePair<string, string>> routes = new List<KeyValuePair<string, string>>();
        private readonly string catalogueDir;
        private readonly Thread thread;

        /// <summary>Every request line served, "VERB /path?query", in order.</summary>
        public List<string> Requests { get; } = new List<string>();

        public ModuleServiceHost(string serviceCfgPath, string catalogueDir = null)
        {
            this.catalogueDir = catalogueDir ?? Path.Combine(AppContext.BaseDirectory, "catalogue");
            JsonNode cfg = JsonNode.Parse(File.ReadAllText(serviceCfgPath));
            foreach (string side in new[] { "new", "old" })
            {
                foreach (JsonNode entry in cfg[side + "ServiceEntries"]?.AsArray() ?? new JsonArray())
                {
                    string api = new Uri(new Uri((string)cfg[side + "ServiceHost"]), (string)entry["serviceAPI"]).AbsolutePath;
                    this.routes.Add(new KeyValuePair<string, string>(api.TrimEnd('/'), (string)entry["serviceName"]));
                }
            }
            Uri host = new Uri((string)cfg["newServiceHost"] ?? (string)cfg["oldServiceHost"]);
            this.listener.Prefixes.Add(string.Format("http://{0}:{1}/", host.Host, host.Port));
            this.listener.Start();
            this.thread = new Thread(this.Serve) { IsBackground = true };
            this.thread.Start();
        }

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ModuleService <service config path> [catalogue folder]");
                Environment.Exit(2);
            }
            using (ModuleServiceHost host = new ModuleServiceHost(args[0], args.Length > 1 ? args[1] : null))
            {
                Console.WriteLine("Module service stand-in listening on {0} (Ctrl+C to stop)", string.Join(", ", host.listener.Prefixes));
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        private void Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                int status = 200;
                string text;
                try
                {
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    lock (this.Requests)
                    {
                        this.Requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.RawUrl);
                    }
                    JsonNode answer = this.Answer(ctx.Request.Url.AbsolutePath, ParseQuery(ctx.Request.Url.Query), body);
                    text = answer == null ? "not found" : answer.ToJsonString();
                    status = answer == null ? 404 : 200;
                }
                catch (FormatException e)
                {
                    status = 400;
                    text = e.Message;
                }
                try
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    ctx.Response.StatusCode = status;
                    ctx.Response.ContentType = status == 200 ? "application/json" : "text/plain";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
                catch (Exception)
                {
                    // The client is gone, or the listener has answered the request itself.
                }
            }
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                result[pair.Substring(0, eq < 0 ? pair.Length : eq)] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            return result;
        }

        /// <summary>The answer to one request, or null for a path or item that is not served.</summary>
        private JsonNode Answer(string path, Dictionary<string, string> query, string body)
        {
            path = Uri.UnescapeDataString(path).TrimEnd('/');
            KeyValuePair<string, string> route = this.routes
                .Where(r => path == r.Key || path.StartsWith(r.Key + "/", StringComparison.Ordinal))
                .OrderByDescending(r => r.Key.Length).FirstOrDefault();
            if (route.Value == null)
            {
                return null;
            }
            string[] rest = path.Substring(route.Key.Length).Split('/', StringSplitOptions.RemoveEmptyEntries);
            string name = route.Value;
            if (name.StartsWith("Old", StringComparison.Ordinal))
            {
                return this.AnswerOld(name, query);
            }
            string kind = name.Contains("Equipment") ? "equipments" : name.Contains("Component") ? "components"
                : name.Contains("Drug") ? "drugs" : name.Contains("Installation") ? "installations"
                : name.Contains("Config") ? "configs" : name.Contains("Resource") ? "resources" : "languages";
            query.TryGetValue("language", out string language);
            List<JsonNode> items = this.Load(kind).Where(i => Matches(i, query)).ToList();
            switch (name)
            {
                case "NMLanguagePkgRequest":
                    return rest.Length == 5 ? Find(items, rest[0], rest[2], rest[4]) : null;
                case "NMLanguagePkgListRequest":
                    return new JsonArray(JsonNode.Parse(body).AsArray()
                        .Select(r => Find(items, (string)r["code"], (string)r["version"], (string)r["language"]))
                        .Where(i => i != null).ToArray());
                case "NewModuleResourceCodeVersionRequest":
                    return rest.Length == 3 && rest[1] == "version" ? Find(items, rest[0], rest[2], null) : null;
                case "NewModuleResourceCodesVersionRequest":
                    return new JsonArray(JsonNode.Parse(body).AsArray()
                        .Select(r => Find(items, (string)r["code"], (string)r["version"], null))
                        .Where(i => i != null).ToArray());
            }
            List<JsonNode> newest = items.GroupBy(i => (string)i["code"])
                .Select(g => Localize(g.OrderByDescending(i => Version.Parse((string)i["version"])).First(), language)).ToList();
            if (name.EndsWith("CodeRequest", StringComparison.Ordinal))
            {
                return rest.Length == 1 ? newest.FirstOrDefault(i => (string)i["code"] == rest[0]) : null;
            }
            if (name.EndsWith("CodesRequest", StringComparison.Ordinal))
            {
                string[] codes = rest.Length == 1 ? rest[0].Split(',') : new string[0];
                return new JsonArray(codes.Select(c => newest.FirstOrDefault(i => (string)i["code"] == c)).Where(i => i != null).ToArray());
            }
            if (name.EndsWith("PageRequest", StringComparison.Ordinal))
            {
                int page = Number(query, "page");
                int size = Number(query, "size");
                JsonObject result = new JsonObject();
                result["items"] = new JsonArray(newest.Skip(Math.Max(page - 1, 0) * size).Take(size).ToArray());
                result["total_count"] = newest.Count;
                return result;
            }
            return rest.Length == 0 ? new JsonArray(newest.ToArray()) : null;
        }

        private JsonNode AnswerOld(string name, Dictionary<string, string> query)
        {
            query.TryGetValue("codes", out string codes);
            query.TryGetValue("types", out string types);
            query.TryGetValue("statuses", out string statuses);
            query.TryGetValue("terminal", out string terminal);
            bool component = name == "OldModuleComponentRequest";
            return new JsonArray(this.Load("old").Where(i =>
                ((string)i["type"] == "VModule") == component
                && (string.IsNullOrEmpty(statuses) || statuses.Split(',').Contains((string)i["status"]))
                && (string.IsNullOrEmpty(terminal) || (string)i["terminal"] == terminal)
                && (string.IsNullOrEmpty(codes) || codes.Split(',').Contains((string)i["name"]))
                && (string.IsNullOrEmpty(types) || types.Split(',').Contains((string)i["type"]))).Select(i => i.DeepClone()).ToArray());
        }

        private static int Number(Dictionary<string, string> query, string key)
        {
            if (!query.TryGetValue(key, out string text) || !int.TryParse(text, out int value))
            {
                throw new FormatException(string.Format("'{0}' is not a number", key));
            }
            return value;
        }

        /// <summary>The filters of the query that the item carries a field for.</summary>
        private static bool Matches(JsonNode item, Dictionary<string, string> query)
        {
            foreach (KeyValuePair<string, string> pair in query.Where(p => p.Value != string.Empty))
            {
                switch (pair.Key)
                {
                    case "status":
                        if (item["status"] != null && (string)item["status"] != pair.Value) return false;
                        break;
                    case "type":
                    case "quality":
                        if (item[pair.Key] != null && item[pair.Key].ToString() != pair.Value) return false;
                        break;
                    case "platforms_type":
                        if (item["platforms_type"] != null && !Strings(item["platforms_type"]).Contains(pair.Value)) return false;
                        break;
                    case "tag":
                        if (pair.Value.Split(',').Except(Strings(item["tags"])).Any()) return false;
                        break;
                    case "key":
                        if (!((string)item["name"]).Contains(pair.Value) && !Strings(item["keywords"]).Any(k => k.Contains(pair.Value))) return false;
                        break;
                }
            }
            return true;
        }

        private static IEnumerable<string> Strings(JsonNode array)
        {
            return array == null ? Enumerable.Empty<string>() : array.AsArray().Select(n => (string)n);
        }

        /// <summary>The item with the name in the given language, where the catalogue has one.</summary>
        private static JsonNode Localize(JsonNode item, string language)
        {
            JsonObject copy = item.DeepClone().AsObject();
            JsonNode names = copy["names"];
            copy.Remove("names");
            if (language != null && names?[language] != null)
            {
                copy["name"] = (string)names[language];
            }
            return copy;
        }

        private static JsonNode Find(List<JsonNode> items, string code, string version, string language)
        {
            JsonNode item = items.FirstOrDefault(i => (string)i["code"] == code && (string)i["version"] == version
                && (language == null || (string)i["language"] == language));
            return item == null ? null : Localize(item, language);
        }

        private List<JsonNode> Load(string kind)
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(this.catalogueDir, kind + ".json"))).AsArray().ToList();
        }
    }
}
