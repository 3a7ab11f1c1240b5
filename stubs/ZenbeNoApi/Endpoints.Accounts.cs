// Replacement for the ZenbeNo web API (the original server is gone): login / PIN / phone / OTP (api.md §1), master lists (§2), doctor-patient links (§4) and notifications (§11).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace ZenbeNoApi
{
    public static partial class Api
    {
        // ================================================================ §1 login / account / OTP

        /// <summary>The login row whose UserName/MobileNumber is the value, or whose HsUserID/UserID/DoctorID is it.</summary>
        static JsonObject UserBy(string entity)
        {
            if (string.IsNullOrEmpty(entity)) return null;
            return Db.Rows("users").FirstOrDefault(u => S(u, "UserName") == entity || S(u, "MobileNumber") == entity)
                ?? (int.TryParse(entity, out int id) && id > 0 && entity.Length < 10
                    ? Db.Rows("users").FirstOrDefault(u => I(u, "DoctorID") == id || I(u, "HsUserID") == id || I(u, "UserID") == id) : null);
        }

        static bool PhoneTaken(string phone, JsonObject except) =>
            Db.Rows("users").Any(u => u != except && (Last10(S(u, "UserName")) == Last10(phone) || Last10(S(u, "MobileNumber")) == Last10(phone)))
            || Db.Rows("patients").Any(p => Last10(S(p, "UserName")) == Last10(phone));

        static JsonObject LinkOf(int doctorId, int userId) =>
            Db.Rows("links").FirstOrDefault(l => I(l, "DoctorID") == doctorId && I(l, "UserID") == userId);

        static void MapAccounts()
        {
            Map("Doctors/GetHsUsers", q =>
            {
                string user = q.S("IN_UserName", "UserName"), pin = q.S("IN_Password", "Password");
                var row = Db.Rows("users").FirstOrDefault(u => user != "" && (S(u, "UserName") == user || S(u, "MobileNumber") == user) && S(u, "DecryptedPassword") == pin);
                var r = Model("LoginDetailModel");
                r["CheckStatus"] = row != null;
                if (row != null) r.Fill("objHsUsersList", new[] { row });
                else { r["IsSuccessful"] = false; r["ErrorMessage"] = "Invalid login ID or PIN"; }
                return r;
            });

            Map("Doctors/UpdateChangePin", q =>
            {
                var user = UserBy(q.S("EntityID", "UserName"));
                if (user == null) return Fail("No account with this login ID");
                if (S(user, "DecryptedPassword") != q.S("OldPassword")) return Fail("The old PIN is not correct");
                string pin = q.S("NewPassword");
                if (pin.Length != 4 || !pin.All(char.IsDigit)) return Fail("The new PIN must have 4 digits");
                Set(user, "Password", pin); Set(user, "DecryptedPassword", pin); Db.Touch(user);
                return Ok(0, "PIN changed successfully");
            });

            Map("Doctors/DocForgotPassword", q =>
            {
                var user = UserBy(q.S("Username", "UserName", "EntityID"));
                if (user == null) return Fail("No account with this login ID");
                Console.WriteLine($"[sms to {S(user, "MobileNumber")}] Your ZenbeNo PIN is {S(user, "DecryptedPassword")}");
                return Ok(0, "Your PIN has been sent to your registered mobile number");
            });

            Map("Doctors/UpdateDoctorChangePhoneNumber", q =>
            {
                var user = UserBy(q.S("EntityID", "DoctorID"));
                if (user == null) return Fail("No account found");
                if (q.Has("Password") && q.S("Password") != S(user, "DecryptedPassword")) return Fail("The PIN is not correct");
                string oldPhone = q.S("OldPhoneNumber"), newPhone = Digits(q.S("NewPhoneNumber"));
                if (oldPhone != "" && Last10(oldPhone) != Last10(S(user, "UserName")) && Last10(oldPhone) != Last10(S(user, "MobileNumber")))
                    return Fail("The old phone number does not match");
                if (newPhone.Length < 6 || newPhone.Length > 15) return Fail("Please enter a valid phone number");
                if (PhoneTaken(newPhone, user)) return Fail("This phone number is already registered");
                Set(user, "UserName", newPhone); Set(user, "MobileNumber", newPhone); Db.Touch(user);
                var doc = Doctor(I(user, "DoctorID"));
                if (doc != null)
                {
                    Set(doc, "MobileNumber", newPhone);
                    if (q.I("CountryID") > 0) { Set(doc, "CountryID", q.I("CountryID")); Set(doc, "CountryCode", CountryCode(q.I("CountryID"))); }
                    if (q.Has("Privacy")) Set(doc, "Privacy", PrivacyText(q));
                    Db.Touch(doc);
                }
                return Ok(0, "Phone number changed successfully");
            });

            Map("Doctors/SaveSendOtp", q =>
            {
                int doctorId = q.I("DoctorID", "DoctorId"), userId = q.I("UserID", "UserId");
                if (Patient(userId) == null) return Fail("Patient not found");
                if (Doctor(doctorId) == null) return Fail("Doctor not found");
                var link = Db.Get("links", q.I("MyDoctorsID"));
                if (link == null || I(link, "UserID") != userId) link = LinkOf(doctorId, userId);
                if (link != null && I(link, "ConnectionStatusID") == 1) return Fail("This patient is already connected with you");
                var v = link == null
                    ? new JsonObject
                    {
                        ["DoctorID"] = doctorId, ["UserID"] = userId, ["IsHS"] = q.B("IsHS"),
                        ["CommunicationOfferingTypeID"] = q.I("CommunicationOfferingTypeID"), ["CommunicationTypeID"] = q.I("CommunicationTypeID"),
                    }
                    : new JsonObject { ["MyDoctorsID"] = I(link, "MyDoctorsID") };
                v["ConnectionStatusID"] = 8; v["PatientStatus"] = true; v["OTP"] = NewOtp();
                var row = Db.Put("links", v);
                Console.WriteLine($"[sms to {S(Patient(userId), "ContactNumber")}] OTP to connect with {DoctorName(doctorId)}: {I(row, "OTP")}");
                return Ok(I(row, "MyDoctorsID"), "OTP sent to the patient's mobile number");
            });

            Map("Doctors/ResendOtp", q =>
            {
                var link = LinkOf(q.I("DoctorID", "DoctorId"), q.I("UserID", "UserId"));
                if (link == null || I(link, "ConnectionStatusID") != 8)
                    return new JsonObject { ["IsSuccessful"] = false, ["OTP"] = 0, ["ErrorMessage"] = "No OTP is pending for this patient" };
                Set(link, "OTP", NewOtp()); Db.Touch(link);
                Console.WriteLine($"[sms to {S(Patient(I(link, "UserID")), "ContactNumber")}] OTP: {I(link, "OTP")}");
                return new JsonObject { ["IsSuccessful"] = true, ["OTP"] = I(link, "OTP"), ["ErrorMessage"] = "", ["SuccessMessage"] = "OTP sent again" };
            });

            Map("Doctors/UpdateAddPatients", q =>
            {
                var link = LinkOf(q.I("DoctorID", "DoctorId"), q.I("UserID", "UserId"));
                if (link == null || I(link, "ConnectionStatusID") != 8 || I(link, "OTP") == 0) return Fail("No OTP was sent to this patient; please send an OTP first");
                if (q.S("Otp", "OTP") != I(link, "OTP").ToString()) return Fail("Invalid OTP. Please enter the OTP the patient received");
                Set(link, "ConnectionStatusID", 1); Set(link, "PatientStatus", true); Set(link, "OTP", 0); Db.Touch(link);
                return Ok(I(link, "MyDoctorsID"), "Patient added successfully");
            });
        }

        // ================================================================ §2 master lists

        static void MapMasters()
        {
            foreach (var m in new[]
            {
                "Master/GetCountryCodeMaster countryCodes objCountryCodeList", "Master/GetContactTypeMasterList contactTypes objContactTypeList",
                "Master/GetAddressTypeMasterList addressTypes objAddressTypeList", "Master/GetSpcializationMaster specializations objSpecializationMasterList",
                "Master/GetSocialNetworkMaster socialNetworks objSocialNetworkMasterList", "Hospital/GetHospitalNamesList hospitals objHospitalNamesList",
                "Master/GetDoctorPraticeMasters practiceTypes objDoctorPraticeTypeList", "Master/GetHealthCommentMaster healthComments objHealthCommentMasterList",
                "Master/GetUOMMaster uoms objUOMMasterList", "Master/GetGroupOfUOMMaster uomGroups objGroupUOMMasterList",
                "Master/GetAllergyMasterList allergies objAllergyMasterList", "Master/GetSeverityMasterList severities objSeverityMasterList",
                "Master/GetConsumptionMaster consumptions objConsumptionMasterList", "Master/GetMedicineFrequencyMaster frequencies objMedicineFrequencyMasterList",
                "Master/GetDosageUomMaster dosageUoms objDosageUomMasterList", "Master/GetRxTimingsMaster rxTimings objRxTimingsMasterList",
                "Master/GetRxTypeMaster rxTypes objRxTypeMasterList", "Master/GetDurationMaster durations objDurationMasterList",
                "Master/GetPowerUomMaster powerUoms objPowerUomMaster", "Master/GetTestMaster tests objTestMasterList",
                "Master/GetDiagnosticCenterMaster diagCentres objDiagnosticCenterMasterList",
                // declared in ApiConstants but not called (§13)
                "Master/GetGenderMasterList genders objGenderInfoList", "Master/GetTitleList titles objTitleMasterList",
                "Master/GetQualificationMaster qualifications objQualificationList", "Master/GetMedicineUomMaster medicineUoms objMedicineUOMMasterlist",
            })
            {
                var p = m.Split(' ');
                string table = p[1], list = p[2];
                // the full list every time: the app upserts by id, so this is the same as an answer filtered by the watermark
                Map(p[0], q => Model("AllMasterDataModel").Fill(list, Db.Rows(table).OrderBy(r => I(r, Schemas.Tables[table].Id))));
            }

            Map("MyMedicinePrescription/GetUserRxTimings", q =>
                Model("AllMasterDataModel").Fill("objUserRxTimingsList", Db.Rows("userRxTimings", t => I(t, "UserID") == q.I("UserID", "UserId"))));
            Fix("userRxTimings", t =>
            {
                Set(t, "RxTimingName", MasterName("rxTimings", I(t, "RxTimingID")));
                Set(t, "IsCustom", I(t, "RxTimingID") == CustomTimingId);
                Set(t, "UserRxTiming", Conv.Time(S(t, "UserRxTiming")));
                if (S(t, "UserRxTimingName") == "") Set(t, "UserRxTimingName", S(t, "RxTimingName"));
            });
        }

        // ================================================================ §4 patients (doctor <-> patient links)

        /// <summary>ConnectionStatusID values the app's pages use.</summary>
        const int Connected = 1, RequestToAccept = 2, Rejected = 7, WaitingForOtp = 8;

        /// <summary>The patient with the link's fields; UserName is the patient's name (the stored row keeps the login, the phone).</summary>
        static JsonObject LinkView(JsonObject link)
        {
            var p = Patient(I(link, "UserID"));
            return With(Merge(p, link), ("UserName", FullName(p)));
        }

        static JsonObject PatientsAnswer(int doctorId, long since, Func<JsonObject, bool> which)
        {
            var r = Model("PatientDetailsModel");
            var links = Db.Rows("links", l => I(l, "DoctorID") == doctorId && which(l)).OrderBy(l => I(l, "MyDoctorsID")).ToList();
            r.Fill("ObjUsersProfileList", links.Select(LinkView));
            // the app reads ObjUsersProfileList[0] whenever either list is non-empty: deletions go only with a non-empty list
            if (links.Count > 0)
                r.Fill("ObjDeleteDoctorList", DeletedSince("links", since, l => I(l, "DoctorID") == doctorId)
                    .Select(l => With(l, ("IsDeleted", true), ("ConnectionStausName", "Deleted"))));
            return r;
        }

        /// <summary>Applies a change to the link named by MyDoctorsID, or by DoctorID + UserID.</summary>
        static JsonObject LinkChange(Req q, Action<JsonObject> change, string message)
        {
            var link = Db.Get("links", q.I("MyDoctorsID")) ?? LinkOf(q.I("DoctorID", "DoctorId"), q.I("UserID", "UserId"));
            if (link == null) return Fail("This patient is not linked with you");
            change(link);
            Db.Touch(link);
            return Ok(0, message);
        }

        static JsonObject SearchByPhone(Req q)
        {
            string phone = Last10(q.S("UserName", "PhoneNumber", "MobileNumber", "ContactNumber"));
            int doctorId = q.I("DoctorID", "DoctorId");
            var r = Model("PatientDetailsModel");
            var found = Db.Rows("patients", p => phone.Length >= 4 && (Last10(S(p, "UserName")) == phone || Last10(S(p, "ContactNumber")) == phone)).ToList();
            r.Fill("ObjSearchPatientsList", found.Select(p =>
            {
                var link = LinkOf(doctorId, I(p, "UserID"));
                var v = Merge(p, link);
                if (link == null) foreach (var f in new[] { "MyDoctorsID", "ConnectionStatusID", "OTP", "CommunicationOfferingTypeID", "CommunicationTypeID" }) v[f] = 0;
                Set(v, "DoctorID", doctorId); Set(v, "CreatedBy", doctorId); Set(v, "MobileNumber", S(p, "ContactNumber")); Set(v, "UserName", FullName(p));
                Set(v, "PatientStatus", link != null && B(link, "PatientStatus"));
                return v;
            }));
            if (found.Count == 0) { r["IsSuccessful"] = false; r["ErrorMessage"] = "User does not exist"; }
            return r;
        }

        static JsonObject PatientProfileView(JsonObject p)
        {
            int u = I(p, "UserID");
            var bmi = Latest("bmi", "UserID", u, "DateOfMeasurement");
            var bp = Latest("bp", "UserID", u, "DateOfObservation");
            var sugar = Latest("diabetic", "UserId", u, "DateofObservation");
            var chol = Latest("cholesterol", "UserId", u, "DateofObservation");
            var v = Merge(p);
            Set(v, "PatientName", FullName(p));
            var dob = Conv.Date(S(p, "DOB"));
            if (dob != null) Set(v, "Age", ((int)((DateTime.Today - dob.Value).TotalDays / 365.25)).ToString());
            if (bmi != null)
                foreach (var f in new[] { "HeightUomId", "WeightUomId", "HeightUomName", "WeightUomName", "HeightUomSymbol", "WeightUomSymbol" }) v[f] = Fld(bmi, f)?.DeepClone();
            if (bmi != null) { Set(v, "Height", D(bmi, "Height")); Set(v, "weight", D(bmi, "Weight")); }
            Set(v, "BpInfo", bp == null ? "" : $"{D(bp, "Systolic"):0.##}/{D(bp, "Diastolic"):0.##} mmHg ({S(bp, "Category")})");
            Set(v, "DiabetiesInfo", sugar == null ? "" : $"Fasting {D(sugar, "FastingReading"):0.##} / PP {D(sugar, "PPReading"):0.##} mg/dL ({S(sugar, "Level")})");
            Set(v, "CholestrolInfo", chol == null ? "" : $"Total {D(chol, "TotaCholesterol"):0.##} mg/dL ({S(chol, "Range")})");
            return v;
        }

        static void MapPatients()
        {
            Fix("patients", p =>
            {
                Set(p, "GenderName", MasterName("genders", I(p, "GenderID")));
                if (I(p, "CountryId") > 0) Set(p, "CountryCode", CountryCode(I(p, "CountryId")));
                if (S(p, "UserName") == "") Set(p, "UserName", S(p, "ContactNumber"));
            });
            Map("Doctors/GetMyPatients", q => PatientsAnswer(q.I("DoctorID", "DoctorId"), q.Since, l => true));
            Map("Doctors/GetMyPatientsInActive", q => PatientsAnswer(q.I("DoctorID", "DoctorId"), q.Since, l => !B(l, "PatientStatus")));
            Map("Doctors/SearchPatientsByUserPhoneNumber", SearchByPhone);
            Map("Doctors/SearchPatientsByPhoneNumber", SearchByPhone); // §13, not called
            Map("Doctors/SearchPatients", SearchByPhone);              // §13, not called

            Map("Doctors/GetPatientProfile", q =>
            {
                var p = Patient(q.I("UserId", "UserID"));
                return Model("PatientDetailsModel").Fill("ObjPatientProfieList", p == null ? new JsonObject[0] : new[] { PatientProfileView(p) });
            });

            Map("Doctors/UpdatePatientConnectionStatusByDoctorID", q => LinkChange(q, l =>
            { Set(l, "ConnectionStatusID", Connected); Set(l, "PatientStatus", true); Set(l, "OTP", 0); }, "Patient connected successfully"));
            Map("Doctors/UpdatePatientStatus", q => LinkChange(q, l => Set(l, "PatientStatus", false), "Patient archived successfully"));
            Map("Doctors/UpdatePatientStatusToRejected", q => LinkChange(q, l =>
            { Set(l, "ConnectionStatusID", Rejected); Set(l, "PatientStatus", false); Set(l, "OTP", 0); }, "Patient request rejected"));
            Map("Doctors/UpdateArchiveToActiveByDoctorId", q => LinkChange(q, l => Set(l, "PatientStatus", true), "Patient re-activated successfully"));
            Map("Doctors/DeletePatientByDoctorID", q =>
            {
                var link = Db.Get("links", q.I("MyDoctorsID")) ?? LinkOf(q.I("DoctorID"), q.I("UserID"));
                return link != null && Db.Remove("links", I(link, "MyDoctorsID")) ? Ok(0, "Patient removed successfully") : Fail("This patient is not linked with you");
            });

            Map("Doctors/CheckPatientProfileCount", q =>
            {
                int u = q.I("UserID", "UserId"), doctorId = q.I("DoctorID", "DoctorId");
                JsonArray Changed(string table, string userField, string watermark, Func<JsonObject, bool> extra = null)
                {
                    long since = Conv.WatermarkTicks(q.S(watermark));
                    string idf = Schemas.Tables[table].Id;
                    return new JsonArray(Db.All(table).Where(r => I(r, userField) == u && Ts(r) > since && (extra == null || extra(r)))
                        .Select(r => (JsonNode)new JsonObject { [idf] = I(r, idf), ["IsDeleted"] = B(r, "_del") }).ToArray());
                }
                return new JsonObject
                {
                    ["IsSuccessful"] = true, ["ErrorMessage"] = "",
                    ["ObjReport"] = Changed("reports", "UserId", "ReportRefreshDateTime"),
                    ["ObjPrescription"] = Changed("prescriptions", "UserId", "PrescriptionRefreshDateTime"),
                    ["ObjMedicine"] = Changed("medicines", "UserId", "MedicineRefreshDateTime"),
                    ["ObjThread"] = Changed("threads", "UserId", "ThreadRefreshDateTime", t => I(t, "DoctorID") == doctorId),
                    ["ObjFAI"] = Changed("fai", "UserId", "FAIRefreshDateTime"),
                };
            });
        }

        // ================================================================ §11 notifications

        static void MapNotifications()
        {
            Map("Doctors/GetDoctorNotifyCountList", q =>
            {
                int doctorId = q.I("DoctorID", "DoctorId");
                long since = q.Since;
                var links = Db.Rows("notifyLinks", n => I(n, "doctorid") == doctorId).ToList();
                var threads = Db.Rows("notifyThreads", n => I(n, "DoctorId") == doctorId).ToList();
                // every post must have a thread entry with the same PostId (the app indexes it)
                var posts = Db.Rows("notifyPosts", n => threads.Any(t => I(t, "PostId") == I(n, "PostId"))).ToList();
                var r = Model("GetNotifyListresponse");
                r["RefreshDateTime"] = now;
                r["CountValue"] = links.Concat(threads).Concat(posts).Count(n => Ts(n) > since);
                if (!q.S("Type").Equals("Count", StringComparison.OrdinalIgnoreCase))
                    r.Fill("ObjNotifyMyDoctorsList", links).Fill("objNotifyThreadList", threads).Fill("objNotifyPostList", posts);
                return r;
            });
        }
    }
}
