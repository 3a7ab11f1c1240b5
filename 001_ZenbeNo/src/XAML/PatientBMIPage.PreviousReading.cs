/*
 * Shows the previous page of a user's BMI history in the list view. The records are reloaded from
 * the database on every call, given height and weight strings that carry their unit symbols, and
 * sorted newest first. The shared static offset ApiConstants.bmiCount is moved back 25, and that
 * offset selects the page of up to 25 rows. The page label and arrow images are updated from the
 * new offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZenbeNo.PCLUtils;
using ZenbeNo.Services.DataBase.DBServices;
using ZenbeNo.Services.DataBase.Tables;

namespace ZenbeNo.XAML
{
    public partial class PatientBMIPage : ContentPage
    {
        public async void GotoLastbmileft()
        {
            try
            {
                // The full history is fetched again on each move, so the sort and the page are
                // always worked out from current data.
                UserBMIHistoryListDB = await PatientsinfoDBServices.GetBMIHistDetailsByID(UserID);
                if (UserBMIHistoryListDB.Count > 0)
                {
                    gri_bminav.IsVisible = true;
                    foreach (var bmi in UserBMIHistoryListDB)
                    {
                        bmi.HeightValue = bmi.Height + bmi.HeightUomSymbol;
                        bmi.WeightValue = bmi.Weight + bmi.WeightUomSymbol;
                    }

                    try
                    {
                        // Sorts by date, newest first, reading dates as day-month-year with
                        // dashes; records with equal dates go by higher BMIInfoID first.
                        UserBMIHistoryListDB = (UserBMIHistoryListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfMeasurement, "dd-MM-yyyy",null)).ThenByDescending(x => x.BMIInfoID)).ToList();
                    }
                    catch(Exception ex)
                    {
var message=ex.Message.ToString();
                        try
                        {
                            // If any date fails the dash format, the whole list is sorted again
                            // using slashes.
                            UserBMIHistoryListDB = (UserBMIHistoryListDB.OrderByDescending(x => DateTime.ParseExact(x.DateOfMeasurement, "dd/MM/yyyy", null)).ThenByDescending(x => x.BMIInfoID)).ToList();
                        }
                        catch(Exception ex1)
                        {
var c1=ex1.Message.ToString();
                            // If both date formats fail, the order falls back to BMIInfoID alone.
                            UserBMIHistoryListDB = (UserBMIHistoryListDB.OrderByDescending(x => x.BMIInfoID)).ToList();
                        }
                    }
                    ApiConstants.bmiCount = ApiConstants.bmiCount - 25;
                    List<bmihistory> LOUserBMIHistoryListDB = new List<bmihistory>();
                    try
                    {
                        // For example, an offset of 50 becomes 25, so rows 26 to 50 of the sorted
                        // list are shown.
                        LOUserBMIHistoryListDB = UserBMIHistoryListDB.Skip(ApiConstants.bmiCount).Take(25).ToList();
                    }
                    catch (Exception ex)
                    {
var message=ex.Message.ToString();
                        LOUserBMIHistoryListDB = UserBMIHistoryListDB;
                    }
                    ApiConstants.LObmiCount = LOUserBMIHistoryListDB.Count;
                    lbl_number.Text = (ApiConstants.bmiCount + 1) + "-" + ApiConstants.LObmiCount;
                    // At offset 0 the first page is shown, so only the right arrow stays visible.
                    if (ApiConstants.bmiCount == 0)
                    {
                        imv_bmileft.IsVisible = false;
                        imv_bmiright.IsVisible = true;
                    }
                    else
                    {
                        imv_bmileft.IsVisible = true;
                        imv_bmiright.IsVisible = true;
                    }
                    lv_bmiList.ItemsSource = LOUserBMIHistoryListDB;
                }
                else
                {
                    UserBMIHistoryListDB = new List<bmihistory>();
                    lv_bmiList.ItemsSource = UserBMIHistoryListDB;
                }
            }
            catch (Exception ex)
            {
// Any failure is swallowed, so the list keeps whatever it showed before.
var message=ex.Message.ToString();
            }
        }
    }
}
