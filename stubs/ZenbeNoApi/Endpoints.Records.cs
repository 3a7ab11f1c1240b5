// Replacement for the ZenbeNo web API (the original server is gone): prescriptions (api.md §7), reports (§8), findings & investigations (§9), discussions (§10), blobs (§12) and the extra endpoints of §13/§14.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace ZenbeNoApi
{
    public static partial class Api
    {
        // ================================================================ §7 prescriptions

        static string PrescriptionStatusName(int statusId) => statusId == 1 ? "Active" : statusId == 3 ? "Discontinued" : "Inactive";

        static JsonObject PrescriptionView(JsonObject p)
        {
            var ends = Db.Rows("medicines", m => I(m, "MyMedicineId") == I(p, "MyMedicineId")).Select(m => Conv.Date(S(m, "MedicineEndDate"))).Where(d => d != null).ToList();
            return ends.Count == 0 || S(p, "PrescriptionEndDate") != "" ? Merge(p) : With(p, ("PrescriptionEndDate", Conv.Day(ends.Max().Value)));
        }

        /// <summary>A prescription list of one patient, with the update list (status changes since the watermark) and the delete list.</summary>
        static JsonObject PrescriptionsAnswer(Req q, string list, Func<JsonObject, bool> which)
        {
            int u = q.I("UserId", "UserID");
            long since = q.Since;
            var rows = Db.Rows("prescriptions", p => I(p, "UserId") == u && which(p))
                .OrderByDescending(p => Conv.Date(S(p, "DateOfPrescription")) ?? DateTime.MinValue).ThenByDescending(p => I(p, "MyMedicineId")).ToList();
            var m = Model("PatientHealthDetailModel").Fill(list, rows.Select(PrescriptionView));
            if (rows.Count > 0)
                m.Fill("objPrescriptionUpdateList", Db.Rows("prescriptions", p => I(p, "UserId") == u && Ts(p) > since).Select(p => With(p, ("PreIsUpdated", true))))
                 .Fill("objPrescriptionDeleteList", DeletedSince("prescriptions", since, p => I(p, "UserId") == u).Select(p => With(p, ("PreIsDeleted", true))));
            return m;
        }

        static void MapPrescriptions()
        {
            Fix("prescriptions", p =>
            {
                if (I(p, "StatusID") == 0) Set(p, "StatusID", 1);
                Set(p, "PrescriptionStatusName", PrescriptionStatusName(I(p, "StatusID")));
                Set(p, "DoctorFullName", DoctorName(I(p, "DoctorID")));
                var patient = Patient(I(p, "UserId"));
                Set(p, "UserName", FullName(patient)); Set(p, "UserPhoneNumber", S(patient, "ContactNumber"));
                Set(p, "CountryID", I(patient, "CountryId")); Set(p, "CountryCode", S(patient, "CountryCode"));
                if (S(p, "StatusDatetime") == "") Set(p, "StatusDatetime", Conv.Stamp(DateTime.Now));
            });

            Map("Doctors/GetPatientPrescriptions", q => PrescriptionsAnswer(q, "ObjDoctorPatientPrescriptionList", p => true));
            Map("Doctors/GetPatientPrescriptionDetails_Active", q => PrescriptionsAnswer(q, "ObjDoctorPatientPrescDetailsActiveList", p => I(p, "StatusID") == 1));
            Map("Doctors/GetPatientPrescriptionDetails_INActive", q => PrescriptionsAnswer(q, "ObjDoctorPatientPrescDetailsInActiveList", p => I(p, "StatusID") != 1));

            Map("Pharmacy/GetPrescriptionAttachments", q =>
            {
                int id = q.I("PrescriptionID", "MyMedicineId", "MyMedicineID");
                var rows = Db.Rows("prescAttachments", a => I(a, "PrescriptionID") == id).ToList();
                var m = Model("PatientHealthDetailModel").Fill("ObjMyPrescAttachmentsList", rows);
                if (rows.Count > 0)
                    m.Fill("ObjMyPreAttachmentDeleteList", DeletedSince("prescAttachments", q.Since, a => I(a, "PrescriptionID") == id)
                        .Select(a => With(a, ("UploadPrescriptionAttachmentId", I(a, "PrescriptionAttachmentID")), ("MyMedicineId", id), ("PreAttachmentIsDeleted", true))));
                return m;
            });

            Map("MyMedicinePrescription/SaveMyPrescriptionInMedicinePrescription", q =>
            {
                int u = q.I("UserId", "UserID");
                if (Patient(u) == null) return Fail("Patient not found");
                if (q.S("DateOfPrescription") == "") return Fail("Please enter the date of prescription");
                var v = From(q, "ObjDoctorPatientPrescriptionList");
                var row = Db.Put("prescriptions", v);
                int id = I(row, "MyMedicineId");
                foreach (var a in q.Items("objMyPrescriptionAttachmentsList"))
                {
                    string b64 = a.S("ByteStream", "base64");
                    string name = Db.SaveBlob(b64, "jpg");
                    if (name == "") continue;
                    Db.Put("prescAttachments", new JsonObject
                    {
                        ["PrescriptionID"] = id, ["UserId"] = u, ["PrescriptionImagename"] = name, ["PrescriptionThumbNailBytes"] = b64,
                        ["Caption"] = a.S("Caption"), ["Flag"] = true, ["CreatedBy"] = q.I("UpdatedBy", "CreatedBy"),
                    });
                }
                return Ok(id, "Prescription saved successfully"); // NewID also on update: the app keeps it for linking
            });

            Map("MyMedicinePrescription/DeletePrescription", q =>
            {
                int id = q.I("MyMedicineID", "MyMedicineId");
                if (!Db.Remove("prescriptions", id)) return Fail("Prescription not found");
                foreach (var a in Db.Rows("prescAttachments", a => I(a, "PrescriptionID") == id).ToList()) Db.Remove("prescAttachments", I(a, "PrescriptionAttachmentID"));
                foreach (var m in Db.Rows("medicines", m => I(m, "MyMedicineId") == id).ToList())
                {
                    Db.Remove("medicines", I(m, "MyRxRegularId"));
                    foreach (var t in Db.Rows("medTimings", t => I(t, "MyRxRegularId") == I(m, "MyRxRegularId")).ToList()) Db.Remove("medTimings", I(t, "MyRxTimingsId"));
                }
                return Ok(0, "Prescription deleted successfully");
            });
            Map("Prescription/DeleteUploadPrescriptionAttachments", q => DeleteRow(q, "prescAttachments", "PrescriptionAttachmentID"));
        }

        // ================================================================ §8 reports

        static IEnumerable<JsonObject> ReportsOf(int userId) =>
            Db.Rows("reports", r => I(r, "UserId") == userId)
              .OrderByDescending(r => Conv.Date(S(r, "DateOfReport")) ?? DateTime.MinValue).ThenByDescending(r => I(r, "ReportId"));

        const int LatestReports = 3; // "latest" = the three most recent reports, "old" = the rest

        static JsonObject ReportsAnswer(Req q, string list, Func<List<JsonObject>, IEnumerable<JsonObject>> pick)
        {
            int u = q.I("UserId", "UserID");
            var all = ReportsOf(u).ToList();
            // the app keeps ReportStatus "Latest" / "Old" and lists its latest reports by it; reports pushed out of the latest are sent as updates (it marks them Old)
            var rows = pick(all).Select(r => With(r, ("ReportStatus", all.IndexOf(r) < LatestReports ? "Latest" : "Old"))).ToList();
            var m = Model("PatientHealthDetailModel").Fill(list, rows);
            if (rows.Count > 0)
                m.Fill("objReportDeleteList", DeletedSince("reports", q.Since, r => I(r, "UserId") == u).Select(r => With(r, ("IsDeleted", true))))
                 .Fill("objReportUpdateList", all.Skip(LatestReports).Select(r => With(r, ("ReportStatus", "Old"), ("IsUpdated", true))));
            return m;
        }

        static void MapReports()
        {
            Fix("reports", r =>
            {
                var test = Master("tests", I(r, "TestId"));
                bool otherTest = B(r, "TestOtherCode") || B(test, "OtherCode");
                Set(r, "TestName", otherTest && S(r, "UserDefinedReportName") != "" ? S(r, "UserDefinedReportName") : S(test, "TestName"));
                Set(r, "ReportTypeId", I(r, "TestId")); Set(r, "ReportTypeName", S(r, "TestName"));
                var centre = Master("diagCentres", I(r, "DiagnosticCenterId"));
                bool otherCentre = B(r, "DiagnosticOtherCode") || B(centre, "OtherCode");
                Set(r, "DiagnosticMasterCentreName", S(centre, "DiagnosticCenterName"));
                Set(r, "DiagnosticCenterName", otherCentre && S(r, "DiagnosticUserDefinedName") != "" ? S(r, "DiagnosticUserDefinedName") : S(centre, "DiagnosticCenterName"));
                Set(r, "DoctorFullName", DoctorName(I(r, "DoctorId")));
                Set(r, "ReportIds", I(r, "ReportId").ToString());
                var patient = Patient(I(r, "UserId"));
                Set(r, "UserName", FullName(patient)); Set(r, "UserPhoneNumber", S(patient, "ContactNumber"));
                Set(r, "CountryID", I(patient, "CountryId")); Set(r, "CountryCode", S(patient, "CountryCode"));
                if (S(r, "ReportStatus") == "") Set(r, "ReportStatus", "Active");
            });

            Map("Doctors/GetPatientReports", q => ReportsAnswer(q, "ObjDoctorPatientReportsList", all => all));
            Map("Doctors/GetPatientLatestReports", q => ReportsAnswer(q, "ObjMyReportsList", all => all.Take(LatestReports)));
            Map("Doctors/GetPatientOldReports", q => ReportsAnswer(q, "ObjMyReportsList", all => all.Skip(LatestReports)));

            Map("Doctors/GetPatientReportPhotos", q =>
            {
                int id = q.I("ReportId", "ReportID");
                var rows = Db.Rows("reportPhotos", p => I(p, "ReportId") == id).ToList();
                var m = Model("PatientHealthDetailModel").Fill("ObjPatientReportPhotosList", rows);
                if (rows.Count > 0) m.Fill("objReportPhotoDeleteList", DeletedSince("reportPhotos", q.Since, p => I(p, "ReportId") == id).Select(p => With(p, ("IsDeleted", true))));
                return m;
            });

            Map("MyReports/SaveMyReports", q =>
            {
                int u = q.I("UserId", "UserID");
                if (Patient(u) == null) return Fail("Patient not found");
                if (q.I("TestId") <= 0) return Fail("Please select the report type");
                var row = Db.Put("reports", From(q, "ObjDoctorPatientReportsList"));
                int id = I(row, "ReportId");
                foreach (var p in q.Items("ObjMyReportPhotosList", "objMyReportPhotosList"))
                {
                    string b64 = p.S("ByteStream", "base64", "ReportImagethumbnail");
                    string name = Db.SaveBlob(b64, Path.GetExtension(p.S("FileName")) is string ext && ext.Length > 1 ? ext : "jpg");
                    if (name == "") continue;
                    Db.Put("reportPhotos", new JsonObject
                    {
                        ["ReportId"] = id, ["UserId"] = u, ["Reportimagename"] = name, ["ReportImagethumbnail"] = b64, ["Caption"] = p.S("Caption"),
                        ["ContentLength"] = new FileInfo(Db.BlobFile(name)).Length, ["TypeOfImage"] = true, ["CreatedBy"] = q.I("CreatedBy"),
                    });
                }
                return Ok(id, "Report saved successfully"); // NewID also on update: the app keeps it for linking
            });

            Map("MyReports/DeleteMyReportBasedOnReportID", q =>
            {
                int id = q.I("ReportID", "ReportId");
                if (!Db.Remove("reports", id)) return Fail("Report not found");
                foreach (var p in Db.Rows("reportPhotos", p => I(p, "ReportId") == id).ToList()) Db.Remove("reportPhotos", I(p, "ReportPhotoId"));
                return Ok(0, "Report deleted successfully");
            });
            Map("MyReports/DeleteMyReportPhoto", q => DeleteRow(q, "reportPhotos", "ReportPhotoId"));
        }

        // ================================================================ §9 findings & investigations

        static IEnumerable<JsonObject> FindingsOf(int userId) =>
            Db.Rows("fai", f => I(f, "UserId") == userId).OrderByDescending(f => Conv.Date(S(f, "FAIDate")) ?? DateTime.MinValue).ThenByDescending(f => I(f, "FAIID"));

        static JsonObject FindingsAnswer(Req q, IEnumerable<JsonObject> rows)
        {
            int u = q.I("UserId", "UserID");
            var list = rows.ToList();
            var m = Model("PatientHealthDetailModel").Fill("ObjFindingandInvestigationList", list);
            if (list.Count > 0)
                m.Fill("ObjFaIUpdateList", Db.Rows("fai", f => I(f, "UserId") == u && Ts(f) > q.Since).Select(f => With(f, ("FAIIsUpdated", true))))
                 .Fill("ObjFaIDeleteList", DeletedSince("fai", q.Since, f => I(f, "UserId") == u).Select(f => With(f, ("FAIIsDeleted", true))));
            return m;
        }

        static void MapFindings()
        {
            Fix("fai", f =>
            {
                if (I(f, "FAIStatusID") == 0) Set(f, "FAIStatusID", 1);
                Set(f, "FAIStatusName", I(f, "FAIStatusID") == 1 ? "Active" : "InActive");
                Set(f, "DoctorName", DoctorName(I(f, "DoctorId")));
            });

            Map("Doctors/GetTopFindingAndInvestigation", q => FindingsAnswer(q, FindingsOf(q.I("UserId", "UserID")).Where(f => I(f, "FAIStatusID") == 1).Take(3)));
            Map("Doctors/GetFindingandInvestigation", q =>
            {
                int status = q.I("FAIStatusID");
                return FindingsAnswer(q, FindingsOf(q.I("UserId", "UserID")).Where(f => status == 0 || I(f, "FAIStatusID") == status));
            });

            Map("Doctors/GetFAIRepPreMed", q =>
            {
                int id = q.I("FAIID");
                var links = Db.Rows("faiLinks", l => I(l, "FAIID") == id).ToList();
                JsonObject Join(JsonObject link, JsonObject row, params (string, object)[] more) =>
                    row == null ? null : With(Merge(row, link), more);
                var m = Model("PatientHealthDetailModel");
                m.Fill("ObjFaIReportList", links.Where(l => S(l, "Kind") == "Report")
                    .Select(l => Db.Get("reports", I(l, "EntityId")) is JsonObject r
                        ? Join(l, r, ("IsReport", true), ("DiagnosticMasterCenterName", S(r, "DiagnosticMasterCentreName"))) : null).Where(x => x != null));
                m.Fill("ObjFaIPrescriptionList", links.Where(l => S(l, "Kind") == "Prescription")
                    .Select(l => Join(l, Db.Get("prescriptions", I(l, "EntityId")), ("IsPrescription", true))).Where(x => x != null));
                var medicines = links.Where(l => S(l, "Kind") == "Medicine").Select(l => (l, m: Db.Get("medicines", I(l, "EntityId")))).Where(x => x.m != null).ToList();
                m.Fill("ObjFaIMedicineList", medicines.Select(x => Join(x.l, MedicineView(x.m), ("IsMedicine", true))));
                m.Fill("ObjFaIMedicineTimingsList", medicines.SelectMany(x => Db.Rows("medTimings", t => I(t, "MyRxRegularId") == I(x.m, "MyRxRegularId"))));
                return m;
            });

            Map("Doctors/UpdateFAIActiveToInActive", q =>
            {
                var f = Db.Get("fai", q.I("FAIID"));
                if (f == null) return Fail("Finding not found");
                Db.Put("fai", new JsonObject { ["FAIID"] = I(f, "FAIID"), ["FAIStatusID"] = 4 });
                return Ok(0, "Finding moved to inactive");
            });

            // §13 (declared, not called): creates/updates a finding and links reports, prescriptions and medicines to it
            Map("Doctors/SaveFindingandInvestigation", q =>
            {
                if (Patient(q.I("UserId", "UserID")) == null) return Fail("Patient not found");
                var row = Db.Put("fai", From(q, "ObjFindingandInvestigationList", "DoctorId=DoctorId|DoctorID"));
                int id = I(row, "FAIID");
                foreach (var (list, kind, key) in new[] { ("ObjFaIReportList", "Report", "ReportId"), ("ObjFaIPrescriptionList", "Prescription", "MyMedicineId"), ("ObjFaIMedicineList", "Medicine", "MyRxRegularId") })
                    foreach (var n in q.A(list))
                    {
                        int entity = n is JsonObject o ? new Req(o).I(key, "EntityID") : Conv.I(n);
                        if (entity > 0 && !Db.Rows("faiLinks").Any(l => I(l, "FAIID") == id && S(l, "Kind") == kind && I(l, "EntityId") == entity))
                            Db.Put("faiLinks", new JsonObject { ["FAIID"] = id, ["Kind"] = kind, ["EntityId"] = entity });
                    }
                return Ok(id, "Finding saved successfully");
            });
        }

        // ================================================================ §10 discussions

        static string ThreadStatusName(int s) => s == 1 ? "Active" : s == 2 ? "Archived" : s == 3 ? "Closed" : s == 4 ? "Pending Closure" : "";
        static bool InStatus(JsonObject t, int activeStatus) => activeStatus == 1 ? I(t, "ActiveStatus") == 1 : I(t, "ActiveStatus") != 1;

        static JsonObject Poster(JsonObject post) => I(post, "RoleID") == 2 ? Doctor(I(post, "UserId")) : Patient(I(post, "UserId"));
        static string PosterName(JsonObject post) => I(post, "RoleID") == 2 ? DoctorName(I(post, "UserId")) : FullName(Patient(I(post, "UserId")));

        static (string Type, int Id, string Icon, string Text) PostContent(int postId)
        {
            var text = Db.Rows("textPosts", x => I(x, "PostId") == postId).FirstOrDefault();
            var kinds = new List<(string, int, string)>();
            if (Db.Rows("photoPosts", x => I(x, "PostID") == postId).Any()) kinds.Add(("Photo", 2, "photo_icon"));
            if (Db.Rows("videoPosts", x => I(x, "PostID") == postId).Any()) kinds.Add(("Video", 3, "video_icon"));
            if (Db.Rows("audioPosts", x => I(x, "PostID") == postId).Any()) kinds.Add(("Audio", 4, "audio_icon"));
            if (Db.Rows("threadReports", x => I(x, "PostID") == postId).Any()) kinds.Add(("Report", 5, "report_icon"));
            if (Db.Rows("threadPrescriptions", x => I(x, "PostId") == postId).Any()) kinds.Add(("Prescription", 6, "prescription_icon"));
            if (kinds.Count == 0) return ("Text", 0, "", S(text, "Text"));
            return (kinds[0].Item1, kinds[0].Item2, string.Join("_", kinds.Select(k => k.Item3)), S(text, "Text"));
        }

        /// <summary>A thread as the lists show it: the patient, the doctor, and its last post.</summary>
        static JsonObject ThreadView(JsonObject t)
        {
            var patient = Patient(I(t, "UserId"));
            var posts = Db.Rows("posts", p => I(p, "ThreadID") == I(t, "ThreadID")).OrderBy(p => I(p, "PostId")).ToList();
            var last = posts.LastOrDefault();
            var content = last == null ? ("Text", 0, "", "") : PostContent(I(last, "PostId"));
            return With(t,
                ("Username", FullName(patient)), ("FirstName", S(patient, "FirstName")), ("DoctorName", DoctorName(I(t, "DoctorID"))),
                ("PhotoPath", S(patient, "PhotoPath")), ("ThumbnailBytes", S(patient, "ThumbnailBytes")),
                ("CountryID", I(patient, "CountryId")), ("CountryCode", S(patient, "CountryCode")),
                ("ActiveStatusName", ThreadStatusName(I(t, "ActiveStatus"))), ("StatusName", ThreadStatusName(I(t, "ActiveStatus"))),
                ("LastUpdated", last == null ? S(t, "CreatedDate") : S(last, "CreatedDate")), ("PostTimeStamp", last == null ? S(t, "CreatedDate") : S(last, "CreatedDate")),
                ("PostId", I(last, "PostId")), ("LinkPostId", I(last, "PostId")), ("ThreadPostId", I(posts.FirstOrDefault(), "PostId")),
                ("ContentType", content.Item1), ("ContentTypeId", content.Item2), ("ContentTypeName", content.Item3), ("TextMessage", content.Item4),
                ("Owner", last == null ? "" : I(last, "RoleID") == 2 ? "Doctor" : "Patient"),
                ("LastThreadId", Db.Rows("threads", x => I(x, "DoctorID") == I(t, "DoctorID")).Select(x => I(x, "ThreadID")).DefaultIfEmpty(0).Max()),
                ("ThreadIsUpdated", true), ("IsDeleted", false));
        }

        static JsonObject ThreadsAnswer(string model, Req q, IEnumerable<JsonObject> threads, Func<JsonObject, bool> mine)
        {
            var rows = threads.OrderByDescending(t => Conv.Date(S(ThreadView(t), "LastUpdated")) ?? DateTime.MinValue).ToList();
            var m = Model(model).Fill("objReportNowThreadDetailsList", rows.Select(ThreadView));
            if (rows.Count > 0)
            {
                long since = q.Since;
                m.Fill("objReportNowThreadDelete", DeletedSince("threads", since, mine).Select(t => With(t, ("IsDeleted", true))))
                 .Fill("objThreadUpdateList", Db.Rows("threads", t => mine(t) && Ts(t) > since)
                    .Select(t => With(t, ("ThreadIsUpdated", true), ("StatusName", ThreadStatusName(I(t, "ActiveStatus"))))))
                 .Fill("objLastThreadNumberList", new[] { new JsonObject { ["LastThreadId"] = Db.Rows("threads").Where(mine).Max(t => I(t, "ThreadID")) } });
            }
            return m;
        }

        /// <summary>The posts of a thread with their texts, media, reports and prescriptions (ThreadDetailsModel).</summary>
        static JsonObject PostsAnswer(int threadId)
        {
            var t = Db.Get("threads", threadId);
            var m = Model("ThreadDetailsModel");
            if (t == null) { m["IsSuccessful"] = false; m["ErrorMessage"] = "Discussion not found"; return m; }
            var posts = Db.Rows("posts", p => I(p, "ThreadID") == threadId).OrderBy(p => I(p, "PostId")).ToList();
            int lastPost = posts.Select(p => I(p, "PostId")).DefaultIfEmpty(0).Max();
            m.Fill("objReportNowPostList", posts.Select(p =>
            {
                var who = Poster(p);
                return With(p, ("Username", PosterName(p)), ("PhoneNumber", I(p, "RoleID") == 2 ? S(who, "MobileNumber") : S(who, "ContactNumber")),
                    ("UserImageFileName", S(who, "PhotoPath")), ("UserThumbnailBytes", S(who, "ThumbnailBytes")), ("LastPostID", lastPost), ("sequenceid", I(p, "PostId")));
            }));
            m.Fill("objTextPostedList", Db.Rows("textPosts", x => I(x, "ThreadID") == threadId))
             .Fill("objPhotoPostedList", Db.Rows("photoPosts", x => I(x, "ThreadID") == threadId))
             .Fill("objVideoPostedList", Db.Rows("videoPosts", x => I(x, "ThreadID") == threadId))
             .Fill("objAudioPostedList", Db.Rows("audioPosts", x => I(x, "ThreadID") == threadId))
             .Fill("ObjMyReportList", Db.Rows("threadReports", x => I(x, "ThreadID") == threadId))
             .Fill("ObjMyPrescriptionsList", Db.Rows("threadPrescriptions", x => I(x, "ThreadId") == threadId))
             .Fill("objReportNowThreadDetailsList", new[] { ThreadView(t) })
             .Fill("ObjDoctorAssignedList", new[] { t });
            return m;
        }

        static void MapThreads()
        {
            Fix("threads", t => Set(t, "ActiveStatusName", ThreadStatusName(I(t, "ActiveStatus"))));

            Map("Doctors/CheckThreadCount", q =>
            {
                int doctorId = q.I("DoctorID", "UserId"), status = q.I("ActiveStatus");
                long since = q.Since;
                int count = Db.All("threads").Count(t => I(t, "DoctorID") == doctorId && Ts(t) > since && (B(t, "_del") || InStatus(t, status)));
                return new JsonObject { ["IsSuccessful"] = true, ["ErrorMessage"] = "", ["ThreadCountStatus"] = count > 0, ["ThreadCount"] = count };
            });

            // UserId is the doctor here
            Map("Today/GetTodayReportNowMyThreads", q =>
            {
                int doctorId = q.I("UserId", "DoctorID"), status = q.I("ActiveStatus");
                return ThreadsAnswer("ThreadDetailsModel", q, Db.Rows("threads", t => I(t, "DoctorID") == doctorId && InStatus(t, status)), t => I(t, "DoctorID") == doctorId);
            });
            // UserId is the patient here
            Map("Doctors/GetPatientTopDiscussionList", q =>
            {
                int u = q.I("UserId", "UserID"), doctorId = q.I("DoctorId", "DoctorID");
                Func<JsonObject, bool> mine = t => I(t, "UserId") == u && I(t, "DoctorID") == doctorId;
                var top = Db.Rows("threads", t => mine(t) && I(t, "ActiveStatus") == 1).OrderByDescending(t => Conv.Date(S(ThreadView(t), "LastUpdated")) ?? DateTime.MinValue).Take(3);
                return ThreadsAnswer("PatientHealthDetailModel", q, top, mine);
            });
            Map("Doctors/GetPatientDiscussionList", q =>
            {
                int u = q.I("UserId", "UserID"), doctorId = q.I("DoctorId", "DoctorID"), status = q.I("ActiveStatus");
                Func<JsonObject, bool> mine = t => I(t, "UserId") == u && I(t, "DoctorID") == doctorId;
                return ThreadsAnswer("PatientHealthDetailModel", q, Db.Rows("threads", t => mine(t) && InStatus(t, status)), mine);
            });

            Map("Today/GetReportNowInitialThreadsPostList", q => PostsAnswer(q.I("ThreadId", "ThreadID")));
            Map("Today/GetDoctorThreadReply", q => PostsAnswer(q.I("ThreadID", "ThreadId"))); // §14: the doctor's reply is in the thread's posts

            Map("Today/SaveNewPostThreadDetails", q =>
            {
                var t = Db.Get("threads", q.I("ThreadID", "ThreadId"));
                if (t == null) return Fail("This discussion does not exist");
                if (I(t, "ActiveStatus") != 1) return Fail("This discussion is not active");
                var texts = q.Items("objTextPostedList").Where(x => x.S("Text") != "").ToList();
                var photos = q.Items("objPhotoPostedList").ToList();
                var videos = q.Items("objVideoPostedList").ToList();
                var audios = q.Items("objAudioPostedList").ToList();
                var reports = q.Items("ObjTodayReports").ToList();
                var prescriptions = q.Items("ObjTodayPrescriptions").ToList();
                if (texts.Count + photos.Count + videos.Count + audios.Count + reports.Count + prescriptions.Count == 0) return Fail("Nothing to post");
                int threadId = I(t, "ThreadID"), poster = q.I("UserId", "CreatedBy"), role = q.I("RoleID") == 0 ? 2 : q.I("RoleID");
                string when = Stamp();
                var post = Db.Put("posts", new JsonObject
                {
                    ["ThreadID"] = threadId, ["UserId"] = poster, ["RoleID"] = role, ["ParentID"] = q.I("ParentID"), ["ForwardStatus"] = q.B("forwardstatus"),
                    ["PostRestrict"] = q.B("PostRestrict"), ["ThreadRestrict"] = q.B("ThreadRestrict"), ["CreatedBy"] = poster, ["CreatedDate"] = when, ["Masked"] = "",
                });
                int postId = I(post, "PostId");
                JsonObject Item(params (string, object)[] f) { var o = new JsonObject(); foreach (var (k, v) in f) Set(o, k, v); o["CreatedBy"] = poster; o["CreatedDate"] = when; return o; }
                string Ext(Req x, string fallback) => Path.GetExtension(x.S("FileName")) is string e && e.Length > 1 ? e : fallback;
                foreach (var x in texts) Db.Put("textPosts", Item(("ThreadID", threadId), ("PostId", postId), ("Text", x.S("Text"))));
                foreach (var x in photos)
                {
                    string b64 = x.S("ByteStream"), name = Db.SaveBlob(b64, Ext(x, "jpg"));
                    if (name != "") Db.Put("photoPosts", Item(("ThreadID", threadId), ("PostID", postId), ("PhotoFileName", name), ("PhotoThumbnailBytes", b64), ("ContentLength", x.I("ContentLength"))));
                }
                foreach (var x in videos)
                {
                    string name = Db.SaveBlob(x.S("ByteStream"), Ext(x, "mp4")), thumb = x.S("VideoThumbnailBytes");
                    if (name != "") Db.Put("videoPosts", Item(("ThreadID", threadId), ("PostID", postId), ("VideoURL", name), ("VideoThumbnailURL", Db.SaveBlob(thumb, "jpg")),
                        ("VideoThumbnailBytes", thumb), ("ContentLength", x.I("ContentLength"))));
                }
                foreach (var x in audios)
                {
                    string name = Db.SaveBlob(x.S("ByteStream"), Ext(x, "mp3"));
                    if (name != "") Db.Put("audioPosts", Item(("ThreadID", threadId), ("PostID", postId), ("AudioURL", name), ("AudioFileName", name), ("FileName", x.S("FileName")),
                        ("ContentType", x.S("ContentType")), ("ContentLength", x.I("ContentLength"))));
                }
                foreach (var r in reports.Select(x => Db.Get("reports", x.I("EntityID"))).Where(r => r != null))
                    Db.Put("threadReports", Item(("ThreadID", threadId), ("PostID", postId), ("ReportID", I(r, "ReportId")), ("UserID", I(r, "UserId")), ("DoctorID", I(r, "DoctorId")),
                        ("DoctorFullName", S(r, "DoctorFullName")), ("TestID", I(r, "TestId")), ("TestName", S(r, "TestName")), ("ReportTypeID", I(r, "ReportTypeId")),
                        ("ReportTypeName", S(r, "ReportTypeName")), ("DateOfReport", S(r, "DateOfReport")), ("DiagnosticCenterID", I(r, "DiagnosticCenterId")),
                        ("DiagnosticCenterName", S(r, "DiagnosticCenterName")), ("DiagnosticMasterCenterName", S(r, "DiagnosticMasterCentreName")),
                        ("DiagnosticUserDefinedName", S(r, "DiagnosticUserDefinedName")), ("TestOtherCode", B(r, "TestOtherCode")), ("DiagnosticOtherCode", B(r, "DiagnosticOtherCode")),
                        ("UserDefinedReportName", S(r, "UserDefinedReportName"))));
                foreach (var p in prescriptions.Select(x => Db.Get("prescriptions", x.I("EntityID"))).Where(p => p != null))
                    Db.Put("threadPrescriptions", Item(("ThreadId", threadId), ("PostId", postId), ("MyMedicineId", I(p, "MyMedicineId")), ("UserId", I(p, "UserId")),
                        ("DoctorID", I(p, "DoctorID")), ("DoctorFullName", S(p, "DoctorFullName")), ("DateOfPrescription", S(p, "DateOfPrescription")),
                        ("HospitalName", S(p, "HospitalName")), ("PrescriptionEndDate", S(PrescriptionView(p), "PrescriptionEndDate")), ("ProblemDetails", S(p, "ProblemDetails")),
                        ("StatusID", I(p, "StatusID")), ("PrescriptionStatusName", S(p, "PrescriptionStatusName")), ("StatusDatetime", S(p, "StatusDatetime")),
                        ("IsPharmacyResponded", B(p, "IsPharmacyResponded"))));
                if (role == 2 && I(t, "AssignToDoctor") == 0) Set(t, "AssignToDoctor", poster);
                Db.Touch(t);
                return new JsonObject { ["IsSuccessful"] = true, ["ErrorMessage"] = "", ["SuccessMessage"] = "Posted successfully", ["NewID"] = postId };
            });

            Map("Today/CloseThread", q =>
            {
                var t = Db.Get("threads", q.I("ThreadID", "ThreadId"));
                if (t == null) return Fail("This discussion does not exist");
                Db.Put("threads", new JsonObject { ["ThreadID"] = I(t, "ThreadID"), ["ActiveStatus"] = 4 });
                return Ok(0, "The discussion is pending closure");
            });
        }

        // ================================================================ §12 blobs

        static string BlobUrl(string name) => (baseUrl ?? "http://127.0.0.1:5080") + "/blob/" + Uri.EscapeDataString(name);

        static void MapBlobs()
        {
            // The answer is a JSON string: the full URL of the file (served by GET /blob/{name}), "" when there is no such file.
            // With "ReturnData": true (or EntityType "Data"/"Base64") the file comes back instead, as base64.
            Map("Master/GetBlobUrl", q =>
            {
                string name = q.S("FileName", "BlobName");
                if (!Db.HasBlob(name)) return JsonValue.Create("");
                bool data = q.B("ReturnData") || q.S("EntityType").Equals("Data", StringComparison.OrdinalIgnoreCase) || q.S("EntityType").Equals("Base64", StringComparison.OrdinalIgnoreCase);
                return JsonValue.Create(data ? Db.BlobBase64(name) : BlobUrl(name));
            });
        }

        // ================================================================ §13 / §14 extras

        static void MapExtras()
        {
            // §14: called (by code missing from the tree) for a patient's medicines
            Map("Doctors/GetPatientMedicines", q =>
            {
                int u = q.I("UserId", "UserID");
                bool active = q.I("ActiveStatus") == 1; // the dashboard's active medicines (1) or old, not active, ones (0)
                var meds = Db.Rows("medicines", m => I(m, "UserId") == u && (I(m, "StatusID") == 1) == active).OrderByDescending(m => I(m, "MyRxRegularId")).ToList();
                var ids = meds.Select(m => I(m, "MyRxRegularId")).ToHashSet();
                var r = Model("PatientHealthDetailModel").Fill("ObjPatientsRxRegularRxSosList", meds.Select(MedicineView))
                    .Fill("objPatientsRxTimingsList", Db.Rows("medTimings", t => ids.Contains(I(t, "MyRxRegularId"))));
                if (meds.Count > 0)
                    r.Fill("objRxRegularDeleteList", DeletedSince("medicines", q.Since, m => I(m, "UserId") == u).Select(m => With(m, ("MyRxIsDeleted", true))))
                     .Fill("objRxRegSosTimingDeleteList", DeletedSince("medTimings", q.Since, t => I(t, "UserId") == u).Select(t => With(t, ("MyRxIsDeleted", true))));
                return r;
            });
            Map("Doctors/GetMedicinesByScheduleID", q =>
            {
                int schedule = q.I("ScheduleId", "ScheduleID");
                var meds = Db.Rows("medicines", m => I(m, "ScheduleId") == schedule).ToList();
                var ids = meds.Select(m => I(m, "MyRxRegularId")).ToHashSet();
                return Model("PatientHealthDetailModel").Fill("ObjPatientsRxRegularRxSosList", meds.Select(MedicineView))
                    .Fill("objPatientsRxTimingsList", Db.Rows("medTimings", t => ids.Contains(I(t, "MyRxRegularId"))));
            });
            Map("Doctors/GetPatientPrescriptionsPhotos", q =>
            {
                int id = q.I("PrescriptionID", "MyMedicineID", "MyMedicineId");
                return Model("PatientHealthDetailModel").Fill("ObjPatientPrescriptionAttachmentsList",
                    Db.Rows("prescAttachments", a => I(a, "PrescriptionID") == id).Select(a => With(a, ("MyMedicineID", id))));
            });
            Map("MyMedicinePrescription/GetMyMedicinePrescription", q =>
            {
                int u = q.I("UserId", "UserID");
                var list = Db.Rows("prescriptions", p => I(p, "UserId") == u).ToList();
                var ids = list.Select(p => I(p, "MyMedicineId")).ToHashSet();
                return Model("MedScheduleListModel").Fill("ObjMyMedicinePrescriptionList", list.Select(PrescriptionView))
                    .Fill("ObjMyPrescriptionAttachmentsList", Db.Rows("prescAttachments", a => ids.Contains(I(a, "PrescriptionID"))).Select(a => With(a, ("MyMedicineID", I(a, "PrescriptionID")))));
            });
            Map("MyMedicinePrescription/GetMedicineDetails", q =>
            {
                int u = q.I("UserId", "UserID");
                return Model("MedScheduleListModel").Fill("objMedicineDetialslist", Db.Rows("medicines", m => I(m, "UserId") == u && I(m, "StatusID") == 1).Select(m =>
                {
                    int times = Db.Rows("medTimings", t => I(t, "MyRxRegularId") == I(m, "MyRxRegularId")).Count();
                    return With(m, ("UserID", u), ("MyMedicinePrescriptionID", I(m, "MyMedicineId")), ("MyRxRegularID", I(m, "MyRxRegularId")), ("NoOfTimes", times),
                        ("TotalDosage", D(m, "Dosage") * times), ("DosageUomID", I(m, "DosageuomId")), ("DosageUomName", S(m, "DosageUOMname")));
                }));
            });
            Map("Notifications/SendDelInitNotification", q => Ok(0, "Notification sent"));
        }
    }
}
