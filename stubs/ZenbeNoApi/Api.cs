// Replacement for the ZenbeNo web API (the original server is gone): request dispatch, answer building (envelopes, typed projection of rows) and the per-table fix-ups.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text.Json.Nodes;

namespace ZenbeNoApi
{
    public static partial class Api
    {
        public static Store Db;
        /// <summary>"Controller/Action" -> handler. Filled by the Map* methods of the endpoint files.</summary>
        public static readonly Dictionary<string, Func<Req, JsonNode>> Routes = new Dictionary<string, Func<Req, JsonNode>>(StringComparer.OrdinalIgnoreCase);
        static string now;      // RefreshDateTime stamped on every answered row (the current server time)
        static DateTime nowTime;
        static string baseUrl;  // scheme://host of the current request, for blob URLs

        static void Map(string path, Func<Req, JsonNode> handler) => Routes[path] = handler;

        public static void Init(Store db)
        {
            Db = db;
            MapAccounts();      // §1 login / OTP
            MapMasters();       // §2
            MapPatients();      // §4
            MapNotifications(); // §11
            MapDoctorProfile(); // §3
            MapHealth();        // §5
            MapMedicines();     // §6
            MapPrescriptions(); // §7
            MapReports();       // §8
            MapFindings();      // §9
            MapThreads();       // §10
            MapBlobs();         // §12
            MapExtras();        // §13, §14
            foreach (var t in Schemas.Tables.Keys)
            {
                Fixes.TryGetValue(t, out var fix);
                Db.Enrich[t] = r => { NormalizeDates(r); fix?.Invoke(r); };
            }
        }

        /// <summary>Runs one request under the store's lock; always answers something (failures are reported inside the body).</summary>
        public static JsonNode Handle(string path, JsonObject body, string requestBaseUrl)
        {
            lock (Db.Gate)
            {
                nowTime = DateTime.Now;
                now = Conv.Watermark(nowTime);
                baseUrl = requestBaseUrl;
                JsonNode answer;
                try
                {
                    answer = Routes.TryGetValue(path.Trim('/'), out var h) ? h(new Req(body)) : Fail("This endpoint is not provided by the replacement API: " + path);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(path + ": " + ex);
                    answer = Fail("Server error: " + ex.Message);
                }
                Db.Persist();
                return answer;
            }
        }

        // ---------------------------------------------------------------- answers

        public static JsonObject Ok(int newId = 0, string message = "Saved successfully") =>
            new JsonObject { ["IsSuccessful"] = true, ["ErrorMessage"] = "", ["SuccessMessage"] = message, ["NewID"] = newId };

        public static JsonObject Fail(string error) =>
            new JsonObject { ["IsSuccessful"] = false, ["ErrorMessage"] = error, ["SuccessMessage"] = "", ["NewID"] = 0 };

        /// <summary>A container model with IsSuccessful/SuccessMessage/ErrorMessage and every list property as [].</summary>
        public static JsonObject Model(string model)
        {
            var o = new JsonObject { ["IsSuccessful"] = true, ["SuccessMessage"] = "", ["ErrorMessage"] = "" };
            foreach (var p in Schemas.Models[model]) o[p] = new JsonArray();
            return o;
        }

        /// <summary>Adds rows to a list property of a container, each projected onto the list's item class.</summary>
        public static JsonObject Fill(this JsonObject model, string listProperty, IEnumerable<JsonObject> rows)
        {
            string cls = Schemas.ListClass[listProperty];
            var arr = (JsonArray)model[listProperty];
            foreach (var r in rows) arr.Add(cls == "object" ? r.DeepClone() : Project(cls, r));
            return model;
        }

        static bool IsStamp(string f) => f.Equals("RefreshDateTime", StringComparison.OrdinalIgnoreCase) || f.Equals("RefershDateTime", StringComparison.OrdinalIgnoreCase);

        /// <summary>Exactly the fields of the item class, each converted to the class's type; RefreshDateTime is the current server time.</summary>
        public static JsonObject Project(string cls, JsonObject row)
        {
            var byName = new Dictionary<string, JsonNode>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in row) if (!kv.Key.StartsWith("_")) byName.TryAdd(kv.Key, kv.Value);
            var o = new JsonObject();
            foreach (var (f, t) in Schemas.Items[cls])
            {
                byName.TryGetValue(f, out var v);
                if (IsStamp(f)) { o[f] = now; continue; }
                switch (t)
                {
                    case 'i': o[f] = Conv.I(v); break;
                    case 'd': o[f] = Conv.D(v); break;
                    case 'b': o[f] = Conv.B(v); break;
                    case 's': o[f] = Conv.S(v); break;
                    case 'x': { string s = Conv.S(v); o[f] = s == "" ? null : s; break; }
                    default: o[f] = v?.DeepClone(); break;
                }
            }
            return o;
        }

        // ---------------------------------------------------------------- row helpers

        static JsonNode Fld(JsonObject r, string f)
        {
            if (r == null) return null;
            if (r.TryGetPropertyValue(f, out var n)) return n;
            foreach (var kv in r) if (string.Equals(kv.Key, f, StringComparison.OrdinalIgnoreCase)) return kv.Value;
            return null;
        }
        static int I(JsonObject r, string f) => Conv.I(Fld(r, f));
        static string S(JsonObject r, string f) => Conv.S(Fld(r, f));
        static bool B(JsonObject r, string f) => Conv.B(Fld(r, f));
        static decimal D(JsonObject r, string f) => Conv.D(Fld(r, f));
        static long Ts(JsonObject r) => long.TryParse(r?["_ts"]?.ToJsonString(), out long l) ? l : 0;
        static void Set(JsonObject r, string f, object v) => r[f] = Conv.Node(v);

        /// <summary>A new object with the fields of all parts (later parts win), for answers built from several rows.</summary>
        static JsonObject Merge(params JsonObject[] parts)
        {
            var o = new JsonObject();
            foreach (var p in parts)
                if (p != null)
                    foreach (var kv in p) if (!kv.Key.StartsWith("_")) o[kv.Key] = kv.Value?.DeepClone();
            return o;
        }

        static JsonObject With(JsonObject r, params (string, object)[] fields)
        {
            var o = Merge(r);
            foreach (var (f, v) in fields) Set(o, f, v);
            return o;
        }

        /// <summary>Values for a save: every request key that is a field of the item class, under the class's spelling, plus extras "Field=alias|alias".</summary>
        static JsonObject From(Req q, string cls, string extras = "")
        {
            var v = new JsonObject();
            if (cls != null)
                foreach (var (f, _) in Schemas.Items[cls])
                    if (!IsStamp(f) && q.Has(f)) v[f] = q.Get(f)?.DeepClone();
            foreach (var e in extras.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                var p = e.Split('=');
                var aliases = p.Length > 1 ? p[1].Split('|') : new[] { p[0] };
                if (q.Has(aliases)) v[p[0]] = q.Get(aliases)?.DeepClone();
            }
            return v;
        }

        /// <summary>Rows deleted (or changed) after the watermark, for the models' delete/update lists.</summary>
        static IEnumerable<JsonObject> DeletedSince(string table, long since, Func<JsonObject, bool> mine) =>
            Db.Deleted(table).Where(r => Ts(r) > since && mine(r));

        // ---------------------------------------------------------------- lookups

        static JsonObject Master(string table, int id) => Db.Get(table, id);
        static string MasterName(string table, int id) => S(Master(table, id), Schemas.Tables[table].NameField);
        static JsonObject Patient(int userId) => Db.Get("patients", userId);
        static string FullName(JsonObject p) => (S(p, "FirstName") + " " + S(p, "LastName")).Trim();
        static JsonObject Doctor(int doctorId) => Db.Get("doctors", doctorId);
        static string DoctorName(int doctorId) => S(Doctor(doctorId), "DoctorFullName");
        static string CountryCode(int countryId) => S(Master("countryCodes", countryId), "CountryCodes");
        static string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());
        static string Last10(string s) { var d = Digits(s); return d.Length > 10 ? d.Substring(d.Length - 10) : d; }
        static string Stamp() => Conv.Stamp(nowTime);

        static readonly HashSet<string> DayFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "DateOfMeasurement", "DateOfObservation", "FirstObservedDate", "DateOfReport", "DateOfPrescription", "PrescriptionEndDate",
            "FAIDate", "MedicineStartDate", "MedicineEndDate", "MedicineScheduleDate", "DateOfBirth", "DOB", "LastOrderedDate",
        };

        /// <summary>Dates arrive as "yyyy-MM-dd"; the app parses "dd-MM-yyyy".</summary>
        static void NormalizeDates(JsonObject r)
        {
            foreach (var kv in r.ToList())
                if (DayFields.Contains(kv.Key) && kv.Value != null && S(r, kv.Key) != "") r[kv.Key] = Conv.Day(S(r, kv.Key));
        }

        /// <summary>Per-table fix-ups (names from masters, computed values), filled by the endpoint files.</summary>
        static readonly Dictionary<string, Action<JsonObject>> Fixes = new Dictionary<string, Action<JsonObject>>();
        static void Fix(string table, Action<JsonObject> fix) => Fixes[table] = fix;

        static int NewOtp() => Random.Shared.Next(1000, 10000);
    }

    /// <summary>Seed file tokens: "@today", "@today-10", "@today+30" (dd-MM-yyyy) and "@now", "@now-2" (days) or "@now-3h" (hours)
    /// (dd-MM-yyyy HH:mm:ss), so the seeded records stay current.</summary>
    public static class Seed
    {
        public static string Resolve(string json) => Regex.Replace(json, "\"@(today|now)([+-]\\d+)?(h?)\"", m =>
        {
            int n = m.Groups[2].Success ? int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) : 0;
            var t = DateTime.Now;
            if (m.Groups[1].Value == "today") return "\"" + Conv.Day(DateTime.Today.AddDays(n)) + "\"";
            return "\"" + Conv.Stamp(m.Groups[3].Value == "h" ? t.AddHours(n) : t.AddDays(n)) + "\"";
        });
    }
}
