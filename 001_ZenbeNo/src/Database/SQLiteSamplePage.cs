/*
 * Opens the app's SQLite database through a connection supplied by the platform and makes sure
 * each table type listed in the constructor exists before other code uses that connection. The
 * constructor does this synchronously, blocking on each CreateTableAsync call in turn, and then
 * shares the same connection through DBConnection. Errors in either stage are caught and only
 * their message is read, so constructing the object never throws.
 */
using System;
using SQLite;
using Xamarin.Forms;
using ZenbeNo.Services.DataBase.MasterTables;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.Database
{
   /// <summary>
   /// Holds one shared async connection for table setup and for later callers; any instance created
   /// after the first repeats the table checks.
   /// </summary>
   public class SQLiteSamplePage 
    {
        /// <summary>
        /// Assigned once in the constructor; stays null if the platform connection cannot be
        /// obtained.
        /// </summary>
        readonly SQLiteAsyncConnection _sqLiteConnection;

        /// <summary>
        /// Blocks the calling thread until every table check finishes, so building this object on
        /// the UI thread pauses the UI for the whole list.
        /// </summary>
        public SQLiteSamplePage()
        {
            try
            {
                // DependencyService resolves the platform's registered ISQLite implementation. If
                // none is registered, Get returns null, the GetConnection call throws, the outer
                // catch handles it, and the field stays null.
                _sqLiteConnection = DependencyService.Get<ISQLite>().GetConnection();
                // A separate inner try keeps a table creation failure apart from a connection
                // failure; in both cases the connection field keeps whatever value it already had.
                try
                {
                    // sqlite-net creates each table only if it is missing and otherwise adds any
                    // new columns from the mapped class, so running this list again on an existing
                    // database keeps stored rows. The calls run strictly in order because Wait
                    // blocks until each one completes; if, for example, the third call throws, the
                    // tables after it are not attempted in this run.
                    _sqLiteConnection.CreateTableAsync<doctorlogindetails>().Wait();
                    _sqLiteConnection.CreateTableAsync<lastrefreshapi>().Wait();
                    _sqLiteConnection.CreateTableAsync<doctoraddressdetails>().Wait();
                    _sqLiteConnection.CreateTableAsync<doctorcontactdetails>().Wait();
                    _sqLiteConnection.CreateTableAsync<doctorexperiencedetails>().Wait();
                    _sqLiteConnection.CreateTableAsync<doctorprofiledetails>().Wait();
                    _sqLiteConnection.CreateTableAsync<doctorsocialnetworks>().Wait();
                    _sqLiteConnection.CreateTableAsync<doctorspecializationdetails>().Wait();
                    _sqLiteConnection.CreateTableAsync<doctorqualificationdetails>().Wait();
                    _sqLiteConnection.CreateTableAsync<doctorhospassocdetails>().Wait();
                    _sqLiteConnection.CreateTableAsync<countrycodemasters>().Wait();
                    _sqLiteConnection.CreateTableAsync<gendermasters>().Wait();
                    _sqLiteConnection.CreateTableAsync<titlemasters>().Wait();
                    _sqLiteConnection.CreateTableAsync<contacttypemasters>().Wait();
                    _sqLiteConnection.CreateTableAsync<doctormasters>().Wait();
                    _sqLiteConnection.CreateTableAsync<qualificationmaster>().Wait();
                    _sqLiteConnection.CreateTableAsync<specializationmasters>().Wait();
                    _sqLiteConnection.CreateTableAsync<socialnetworkmasters>().Wait();
					// The list continues with the same pattern; adding a new mapped table type
					// means adding one more blocking call here.
					_sqLiteConnection.CreateTableAsync<patientslist>().Wait();
					_sqLiteConnection.CreateTableAsync<patientprofiledetails>().Wait();
					_sqLiteConnection.CreateTableAsync<addresstypemaster>().Wait();
					_sqLiteConnection.CreateTableAsync<patientmedicineslist>().Wait();
					_sqLiteConnection.CreateTableAsync<patienthealthdetails>().Wait();
					_sqLiteConnection.CreateTableAsync<userbpdetails>().Wait();
					_sqLiteConnection.CreateTableAsync<usercholesteroldetails>().Wait();
					_sqLiteConnection.CreateTableAsync<userdiabeticdetails>().Wait();
					_sqLiteConnection.CreateTableAsync<patientprescriptionlist>().Wait();
					_sqLiteConnection.CreateTableAsync<patientreportslist>().Wait();
					_sqLiteConnection.CreateTableAsync<patientmedicinetimings>().Wait();
					_sqLiteConnection.CreateTableAsync<patientprescriptionimages>().Wait();
					_sqLiteConnection.CreateTableAsync<patientreportphotos>().Wait();
					_sqLiteConnection.CreateTableAsync<doctorassitantdetails>().Wait();
					_sqLiteConnection.CreateTableAsync<threaddetails>().Wait();
					_sqLiteConnection.CreateTableAsync<threadnumberlist>().Wait();
					_sqLiteConnection.CreateTableAsync<threadslist>().Wait();
					_sqLiteConnection.CreateTableAsync<threadaudiopostlist>().Wait();
					_sqLiteConnection.CreateTableAsync<threadphotopostlist>().Wait();
					_sqLiteConnection.CreateTableAsync<threadreportlist>().Wait();
					_sqLiteConnection.CreateTableAsync<threadprescriptionslist>().Wait();
					_sqLiteConnection.CreateTableAsync<threadtextpostlist>().Wait();
					_sqLiteConnection.CreateTableAsync<threadvideopostlist>().Wait();
					_sqLiteConnection.CreateTableAsync<patientlastrefreshapi>().Wait();
					_sqLiteConnection.CreateTableAsync<doctorpraticetypemasters>().Wait();
					_sqLiteConnection.CreateTableAsync<doctorplaceofpractice>().Wait();
					_sqLiteConnection.CreateTableAsync<doctorplaceofpracticedays>().Wait();
					_sqLiteConnection.CreateTableAsync<reportrefreshapi>().Wait();
					_sqLiteConnection.CreateTableAsync<prescriptionrefreshapi>().Wait();
					_sqLiteConnection.CreateTableAsync<medifrequencymasters>().Wait();
					_sqLiteConnection.CreateTableAsync<patientthreadnumberlist>().Wait();
					_sqLiteConnection.CreateTableAsync<patientthreadslist>().Wait();
					_sqLiteConnection.CreateTableAsync<userallergiesdetails>().Wait();
					_sqLiteConnection.CreateTableAsync<userhabitsdetails>().Wait();
					_sqLiteConnection.CreateTableAsync<threadrefreshapi>().Wait();
					_sqLiteConnection.CreateTableAsync<patientthreadrefreshapi>().Wait();
					_sqLiteConnection.CreateTableAsync<patientthreaddetails>().Wait();
					_sqLiteConnection.CreateTableAsync<patientthreadtextpostlist>().Wait();
					_sqLiteConnection.CreateTableAsync<patientthreadaudiopostlist>().Wait();
					_sqLiteConnection.CreateTableAsync<patientthreadvideopostlist>().Wait();
					_sqLiteConnection.CreateTableAsync<patientthreadphotopostlist>().Wait();
					_sqLiteConnection.CreateTableAsync<patientthreadreportlist>().Wait();
					_sqLiteConnection.CreateTableAsync<patientthreadprescriptionslist>().Wait();
					_sqLiteConnection.CreateTableAsync<reporttypetestmasters>().Wait();
					_sqLiteConnection.CreateTableAsync<diagnosticcentermasters>().Wait();
					_sqLiteConnection.CreateTableAsync<doctorhospitallist>().Wait();
					_sqLiteConnection.CreateTableAsync<patientmedicinemasters>().Wait();
					_sqLiteConnection.CreateTableAsync<dosageuommasters>().Wait();
					_sqLiteConnection.CreateTableAsync<medicinefrequencytypemasters>().Wait();
					_sqLiteConnection.CreateTableAsync<durationmasterslist>().Wait();
					_sqLiteConnection.CreateTableAsync<poweruommasters>().Wait();
					_sqLiteConnection.CreateTableAsync<rxtimingmasters>().Wait();
					_sqLiteConnection.CreateTableAsync<userrxtimingmasters>().Wait();
					_sqLiteConnection.CreateTableAsync<loginlastrefreshapi>().Wait();
					_sqLiteConnection.CreateTableAsync<patientprofilerefresh>().Wait();
					_sqLiteConnection.CreateTableAsync<healthmasters>().Wait();
					_sqLiteConnection.CreateTableAsync<uommasters>().Wait();
					_sqLiteConnection.CreateTableAsync<consumptionmaster>().Wait();
					_sqLiteConnection.CreateTableAsync<allergymaster>().Wait();
					_sqLiteConnection.CreateTableAsync<severitymaster>().Wait();
					_sqLiteConnection.CreateTableAsync<healthcommentmasters>().Wait();
					_sqLiteConnection.CreateTableAsync<bmihistory>().Wait();
					_sqLiteConnection.CreateTableAsync<bphistory>().Wait();
					_sqLiteConnection.CreateTableAsync<cholesterolhistory>().Wait();
					_sqLiteConnection.CreateTableAsync<diabeticshistory>().Wait();
					_sqLiteConnection.CreateTableAsync<pafaimedicinedetails>().Wait();
					_sqLiteConnection.CreateTableAsync<pafaiprescriptiondetails>().Wait();
					_sqLiteConnection.CreateTableAsync<pafaireportdetails>().Wait();
					_sqLiteConnection.CreateTableAsync<patientfinindetails>().Wait();
					_sqLiteConnection.CreateTableAsync<fairefreshapi>().Wait();
					_sqLiteConnection.CreateTableAsync<pafaimedicinetimings>().Wait();
					_sqLiteConnection.CreateTableAsync<medicineschedule>().Wait();
					_sqLiteConnection.CreateTableAsync<scdmedicinedetails>().Wait();
					_sqLiteConnection.CreateTableAsync<patientoldmedicineslist>().Wait();
					_sqLiteConnection.CreateTableAsync<schelastrefreshapi>().Wait();
					// This is the last table in the sequence, so it is created only if all the
					// calls before it succeed.
					_sqLiteConnection.CreateTableAsync<notifylist>().Wait();

				}
                catch (Exception ex)
                {
                    // Wait wraps task failures in an AggregateException, so this message is the
                    // wrapper's text rather than the SQLite error itself. Execution continues and
                    // the object is built with only part of the schema.
                    string err = ex.Message.ToString();
                }
            }
            catch (Exception ex)
            {
                // Reached when resolving or opening the connection fails, leaving the object with
                // no connection at all.
                string err = ex.Message.ToString();
            }
        }
        //Method to create the new Tables
        public async void CreateNewTables()
        {

            // Because the method is async void, callers cannot await it or catch its exceptions.
            // It checks only the first table, using the connection set in the constructor, so it
            // fails if that connection is null.
            var x = await _sqLiteConnection.CreateTableAsync<doctorlogindetails>();
        }

        /// <summary>
        /// Returns the same connection instance each time, or null if the constructor could not get
        /// one, so callers should not assume a usable connection without checking.
        /// </summary>
        public SQLiteAsyncConnection DBConnection()
        {
            return _sqLiteConnection;
        }
    }
}
