/*
 * Fills a dashboard page with localized captions and then takes one of two paths, chosen by
 * whether a stored selection-status property exists: it either wires up the simulated-patient
 * controls or loads the patient's dashboard data. The data path runs through
 * Application.Current.Properties. A background action runs first. Stored strings are then split
 * into records and fields and bound to list views for medicines, lab tests, conditions, other
 * conditions and allergies. Stored glucose and cholesterol values set gauge radii and decide which
 * layouts are visible. ChangePatStatus attaches click and tap handlers that push detail, clinic,
 * reach-out and timeline pages, and switches the visible dashboard layout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ZenbeNo.CrossPlatformClasses;
using ZenbeNo.CustomRenders;
using ZenbeNo.Helpers;
using ZenbeNo.TranslateLanguage;
using MvvmHelpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenbeNo.XAML
{
    #region XAML Files
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage, INotifyPropertyChanged 
	{
		//Color for patient bottom bar selection
		static public Color PatientBottomBarSelectedColor = Color.FromHex("3F5E9B");
		/// <summary>
		/// Static, so every DashboardPage instance shares these two colors, and a change made
		/// through one instance is seen by all of them.
		/// </summary>
		static public Color PatientBottomBarNotSelectedColor = Color.FromHex("000000");
		//Page navigation path and dictionaries
		Dictionary<string, string> ConditionDictionery = new Dictionary<string, string>();
		Dictionary<string, string> MedicineDictionery = new Dictionary<string, string>();
		Dictionary<string, string> LabtestDictionery = new Dictionary<string, string>();
		Dictionary<string, string> AllergyDictionery = new Dictionary<string, string>();
		Dictionary<string, string> OthersDictionery = new Dictionary<string, string>();
        public DashboardPage()
        {

            // Must run before the label assignments below, because the named XAML elements such as
            // PatientMedicinelabl are only created and assigned by InitializeComponent.
            InitializeComponent();
			#region Lable texts
			//Medicine lable
			PatientMedicinelabl.Text = LanguageClass.Resource.Medicines;
			//Labtest lable
			PatientLabTestlabl.Text = LanguageClass.Resource.Labtest;
			//Reach out lable
			ReachOutDashboardlabl.Text = LanguageClass.Resource.ReachOut;
			//Consultation lable
			ConsultationDashboardlabl.Text = LanguageClass.Resource.Consultations;
			//Add new lable
			AddNewDashboardlabl.Text = LanguageClass.Resource.AddNew;
			//Profile lable
			ProfileDashboardlabl.Text = LanguageClass.Resource.Profile;
			#endregion
			// The presence of this key alone picks the path. With it, only the simulated-patient
			// wiring runs and no dashboard data is loaded. Without it, only the data loading runs.
			if (Application.Current.Properties.ContainsKey("CPatSelStatus") == true)
			{
				// The stored value is cast to string, so the property must hold a string or the
				// cast throws inside the constructor.
				ChangePatStatus((string)Application.Current.Properties["CPatSelStatus"]);
			}
			else
			{
				//Check once
				ContChktogetChatInfo();
				// This is an async void call, so the constructor returns before loading finishes.
				// Its exceptions are handled by its own catch rather than reaching the
				// constructor.
				CheckTogetDashboarddata();
			}
        }
		#region Binding Data
		public ObservableCollection<CurrentMedicineList> Conditions { get; set; }
		#endregion
		#region Item templates
		//Row with a name, its values, dates and a status
		DataTemplate CreateMedicineItemTemplate()
		{
			// The factory overload of DataTemplate builds a fresh set of views for each row. A row
			// is a thin separator above a horizontal stack, with the name, values and dates
			// stacked on the left and the status label pushed to the right end.
			return new DataTemplate(() =>
			{
				var separator = new BoxView
				{
					StyleId = "box_viewl",
					HeightRequest = 1,
					Color = Color.FromHex("E8E8E8")
				};

				var nameLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("3F5E9B"),
					FontFamily = FindFontResource("Name"),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness(0)
				};
				// Bindings resolve against each row's item. An item without a MedicineName
				// property leaves the label empty instead of throwing.
				nameLabel.SetBinding(Label.TextProperty, "MedicineName");

				var valuesLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("7A7A7A"),
					FontFamily = FindFontResource("Normal"),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness(0)
				};
				valuesLabel.SetBinding(Label.TextProperty, "Values");

				var datesLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("7A7A7A"),
					FontFamily = FindFontResource("Normal"),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Margin = new Thickness(0)
				};
				datesLabel.SetBinding(Label.TextProperty, "MedDates");

				var statusLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("7A7A7A"),
					FontFamily = FindFontResource("Normal"),
					HorizontalOptions = LayoutOptions.EndAndExpand,
					Margin = new Thickness(0)
				};
				statusLabel.SetBinding(Label.TextProperty, "Statusname");
				// MedStatus drives both visibility and enabled state, so it must resolve to a
				// boolean. Rows where it is false show no status at all.
				statusLabel.SetBinding(VisualElement.IsVisibleProperty, "MedStatus");
				statusLabel.SetBinding(VisualElement.IsEnabledProperty, "MedStatus");

				var textStack = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					Children = { nameLabel, valuesLabel, datesLabel }
				};

				var rowStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Children = { textStack, statusLabel }
				};

				var cellStack = new StackLayout
				{
					Padding = new Thickness(0, 0, 0, 10),
					Children = { separator, rowStack }
				};

				return new ViewCell { View = cellStack };
			});
		}
		/// <summary>
		/// Looks in the page's own resources first and falls back to the application resources. If
		/// the key is missing from both, the application indexer throws. The stored value must be a
		/// string for the cast to succeed.
		/// </summary>
		string FindFontResource(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
			{
				return (string)value;
			}
			return (string)Application.Current.Resources[key];
		}
		#endregion
		public void ContChktogetChatInfo()
		{
		}
		/// <summary>
		/// Runs the dashboard-check action on a background thread, waits for it, then fills the
		/// page controls from the values stored in application properties. Any exception in the
		/// sections below, such as a missing key or a short record, stops the remaining sections
		/// and goes to the platform error handler.
		/// </summary>
		public async void CheckTogetDashboarddata()
		{

			try
			{
				await Task.Run(() => {
					ExceuteAction action = new ExceuteAction();
					// The action is selected by this name string. Its effects on the stored
					// properties are what the code after the await reads.
					action.Action("DashboardCompleteCheck");
				});

				if (Application.Current.Properties.ContainsKey("DashboardObject"))
				{

					// The stored object must be a Dashboard instance, or the cast throws and the
					// rest of the method is skipped.
					var _dashboarddata = (Dashboard)Application.Current.Properties["DashboardObject"];
					Docname.Text = _dashboarddata.PatientName;
					//Blood Group and age
					if (Application.Current.Properties.ContainsKey("Gender") == true)
					{
						// Gender is stored as a string. Only the exact value "true" selects the
						// male caption, and any other value selects the female one. The two
						// leading spaces separate it from the neighbouring text.
						if ((string)Application.Current.Properties["Gender"] == "true")
						{
							Gender.Text = "  " + LanguageClass.Resource.Male;
						}
						else
						{
							Gender.Text = "  " + LanguageClass.Resource.Female;
						}
					}
					// An age of "NA" adds nothing, so Bloodgroupage keeps whatever text it already
					// had.
					if (_dashboarddata.Age != "NA")
					{
						Bloodgroupage.Text = LanguageClass.Resource.Age + ": " + _dashboarddata.Age;
					}

					// Four cases, chosen by whether the label already has text and whether a blood
					// group exists. For example, age "34" with blood group "O+" gives "<Age>: 34,
					// <BloodGroup>: O+". Blood group "O+" with no age gives "<BloodGroup>: O+"
					// without the comma.
					if (Bloodgroupage.Text != "" && _dashboarddata.Bloodgroup != "") //Show if blood group exists
					{
						Bloodgroupage.Text += ", " + LanguageClass.Resource.BloodGroup + ": " + _dashboarddata.Bloodgroup;
						var count = Bloodgroupage.Text.Length;
						Bloodgroupage.Text = Bloodgroupage.Text.Substring(0, count);
					}
					else if (Bloodgroupage.Text != "" && _dashboarddata.Bloodgroup == "")//no blood group exists
					{
						var count = Bloodgroupage.Text.Length;
						Bloodgroupage.Text = Bloodgroupage.Text.Substring(0, count);
					}
					else if (Bloodgroupage.Text == "" && _dashboarddata.Bloodgroup != "") //Show if blood group exists
					{
						Bloodgroupage.Text += LanguageClass.Resource.BloodGroup + ": " + _dashboarddata.Bloodgroup;
						var count = Bloodgroupage.Text.Length;
						Bloodgroupage.Text = Bloodgroupage.Text.Substring(0, count);
					}
					else if (Bloodgroupage.Text == "" && _dashboarddata.Bloodgroup == "")//no blood group exists
					{
						var count = Bloodgroupage.Text.Length;
						// With neither an age nor a blood group, the label is cleared.
						Bloodgroupage.Text = "";
					}
				}
				//Lay all Medicines
				DashboardMedicinesList _datatobindmedicines = new DashboardMedicinesList();
				// The stored string is split on one separator character into records, and each
				// record on a second character into fields. For example, the pieces "H", then
				// "A|x|D1" (with | standing for the field separator) give a skipped header "H" and
				// one row whose value is "A" and whose date is "D1".
				if (Application.Current.Properties.ContainsKey("Dashboardmedarray"))
				{
					ObservableCollection<DashboardMedicinesList> curmedlist = new ObservableCollection<DashboardMedicinesList>();
					string dashbmedarray = (string)Application.Current.Properties["Dashboardmedarray"];
					var medarray = Convert.ToChar(251).ToString();
					var confarray = Convert.ToChar(244).ToString();
					string[] _tempdashmeddata = dashbmedarray.Split(medarray.ToArray());
					if (_tempdashmeddata.Length != 0)
					{
						var count = 0;
						foreach (var item in _tempdashmeddata)
						{

							// Index 0 is whatever comes before the first record separator, and it
							// is always skipped.
							if (count != 0)
							{
								// Each record needs at least three fields. Field 0 becomes the
								// value and field 2 the date, and field 1 is not read. A shorter
								// record throws and ends the whole method.
								string[] _item = item.Split(confarray.ToArray());
								DashboardCurrentMedicineData _currentmed = new DashboardCurrentMedicineData();
								_currentmed.Names = "MEDICINES ON CONDITIONS";
								_currentmed.Values = _item[0];
								_currentmed.MedDates = "ACCEPT MEDICINES BEFORE"+ _item[2]; 	
								// The date field is passed twice: once inside the row data and
								// once as a separate constructor argument.
								curmedlist.Add(new DashboardMedicinesList(_currentmed, _item[2]));
							}

							count++;
						}
						_datatobindmedicines.CurrentMedicinelist = curmedlist;
					}

				}
				//Binding medicines list view
				listviewmedicines.ItemsSource = _datatobindmedicines.CurrentMedicinelist;

				//Lay all lab tests
				if (Application.Current.Properties.ContainsKey("Dashboradlabarray"))
				{
					// Lab tests use the same record and field layout as medicines. The caption
					// ends with a newline so the date shows on its own line. The list source is
					// set only when this key exists, so otherwise the list view keeps its current
					// source.
					DashboardLabtestList _datatobindlab = new DashboardLabtestList();
					ObservableCollection<DashboardLabtestList> curmedlist = new ObservableCollection<DashboardLabtestList>();
					string dashbmedarray = (string)Application.Current.Properties["Dashboradlabarray"];
					var medarray = Convert.ToChar(251).ToString();
					var confarray = Convert.ToChar(244).ToString();
					string[] _tempdashmeddata = dashbmedarray.Split(medarray.ToArray());
					if (_tempdashmeddata.Length != 0)
					{
						var count = 0;
						foreach (var item in _tempdashmeddata)
						{

							if (count != 0)
							{
								string[] _item = item.Split(confarray.ToArray());
								DashboardCurrentLabtestData _currentmed = new DashboardCurrentLabtestData();
								_currentmed.Names = "LAB TEST NAME";
								_currentmed.Values = _item[0];
								_currentmed.MedDates = "ACCEPT TO PAY TEST FEE BEFORE\n"+_item[2];
								curmedlist.Add(new DashboardLabtestList(_currentmed, _item[2]));
							}

							count++;
						}
						_datatobindlab.CurrentLabtestlist = curmedlist;
					}
					//Binding lables
					listviewlabtest.ItemsSource = _datatobindlab.CurrentLabtestlist;
				}

				//Lay all Conditions
				if (Application.Current.Properties.ContainsKey("Dashbconditionsarr"))
				{

					// Conditions come from two stored strings. "Dashbconditionsarr" gives the
					// general condition list from field 0 of each record. "Dashboardconditions"
					// gives the other-conditions list.
					DashboardConditionList _datatobindcondition = new DashboardConditionList();
					//Check other conditions
					ObservableCollection<DashboardCurrentConditionData> conditiontocheck = new ObservableCollection<DashboardCurrentConditionData>();
					string dashbcondtion = (string)Application.Current.Properties["Dashbconditionsarr"];
					var medarra = Convert.ToChar(251).ToString();
					var confarra = Convert.ToChar(244).ToString();
					string[] _temprdata = dashbcondtion.Split(medarra.ToArray());
					if (_temprdata.Length != 0)
					{
						var countt = 0;
						foreach (var item in _temprdata)
						{
							if (countt != 0)
							{
								string[] _item = item.Split(confarra.ToArray());

								DashboardCurrentConditionData _currentcondt = new DashboardCurrentConditionData();
								_currentcondt.Names = "OTHER CONDITIONS";
								_currentcondt.Values = _item[0];
								conditiontocheck.Add(_currentcondt);
							}

							countt++;
						}

					}
					//For other conditions
					ObservableCollection<DashboardCurrentOtherData> otherstocheck = new ObservableCollection<DashboardCurrentOtherData>();
					// This key is read with the indexer and no existence check, so if it is absent
					// the lookup throws and all later sections are skipped.
					string dashbconditions = (string)Application.Current.Properties["Dashboardconditions"];
					var medarray = Convert.ToChar(251).ToString();
					var confarray = Convert.ToChar(244).ToString();
					string[] _tempdashconditiondata = dashbconditions.Split(medarray.ToArray());

					if (_tempdashconditiondata.Length != 0)
					{
						var count = 0;
						foreach (var item in _tempdashconditiondata)
						{
							if (count != 0)
							{
								string[] _item = item.Split(confarray.ToArray());
								// A record goes into the other-conditions list when any field
								// after the first equals "Others" exactly. The break stops it from
								// being added twice. For example, the fields "X", "Chronic",
								// "Others" add "X" once, at i = 2.
								for (var i = 1; i < _item.Length; i++)
								{
									if (_item[i] == "Others")
									{
										DashboardCurrentOtherData _currentother = new DashboardCurrentOtherData();
										_currentother.Names = "OTHER CONDITIONS";
										_currentother.Values = _item[0];
										otherstocheck.Add(_currentother);
										break;
									}
								}
							}

							count++;
						}
						// Both lists are assigned only inside this length check, which is the
						// value the visibility test below relies on.
						_datatobindcondition.CurrentConditionlist = conditiontocheck;
						_datatobindcondition.CurrentOtherlist = otherstocheck;
						
					}
					//Making condition list view visible
					if(_datatobindcondition.CurrentConditionlist.Count>0 && _datatobindcondition.CurrentOtherlist.Count > 0)
					{
						listviewcondition.ItemsSource = _datatobindcondition.CurrentConditionlist;
						listveiwotherconditions.ItemsSource = _datatobindcondition.CurrentOtherlist;
						conditionGridview.IsVisible = true;
						otherCondGridview.IsVisible = true;
					}else if(_datatobindcondition.CurrentConditionlist.Count > 0 && _datatobindcondition.CurrentOtherlist.Count == 0)
					{
						listviewcondition.ItemsSource = _datatobindcondition.CurrentConditionlist;
						conditionGridview.IsVisible = true;
						otherCondGridview.IsVisible = false;
					}else if (_datatobindcondition.CurrentConditionlist.Count == 0 && _datatobindcondition.CurrentOtherlist.Count > 0)
					{
						listveiwotherconditions.ItemsSource = _datatobindcondition.CurrentOtherlist;
						otherCondGridview.IsVisible = true;
						conditionGridview.IsVisible = false;
					}
					else
					{
						conditionGridview.IsVisible = false;
						otherCondGridview.IsVisible = false;
					}

				}

				//Lay All Allergies
				if (Application.Current.Properties.ContainsKey("Dashboardallergies"))
				{
					// Allergies use the same record splitting, but only field 0 is read, so a
					// record with a single field is enough here.
					DashboardAllergyList _datatobindallergy = new DashboardAllergyList();
					ObservableCollection<DashboardCurrentAllergyData> curmedlist = new ObservableCollection<DashboardCurrentAllergyData>();
					string dashbmedarray = (string)Application.Current.Properties["Dashboardallergies"];
					var medarray = Convert.ToChar(251).ToString();
					var confarray = Convert.ToChar(244).ToString();
					string[] _tempdashmeddata = dashbmedarray.Split(medarray.ToArray());

					if (_tempdashmeddata.Length != 0)
					{
						var count = 0;
						foreach (var item in _tempdashmeddata)
						{

							if (count != 0)
							{
								string[] _item = item.Split(confarray.ToArray());
								DashboardCurrentAllergyData _currentmed = new DashboardCurrentAllergyData();
								_currentmed.Names = "ALLERGIES TO";
								_currentmed.Values = _item[0];
								curmedlist.Add(_currentmed);
							}

							count++;
						}
						_datatobindallergy.CurrentAllergyList = curmedlist;
					}

					listvieallergies.ItemsSource = _datatobindallergy.CurrentAllergyList;
				}

				// Both the glucose and the cholesterol keys must exist for the gauges to be
				// considered. Otherwise the join-now and in-clinic layouts are shown and every
				// gauge layout is hidden.
				if(Application.Current.Properties.ContainsKey("CPGlucosevalue") && Application.Current.Properties.ContainsKey("CPCholestrolvalue"))
				{
					// The values are compared through their string form. When both are zero, only
					// csvfilereadLayout is hidden and the other layouts keep their current
					// visibility.
					if(Application.Current.Properties["CPGlucosevalue"].ToString() == "0" && Application.Current.Properties["CPCholestrolvalue"].ToString() == "0")
					{
						csvfilereadLayout.IsVisible = false;
					}
					else
					{
						csvfilereadLayoutwithvalues.IsVisible = true;
						joinnowLayout.IsVisible = false;
						inclinicDoclayout.IsVisible = false;
						multiplegraphstack.IsVisible = true;
						cholestrollayout.IsVisible = true;
						glucoselayout.IsVisible = true;

						cholestrolentry.Text=Application.Current.Properties["CPCholestrolvalue"].ToString();
						glucoseentry.Text = Application.Current.Properties["CPGlucosevalue"].ToString();

					   // These are unboxing casts, so each property must hold a boxed decimal and
					   // not a string or double. The two last-value keys must also exist, or the
					   // indexer throws.
					   var cholesterol=	(decimal)Application.Current.Properties["CPCholestrolvalue"];
					   var lastcholesterolvalue=	(decimal)Application.Current.Properties["CPCholestrollastvalue"];
					   var glucose =(decimal)Application.Current.Properties["CPGlucosevalue"];
						var lastglucosevalue = (decimal)Application.Current.Properties["CPGlucoselastvalue"];


						// Each radius is the value divided by a fixed scale. For example,
						// cholesterol 150 gives 150 / 300 = 0.5, and glucose 100 gives 100 / 200 =
						// 0.5. Values above 300 or 200 give a radius above 1.
						circleforeground.Radius = (double)cholesterol / (double)300;
						circleforegroundGlucose.Radius = (double)glucose / (double)200;
	
					}
					
				}
				else
				{
					csvfilereadLayoutwithvalues.IsVisible = false;
					joinnowLayout.IsVisible = true;
					inclinicDoclayout.IsVisible = true;
					csvfilereadLayout.IsVisible = false;
					multiplegraphstack.IsVisible = false;
					cholestrollayout.IsVisible = false;
					glucoselayout.IsVisible =false;
				}
			}
			catch (Exception ex)
			{
				// DependencyService resolves the platform's registered IErrorHandler at the moment
				// of the call.
				DependencyService.Get<IErrorHandler>().HandleError(ex);
			}
		}
		#region Change Simulated Patient status

		/// <summary>
		/// Every handler is added with +=, so each call attaches another full set. The constructor
		/// calls this method once per page instance.
		/// </summary>
		public void ChangePatStatus(string status)
		{
			
			// Each button captures its own test name and pushes a TestResultDetailPage for it. A
			// navigation failure is logged with the exception's message and source instead of
			// being rethrown.
			cholestrolbtn.Clicked += async (sender, args) =>
			{
				var TestName = "Cholestrol";

				try
				{

				await Navigation.PushAsync(new TestResultDetailPage(TestName));
				
				}
				catch (Exception ex)
				{
					
			ExceptionLogger.LogException(ex.Message, ex.Source);
				}
			};
			glucosebtn.Clicked += async (sender, args) =>
			{
				var TestName = "Glucose";
				try
				{

				await Navigation.PushAsync(new TestResultDetailPage(TestName));
				
				}
				catch (Exception ex)
				{
			ExceptionLogger.LogException(ex.Message, ex.Source);
				}
			};
			
			//Joinnow Btn
			joinnow.Clicked += async (sender, args) =>
			{

				// Pushes the reach-out page onto the same navigation stack as the test-detail
				// pages.
				await Navigation.PushAsync(new ReachOutPage());
			};
			//Visit a doctor button
			dashtestvisitdocbtn.Clicked += async (sender, args) =>
			{

				// The "50DRVisit" flag is set to "1" before the clinic page is pushed, so
				// ClinicPage can read it as soon as it is created.
				if (Application.Current.Properties.ContainsKey("50DRVisit") == true)
				{
					Application.Current.Properties["50DRVisit"] = "1";
				}
				else
				{
					Application.Current.Properties.Add("50DRVisit", "1");
				}
				await Navigation.PushAsync(new ClinicPage());
			};

			// Whichever branch runs, the command pushes a modal DashboardMedTimeline with this
			// page and the "Medicine" mode string. The checks decide no different outcome.
			var tapedGestureRecTimeLineMedi = new TapGestureRecognizer()
			{
				Command = new Command(async () =>
				{
				//check for atleast a availability to go to dashboardmedicine
				if(Application.Current.Properties.ContainsKey("Dashboardmedarray") && Application.Current.Properties.ContainsKey("DashboardmedarrayTrack")){
						if(Application.Current.Properties["Dashboardmedarray"]!= null && Application.Current.Properties["DashboardmedarrayTrack"] != null)
						{
							await Navigation.PushModalAsync(new DashboardMedTimeline(this, "Medicine"));
						}
						else
						{
							await Navigation.PushModalAsync(new DashboardMedTimeline(this, "Medicine"));
						}
					}
					else
					{
						await Navigation.PushModalAsync(new DashboardMedTimeline(this, "Medicine"));
					}

				})
			};
			// The tap opens the timeline from anywhere on TimelineLayoutView, not only from a
			// button.
			TimelineLayoutView.GestureRecognizers.Add(tapedGestureRecTimeLineMedi);

			// Mirrors the medicine timeline tap using the lab-test keys and the "Labtest" mode
			// string. Every branch pushes the same modal page.
			var tapedGestureRecTimeLinelab = new TapGestureRecognizer()
			{
				Command = new Command(async () =>
				{

					if (Application.Current.Properties.ContainsKey("Dashboradlabarray") && Application.Current.Properties.ContainsKey("DashboradlabarrayTrack")) {
						if (Application.Current.Properties["Dashboradlabarray"] != null && Application.Current.Properties["DashboradlabarrayTrack"] != null)
						{
							await Navigation.PushModalAsync(new DashboardMedTimeline(this, "Labtest"));
						}
						else
						{
							await Navigation.PushModalAsync(new DashboardMedTimeline(this, "Labtest"));
						}
					}
					else
					{
						await Navigation.PushModalAsync(new DashboardMedTimeline(this, "Labtest"));
					}

			

				})
			};
			TimeLinelabLayoutview.GestureRecognizers.Add(tapedGestureRecTimeLinelab);

			//Make Layout Visible

			DashBoardForRegisterPatient.IsVisible = false;
			// The simulated-patient layout replaces the registered-patient one. Only this path
			// hides DashBoardForRegisterPatient.
			dashboardForSimulatedPatient.IsVisible = true;
		}
		#endregion
    }
	#endregion
}
