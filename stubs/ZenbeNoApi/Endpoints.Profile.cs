// Replacement for the ZenbeNo web API (the original server is gone): the doctor's own profile and its sub-lists (api.md §3).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace ZenbeNoApi
{
    public static partial class Api
    {
        /// <summary>Generic save: the request's fields of the table's item class (plus extras) upserted by the table's id.
        /// NewID is the new row's id, 0 on update (alwaysId: the row's id in both cases).</summary>
        static JsonObject SaveRow(Req q, string table, string extras = "", Action<JsonObject> adjust = null, bool alwaysId = false)
        {
            var v = From(q, Schemas.Tables[table].Class, extras);
            adjust?.Invoke(v);
            var row = Db.Put(table, v, out bool created);
            return Ok(created || alwaysId ? I(row, Schemas.Tables[table].Id) : 0, created ? "Saved successfully" : "Updated successfully");
        }

        static JsonObject DeleteRow(Req q, string table, params string[] idKeys) =>
            Db.Remove(table, q.I(idKeys)) ? Ok(0, "Deleted successfully") : Fail("Record not found");

        /// <summary>A Get of one of the doctor's lists (DoctorDetailsModel), with its delete list when the model has one.</summary>
        static void DoctorList(string path, string table, string owner, string list, string deleteList = null, string deleteFlag = null)
        {
            Map(path, q =>
            {
                int doctorId = q.I("DoctorID", "DoctorId");
                var rows = Db.Rows(table, r => I(r, owner) == doctorId).OrderBy(r => I(r, Schemas.Tables[table].Id)).ToList();
                var m = Model("DoctorDetailsModel").Fill(list, rows);
                if (deleteList != null && rows.Count > 0)
                    m.Fill(deleteList, DeletedSince(table, q.Since, r => I(r, owner) == doctorId).Select(r => With(r, (deleteFlag, true))));
                return m;
            });
        }

        /// <summary>The profile's Privacy is "All" (shown to everyone) or "None"; the app sends it as that text or as a bool.</summary>
        static string PrivacyText(Req q)
        {
            var n = q.Get("Privacy");
            var kind = n?.GetValueKind();
            if (kind == System.Text.Json.JsonValueKind.True) return "All";
            if (kind == System.Text.Json.JsonValueKind.False) return "None";
            return q.S("Privacy");
        }

        static bool IsOthers(string table, int id) => MasterName(table, id).Equals("Others", StringComparison.OrdinalIgnoreCase);
        static int Years(JsonObject r) { int from = I(r, "FromYear"), to = I(r, "ToYear"); return from <= 0 ? 0 : Math.Max(0, (to > 0 ? to : DateTime.Today.Year) - from); }

        static JsonObject DoctorView(JsonObject d)
        {
            int id = I(d, "DoctorID");
            var user = Db.Rows("users", u => I(u, "DoctorID") == id).FirstOrDefault();
            var v = Merge(d);
            if (user != null)
            {
                Set(v, "HsUserID", I(user, "HsUserID")); Set(v, "DocUserName", S(user, "UserName"));
                Set(v, "MobileNumber", S(user, "MobileNumber")); Set(v, "ContactNumber", S(user, "MobileNumber"));
            }
            foreach (var s in Db.Rows("docSocial", s => I(s, "DoctorID") == id))
            {
                string n = S(s, "SocialNetworkName").ToLowerInvariant();
                string f = n.Contains("facebook") ? "FacebookUrl" : n.Contains("linkedin") ? "LinkedinUrl" : n.Contains("twitter") ? "TwitterUrl" : null;
                if (f != null) Set(v, f, S(s, "Url"));
            }
            if (I(d, "DoctorTotalExperience") == 0) Set(v, "DoctorTotalExperience", Db.Rows("docExperience", e => I(e, "DoctorID") == id).Sum(Years));
            if (S(d, "ThumbnailBytes") == "" && Db.HasBlob(S(d, "PhotoPath"))) Set(v, "ThumbnailBytes", Db.BlobBase64(S(d, "PhotoPath")));
            return v;
        }

        static void MapDoctorProfile()
        {
            Fix("doctors", d =>
            {
                if (I(d, "TitleID") > 0) Set(d, "TitleName", MasterName("titles", I(d, "TitleID")));
                if (I(d, "GenderID") > 0) Set(d, "GenderName", MasterName("genders", I(d, "GenderID")));
                if (I(d, "CountryID") > 0) Set(d, "CountryCode", CountryCode(I(d, "CountryID")));
                if (I(d, "SpecializationID") > 0 && !IsOthers("specializations", I(d, "SpecializationID")))
                    Set(d, "SpecilizationName", MasterName("specializations", I(d, "SpecializationID")));
                Set(d, "DoctorFullName", string.Join(" ", new[] { S(d, "TitleName"), S(d, "DocFirstName"), S(d, "DocMiddleName"), S(d, "DocLastName") }.Where(x => x != "")));
            });

            Func<Req, JsonNode> profile = q =>
            {
                var d = Doctor(q.I("DoctorID", "DoctorId"));
                var m = Model("DoctorDetailsModel");
                if (d == null) { m["IsSuccessful"] = false; m["ErrorMessage"] = "Doctor not found"; return m; }
                return m.Fill("objDoctorProfileList", new[] { DoctorView(d) });
            };
            Map("Doctors/GetDoctorsDetailsProfile", profile); // also ApiConstants.GetDoctorProfile

            Map("Doctors/UpdateDoctorDetails", q =>
            {
                var d = Doctor(q.I("DoctorID", "DoctorId"));
                if (d == null) return Fail("Doctor not found");
                var v = From(q, "ObjDoctorProfileList", "DoctorDescription=DoctorDetails|DoctorDescription GooglePlaceID=GooglePlaceID|GooglePlacID");
                foreach (var f in new[] { "objDoctorSocialNetworkConnectList", "objDoctorSpecializationList", "objDoctorQualificationList", "ByteStream", "ThumbnailBytes", "PhotoPath", "DoctorDetails" }) v.Remove(f);
                if (q.Has("Privacy")) v["Privacy"] = PrivacyText(q);
                Db.Put("doctors", v);
                // keep the social-network list in step with the URLs of the profile
                foreach (var (field, net) in new[] { ("FacebookUrl", "facebook"), ("LinkedinUrl", "linkedin"), ("TwitterUrl", "twitter") })
                {
                    if (!q.Has(field)) continue;
                    var master = Db.Rows("socialNetworks").FirstOrDefault(s => S(s, "SocialNetworkName").Equals(net, StringComparison.OrdinalIgnoreCase));
                    if (master == null) continue;
                    var row = Db.Rows("docSocial", s => I(s, "DoctorID") == I(d, "DoctorID") && I(s, "SocialNetworkID") == I(master, "SocialNetworkID")).FirstOrDefault();
                    if (row == null && q.S(field) == "") continue;
                    Db.Put("docSocial", new JsonObject
                    {
                        ["DoctorSocialConnectsID"] = I(row, "DoctorSocialConnectsID"), ["DoctorID"] = I(d, "DoctorID"),
                        ["SocialNetworkID"] = I(master, "SocialNetworkID").ToString(), ["Url"] = q.S(field),
                    });
                }
                return Ok(0, "Profile updated successfully");
            });

            Map("Master/UpdateDoctorImage", q =>
            {
                var d = Doctor(q.I("DoctorID", "DoctorId"));
                if (d == null) return Fail("Doctor not found");
                string b64 = q.S("ByteStream");
                string name = Db.SaveBlob(b64, "jpg");
                if (name == "") return Fail("The image could not be read");
                Set(d, "PhotoPath", name); Set(d, "ThumbnailBytes", b64); Set(d, "TypeOfImage", true); Db.Touch(d);
                return Ok(0, "Profile photo updated successfully");
            });

            // contacts
            Fix("docContacts", r =>
            {
                Set(r, "ContactType", I(r, "UserContactTypeID"));
                Set(r, "UserContactTypeName", MasterName("contactTypes", I(r, "UserContactTypeID")));
                if (S(r, "CountryCode") == "" && I(r, "CountryID") > 0) Set(r, "CountryCode", CountryCode(I(r, "CountryID")));
            });
            Map("Doctors/SaveDoctorContactDetails", q => SaveRow(q, "docContacts"));
            DoctorList("Doctors/GetDoctorContactDetails", "docContacts", "DoctorID", "objDoctorContactDetialsList");
            Map("Doctors/DeleteDoctorContactDetails", q => DeleteRow(q, "docContacts", "DoctorContactDetailsID"));

            // addresses
            Fix("docAddresses", r =>
            {
                if (S(r, "Doctor_Address") == "") Set(r, "Doctor_Address", S(r, "DoctorsAddressDetails"));
                Set(r, "DoctorsAddressDetails", S(r, "Doctor_Address"));
                Set(r, "AddressTypeName", MasterName("addressTypes", I(r, "AddressTypeID")));
                Set(r, "NameOfPrivacy", S(r, "Privacy"));
            });
            Map("Doctors/SaveDoctorAlternateAddress", q => SaveRow(q, "docAddresses", "GooglePlaceID=GooglePlacID|GooglePlaceID"));
            Map("Doctors/SaveDoctorAddressDetails", Routes["Doctors/SaveDoctorAlternateAddress"]); // §13, not called
            DoctorList("Doctors/GetDoctorAddressDetails", "docAddresses", "DoctorID", "objDoctorAddressList");

            // experience
            Fix("docExperience", r =>
            {
                if (I(r, "HospitalID") > 0 && !IsOthers("hospitals", I(r, "HospitalID"))) Set(r, "HospitalName", MasterName("hospitals", I(r, "HospitalID")));
                Set(r, "Experience", Years(r));
            });
            Map("Doctors/SaveDoctorExperience", q => SaveRow(q, "docExperience"));
            DoctorList("Doctors/GetDoctorExperience", "docExperience", "DoctorID", "objDoctorExperienceList");

            // specializations (NewID 0 = "updated")
            Fix("docSpecializations", r =>
            {
                int id = I(r, "SpecializationID");
                Set(r, "SpecilizationName", IsOthers("specializations", id) && S(r, "SpecializationText") != "" ? S(r, "SpecializationText") : MasterName("specializations", id));
                Set(r, "Experience", Years(r));
            });
            Map("Doctors/SaveDoctorSpecialization", q =>
            {
                var answer = SaveRow(q, "docSpecializations");
                if (q.B("PrimarySpecialization") && Doctor(q.I("DoctorID")) is JsonObject d)
                {
                    Set(d, "SpecializationID", q.I("SpecializationID")); Set(d, "SpecializationText", q.S("SpecializationText"));
                    if (IsOthers("specializations", q.I("SpecializationID"))) Set(d, "SpecilizationName", q.S("SpecializationText"));
                    Db.Put("doctors", new JsonObject { ["DoctorID"] = I(d, "DoctorID") });
                }
                return answer;
            });
            DoctorList("Doctors/GetDoctorSpecialization", "docSpecializations", "DoctorID", "objDoctorSpecializationList", "objDocSpecializationDeleteList", "SpeclIsDeleted");
            Map("Doctors/DeleteDoctorSpecialization", q => DeleteRow(q, "docSpecializations", "DoctorSpecializationID"));

            // qualifications
            Fix("docQualifications", r =>
            {
                int id = I(r, "QualificationID");
                Set(r, "QualificationName", IsOthers("qualifications", id) && S(r, "QualificationText") != "" ? S(r, "QualificationText") : MasterName("qualifications", id));
            });
            Map("Doctors/SaveDoctorQualification", q => SaveRow(q, "docQualifications"));
            DoctorList("Doctors/GetDoctorQualification", "docQualifications", "DoctorID", "objDoctorQualificationList", "objDocQualificationDeleteList", "QualIsDeleted");
            Map("Doctors/DeleteDoctorQualification", q => DeleteRow(q, "docQualifications", "DoctorQualificationID")); // §13, not called

            // hospital associations (the request names the id HospitalAssociationID)
            Fix("docHospitals", r =>
            {
                Set(r, "HospitalAssociationID", I(r, "DoctorHospitalAssociationID"));
                int h = I(r, "HospitalID");
                Set(r, "HospitalName", h == 0 || IsOthers("hospitals", h) ? S(r, "HospitalText") : MasterName("hospitals", h));
            });
            Map("Doctors/SaveDoctorHospitalAssociation", q => SaveRow(q, "docHospitals", "DoctorHospitalAssociationID=HospitalAssociationID|DoctorHospitalAssociationID"));
            DoctorList("Doctors/GetDoctorHospitalAssociation", "docHospitals", "DoctorID", "objDoctorHospitalAssociationList");
            Map("Doctors/DeleteDoctorHospitalAssociation", q => DeleteRow(q, "docHospitals", "DoctorHospitalAssociationID", "HospitalAssociationID"));

            // assistants (the app sends UserID = AssistantID and UpdatedBy = CountryID: both ignored)
            Fix("docAssistants", r => { Set(r, "CountryCode", CountryCode(I(r, "CountryID"))); Set(r, "Flag", true); });
            Map("Doctors/SaveDoctorAssistantDetails", q => SaveRow(q, "docAssistants", "", v =>
            {
                v.Remove("UserID"); v["UpdatedBy"] = q.I("DoctorID");
                if (q.S("ThumbnailBytes") != "") v["ImageName"] = Db.SaveBlob(q.S("ThumbnailBytes"), "jpg");
            }));
            DoctorList("Doctors/GetDoctorAssistantDetails", "docAssistants", "DoctorID", "ObjDoctorsAssistantList", "objDocAssistantDeleteList", "AssIsDeleted");
            Map("Doctors/DeleteDoctorAssistant", q => DeleteRow(q, "docAssistants", "AssistantID"));

            // social networks: the body is only objDoctorSocialConnectsList
            Fix("docSocial", r =>
            {
                var m = Master("socialNetworks", I(r, "SocialNetworkID"));
                if (m != null) { Set(r, "SocialNetworkName", S(m, "SocialNetworkName")); Set(r, "SocialNetworkPath", S(m, "SocialNetworkPath")); }
            });
            Map("Doctors/SaveDoctorSocialNetworksDetails", q =>
            {
                int saved = 0;
                foreach (var it in q.Items("objDoctorSocialConnectsList"))
                {
                    var v = From(it, "ObjDoctorSocialConnectsList");
                    int doctorId = it.I("DoctorID");
                    if (I(v, "SocialNetworkID") == 0) // named only: find the master by name
                        v["SocialNetworkID"] = I(Db.Rows("socialNetworks").FirstOrDefault(s => S(s, "SocialNetworkName").Equals(it.S("SocialNetworkName"), StringComparison.OrdinalIgnoreCase)), "SocialNetworkID").ToString();
                    if (I(v, "DoctorSocialConnectsID") == 0)
                        v["DoctorSocialConnectsID"] = I(Db.Rows("docSocial", s => I(s, "DoctorID") == doctorId && I(s, "SocialNetworkID") == I(v, "SocialNetworkID")).FirstOrDefault(), "DoctorSocialConnectsID");
                    var row = Db.Put("docSocial", v);
                    if (Doctor(doctorId) is JsonObject d)
                    {
                        string n = S(row, "SocialNetworkName").ToLowerInvariant();
                        string f = n.Contains("facebook") ? "FacebookUrl" : n.Contains("linkedin") ? "LinkedinUrl" : n.Contains("twitter") ? "TwitterUrl" : null;
                        if (f != null) { Set(d, f, S(row, "Url")); Db.Touch(d); }
                    }
                    saved++;
                }
                return saved > 0 ? Ok(0, "Social networks saved successfully") : Fail("Nothing to save");
            });
            DoctorList("Doctors/GetDoctorSocialNetworks", "docSocial", "DoctorID", "objDoctorSocialConnectsList");
            Map("Doctors/DeleteDoctorSocialConnects", q => DeleteRow(q, "docSocial", "DoctorSocialConnectsID")); // §13, not called

            // places of practice and their days
            Fix("docPractices", r =>
            {
                Set(r, "DocPracticeTypeName", MasterName("practiceTypes", I(r, "DocPracticeTypeId")));
                int h = I(r, "HosptialID");
                Set(r, "HospitalName", h == 0 || IsOthers("hospitals", h) ? S(r, "HospitalText") : MasterName("hospitals", h));
                if (I(r, "CountryID") > 0) Set(r, "CountryCode", CountryCode(I(r, "CountryID")));
            });
            Fix("docPracticeDays", r =>
            {
                var day = Master("days", I(r, "DayId"));
                Set(r, "DayNames", S(day, "DayNames")); Set(r, "DaySymbol", S(day, "DaySymbol"));
                Set(r, "Fromtime", Conv.Time(S(r, "Fromtime"))); Set(r, "Totime", Conv.Time(S(r, "Totime")));
            });
            Map("Doctors/SaveDoctorPlaceOfPractice", q =>
            {
                var v = From(q, "ObjDoctorPlaceOfPracticeList", "CountryID=CountryId|CountryID HosptialID=HosptialID|HospitalID");
                var row = Db.Put("docPractices", v, out bool created);
                int id = I(row, "DocplaceOfPracticeId");
                var days = q.Items("objDoctorPlaceofPracticeDaysList", "objDoctorPlaceOfPracticeDaysList").ToList();
                if (days.Count > 0 || created)
                {
                    foreach (var old in Db.Rows("docPracticeDays", x => I(x, "DocplaceOfPracticeId") == id).ToList()) Db.Remove("docPracticeDays", I(old, "DocplaceOfPracticeDaysId"));
                    foreach (var d in days.Where(d => d.I("DayId") > 0))
                        Db.Put("docPracticeDays", new JsonObject
                        {
                            ["DocplaceOfPracticeId"] = id, ["DayId"] = d.I("DayId"), ["Createdby"] = d.I("Createdby"), ["Updatedby"] = d.I("Updatedby"),
                            ["Fromtime"] = d.S("FromTime", "Fromtime"), ["Totime"] = d.S("ToTime", "Totime"),
                        });
                }
                return Ok(created ? id : 0, created ? "Place of practice saved successfully" : "Place of practice updated successfully");
            });
            Map("Doctors/GetDoctorPlaceOfPracticeDetails", q =>
            {
                int doctorId = q.I("DoctorID", "DoctorId");
                var places = Db.Rows("docPractices", p => I(p, "DoctorId") == doctorId).ToList();
                var ids = places.Select(p => I(p, "DocplaceOfPracticeId")).ToHashSet();
                var m = Model("DoctorDetailsModel").Fill("objDoctorPlaceOfPracticeList", places)
                    .Fill("objDoctorPlaceOfPracticeDaysList", Db.Rows("docPracticeDays", d => ids.Contains(I(d, "DocplaceOfPracticeId"))).OrderBy(d => I(d, "DayId")));
                if (places.Count > 0)
                    m.Fill("objPlaceofPracticeDeleteList", DeletedSince("docPractices", q.Since, p => I(p, "DoctorId") == doctorId).Select(p => With(p, ("POPracticeIsDeleted", true))));
                return m;
            });
            Map("Doctors/DeleteDoctorPlaceOfPractice", q => DeleteRow(q, "docPractices", "DocplaceOfPracticeId")); // §13, not called

            // hospitals the doctor practises at (used to pick the hospital of a prescription)
            Map("Doctors/GetDoctorHospitalList", q =>
            {
                int doctorId = q.I("DoctorId", "DoctorID");
                return Model("DoctorDetailsModel").Fill("objDoctorHospitalList", Db.Rows("docPractices", p => I(p, "DoctorId") == doctorId && S(p, "HospitalName") != "")
                    .Select(p => With(p, ("HospitalId", I(p, "HosptialID")))));
            });
        }
    }
}
