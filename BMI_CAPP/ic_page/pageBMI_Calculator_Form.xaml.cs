/*
 * Collects age, sex, height and weight on a Xamarin.Forms page, turns the raw inputs into metric
 * values through classBMIPlain, and shows the BMI, a colored state text, a chart image and
 * category ranges from classBMI. The constructor fills the two unit pickers, wires the three sex
 * icons, restores stored inputs with Prefilled_View, shows the matching input panels with
 * Refresh_View, then subscribes the entries and runs a first calculation. Each picker change, sex
 * tap and entry edit runs Calculate_BMI, which on valid input saves the inputs under the same keys
 * that Prefilled_View reads back. UserSexGlobal carries the chosen sex across all these handlers.
 * The picker items must exist before Prefilled_View runs, because stored picker values are matched
 * against them.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using CoreB7;
using CoreB7.debug;
using BMI_CAPP.ic_class;
using BMI_CAPP.ic_viewmodel;

namespace BMI_CAPP.ic_page
{
    /// <summary>
    /// Page to calculate the BMI
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pageBMI_Calculator_Form : ContentPage
    {
        /// <summary>
        /// Holds the chosen sex as "w", "m" or "d", starting at "m". The icon coloring treats any
        /// value other than "w" or "m" as the third icon, and the value is passed into classBMI and
        /// saved for prefilling.
        /// </summary>
        private string UserSexGlobal = "m";

        /// <summary>
        /// Copies stored values into the entries, pickers and sex choice. Each key is applied only
        /// when it exists, so on a first run the defaults set in the constructor stay as they are.
        /// </summary>
        public void Prefilled_View()
        {
            CoreLog.debug("pageBMI_Calculator_Form Prefilled_View start");

            // set of select values
            // 
            if (CorePreferences.ContainsKey("UserAgePrefilled"))
            {
                // Age is stored as an int and shown as text; the other entries are stored as their
                // raw text.
                UserAgeEntry.Text = CoreRun.Get<int>("UserAgePrefilled").ToString();
            }

            if (CorePreferences.ContainsKey("UserHeightCMPrefilled"))
            {
                UserHeightCMEntry.Text = CoreRun.Get<string>("UserHeightCMPrefilled");
            }

            if (CorePreferences.ContainsKey("UserHeightFTPrefilled"))
            {
                UserHeightFTEntry.Text = CoreRun.Get<string>("UserHeightFTPrefilled");
            }

            if (CorePreferences.ContainsKey("UserHeightINPrefilled"))
            {
                UserHeightINEntry.Text = CoreRun.Get<string>("UserHeightINPrefilled");
            }

            if (CorePreferences.ContainsKey("UserHeightPickerPrefilled"))
            {
                // IndexOf returns -1 when the stored text matches none of the picker items, and
                // the check below keeps the current selection in that case.
                int height_index = UserHeightPicker.Items.IndexOf(CoreRun.Get<string>("UserHeightPickerPrefilled"));
                if (height_index >= 0)
                {
                    UserHeightPicker.SelectedIndex = height_index;
                }
            }

            if (CorePreferences.ContainsKey("UserSexPrefilled"))
            {
                UserSexGlobal = CoreRun.Get<string>("UserSexPrefilled");
            }

            // Colors the active sex icon from the "colorSexActive" resource and grays the other
            // two, the same way Calculate_BMI does.
            if (UserSexGlobal == "w")
            {
                UserSexWoman.IconColor = (Color)Application.Current.Resources["colorSexActive"];
                UserSexMan.IconColor = Color.Gray;
                UserSexDivers.IconColor = Color.Gray;
            }
            else if (UserSexGlobal == "m")
            {
                UserSexWoman.IconColor = Color.Gray;
                UserSexMan.IconColor = (Color)Application.Current.Resources["colorSexActive"];
                UserSexDivers.IconColor = Color.Gray;
            }
            else
            {
                UserSexWoman.IconColor = Color.Gray;
                UserSexMan.IconColor = Color.Gray;
                UserSexDivers.IconColor = (Color)Application.Current.Resources["colorSexActive"];
            }

            if (CorePreferences.ContainsKey("UserWeightKGPrefilled"))
            {
                UserWeightKGEntry.Text = CoreRun.Get<string>("UserWeightKGPrefilled");
            }

            if (CorePreferences.ContainsKey("UserWeightLBPrefilled"))
            {
                UserWeightLBEntry.Text = CoreRun.Get<string>("UserWeightLBPrefilled");
            }

            if (CorePreferences.ContainsKey("UserWeightPrefilled"))
            {
                // Read after the kilogram key, so when both keys exist this value is the one left
                // in the kilogram entry; Calculate_BMI never saves this key.
                UserWeightKGEntry.Text = CoreRun.Get<string>("UserWeightPrefilled");
            }

            if (CorePreferences.ContainsKey("UserWeightPickerPrefilled"))
            {
                int weight_index = UserWeightPicker.Items.IndexOf(CoreRun.Get<string>("UserWeightPickerPrefilled"));
                if (weight_index >= 0)
                {
                    UserWeightPicker.SelectedIndex = weight_index;
                }
            }
        }

        /// <summary>
        /// Hides both height panels and both weight panels, then shows the one whose picker item
        /// text matches exactly; a selection matching neither string leaves both panels of that
        /// pair hidden.
        /// </summary>
        public void Refresh_View()
        {
            CoreLog.debug("pageBMI_Calculator_Form Refresh_View start");

            // show the right input kind for the hegiht
            //
            UserHeightPickerIsCM.IsVisible = false;
            UserHeightPickerIsFTIN.IsVisible = false;

            if ((string)UserHeightPicker.SelectedItem == "cm")
            {
                UserHeightPickerIsCM.IsVisible = true;
            }
            if ((string)UserHeightPicker.SelectedItem == "ft + in")
            {
                UserHeightPickerIsFTIN.IsVisible = true;
            }

            // show the right input kind for the weight
            //
            UserWeightPickerIsKG.IsVisible = false;
            UserWeightPickerIsLB.IsVisible = false;

            if ((string)UserWeightPicker.SelectedItem == "Kg")
            {
                UserWeightPickerIsKG.IsVisible = true;
            }
            if ((string)UserWeightPicker.SelectedItem == "lb")
            {
                UserWeightPickerIsLB.IsVisible = true;
            }
        }
        /// <summary>
        /// Static, so all instances of this page share one table; each successful calculation
        /// replaces it, and its keys U3 to O4 select which range labels are shown.
        /// </summary>
        internal static Dictionary<string, viewmodelBMI_Table> BMI_Table_List_Prepare
        {
            get { return bmi_List_Prepare; }
            set { bmi_List_Prepare = value; }
        }
        /// <summary>
        /// Starts as an empty dictionary, so lookups before the first valid calculation find no
        /// keys.
        /// </summary>
        static Dictionary<string, viewmodelBMI_Table> bmi_List_Prepare = [];

        /// <summary>
        /// Validates the current inputs, updates the sex icons, and on valid input saves the
        /// inputs, computes the BMI with classBMI and fills the result controls.
        /// </summary>
        public void Calculate_BMI()
        {
            CoreLog.debug("pageBMI_Calculator_Form Calculate_BMI UserSexGlobal " + UserSexGlobal);
            // Receives the raw entry texts and the selected unit texts; the code below reads from
            // it the age as an int, the height in cm, the weight in kg, Can_Calculate and
            // Error_Text.
            classBMIPlain classBMIPlain = new classBMIPlain(UserAgeEntry.Text, (string)UserHeightPicker.SelectedItem, UserHeightCMEntry.Text, UserHeightFTEntry.Text, UserHeightINEntry.Text, (string)UserWeightPicker.SelectedItem, UserWeightKGEntry.Text, UserWeightLBEntry.Text);

            // The icons are colored before the validity check, so a tap shows its selection even
            // while the other inputs cannot be calculated yet.
            if (UserSexGlobal == "w")
            {
                UserSexWoman.IconColor = (Color)Application.Current.Resources["colorSexActive"];
                UserSexMan.IconColor = Color.Gray;
                UserSexDivers.IconColor = Color.Gray;
            }
            else if (UserSexGlobal == "m")
            {
                UserSexWoman.IconColor = Color.Gray;
                UserSexMan.IconColor = (Color)Application.Current.Resources["colorSexActive"];
                UserSexDivers.IconColor = Color.Gray;
            }
            else
            {
                UserSexWoman.IconColor = Color.Gray;
                UserSexMan.IconColor = Color.Gray;
                UserSexDivers.IconColor = (Color)Application.Current.Resources["colorSexActive"];
            }

            CoreLog.debug("pageBMI_Calculator_Form Calculate_BMI start UserHeightInCMDouble "
                + classBMIPlain.UserHeightInCMDouble + " UserWeightInKGDouble " +
                classBMIPlain.UserWeightInKGDouble);

            // Invalid input returns before anything is saved, so the stored prefill values always
            // come from the last calculable input and the previous result stays on screen. An
            // empty Error_Text means no dialog is shown.
            if (!classBMIPlain.Can_Calculate)
            {
                // .. no error messages demanded
                if (classBMIPlain.Error_Text != "")
                {
                    CoreAlert.Dialog(classBMIPlain.Error_Text);
                }

                return;
            }

            CoreLog.debug("pageBMI_Calculator_Form Calculate_BMI UserHeightInCMDouble "
                + classBMIPlain.UserHeightInCMDouble + " UserWeightInKGDouble " +
                classBMIPlain.UserWeightInKGDouble);

            // save the valus for prefilling
            //
            CoreRun.Save<int>("UserAgePrefilled", classBMIPlain.UserAgeInt);

            // These keys match the ones Prefilled_View reads, so the next page instance starts
            // with this input.
            CoreRun.Save<string>("UserSexPrefilled", UserSexGlobal);

            CoreRun.Save<string>("UserHeightCMPrefilled", UserHeightCMEntry.Text);
            CoreRun.Save<string>("UserHeightFTPrefilled", UserHeightFTEntry.Text);
            CoreRun.Save<string>("UserHeightINPrefilled", UserHeightINEntry.Text);
            // The picker is saved by its item text, which Prefilled_View turns back into an index
            // with IndexOf.
            CoreRun.Save<string>("UserHeightPickerPrefilled", UserHeightPicker.SelectedItem);

            CoreRun.Save<string>("UserWeightKGPrefilled", UserWeightKGEntry.Text);
            CoreRun.Save<string>("UserWeightLBPrefilled", UserWeightLBEntry.Text);
            CoreRun.Save<string>("UserWeightPickerPrefilled", classBMIPlain.UserWeightPicker);

            // Gets the sex, the age, the weight in kg, the weight unit text and the height in cm;
            // its properties below feed the result controls.
            classBMI classBMI = new classBMI(UserSexGlobal,
                classBMIPlain.UserAgeInt,
                classBMIPlain.UserWeightInKGDouble,
                classBMIPlain.UserWeightPicker,
                classBMIPlain.UserHeightInCMDouble);

            CoreLog.debug("pageBMI_Calculator_Form Calculate_BMI UserSexGlobal " + UserSexGlobal
                + " UserHeightInCMDouble "
                + classBMIPlain.UserHeightInCMDouble + " UserWeightInKGDouble " +
                classBMIPlain.UserWeightInKGDouble + " BMI_Calculated " + classBMI.BMI_Calculated + " BMI_Chart_Pic.Width " +
                BMI_Chart_Pic.Width);

            BMIEntry.Text = classBMI.BMI_Calculated.ToString();

            BMI_Chart_Pic.Source = classBMI.BMI_Image;

            BMI_State_Text.Text = classBMI.BMI_State_Text;

            BMI_State_Text.TextColor = classBMI.BMI_State_Color;

            BMI_State_Differece.Text = classBMI.BMI_State_Difference_Text;

            BMI_State_Differece.TextColor = classBMI.BMI_State_Color;

            // Replaces the shared static table with this calculation's ranges.
            BMI_Table_List_Prepare = classBMI.BMI_Calc_Table;

            // show the column to show the details
            //
            if (!BMI_State_List_Frame.IsVisible)
            {
                BMI_State_List_Frame.IsVisible = true;
            }

            // Each of the eight labels U3, U2, U1, N, O1, O2, O3 and O4 gets its range text and is
            // shown when the table has its key, and is hidden otherwise. For example, a table
            // without "U3" hides U3_Label and leaves its old text unchanged. Visibility is set
            // only when it differs from the wanted state.
            if (BMI_Table_List_Prepare.ContainsKey("U3"))
            {
                U3_Label.Text = BMI_Table_List_Prepare["U3"].BMIStartEndText;

                if (!U3_Label.IsVisible)
                {
                    U3_Label.IsVisible = true;
                }
            }
            else
            {
                if (U3_Label.IsVisible)
                {
                    U3_Label.IsVisible = false;
                }
            }

            if (BMI_Table_List_Prepare.ContainsKey("U2"))
            {
                U2_Label.Text = BMI_Table_List_Prepare["U2"].BMIStartEndText;

                if (!U2_Label.IsVisible)
                {
                    U2_Label.IsVisible = true;
                }
            }
            else
            {
                if (U2_Label.IsVisible)
                {
                    U2_Label.IsVisible = false;
                }
            }

            if (BMI_Table_List_Prepare.ContainsKey("U1"))
            {
                U1_Label.Text = BMI_Table_List_Prepare["U1"].BMIStartEndText;

                if (!U1_Label.IsVisible)
                {
                    U1_Label.IsVisible = true;
                }
            }
            else
            {
                if (U1_Label.IsVisible)
                {
                    U1_Label.IsVisible = false;
                }
            }


            if (BMI_Table_List_Prepare.ContainsKey("N"))
            {
                N_Label.Text = BMI_Table_List_Prepare["N"].BMIStartEndText;

                if (!N_Label.IsVisible)
                {
                    N_Label.IsVisible = true;
                }
            }
            else
            {
                if (N_Label.IsVisible)
                {
                    N_Label.IsVisible = false;
                }
            }


            if (BMI_Table_List_Prepare.ContainsKey("O1"))
            {
                O1_Label.Text = BMI_Table_List_Prepare["O1"].BMIStartEndText;

                if (!O1_Label.IsVisible)
                {
                    O1_Label.IsVisible = true;
                }
            }
            else
            {
                if (O1_Label.IsVisible)
                {
                    O1_Label.IsVisible = false;
                }
            }

            if (BMI_Table_List_Prepare.ContainsKey("O2"))
            {
                O2_Label.Text = BMI_Table_List_Prepare["O2"].BMIStartEndText;

                if (!O2_Label.IsVisible)
                {
                    O2_Label.IsVisible = true;
                }
            }
            else
            {
                if (O2_Label.IsVisible)
                {
                    O2_Label.IsVisible = false;
                }
            }

            if (BMI_Table_List_Prepare.ContainsKey("O3"))
            {
                O3_Label.Text = BMI_Table_List_Prepare["O3"].BMIStartEndText;

                if (!O3_Label.IsVisible)
                {
                    O3_Label.IsVisible = true;
                }
            }
            else
            {
                if (O3_Label.IsVisible)
                {
                    O3_Label.IsVisible = false;
                }
            }

            if (BMI_Table_List_Prepare.ContainsKey("O4"))
            {
                O4_Label.Text = BMI_Table_List_Prepare["O4"].BMIStartEndText;

                if (!O4_Label.IsVisible)
                {
                    O4_Label.IsVisible = true;
                }
            }
            else
            {
                if (O4_Label.IsVisible)
                {
                    O4_Label.IsVisible = false;
                }
            }

            // Until the chart image has been laid out its Width is not positive, so the position
            // call is skipped on early calculations such as the first one from the constructor.
            if (BMI_Chart_Pic.Width > 0)
            {
                // position the braket
                classBMI.Get_BMI_Chart_Position(classBMI.BMI_Calculated_Level);
            }
        }

        /// <summary>
        /// Order matters here: the picker items are added before Prefilled_View so stored
        /// selections can be matched, and the entry handlers are joined last.
        /// </summary>
        public pageBMI_Calculator_Form()
        {
            try
            {
                CoreLog.debug("pageBMI_Calculator_Form onCreate start");

                InitializeComponent();

                // The picker strings must match the literals compared in Refresh_View, and
                // Prefilled_View finds stored selections among them.
                UserHeightPicker.Items.Add(@"cm");

                UserHeightPicker.Items.Add(@"ft + in");

                // The default index is set before the handler is subscribed, so this selection
                // does not trigger a calculation.
                UserHeightPicker.SelectedIndex = 0;

                // A unit change first swaps the visible input panel, then recalculates with the
                // newly chosen unit.
                UserHeightPicker.SelectedIndexChanged += (object sender, EventArgs args) =>
                {
                    Refresh_View();
                    Calculate_BMI();
                };

                UserWeightPicker.Items.Add(@"Kg");

                UserWeightPicker.Items.Add(@"lb");

                UserWeightPicker.SelectedIndex = 0;

                UserWeightPicker.SelectedIndexChanged += (object sender, EventArgs args) =>
                {
                    Refresh_View();
                    Calculate_BMI();
                };

                // Each sex icon recalculates only when the tap changes the stored choice, so
                // tapping the active icon again does nothing.
                var tapGestureRecognizerWoman = new TapGestureRecognizer();
                tapGestureRecognizerWoman.Tapped += (object sender, EventArgs e) =>
                {
                    if (UserSexGlobal != "w")
                    {
                        UserSexGlobal = "w";
                        Calculate_BMI();
                    }
                };
                UserSexWoman.GestureRecognizers.Add(tapGestureRecognizerWoman);

                var tapGestureRecognizerMan = new TapGestureRecognizer();
                tapGestureRecognizerMan.Tapped += (object sender, EventArgs e) =>
                {
                    if (UserSexGlobal != "m")
                    {
                        UserSexGlobal = "m";
                        Calculate_BMI();
                    }
                };
                UserSexMan.GestureRecognizers.Add(tapGestureRecognizerMan);

                var tapGestureRecognizerDivers = new TapGestureRecognizer();
                tapGestureRecognizerDivers.Tapped += (object sender, EventArgs e) =>
                {
                    if (UserSexGlobal != "d")
                    {
                        UserSexGlobal = "d";
                        Calculate_BMI();
                    }
                };
                UserSexDivers.GestureRecognizers.Add(tapGestureRecognizerDivers);

                // Restoring the picker selections here fires the picker handlers subscribed above,
                // which already run Refresh_View and Calculate_BMI with partly restored input.
                Prefilled_View();

                // Needed after prefilling, because picker values that did not change fire no
                // handler to update the panels.
                Refresh_View();

                // The entries are joined only now, so restoring their texts above does not
                // calculate and save a half-restored input over the stored one.
                UserAgeEntry.TextChanged += Entry_TextChanged;
                UserHeightCMEntry.TextChanged += Entry_TextChanged;
                UserHeightFTEntry.TextChanged += Entry_TextChanged;
                UserHeightINEntry.TextChanged += Entry_TextChanged;
                UserWeightKGEntry.TextChanged += Entry_TextChanged;
                UserWeightLBEntry.TextChanged += Entry_TextChanged;

                // Runs one calculation with the restored input, so the result is shown when the
                // page opens.
                Calculate_BMI();

                CoreLog.debug("pageBMI_Calculator_Form onCreate end");

                return;
            }
            catch (Exception e)
            {
                // Any exception during setup is passed to SentryException and the page is left as
                // far as it got.
                CoreExceptionHandler.SentryException(e, true);
            }
        }

        /// <summary>
        /// Every text change in any subscribed entry runs a full recalculation, and on valid input
        /// a save of all values, on each keystroke.
        /// </summary>
        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Calculate_BMI();
        }

        /// <summary>
        /// Drops the focus again right away, so focusing the entry copies its text to the clipboard
        /// instead of opening it for editing.
        /// </summary>
        void CopyValue_Focused(object sender, FocusEventArgs e)
        {
            Entry entry = (Entry)sender;
            entry.Unfocus();
            // The task is not awaited, so the copy finishes after this method has returned.
            Clipboard.SetTextAsync(entry.Text);
        }
    }
}
