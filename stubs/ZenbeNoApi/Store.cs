// Replacement for the ZenbeNo web API (the original server is gone): one store of typed records (JSON documents kept in memory, saved to a file), with save/get/delete and the value conversions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ZenbeNoApi
{
    /// <summary>Tables of records. A record is a JsonObject whose field names are those of the app's item classes; "_ts" (ticks of the
    /// last change) and "_del" (deleted: kept so that later reads can report it in the models' delete lists) are the store's own.</summary>
    public sealed class Store
    {
        public readonly object Gate = new object();
        public readonly string Path, BlobDir;
        readonly Dictionary<string, List<JsonObject>> tables = new Dictionary<string, List<JsonObject>>();
        int nextId = 1000;
        bool dirty;
        /// <summary>Per-table fix-ups run on every save and on seed load (names looked up from masters, computed values).</summary>
        public readonly Dictionary<string, Action<JsonObject>> Enrich = new Dictionary<string, Action<JsonObject>>();

        public Store(string path)
        {
            Path = System.IO.Path.GetFullPath(path);
            BlobDir = Path + ".blobs";
        }

        /// <summary>Loads the data file; when it is missing or empty, loads the seed file instead (and saves it as the data file).</summary>
        public void Load(string seedPath)
        {
            Directory.CreateDirectory(BlobDir);
            JsonObject root = null;
            if (File.Exists(Path) && new FileInfo(Path).Length > 0)
                root = JsonNode.Parse(File.ReadAllText(Path)) as JsonObject;
            bool seeding = root == null || !(root["tables"] is JsonObject t0) || t0.Count == 0;
            if (seeding)
            {
                if (seedPath == null || !File.Exists(seedPath)) throw new FileNotFoundException("seed file not found", seedPath);
                root = JsonNode.Parse(Seed.Resolve(File.ReadAllText(seedPath))) as JsonObject;
            }
            foreach (var kv in (JsonObject)root["tables"])
                tables[kv.Key] = ((JsonArray)kv.Value).Select(n => (JsonObject)n.DeepClone()).ToList();
            int maxId = tables.Values.SelectMany(l => l).SelectMany(r => r.Where(f => f.Key.EndsWith("ID", StringComparison.OrdinalIgnoreCase) || f.Key.EndsWith("Id")))
                .Select(f => Conv.I(f.Value)).DefaultIfEmpty(0).Max();
            nextId = Math.Max(Math.Max(Conv.I(root["nextId"]), maxId + 1), 1000);
            if (seeding)
            {
                long now = DateTime.Now.Ticks;
                foreach (var kv in tables)
                    foreach (var r in kv.Value)
                    {
                        r["_ts"] = now;
                        if (r["_blob"] is JsonObject blob) { foreach (var b in blob) WriteBlob(b.Key, Conv.S(b.Value)); r.Remove("_blob"); }
                        if (Enrich.TryGetValue(kv.Key, out var fix)) fix(r);
                    }
                dirty = true;
                Persist();
            }
        }

        public List<JsonObject> All(string table)
        {
            if (!tables.TryGetValue(table, out var list)) tables[table] = list = new List<JsonObject>();
            return list;
        }

        /// <summary>Live (not deleted) rows.</summary>
        public IEnumerable<JsonObject> Rows(string table) => All(table).Where(r => !Conv.B(r["_del"]));
        public IEnumerable<JsonObject> Rows(string table, Func<JsonObject, bool> where) => Rows(table).Where(where);
        /// <summary>Deleted rows (tombstones).</summary>
        public IEnumerable<JsonObject> Deleted(string table) => All(table).Where(r => Conv.B(r["_del"]));

        public JsonObject Get(string table, int id)
        {
            if (id <= 0) return null;
            string idf = Schemas.Tables[table].Id;
            return Rows(table).FirstOrDefault(r => Conv.I(r[idf]) == id);
        }

        public int NewId() { dirty = true; return nextId++; }

        /// <summary>Upsert: a row whose id is set and exists gets the given fields merged in; otherwise a new row with a new id is added.
        /// Returns the stored row; created tells which case it was.</summary>
        public JsonObject Put(string table, JsonObject values, out bool created)
        {
            string idf = Schemas.Tables[table].Id;
            var row = Get(table, Conv.I(values[idf]));
            created = row == null;
            if (created)
            {
                row = new JsonObject();
                All(table).Add(row);
                values[idf] = NewId();
            }
            foreach (var kv in values.ToList()) row[kv.Key] = kv.Value?.DeepClone();
            if (Enrich.TryGetValue(table, out var fix)) fix(row);
            Touch(row);
            return row;
        }

        public JsonObject Put(string table, JsonObject values) => Put(table, values, out _);

        public void Touch(JsonObject row) { row["_ts"] = DateTime.Now.Ticks; dirty = true; }

        /// <summary>Marks a row deleted; it stays as a tombstone for the delete lists.</summary>
        public bool Remove(string table, int id)
        {
            var row = Get(table, id);
            if (row == null) return false;
            row["_del"] = true;
            Touch(row);
            return true;
        }

        public void Persist()
        {
            if (!dirty) return;
            var t = new JsonObject();
            foreach (var kv in tables) t[kv.Key] = new JsonArray(kv.Value.Select(r => (JsonNode)r.DeepClone()).ToArray());
            var root = new JsonObject { ["nextId"] = nextId, ["tables"] = t };
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
            string tmp = Path + ".tmp";
            File.WriteAllText(tmp, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            File.Move(tmp, Path, true);
            dirty = false;
        }

        // ---- blobs: uploads arrive as base64 in the save calls; files are kept beside the data file and served at /blob/{name}
        public string SaveBlob(string base64, string ext)
        {
            if (string.IsNullOrWhiteSpace(base64)) return "";
            string name = "blob" + NewId() + "." + ext.TrimStart('.');
            return WriteBlob(name, base64) ? name : "";
        }

        bool WriteBlob(string name, string base64)
        {
            try { File.WriteAllBytes(BlobFile(name), Convert.FromBase64String(base64)); return true; }
            catch (FormatException) { return false; }
        }

        public string BlobFile(string name) => System.IO.Path.Combine(BlobDir, System.IO.Path.GetFileName(name ?? ""));
        public bool HasBlob(string name) => !string.IsNullOrEmpty(name) && File.Exists(BlobFile(name));
        public string BlobBase64(string name) => HasBlob(name) ? Convert.ToBase64String(File.ReadAllBytes(BlobFile(name))) : "";
    }

    /// <summary>Lenient conversions from JSON values (the app sends numbers as strings, flags as "1", dates in several formats).</summary>
    public static class Conv
    {
        public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static string Raw(JsonNode n, out JsonValueKind kind)
        {
            kind = n == null ? JsonValueKind.Null : n.GetValueKind();
            switch (kind)
            {
                case JsonValueKind.Number: return n.ToJsonString();
                case JsonValueKind.String: return n.GetValue<string>();
                case JsonValueKind.True: return "true";
                case JsonValueKind.False: return "false";
                default: return null;
            }
        }

        public static int I(JsonNode n)
        {
            string s = Raw(n, out var k);
            if (s == null) return 0;
            if (k == JsonValueKind.True) return 1;
            if (int.TryParse(s.Trim(), NumberStyles.Integer, Inv, out int i)) return i;
            if (decimal.TryParse(s.Trim(), NumberStyles.Float, Inv, out decimal d)) return d > int.MaxValue || d < int.MinValue ? 0 : (int)d;
            return 0;
        }

        public static decimal D(JsonNode n)
        {
            string s = Raw(n, out var k);
            if (s == null) return 0;
            if (k == JsonValueKind.True) return 1;
            return decimal.TryParse(s.Trim(), NumberStyles.Float, Inv, out decimal d) ? d : 0;
        }

        public static bool B(JsonNode n)
        {
            string s = Raw(n, out var k);
            if (s == null) return false;
            if (k == JsonValueKind.True) return true;
            if (bool.TryParse(s.Trim(), out bool b)) return b;
            return decimal.TryParse(s.Trim(), NumberStyles.Float, Inv, out decimal d) && d != 0;
        }

        /// <summary>String value ("" for null); booleans as Json.NET writes them into string properties ("True"/"False").</summary>
        public static string S(JsonNode n)
        {
            string s = Raw(n, out var k);
            if (k == JsonValueKind.True) return "True";
            if (k == JsonValueKind.False) return "False";
            return s ?? "";
        }

        static readonly string[] DayFormats = { "yyyy-MM-dd", "dd-MM-yyyy", "dd/MM/yyyy", "yyyy/MM/dd", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm:ss",
            "dd-MM-yyyy HH:mm:ss", "dd/MM/yyyy HH:mm:ss", "MM/dd/yyyy HH:mm:ss", "M/d/yyyy h:mm:ss tt", "yyyy-MM-ddTHH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss.FFFFFFFK" };

        public static DateTime? Date(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            if (DateTime.TryParseExact(s.Trim(), DayFormats, Inv, DateTimeStyles.AllowWhiteSpaces, out var d)) return d;
            return DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d) ? d : (DateTime?)null;
        }

        /// <summary>The day format the app parses ("dd-MM-yyyy", tried before "dd/MM/yyyy").</summary>
        public static string Day(DateTime d) => d.ToString("dd-MM-yyyy", Inv);
        public static string Day(string s) { var d = Date(s); return d == null ? (s ?? "") : Day(d.Value); }
        /// <summary>Date-time fields (LastUpdated, CreatedDate): "dd-MM-yyyy HH:mm:ss".</summary>
        public static string Stamp(DateTime d) => d.ToString("dd-MM-yyyy HH:mm:ss", Inv);
        /// <summary>The RefreshDateTime watermark handed to the app and sent back by it.</summary>
        public static string Watermark(DateTime d) => d.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv);
        public static long WatermarkTicks(string s) => Date(s)?.Ticks ?? 0;

        /// <summary>"08:30", "8:30:00", "08:30:00.000" -> "08:30:00" (or "" when it is no time of day).</summary>
        public static string Time(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return "";
            if (TimeSpan.TryParse(s.Trim(), Inv, out var t) && t >= TimeSpan.Zero && t < TimeSpan.FromDays(1)) return t.ToString(@"hh\:mm\:ss", Inv);
            var d = Date(s);
            return d == null ? "" : d.Value.ToString("HH:mm:ss", Inv);
        }

        public static JsonNode Node(object v) => v switch
        {
            null => null,
            JsonNode n => n.DeepClone(),
            string s => JsonValue.Create(s),
            int i => JsonValue.Create(i),
            long l => JsonValue.Create(l),
            decimal m => JsonValue.Create(m),
            double f => JsonValue.Create(f),
            bool b => JsonValue.Create(b),
            _ => JsonValue.Create(v.ToString()),
        };
    }

    /// <summary>A request body; keys are looked up case-insensitively and under several spellings.</summary>
    public sealed class Req
    {
        public readonly JsonObject O;
        public Req(JsonObject o) { O = o ?? new JsonObject(); }

        public bool Has(params string[] keys) => Find(keys, out _);
        public JsonNode Get(params string[] keys) => Find(keys, out var n) ? n : null;

        bool Find(string[] keys, out JsonNode node)
        {
            foreach (var k in keys)
                foreach (var kv in O)
                    if (string.Equals(kv.Key, k, StringComparison.OrdinalIgnoreCase)) { node = kv.Value; return true; }
            node = null;
            return false;
        }

        public int I(params string[] k) => Conv.I(Get(k));
        public decimal D(params string[] k) => Conv.D(Get(k));
        public bool B(params string[] k) => Conv.B(Get(k));
        public string S(params string[] k) => Conv.S(Get(k)).Trim();
        public JsonArray A(params string[] k) => Get(k) as JsonArray ?? new JsonArray();
        public IEnumerable<Req> Items(params string[] k) => A(k).OfType<JsonObject>().Select(o => new Req(o));
        /// <summary>The RefreshDateTime watermark in any of the spellings the app uses.</summary>
        public long Since => Conv.WatermarkTicks(S("RefreshDateTime", "RefershDateTime"));
    }
}
