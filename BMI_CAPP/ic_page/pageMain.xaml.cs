/*
 * Main BMI screen. It computes a BMI for the selected person from that person's stored sex, age
 * and height plus the weight typed in Kg or lb. It fills the result, the category range labels and
 * the goal text, and can save the result as a history row in the local database. The constructor
 * wires the picker handlers, subscribes to the global pagemodel's PropertyChanged, restores saved
 * preferences and then calculates once. Calculate_BMI runs again on every person, unit or entry
 * change, and it saves the selected person index that Prefilled_View reads back on the next start.
 * The static fields expose the latest constructed page, its layouts and its category table.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using CoreB7;
using CoreB7.interfaces;
using CoreB7.debug;
using CoreB7.helper;
using CoreB7.manager;
using BMI_CAPP.ic_class;
using BMI_CAPP.ic_pagemodel;
using BMI_CAPP.ic_layer;
using BMI_CAPP.ic_viewmodel;
using BMI_CAPP.ic_helper;


namespace BMI_CAPP.ic_page
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class pageMain : ContentPage
	{
		/// <summary>
		/// Set in the constructor, so each newly built page replaces the previous reference.
		/// </summary>
		public static pageMain thisMain = null;
        /// <summary>
        /// This and Banner_Layout stay null until the constructor reaches their assignments, and
        /// stay null if an earlier step throws.
        /// </summary>
        public static Grid Grid_Layout = null;
        public static StackLayout Banner_Layout = null;
        /// <summary>
        /// Keyed by the category codes "U3", "U2", "U1", "N" and "O1" to "O4", as read in
        /// Calculate_BMI; each successful calculation replaces the whole dictionary rather than
        /// merging into it.
        /// </summary>
        private static Dictionary<string, viewmodelBMI_Table> bmi_List_Prepare = new Dictionary<string, viewmodelBMI_Table>();
        internal static Dictionary<string, viewmodelBMI_Table> BMI_Table_List_Prepare
        {
            get
            {
                return bmi_List_Prepare;
            }
            set
            {
                bmi_List_Prepare = value;
            }
        }

        public pageMain()
        {
            // Tracking starts here with true and ends at the bottom with false; the end call runs
            // even after an exception, because the catch block swallows it.
            CorePerformance.Track("pageMain", true);
            try
            {
                // Must run before any named control below is touched.
                InitializeComponent();

                // Back Title auf Translator setzen
                NavigationPage.SetBackButtonTitle(this, Translator.Instance["Back"]);

                thisMain = this;

                // Person_Name_Picker.SelectedIndexChanged
                Person_Name_Picker.SelectedIndexChanged += new EventHandler((sender, args) => {
                    Calculate_BMI();
                });

                // UserWeightPicker
                UserWeightPicker.Items.Add("Kg");
                // Item order matters: index 0 is "Kg" and index 1 is "lb", which GetUnits_Tapped
                // toggles between and Refresh_View compares by string.
                UserWeightPicker.Items.Add("lb");
                // The default is set before the handler below is attached, so it triggers no
                // refresh or calculation.
                UserWeightPicker.SelectedIndex = 0;
                // The view is refreshed before the calculation, so the visible entry matches the
                // unit the calculation reads.
                UserWeightPicker.SelectedIndexChanged += new EventHandler((sender, args) => {
                    Refresh_View();
                    Calculate_BMI();
                });

                // Person List Property Changed
                Pagemodel_Holder.Pagemodel_Global_Instance.PropertyChanged += Edit_List_PropertyChanged;

                // Prefilled View
                Refresh_Person_List();
                // ItemsSource must already be set by Refresh_Person_List, because this call and
                // Prefilled_View select picker indexes. The explicit Refresh_View and
                // Calculate_BMI afterwards cover the case where no restored preference changed a
                // selection and so no handler fired.
                Person_List_Is_Visible();
                Prefilled_View();
                Refresh_View();
                Calculate_BMI();

                // aktuelle Grid setzen
                Grid_Layout = Main_Grid;

                // Banner_Layout
                Banner_Layout = AdBannerLayout;

                // When ads are hidden, Hide_All_Ads(false) is requested from the platform page
                // manager.
                if (CrossCoreAds.HideAds() == true)
                {
                    // Alle Ads ausblenden
                    Xamarin.Forms.DependencyService.Get<IPage_Manager>().Hide_All_Ads(false);
                }

                // Removes every toolbar item of this page.
                if (CrossCoreAds.HideToolbarAndMenu() == true)
                {
                    thisMain.ToolbarItems.Clear();
                }

                // The banner is created only when ads are not hidden, and it is queued to the main
                // thread, so it is added after the constructor has returned.
                if (CrossCoreAds.HideAds() != true)
                {
                    // Ads nachladen, auf dem UI-Thread wie jede View
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CorePerformance.Track("pageMain Ads Banner Background", true);
                        // Fixed 75-unit height with a transparent background, placed into the
                        // layout that Banner_Layout also points to.
                        AdsBanner banner = new AdsBanner()
                        {
                            VerticalOptions = LayoutOptions.StartAndExpand ,
                            HeightRequest = 75 ,
                            BackgroundColor = Xamarin.Forms.Color.Transparent
                        };
                        AdBannerLayout.Children.Add(banner);
                        CorePerformance.Track("pageMain Ads Banner Background", false);
                    });
                }
            }
            catch (Exception ex)
            {
                // The exception is reported and then swallowed, so the page still exists with
                // whatever setup finished before the failure.
                CoreExceptionHandler.SentryException(ex, true);
            }
            CorePerformance.Track("pageMain", false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Each appearance builds a new layer manager with these flags and calls Init; only the
            // Facebook layer is switched off.
            new CoreLayer_Manager() {
                Layer_Rating_Show = true , 
                Layer_User_Reg_Show = true , 
                Layer_Facebook_Show = false , 
                Layer_App_Recommendations_Show = true , 
                Layer_No_Ads_Show = true ,
                Layer_Interstitial_Show = true
            }.Init();
        }

        public void Screenshot()
        {
            // Writes a fixed sample weight into the Kg entry, formatted with "0.#" in the system
            // culture, so it becomes "82.4" or "82,4" depending on the decimal separator.
            UserWeightKGEntry.Text = CoreValue.ParseDouble("82.4").ToString("0.#", CoreRun.System_Culture);
            Refresh_View();
            Calculate_BMI();
        }

        /// <summary>
        /// Switches between two layouts. With at least one person, the picker and the input and
        /// result frames are shown, and the state list frame stays hidden until a successful
        /// calculation shows it. With no persons, everything is hidden and an embedded calculator
        /// form is shown instead.
        /// </summary>
        private void Person_List_Is_Visible()
        {
            CoreLog.debug("pageMain Person_List_Is_Visible count " + Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC.Count.ToString());
            // Liste vorhanden
            if (Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC.Count > 0)
            {
                Page_Include_Frame.IsVisible = false;
                Person_Name_Picker.IsVisible = true;
                Person_Name_No_Added_Frame.IsVisible = false;
                // These guards set IsVisible only when the value would actually change.
                if (Your_Weight_Frame.IsVisible != true)
                {
                    Your_Weight_Frame.IsVisible = true;
                }
                if (Grafik_Frame.IsVisible != true)
                {
                    Grafik_Frame.IsVisible = true;
                }
                if (BMIEntry_Frame.IsVisible != true)
                {
                    BMIEntry_Frame.IsVisible = true;
                }
                if (Categorie_Frame.IsVisible != true)
                {
                    Categorie_Frame.IsVisible = true;
                }
                if (BMISaveButton.IsVisible != true)
                {
                    BMISaveButton.IsVisible = true;
                }
                BMI_State_List_Frame.IsVisible = false;
            }
            else
            {
                Person_Name_Picker.IsVisible = false;
                Person_Name_No_Added_Frame.IsVisible = true;
                Your_Weight_Frame.IsVisible = false;
                Grafik_Frame.IsVisible = false;
                BMIEntry_Frame.IsVisible = false;
                Categorie_Frame.IsVisible = false;
                BMISaveButton.IsVisible = false;
                BMI_State_List_Frame.IsVisible = false;

                Page_Include_Frame.IsVisible = true; 
                // A new pageBMI_Calculator_Form is built on each call in the empty case, and only
                // its Content is borrowed.
                Page_Include_Frame.Content = new pageBMI_Calculator_Form().Content;
            }

            // Person ausgewählt wenn nur 1 Person vorhanden ist
            if (Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC.Count == 1)
            {
                // With exactly one person it is auto-selected, which fires SelectedIndexChanged
                // and thus Calculate_BMI if the index was not already 0.
                Person_Name_Picker.SelectedIndex = 0;
            }
        }

        public void Refresh_Person_List()
        {
            // Binds the picker to the shared observable collection of persons held by the global
            // pagemodel.
            Person_Name_Picker.ItemsSource = Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC;
        }

        /// <summary>
        /// Reacts only to "Person_List_OC" and ignores other property names. The UI updates are
        /// posted to the main thread whatever thread raised the event.
        /// </summary>
        private void Edit_List_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                CoreLog.debug("pageMain PropertyChanged " + e.PropertyName);
                if (e.PropertyName == "Person_List_OC")
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        Refresh_Person_List();
                        Person_List_Is_Visible();
                    });
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }
        }

        /// <summary>
        /// Declared async but awaits nothing; it only navigates to the person menu.
        /// </summary>
        private async void LabelOnClicked(object sender, EventArgs e)
        {
            CoreLog.debug("pageMain LabelOnClicked");

            CoreMenu.Navigate_To("menu_person");
        }

        /// <summary>
        /// Restores inputs from preferences. Keys are checked with CorePreferences and read through
        /// CoreRun.Get.
        /// </summary>
        public void Prefilled_View ()
        {
            CoreLog.debug("pageMain Prefilled_View start");
            if (CorePreferences.ContainsKey("UserWeightKGPrefilled") == true)
            {
                UserWeightKGEntry.Text = CoreRun.Get< string >( "UserWeightKGPrefilled" );
            }
            if (CorePreferences.ContainsKey("UserWeightLBPrefilled") == true)
            {
                UserWeightLBEntry.Text = CoreRun.Get< string >( "UserWeightLBPrefilled" );
            }
            // Checked after "UserWeightKGPrefilled", so when both keys exist this value is the one
            // left in the Kg entry.
            if (CorePreferences.ContainsKey("UserWeightPrefilled") == true)
            {
                UserWeightKGEntry.Text = CoreRun.Get< string >( "UserWeightPrefilled" );
            }
            if (CorePreferences.ContainsKey("UserWeightPickerPrefilled") == true)
            {
                int i = UserWeightPicker.Items.IndexOf(CoreRun.Get< string >( "UserWeightPickerPrefilled" ));
                // IndexOf gives -1 for a stored unit string that is not in Items, and the current
                // selection is then kept.
                if (i >= 0)
                {
                    UserWeightPicker.SelectedIndex = i;
                }
            }
            if (CorePreferences.ContainsKey("Person_List_Prefilled") == true)
            {
                int i = CoreRun.Get< int >( "Person_List_Prefilled" );
                // A stored index is applied only if it lies inside the list. For example, a stored
                // 2 with three persons selects the third one; with two persons, 2 + 1 = 3 > 2 and
                // the value is ignored.
                if (Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC.Count >= (i + 1))
                {
                    Person_Name_Picker.SelectedIndex = i;
                }
            }
        }

        public void Refresh_View ()
        {
            CoreLog.debug("pageMain Refresh_View start");
            // Both entries are hidden first and then at most one is shown. A selection that is
            // neither "Kg" nor "lb", such as null, leaves both hidden.
            UserWeightPickerIsKG.IsVisible=false;
            UserWeightPickerIsLB.IsVisible=false;
            if ((string)UserWeightPicker.SelectedItem == "Kg")
            {
                UserWeightPickerIsKG.IsVisible=true;
            }
            if ((string)UserWeightPicker.SelectedItem == "lb")
            {
                UserWeightPickerIsLB.IsVisible=true;
            }
        }

        /// <summary>
        /// Does nothing when no person is selected.
        /// </summary>
        public void Calculate_BMI() 
        {
            CorePerformance.Track("pageMain Calculate_BMI", true);
            if (Person_Name_Picker.SelectedIndex >= 0)
            {
                // The index is saved before validation, so the chosen person is remembered even
                // when the input cannot be calculated.
                CoreRun.Save<int>( "Person_List_Prefilled", Person_Name_Picker.SelectedIndex );
                // Relies on SelectedIndex matching a position in Person_List_OC, which holds
                // because the picker's ItemsSource is that same collection.
                viewmodelPerson_List_Row p = Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC[Person_Name_Picker.SelectedIndex];
                string UserWeightPickerString = (string)UserWeightPicker.SelectedItem;
                string UserWeightKGEntryString = UserWeightKGEntry.Text;
                string UserWeightLBEntryString = UserWeightLBEntry.Text;
                // Both weight texts are passed, and the unit picker value decides which one
                // applies; height values come from the person record, not from this page.
                classBMIPlain CC = new classBMIPlain(p.Person_Age.ToString(), p.Person_HeightPicker, p.Person_HeightCM.ToString(), p.Person_HeightFT.ToString(), p.Person_HeightIN.ToString(), UserWeightPickerString, UserWeightKGEntryString, UserWeightLBEntryString);
                CoreLog.debug("pageMain Calculate_BMI start UserHeightInCMDouble " + CC.UserHeightInCMDouble.ToString() + " UserWeightInKGDouble " + CC.UserWeightInKGDouble.ToString());
                if (CC.Can_Calculate == true)
                {
                    CoreLog.debug("pageMain Calculate_BMI UserHeightInCMDouble " + CC.UserHeightInCMDouble.ToString() + " UserWeightInKGDouble " + CC.UserWeightInKGDouble.ToString());
                    classBMI c = new classBMI(p.Person_Sex , CC.UserAgeInt , CC.UserWeightInKGDouble , CC.UserWeightPicker, CC.UserHeightInCMDouble);
                    CoreLog.debug("pageMain Calculate_BMI UserHeightInCMDouble " + CC.UserHeightInCMDouble.ToString() + " UserWeightInKGDouble " + CC.UserWeightInKGDouble.ToString() + " BMI_Calculated " + c.BMI_Calculated.ToString() + " BMI_Chart_Pic.Width " + BMI_Chart_Pic.Width.ToString());
                    // "0.#" keeps at most one decimal, so for example 24.36 is shown as "24.4".
                    BMIEntry.Text = c.BMI_Calculated.ToString("0.#", CoreRun.System_Culture);
                    BMI_Chart_Pic.Source = c.BMI_Image;
                    BMI_State_Text.Text = c.BMI_State_Text;
                    BMI_State_Text.TextColor = c.BMI_State_Color;
                    BMI_State_Differece.Text = c.BMI_State_Difference_Text;
                    BMI_State_Differece.TextColor = c.BMI_State_Color;
                    if (BMI_State_List_Frame.IsVisible != true)
                    {
                        BMI_State_List_Frame.IsVisible = true;
                    }

                    // BMI List erstellen
                    BMI_Table_List_Prepare = c.BMI_Calc_Table;
                    if (BMI_State_List_Frame.IsVisible != true)
                    {
                        BMI_State_List_Frame.IsVisible = true;
                    }
                    // The same pattern repeats for all eight codes: a present code shows its label
                    // with BMIStartEndText, and a missing code hides its label, so ranges absent
                    // from the table vanish.
                    if (BMI_Table_List_Prepare.ContainsKey("U3"))
                    {
                        U3_Label.Text = BMI_Table_List_Prepare["U3"].BMIStartEndText;
                        if (U3_Label.IsVisible != true)
                        {
                            U3_Label.IsVisible = true;
                        }
                    }
                    else
                    {
                        if (U3_Label.IsVisible != false)
                        {
                            U3_Label.IsVisible = false;
                        }
                    }
                    if (BMI_Table_List_Prepare.ContainsKey("U2"))
                    {
                        U2_Label.Text = BMI_Table_List_Prepare["U2"].BMIStartEndText;
                        if (U2_Label.IsVisible != true)
                        {
                            U2_Label.IsVisible = true;
                        }
                    }
                    else
                    {
                        if (U2_Label.IsVisible != false)
                        {
                            U2_Label.IsVisible = false;
                        }
                    }
                    if (BMI_Table_List_Prepare.ContainsKey("U1"))
                    {
                        U1_Label.Text = BMI_Table_List_Prepare["U1"].BMIStartEndText;
                        if (U1_Label.IsVisible != true)
                        {
                            U1_Label.IsVisible = true;
                        }
                    }
                    else
                    {
                        if (U1_Label.IsVisible != false)
                        {
                            U1_Label.IsVisible = false;
                        }
                    }
                    if (BMI_Table_List_Prepare.ContainsKey("N"))
                    {
                        N_Label.Text = BMI_Table_List_Prepare["N"].BMIStartEndText;
                        if (N_Label.IsVisible != true)
                        {
                            N_Label.IsVisible = true;
                        }
                    }
                    else
                    {
                        if (N_Label.IsVisible != false)
                        {
                            N_Label.IsVisible = false;
                        }
                    }
                    if (BMI_Table_List_Prepare.ContainsKey("O1"))
                    {
                        O1_Label.Text = BMI_Table_List_Prepare["O1"].BMIStartEndText;
                        if (O1_Label.IsVisible != true)
                        {
                            O1_Label.IsVisible = true;
                        }
                    }
                    else
                    {
                        if (O1_Label.IsVisible != false)
                        {
                            O1_Label.IsVisible = false;
                        }
                    }
                    if (BMI_Table_List_Prepare.ContainsKey("O2"))
                    {
                        O2_Label.Text = BMI_Table_List_Prepare["O2"].BMIStartEndText;
                        if (O2_Label.IsVisible != true)
                        {
                            O2_Label.IsVisible = true;
                        }
                    }
                    else
                    {
                        if (O2_Label.IsVisible != false)
                        {
                            O2_Label.IsVisible = false;
                        }
                    }
                    if (BMI_Table_List_Prepare.ContainsKey("O3"))
                    {
                        O3_Label.Text = BMI_Table_List_Prepare["O3"].BMIStartEndText;
                        if (O3_Label.IsVisible != true)
                        {
                            O3_Label.IsVisible = true;
                        }
                    }
                    else
                    {
                        if (O3_Label.IsVisible != false)
                        {
                            O3_Label.IsVisible = false;
                        }
                    }
                    if (BMI_Table_List_Prepare.ContainsKey("O4"))
                    {
                        O4_Label.Text = BMI_Table_List_Prepare["O4"].BMIStartEndText;
                        if (O4_Label.IsVisible != true)
                        {
                            O4_Label.IsVisible = true;
                        }
                    }
                    else
                    {
                        if (O4_Label.IsVisible != false)
                        {
                            O4_Label.IsVisible = false;
                        }
                    }

                    // Goal BMI Text
                    double WeightMinusGoal = 0;
                    // A goal of 0 or below counts as no goal, and the goal block is hidden.
                    if (p.Person_Goal_BMI > 0)
                    {
                        WeightMinusGoal = c.BMI_Calculated - p.Person_Goal_BMI;
                        BMI_Goal_Is_Set.IsVisible = true;
                        if(WeightMinusGoal > 0)
                        {
                            // For example, BMI 27.0 and goal 25.0 give a difference of 2.0; with
                            // 3.0 per point this gives 6.0, shown as "6" followed by the unit
                            // string.
                            BMI_Goal_Text.Text = string.Format(Translator.Instance["Goal_BMI_Missed_Weight"], ((c.Weight_Per_BMI_Point  * WeightMinusGoal).ToString("0.#", CoreRun.System_Culture) + c.UserWeightPicker));
                        }
                        else if (WeightMinusGoal < 0)
                        {
                            // Below the goal the difference is negated so the shown amount is
                            // positive; for example, -1.5 × 3.0 gives "4.5". Both directions use
                            // the same "Goal_BMI_Missed_Weight" text.
                            BMI_Goal_Text.Text = string.Format(Translator.Instance["Goal_BMI_Missed_Weight"], ((c.Weight_Per_BMI_Point  * (WeightMinusGoal * -1)).ToString("0.#", CoreRun.System_Culture) + c.UserWeightPicker));
                        }
                        else
                        {
                            // Reached only when the calculated BMI equals the goal exactly.
                            BMI_Goal_Text.Text = Translator.Instance["Goal_BMI_Perfect"];
                        }
                        
                        
                    }
                    else
                    {
                        BMI_Goal_Is_Set.IsVisible = false;
                    }
                    

                    // BMI in der Chart anzeigen falls BMI_Chart_Pic.Width größer 0
                    if (BMI_Chart_Pic.Width > 0)
                    {
                        classBMI.Get_BMI_Chart_Position(c.BMI_Calculated_Level);
                    }
                }
                else if (CC.Error_Text != "")
                {
                    CoreAlert.Dialog(CC.Error_Text);
                }
            }
            CorePerformance.Track("pageMain Calculate_BMI", false);
        }

        void Entry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Recalculates on every text change, including the clearing done after a save.
            Calculate_BMI();
        }

        private async void ButtonWithBusyIndicator_Clicked(object sender, EventArgs e)
        {
            // The sender is cast with as, so the logging below expects a ButtonWithBusyIndicator.
            ButtonWithBusyIndicator b = sender as ButtonWithBusyIndicator;
            CoreLog.debug("pageMain ButtonWithBusyIndicator_Clicked start " + b.Id.ToString());
            
            // Mach ein BMI Eintrag und 
            if (sender == BMISaveButton)
            {
                BMIToTable();
            }
            
            CoreLog.debug("pageMain ButtonWithBusyIndicator_Clicked end " + b.Id.ToString());

        }

        /// <summary>
        /// Repeats the input parsing of Calculate_BMI, then stores one history row for the selected
        /// person. Nothing is saved, and no alert is shown, when no person is selected or
        /// Can_Calculate is false.
        /// </summary>
        private void BMIToTable()
        {
            try
            {
            if (Person_Name_Picker.SelectedIndex >= 0)
            {
                viewmodelPerson_List_Row p = Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC[Person_Name_Picker.SelectedIndex];
                string UserWeightPickerString = (string)UserWeightPicker.SelectedItem;
                string UserWeightKGEntryString = UserWeightKGEntry.Text;
                string UserWeightLBEntryString = UserWeightLBEntry.Text;
                classBMIPlain CC = new classBMIPlain (p.Person_Age.ToString(), p.Person_HeightPicker, p.Person_HeightCM.ToString(),p.Person_HeightFT.ToString(),p.Person_HeightIN.ToString(), UserWeightPickerString, UserWeightKGEntryString, UserWeightLBEntryString);
                if (CC.Can_Calculate == true)
                {
                    // BMI berechnen
                    classBMI c = new classBMI (p.Person_Sex , CC.UserAgeInt , CC.UserWeightInKGDouble , CC.UserWeightPicker , CC.UserHeightInCMDouble);
                    // BMI Client DB Table füllen
                    CoreDB.Insert(new ic_db.table_bmi_history
                    {
                        BMI_History_Hash_For_Server = CoreMaster.SyncHash(),
                        Person_ID = p.Person_ID,
                        BMI_History_UserSex = p.Person_Sex,
                        BMI_History_UserAge = CC.UserAgeInt,
                        BMI_History_UserBMI = c.BMI_Calculated,
                        BMI_History_UserHeightCM = CC.UserHeightCMDouble,
                        BMI_History_UserHeightFT = CC.UserHeightFTDouble,
                        BMI_History_UserHeightIN = CC.UserHeightINDouble,
                        BMI_History_UserHeightPicker = CC.UserHeightPicker,
                        BMI_History_UserHeightInCM = CC.UserHeightInCMDouble,
                        BMI_History_UserWeightKg = CC.UserWeightKgDouble,
                        BMI_History_UserWeightLB = CC.UserWeightLBDouble,
                        BMI_History_UserWeightPicker = CC.UserWeightPicker,
                        BMI_History_UserWeightInKG = CC.UserWeightInKGDouble,
                        BMI_History_BMI_State = c.BMI_State,
                        BMI_History_Insert_DateTime = CoreClock.DateTimeNow (CoreClock.Clock_Format_UTC) ,
                        BMI_History_Status_For_Server = "Active"
                    });
                    // Notifies the list manager that the content keyed "anniversary_list" has
                    // changed.
                    DependencyService.Get<IList_Data_Manager>().Content_Updated(new List<string>() { "anniversary_list" }, true);
                    // After the insert, the confirmation layer opens and both weight entries are
                    // cleared on the main thread, ready for the next entry.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        CoreViewmodel.CoreLayerNavigation_Instance.Open(new layerHasSavedToDB ());
                        UserWeightKGEntry.Text = "";
                        UserWeightLBEntry.Text = "";
                    });
                }
            }
            }
            catch (Exception ex)
            {
                // Any failure during parsing, insert or notification is reported and swallowed.
                CoreExceptionHandler.SentryException(ex, true);
            }
        }
        

        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            // Only the Person_Add button is handled here; it opens the person menu.
            if (sender == Person_Add)
            {
                CoreMenu.Navigate_To("menu_person");
            }
         }

        private void CopyValue_Focused(object sender, FocusEventArgs e)
        {
            Entry entry = (Entry)sender;
            // Focus is dropped at once, so the entry acts as a copy button instead of opening the
            // keyboard.
            entry.Unfocus();
            // The clipboard write is not awaited, and the 2000 ms snackbar is shown immediately.
            Clipboard.SetTextAsync (entry.Text);
            CoreAlert.Snackbar(Translator.Instance["Amount_To_Clipboard"] , 2000);
        }

        // The unit icon switches the weight to the other unit (Kg, lb), as the picker does.
        private void GetUnits_Tapped(object sender, EventArgs e)
        {
            // Index 0 becomes 1 and anything else becomes 0, including -1 for no selection. A real
            // change fires the picker handler, which refreshes the view and recalculates.
            UserWeightPicker.SelectedIndex = UserWeightPicker.SelectedIndex == 0 ? 1 : 0;
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // Logs the current no-ads purchase state before opening the no-ads menu.
            CoreLog.debug("Purchase_No_Ads_State " + CoreBilling.Purchase_No_Ads());
            CoreMenu.Navigate_To("menu_noads");
        }

	}
}
