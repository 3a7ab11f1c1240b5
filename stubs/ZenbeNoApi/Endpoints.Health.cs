// Replacement for the ZenbeNo web API (the original server is gone): a patient's health readings (api.md §5) and medicines, schedules and Rx timings (§6).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace ZenbeNoApi
{
    public static partial class Api
    {
        const string Green = "#4CAF50", Yellow = "#CDDC39", Amber = "#FFC107", Orange = "#FF9800", Red = "#F44336", Blue = "#2196F3";

        static IEnumerable<JsonObject> History(string table, string userField, int userId, string dateField) =>
            Db.Rows(table, r => I(r, userField) == userId)
              .OrderByDescending(r => Conv.Date(S(r, dateField)) ?? DateTime.MinValue).ThenByDescending(r => I(r, Schemas.Tables[table].Id));

        static JsonObject Latest(string table, string userField, int userId, string dateField) => History(table, userField, userId, dateField).FirstOrDefault();

        /// <summary>Get (latest reading), history (all readings) and save of one kind of reading.</summary>
        static void Reading(string get, string history, string save, string table, string userField, string dateField, string list, string historyList,
            Func<Req, string> validate)
        {
            Map(get, q =>
            {
                var last = Latest(table, userField, q.I("UserID", "UserId"), dateField);
                return Model("PatientHealthDetailModel").Fill(list, last == null ? new JsonObject[0] : new[] { last });
            });
            Map(history, q => Model("PatientHealthDetailModel").Fill(historyList, History(table, userField, q.I("UserID", "UserId"), dateField)));
            Map(save, q =>
            {
                if (Patient(q.I("UserID", "UserId")) == null) return Fail("Patient not found");
                string error = validate(q);
                return error != null ? Fail(error) : SaveRow(q, table, alwaysId: true);
            });
        }

        static string Comment(JsonObject r) => I(r, "CommentID") > 0 ? MasterName("healthComments", I(r, "CommentID")) : S(r, "Comments");

        static void MapHealth()
        {
            // BMI: computed from height and weight in the UOMs' standard units (cm, kg)
            Fix("bmi", r =>
            {
                if (I(r, "HeightUomId") == 0) Set(r, "HeightUomId", 13);
                if (I(r, "WeightUomId") == 0) Set(r, "WeightUomId", 3);
                var hu = Master("uoms", I(r, "HeightUomId"));
                var wu = Master("uoms", I(r, "WeightUomId"));
                Set(r, "HeightUomName", S(hu, "UnitsOfMeasurementName")); Set(r, "HeightUomSymbol", S(hu, "UOMSymbol"));
                Set(r, "WeightUomName", S(wu, "UnitsOfMeasurementName")); Set(r, "WeightUomSymbol", S(wu, "UOMSymbol"));
                decimal cm = D(r, "Height") * (hu == null ? 1 : D(hu, "ConversionFactor")), kg = D(r, "Weight") * (wu == null ? 1 : D(wu, "ConversionFactor"));
                if (cm <= 0 || kg <= 0) return;
                decimal bmi = Math.Round(kg / (cm / 100m * (cm / 100m)), 1);
                var (cat, risk, colour) = bmi < 18.5m ? ("Underweight", "Low (but risk of other clinical problems increased)", Blue)
                    : bmi < 25m ? ("Normal weight", "Average", Green)
                    : bmi < 30m ? ("Overweight", "Increased", Amber)
                    : bmi < 35m ? ("Obese class I", "Moderate", Orange)
                    : bmi < 40m ? ("Obese class II", "Severe", Red) : ("Obese class III", "Very severe", Red);
                Set(r, "BMIValue", bmi); Set(r, "WeightCategory", cat); Set(r, "AssociatedHealthRisk", risk); Set(r, "ColourCodes", colour);
            });
            Reading("User/GetBMIInfo", "User/GetBMIHistroyInfo", "User/SaveBMIInfo", "bmi", "UserID", "DateOfMeasurement", "objBMIINfoList", "ObjBMIHistoryInfoList",
                q => q.D("Height") <= 0 || q.D("Weight") <= 0 ? "Please enter a valid height and weight" : null);

            Fix("bp", r =>
            {
                decimal sys = D(r, "Systolic"), dia = D(r, "Diastolic");
                var (cat, colour, level) = sys >= 180 ? ("Hypertensive crisis", Red, 6) : sys >= 140 ? ("High BP stage 2", Orange, 5) : sys >= 130 ? ("High BP stage 1", Amber, 4)
                    : sys >= 120 ? ("Elevated", Yellow, 3) : sys >= 90 ? ("Normal", Green, 2) : ("Low", Blue, 1);
                var (dcat, dcolour) = dia >= 120 ? ("Hypertensive crisis", Red) : dia >= 90 ? ("High BP stage 2", Orange) : dia >= 80 ? ("High BP stage 1", Amber)
                    : dia >= 60 ? ("Normal", Green) : ("Low", Blue);
                Set(r, "Category", cat); Set(r, "ColourCodes", colour); Set(r, "BloodPressureMasterID", level);
                Set(r, "DiastolicCategory", dcat); Set(r, "DiastolicColourCodes", dcolour);
                if (I(r, "BPcategoryID") == 0) Set(r, "BPcategoryID", 1);
                Set(r, "BPcategoryName", I(r, "BPcategoryID") == 2 ? "After exercise" : "Resting");
                Set(r, "Comments", Comment(r));
            });
            Reading("User/GetBPinfo", "User/GetBPHistoryInfo", "User/SaveBPinfo", "bp", "UserID", "DateOfObservation", "objBPinfoList", "ObjBPHistoryInfoList",
                q => q.D("Systolic") <= 0 || q.D("Diastolic") <= 0 ? "Please enter valid systolic and diastolic values" : null);

            Fix("diabetic", r =>
            {
                decimal f = D(r, "FastingReading"), pp = D(r, "PPReading");
                var (level, risk, colour, id) = f <= 0 ? ("", "", "", 0) : f < 70 ? ("Low", "Hypoglycaemia", Blue, 1) : f < 100 ? ("Normal", "Low", Green, 2)
                    : f < 126 ? ("Prediabetes", "Medium", Amber, 3) : ("Diabetes", "High", Red, 4);
                var (plevel, prisk, pcolour) = pp <= 0 ? ("", "", "") : pp < 140 ? ("Normal", "Low", Green) : pp < 200 ? ("Prediabetes", "Medium", Amber) : ("Diabetes", "High", Red);
                Set(r, "Level", level); Set(r, "Risk", risk); Set(r, "ColorCodes", colour); Set(r, "DiabeticReadingID", id);
                Set(r, "PPLevel", plevel); Set(r, "PPRisk", prisk); Set(r, "PPColorCodes", pcolour);
                if (I(r, "ProcedureId") == 0) Set(r, "ProcedureId", 1);
                if (I(r, "DiabeticTypeId") == 0) Set(r, "DiabeticTypeId", 1);
                Set(r, "ProcedureName", I(r, "ProcedureId") == 2 ? "Laboratory test" : "Glucometer");
                Set(r, "DiabeticTypeName", I(r, "DiabeticTypeId") == 2 ? "Random" : "Fasting and post-prandial");
                Set(r, "Comments", Comment(r));
            });
            Reading("User/GetDiabeticInfo", "User/GetDiabeticHistoryInfo", "User/SaveDiabeticInfo", "diabetic", "UserId", "DateofObservation", "objDiabeticInfoList", "ObjDiabeticHistoryInfoList",
                q => q.D("FastingReading") <= 0 && q.D("PPReading") <= 0 && q.D("RandomReading") <= 0 ? "Please enter a blood sugar reading" : null);

            Fix("cholesterol", r =>
            {
                decimal hdl = D(r, "HDLCholesterol"), ldl = D(r, "LDlCholesterol"), tg = D(r, "TriglycerIdes"), total = D(r, "TotaCholesterol");
                if (total <= 0) Set(r, "TotaCholesterol", total = Math.Round(hdl + ldl + tg / 5m, 0));
                var (range, colour, id) = total < 200 ? ("Desirable", Green, 1) : total < 240 ? ("Borderline high", Amber, 2) : ("High", Red, 3);
                var (hr, hc, hid) = hdl <= 0 ? ("", "", 0) : hdl < 40 ? ("Low", Red, 1) : hdl < 60 ? ("Normal", Amber, 2) : ("Good", Green, 3);
                var (lr, lc, lid) = ldl <= 0 ? ("", "", 0) : ldl < 100 ? ("Optimal", Green, 1) : ldl < 130 ? ("Near optimal", Yellow, 2) : ldl < 160 ? ("Borderline high", Amber, 3)
                    : ldl < 190 ? ("High", Orange, 4) : ("Very high", Red, 5);
                var (tr, tc, tid) = tg <= 0 ? ("", "", 0) : tg < 150 ? ("Normal", Green, 1) : tg < 200 ? ("Borderline high", Amber, 2) : tg < 500 ? ("High", Orange, 3) : ("Very high", Red, 4);
                Set(r, "Range", range); Set(r, "ColorCodes", colour); Set(r, "CholesterolReadingID", id);
                Set(r, "HDLRange", hr); Set(r, "HDLColorCodes", hc); Set(r, "CholestorolHDLID", hid);
                Set(r, "LDLRange", lr); Set(r, "LDLColorCodes", lc); Set(r, "CholestorolLDLID", lid);
                Set(r, "TGRange", tr); Set(r, "TGColorCodes", tc); Set(r, "CholestorolTGID", tid);
                if (I(r, "CholesterolId") == 0) Set(r, "CholesterolId", 1);
                Set(r, "CholesterolName", "Lipid profile");
            });
            Reading("User/GetCholesterolInfo", "User/GetCholesterolHistoryInfo", "User/SaveCholesterolInfo", "cholesterol", "UserId", "DateofObservation", "objCholesterolInfoList", "ObjCholesterolHistoryInfoList",
                q => q.D("HDLCholesterol") <= 0 && q.D("LDlCholesterol") <= 0 && q.D("TriglycerIdes") <= 0 && q.D("TotaCholesterol") <= 0 ? "Please enter the cholesterol values" : null);

            // allergies: the app only stores them when objUserHabitsList is non-empty, so the user's habits go along
            Fix("userAllergies", r => { Set(r, "AllergyName", MasterName("allergies", I(r, "AllergyId"))); Set(r, "SeverityName", MasterName("severities", I(r, "SeverityId"))); });
            Map("User/GetAllergiesInfo", q =>
            {
                int u = q.I("UserID", "UserId");
                return Model("PatientHealthDetailModel").Fill("objAllergiesInfoList", History("userAllergies", "UserId", u, "FirstObservedDate"))
                    .Fill("objUserHabitsList", Db.Rows("habits", h => I(h, "UserID") == u));
            });
            Map("User/SaveAllergiesInfo", q =>
                Patient(q.I("UserId", "UserID")) == null ? Fail("Patient not found") : q.I("AllergyId") <= 0 ? Fail("Please select an allergy") : SaveRow(q, "userAllergies", alwaysId: true));

            // habits: one row per patient (the app always sends HabitsID 1)
            Fix("habits", r => Set(r, "ConsumptionName", I(r, "ConsumptionId") > 0 ? MasterName("consumptions", I(r, "ConsumptionId")) : ""));
            Map("User/GetUserHabits", q => Model("PatientHealthDetailModel").Fill("objUserHabitsList", Db.Rows("habits", h => I(h, "UserID") == q.I("UserID", "UserId"))));
            Map("User/SaveHabits", q =>
            {
                int u = q.I("UserId", "UserID");
                if (Patient(u) == null) return Fail("Patient not found");
                return SaveRow(q, "habits", "", v => v["HabitsID"] = I(Db.Rows("habits", h => I(h, "UserID") == u).FirstOrDefault(), "HabitsID"), alwaysId: true);
            });
        }

        // ================================================================ §6 medicines, schedules, Rx timings

        const int CustomTimingId = 8;

        static string MedicineStatusName(int statusId) => statusId == 3 ? "Discontinued" : statusId == 6 ? "Changed" : statusId == 1 ? "Active" : "Inactive";

        static JsonObject MedicineView(JsonObject m) =>
            With(m, ("TimingsName", string.Join(", ", Db.Rows("medTimings", t => I(t, "MyRxRegularId") == I(m, "MyRxRegularId")).Select(t => S(t, "RxTimingName")))));

        /// <summary>The time of a timing for a patient: their own time for it if they set one, else the master's.</summary>
        static (string Name, string Time) TimingOf(int userId, int rxTimingId, bool custom)
        {
            if (custom)
            {
                var own = Db.Get("userRxTimings", rxTimingId);
                return (S(own, "UserRxTimingName"), Conv.Time(S(own, "UserRxTiming")));
            }
            var master = Master("rxTimings", rxTimingId);
            var mine = Db.Rows("userRxTimings", t => I(t, "UserID") == userId && I(t, "RxTimingID") == rxTimingId).FirstOrDefault();
            return (S(master, "RxTimingName"), mine != null ? Conv.Time(S(mine, "UserRxTiming")) : Conv.Time(S(master, "RxMasterTime")));
        }

        /// <summary>Makes the schedule rows of one patient and day (one per active medicine and timing), once; drops untaken ones whose medicine or timing is gone.</summary>
        static void EnsureSchedules(int userId, DateTime day)
        {
            string dayText = Conv.Day(day);
            foreach (var s in Db.Rows("schedules", s => I(s, "UserId") == userId && S(s, "MedicineScheduleDate") == dayText).ToList())
            {
                var m = Db.Get("medicines", I(s, "MyRxRegularId"));
                if ((m == null || I(m, "StatusID") != 1 || Db.Get("medTimings", I(s, "MyRxTimingsID")) == null) && S(s, "MedicineStatus") == "" && day >= DateTime.Today)
                    Db.Remove("schedules", I(s, "MedicineScheduleId"));
            }
            foreach (var m in Db.Rows("medicines", m => I(m, "UserId") == userId && I(m, "StatusID") == 1 && !B(m, "IsSos")).ToList())
            {
                var start = Conv.Date(S(m, "MedicineStartDate"));
                var end = Conv.Date(S(m, "MedicineEndDate"));
                if (start == null || day < start.Value.Date || (end != null && day > end.Value.Date)) continue;
                int period = Math.Max(1, I(Master("frequencies", I(m, "MedicineFrequencyId")), "MedicineFrequencyPeriod"));
                if ((day - start.Value.Date).Days % period != 0) continue;
                foreach (var t in Db.Rows("medTimings", t => I(t, "MyRxRegularId") == I(m, "MyRxRegularId")).ToList())
                {
                    if (Db.Rows("schedules").Any(s => I(s, "MyRxTimingsID") == I(t, "MyRxTimingsId") && S(s, "MedicineScheduleDate") == dayText)) continue;
                    Db.Put("schedules", new JsonObject
                    {
                        ["UserId"] = userId, ["MyMedicineId"] = I(m, "MyMedicineId"), ["MyRxRegularId"] = I(m, "MyRxRegularId"), ["ScheduleId"] = I(m, "ScheduleId"),
                        ["MyRxTimingsID"] = I(t, "MyRxTimingsId"), ["RxTimingId"] = I(t, "RxTimingId"), ["RxTimingName"] = S(t, "RxTimingName"),
                        ["MedicineScheduleDate"] = dayText, ["MedicineScheduleTime"] = S(t, "RxTime"),
                        ["MedicineName"] = S(m, "MedicineName"), ["Medicinetype"] = I(m, "RxTypeId"), ["MedicinetypeId"] = I(m, "RxTypeId"),
                        ["MedicineTypeName"] = S(m, "RxTypeName"), ["RxTypeName"] = S(m, "RxTypeName"), ["RxTypeSymbol"] = S(m, "RxTypeSymbol"),
                        ["Powered"] = D(m, "PowerValue"), ["PowerValue"] = D(m, "PowerValue"), ["PowerUomId"] = I(m, "PowerUomId"), ["PowerUOMName"] = S(m, "PowerUomName"),
                        ["Dosage"] = D(m, "Dosage"), ["DosageuomId"] = I(m, "DosageuomId"), ["DosageUOMname"] = S(m, "DosageUOMname"),
                        ["TotalDosage"] = $"{D(m, "Dosage"):0.##} {S(m, "DosageUOMname")}".Trim(),
                        ["StatusID"] = 1, ["MedicineStatus"] = "", ["MedicineStatusname"] = "Active", ["MedicineStatusDateTime"] = "", ["StatusDateTime"] = "",
                        ["MedicineImagename"] = S(m, "MedicineImageName"), ["MedicineImageURL"] = S(m, "MedicineImageName") == "" ? "" : BlobUrl(S(m, "MedicineImageName")),
                        ["MedicineThumbNailBytes"] = S(m, "MedicinePhotoThumbnailBytes"), ["CreatedBy"] = I(m, "CreatedBy"),
                    });
                }
            }
        }

        static JsonObject SetScheduleStatus(IEnumerable<JsonObject> rows, string status, string name)
        {
            var list = rows.Where(s => S(s, "MedicineStatus") == "").ToList();
            foreach (var s in list) { Set(s, "MedicineStatus", status); Set(s, "MedicineStatusname", name); Set(s, "MedicineStatusDateTime", Stamp()); Set(s, "StatusDateTime", Stamp()); Db.Touch(s); }
            return list.Count > 0 ? Ok(0, $"{list.Count} scheduled medicine(s) marked {name.ToLowerInvariant()}") : Fail("No pending scheduled medicine for that day");
        }

        /// <summary>The patient's timings (objMyRxTimingsList rows) that use a given own/master timing.</summary>
        static List<JsonObject> TimingUsers(int userId, int userRxTimingsId, int rxTimingId)
        {
            var own = Db.Get("userRxTimings", userRxTimingsId);
            bool custom = own != null && I(own, "RxTimingID") == CustomTimingId;
            return Db.Rows("medTimings", t => I(t, "UserId") == userId && (custom ? B(t, "IsCustom") && I(t, "RxTimingId") == userRxTimingsId : !B(t, "IsCustom") && I(t, "RxTimingId") == rxTimingId)
                && Db.Get("medicines", I(t, "MyRxRegularId")) is JsonObject m && I(m, "StatusID") == 1).ToList();
        }

        /// <summary>Saves objUpdateMedicineSchedulesList (a patient's own times); an own time for a master timing replaces the earlier one.
        /// retime: also moves the untaken schedule rows from today on.</summary>
        static int SaveUserTimings(Req q, bool retime)
        {
            int n = 0;
            foreach (var it in q.Items("objUpdateMedicineSchedulesList"))
            {
                var v = From(it, "ObjUserRxTimingsList");
                int u = it.I("UserID", "UserId"), rx = it.I("RxTimingID");
                if (I(v, "UserRxTimingsID") == 0 && rx != CustomTimingId)
                    v["UserRxTimingsID"] = I(Db.Rows("userRxTimings", t => I(t, "UserID") == u && I(t, "RxTimingID") == rx).FirstOrDefault(), "UserRxTimingsID");
                v["IsEdit"] = true;
                var row = Db.Put("userRxTimings", v);
                foreach (var t in TimingUsers(u, I(row, "UserRxTimingsID"), I(row, "RxTimingID")))
                {
                    Db.Put("medTimings", new JsonObject { ["MyRxTimingsId"] = I(t, "MyRxTimingsId") });
                    if (retime)
                        foreach (var s in Db.Rows("schedules", s => I(s, "MyRxTimingsID") == I(t, "MyRxTimingsId") && S(s, "MedicineStatus") == ""
                                 && (Conv.Date(S(s, "MedicineScheduleDate")) ?? DateTime.MinValue) >= DateTime.Today).ToList())
                        { Set(s, "MedicineScheduleTime", S(t, "RxTime")); Set(s, "RxTimingName", S(t, "RxTimingName")); Db.Touch(s); }
                }
                n++;
            }
            return n;
        }

        static void MapMedicines()
        {
            Fix("medicines", m =>
            {
                var type = Master("rxTypes", I(m, "RxTypeId"));
                Set(m, "RxTypeName", S(type, "RxTypeName")); Set(m, "RxTypeSymbol", S(type, "RxTypeSymbol"));
                Set(m, "PowerUomName", MasterName("powerUoms", I(m, "PowerUomId")));
                Set(m, "DosageUOMname", MasterName("dosageUoms", I(m, "DosageuomId")));
                Set(m, "DurationUomName", MasterName("durations", I(m, "DurationUomId")));
                Set(m, "MedicineFrequencyName", MasterName("frequencies", I(m, "MedicineFrequencyId")));
                if (I(m, "StatusID") == 0) Set(m, "StatusID", 1);
                Set(m, "MedicineStatusname", MedicineStatusName(I(m, "StatusID")));
                Set(m, "ModeOfType", B(m, "IsSos") ? "SOS" : "Regular");
                if (S(m, "MedicineStartDate") == "") Set(m, "MedicineStartDate", Conv.Day(DateTime.Today));
                var start = Conv.Date(S(m, "MedicineStartDate"));
                int days = I(m, "Duration") * Math.Max(1, I(Master("durations", I(m, "DurationUomId")), "NoOfDays"));
                if (start != null && days > 0) Set(m, "MedicineEndDate", Conv.Day(start.Value.AddDays(days - 1)));
                if (S(m, "StatusDateTime") == "") Set(m, "StatusDateTime", Conv.Stamp(DateTime.Now));
            });
            Fix("medTimings", t =>
            {
                var (name, time) = TimingOf(I(t, "UserId"), I(t, "RxTimingId"), B(t, "IsCustom"));
                Set(t, "RxTimingName", name); Set(t, "RxTime", time);
            });

            Map("MyMedicinePrescription/GetMedicineSchedule", q =>
            {
                int u = q.I("UserId", "UserID");
                var day = (Conv.Date(q.S("MedicineScheduleDate")) ?? DateTime.Today).Date;
                EnsureSchedules(u, day);
                return Model("MedScheduleListModel").Fill("objmedicineschedulelist", Db.Rows("schedules", s => I(s, "UserId") == u && S(s, "MedicineScheduleDate") == Conv.Day(day))
                    .OrderBy(s => S(s, "MedicineScheduleTime")).ThenBy(s => I(s, "MedicineScheduleId")));
            });

            Map("MyMedicinePrescription/SkipScheduledMedicine", q =>
            {
                var m = Db.Get("medicines", q.I("MyRxRegularId"));
                if (m == null) return Fail("Medicine not found");
                var day = (Conv.Date(q.S("MedicineScheduleDate")) ?? DateTime.Today).Date;
                EnsureSchedules(I(m, "UserId"), day);
                return SetScheduleStatus(Db.Rows("schedules", s => I(s, "MyRxRegularId") == I(m, "MyRxRegularId") && S(s, "MedicineScheduleDate") == Conv.Day(day)), "Skip", "Skipped");
            });

            Func<string, string, Func<Req, JsonNode>> allOfDay = (status, name) => q =>
            {
                int u = q.I("UserId", "UserID");
                var day = (Conv.Date(q.S("MedicineScheduleDate")) ?? DateTime.Today).Date;
                EnsureSchedules(u, day);
                return SetScheduleStatus(Db.Rows("schedules", s => I(s, "UserId") == u && S(s, "MedicineScheduleDate") == Conv.Day(day)), status, name);
            };
            Map("MyMedicinePrescription/UpdateAllMedicineScheduleStatusAsTaken", allOfDay("Taken", "Taken"));
            Map("MyMedicinePrescription/UpdateAllMedicineScheduleStatusToSkip", allOfDay("Skip", "Skipped")); // §13, not called

            Map("MyMedicinePrescription/SaveMedicinebyScheduleID", q =>
            {
                int prescription = q.I("MyMedicineId", "MyMedicineID"), schedule = q.I("ScheduleId");
                int first = 0;
                foreach (var it in q.Items("objMyRxRegularRxSosList"))
                {
                    int u = it.I("UserId", "UserID");
                    if (Patient(u) == null) return Fail("Patient not found");
                    if (it.S("MedicineName") == "") return Fail("Please enter the medicine name");
                    var v = From(it, "ObjPatientsRxRegularRxSosList");
                    foreach (var f in new[] { "ByteStream", "MedicineImageBytes", "TimingsName", "MedicineEndDate" }) v.Remove(f);
                    if (I(v, "MyMedicineId") == 0) v["MyMedicineId"] = prescription;
                    var old = Db.Get("medicines", I(v, "MyRxRegularId"));
                    v["ScheduleId"] = old != null ? I(old, "ScheduleId") : schedule > 0 ? schedule : (schedule = Db.NewId());
                    string photo = it.S("ByteStream");
                    if (photo != "") { v["MedicineImageName"] = Db.SaveBlob(photo, "jpg"); v["MedicinePhotoThumbnailBytes"] = photo; }
                    var row = Db.Put("medicines", v);
                    int id = I(row, "MyRxRegularId");
                    if (first == 0) first = id;
                    var timings = it.Items("objMyRxTimingsList").ToList();
                    if (timings.Count > 0 || old == null)
                    {
                        foreach (var t in Db.Rows("medTimings", t => I(t, "MyRxRegularId") == id).ToList()) Db.Remove("medTimings", I(t, "MyRxTimingsId"));
                        foreach (var t in timings)
                            Db.Put("medTimings", new JsonObject
                            {
                                ["RxTimingId"] = t.I("RxTimingId", "RxTimingID"), ["IsCustom"] = t.B("IsCustom"), ["TimingsName"] = t.S("TimingsName"),
                                ["MyRxRegularId"] = id, ["MyMedicineId"] = I(row, "MyMedicineId"), ["UserId"] = u, ["ScheduleId"] = I(row, "ScheduleId"),
                                ["CreatedBy"] = it.I("CreatedBy"), ["UpdatedBy"] = t.I("UpdatedBy"),
                            });
                    }
                    if (old != null) // the untaken rows from today on are made again from the new details
                        foreach (var s in Db.Rows("schedules", s => I(s, "MyRxRegularId") == id && S(s, "MedicineStatus") == ""
                                 && (Conv.Date(S(s, "MedicineScheduleDate")) ?? DateTime.MinValue) >= DateTime.Today).ToList())
                            Db.Remove("schedules", I(s, "MedicineScheduleId"));
                }
                return first > 0 ? Ok(first, "Medicine saved successfully") : Fail("No medicine to save");
            });

            Map("MyMedicinePrescription/SaveUserMultiRxTimings", q => SaveUserTimings(q, false) > 0 ? Ok(0, "Timing saved successfully") : Fail("No timing to save"));
            Map("MyMedicinePrescription/CheckMedicineSchedulesForUser", q =>
            {
                foreach (var it in q.Items("objUpdateMedicineSchedulesList"))
                {
                    int u = it.I("UserID", "UserId");
                    var users = TimingUsers(u, it.I("UserRxTimingsID"), it.I("RxTimingID"));
                    if (users.Count > 0 && users.Any(t => S(t, "RxTime") != Conv.Time(it.S("UserRxTiming"))))
                        return Ok(0, "Schedules Exist");
                }
                SaveUserTimings(q, true);
                return Ok(0, "Time has changed");
            });
            Map("MyMedicinePrescription/UpdateMedicineSchedule", q => SaveUserTimings(q, true) > 0 ? Ok(0, "Schedules updated successfully") : Fail("No timing to save"));
        }
    }
}
