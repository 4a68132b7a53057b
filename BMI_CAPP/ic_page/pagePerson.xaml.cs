/*
 * Runs the page that lists saved persons and offers one form for both adding a new person and
 * editing a selected one. The form's mode is carried by the static Person_List_Data:
 * Person_Add_Show clears it for add mode, Person_Edit_Show fills it for edit mode, and the shared
 * button handler branches on it to call Person_Add or Person_Edit. Each save or delete writes
 * through CoreDB and then reports "person_list" to the IList_Data_Manager service. The on-screen
 * list is redrawn when the global page model raises PropertyChanged for Person_List_OC.
 * UserSexGlobal and the height unit picker are the form state that Refresh_View turns into button
 * colours and visible height panels.
 */
using System;
using System.ComponentModel;
using BMI_CAPP.ic_class;
using BMI_CAPP.ic_db;
using BMI_CAPP.ic_helper;
using BMI_CAPP.ic_pagemodel;
using BMI_CAPP.ic_viewmodel;
using CoreB7;
using CoreB7.debug;
using CoreB7.helper;
using CoreB7.interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BMI_CAPP.ic_page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pagePerson : ContentPage
    {
        /// <summary>
        /// Person currently loaded in the form: null means add mode, non-null means edit mode and
        /// gives Person_Delete its row. Being static, it is shared by every instance of this page
        /// rather than held per page.
        /// </summary>
        public static viewmodelPerson_List_Row Person_List_Data;
        /// <summary>
        /// These static fields alias the XAML-named controls and are assigned in the constructor,
        /// so after a second page is constructed they point at that newer page's controls.
        /// </summary>
        public static Label Person_Form_Title_Label;
        public static Entry Person_Name_Entry;
        public static DatePicker Person_Birth_Date_DatePicker;

        public static DecEntry Person_HeightCM_DecEntry;
        public static DecEntry Person_HeightFT_DecEntry;
        public static DecEntry Person_HeightIN_DecEntry;

        public static CustomPicker Person_HeightPicker_CustomPicker;
        public static DecEntry Person_Goal_BMI_DecEntry;

        public static StackLayout Person_Delete_Show_StackLayout;

        /// <summary>
        /// Sex code of the form, one of "w", "m" or "d". It starts as "m", Person_Add_Show resets
        /// it to "m", and Person_Edit_Show copies it from the stored row.
        /// </summary>
        private string UserSexGlobal = "m";

        public pagePerson()
        {
            try
            {
                // InitializeComponent must run first: it creates the named controls that the
                // following lines copy into the static fields and attach handlers to.
                InitializeComponent();
                InitializeComponent_Form();

                CoreLog.debug("pagePerson start");

                NavigationPage.SetHasBackButton(this, true);

                Person_Form_Title_Label = Person_Form_Title;
                Person_Name_Entry = Person_Name;
                Person_Birth_Date_DatePicker = Person_Birth_Date;

                // Event
                Person_Birth_Date_DatePicker.DateSelected += (sender, e) =>
                {
                    CoreLog.debug("pagePerson Children_Birth_Date_DatePicker tapped " + e.NewDate);

                    // The handler only logs; the chosen date is read back from the picker when
                    // saving. For example, 5 March 2020 becomes "2020-03-05", because month and
                    // day are padded to two digits.
                    var formatedDate = e.NewDate.Year + "-" + e.NewDate.Month.ToString("00") + "-" +
                                       e.NewDate.Day.ToString("00");

                    CoreLog.debug("pagePerson Children_Birth_Date_DatePicker tapped " + formatedDate);
                };

                Person_HeightCM_DecEntry = Person_HeightCM;
                Person_HeightFT_DecEntry = Person_HeightFT;
                Person_HeightIN_DecEntry = Person_HeightIN;

                Person_HeightPicker_CustomPicker = Person_HeightPicker;
                // Item order matters: index 0 is "cm", which Person_Add_Show selects with
                // SelectedIndex = 0. These exact strings are compared in Refresh_View, Person_Add
                // and Person_Edit and are stored in Person_HeightPicker, so renaming one here
                // breaks those matches.
                Person_HeightPicker_CustomPicker.Items.Add("cm");
                Person_HeightPicker_CustomPicker.Items.Add("ft + in");

                // Event
                Person_HeightPicker_CustomPicker.SelectedIndexChanged += (object sender, EventArgs args) =>
                {
                    // Changing the unit only swaps which height panel is visible; text already
                    // typed in the hidden panel stays in its entries.
                    Refresh_View();
                };

                // Each sex button sets its code and repaints only when the code actually changes,
                // so tapping the already active button does nothing.
                Person_Sex_Woman.Command = new Command(() =>
                {
                    if (UserSexGlobal != "w")
                    {
                        UserSexGlobal = "w";
                        Refresh_View();
                    }
                });

                Person_Sex_Man.Command = new Command(() =>
                {
                    if (UserSexGlobal != "m")
                    {
                        UserSexGlobal = "m";
                        Refresh_View();
                    }
                });

                Person_Sex_Divers.Command = new Command(() =>
                {
                    if (UserSexGlobal != "d")
                    {
                        UserSexGlobal = "d";
                        Refresh_View();
                    }
                });

                Person_Goal_BMI_DecEntry = Person_Goal_BMI;

                Person_Delete_Show_StackLayout = Person_Delete_Show;

                // Subscribe Changes
                Pagemodel_Holder.Pagemodel_Global_Instance.PropertyChanged +=
                    Edit_All_List_PropertyChanged;

                // With the subscription above in place, later replacements of Person_List_OC
                // redraw the list; this call sets the starting state, which is the add form when
                // no person exists yet.
                Refresh_Listview();
            }
            catch (Exception e)
            {
                // A failure during setup is reported and swallowed, so the page still opens,
                // possibly with some static fields or handlers not yet assigned.
                CoreExceptionHandler.SentryException(e);
            }
        }

        /// <summary>
        /// Brings the visible height panel in line with the picker and the sex button colours in
        /// line with UserSexGlobal. It is called after every change to either value.
        /// </summary>
        public void Refresh_View()
        {
            CoreLog.debug("pageMain Refresh_View start");

            // Both panels are hidden first, so with no picker selection (SelectedItem null)
            // neither panel shows.
            Person_HeightPickerIsCM.IsVisible = false;
            Person_HeightPickerIsFTIN.IsVisible = false;

            if ((string)Person_HeightPicker_CustomPicker.SelectedItem ==
                "cm")
            {
                Person_HeightPickerIsCM.IsVisible = true;
            }

            if ((string)Person_HeightPicker_CustomPicker.SelectedItem ==
                "ft + in")
            {
                Person_HeightPickerIsFTIN.IsVisible = true;
            }

            // The active button takes the "colorSexActive" application resource and the other two
            // turn gray. Any code other than "w" or "m" falls to the last branch and highlights
            // the third button.
            if (UserSexGlobal == "w")
            {
                Person_Sex_Woman.BackgroundColor = (Color)Application.Current.Resources["colorSexActive"];
                Person_Sex_Man.BackgroundColor = Color.Gray;
                Person_Sex_Divers.BackgroundColor = Color.Gray;
            }
            else if (UserSexGlobal == "m")
            {
                Person_Sex_Woman.BackgroundColor = Color.Gray;
                Person_Sex_Man.BackgroundColor = (Color)Application.Current.Resources["colorSexActive"];
                Person_Sex_Divers.BackgroundColor = Color.Gray;
            }
            else
            {
                Person_Sex_Woman.BackgroundColor = Color.Gray;
                Person_Sex_Man.BackgroundColor = Color.Gray;
                Person_Sex_Divers.BackgroundColor = (Color)Application.Current.Resources["colorSexActive"];
            }
        }

        /// <summary>
        /// An empty person list opens the add form directly. Otherwise the add button is shown and
        /// the form is collapsed.
        /// </summary>
        private void Refresh_Listview()
        {
            CoreLog.debug("pagePerson Refresh_Listview start");

            if (Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC
                    .Count ==
                0)
            {
                Person_Add_Show();
            }
            else
            {
                Person_Add_New_Button.IsVisible = true;
                Person_Add_New_Form.IsVisible = false;
            }

            if (Pagemodel_Holder.Pagemodel_Global_Instance.Person_List_OC
                    .Count >
                0)
            {
                // ItemsSource is bound only when rows exist; with an empty collection the box is
                // just hidden.
                saved_properties_list.ItemsSource =
                    Pagemodel_Holder.Pagemodel_Global_Instance
                        .Person_List_OC;
                Person_List_Box.IsVisible = true;
            }
            else
            {
                Person_List_Box.IsVisible = false;
            }
        }

        private async void OnPersonSelected(object sender,
            SelectedItemChangedEventArgs args)
        {
            // The pattern match returns early both for null, which is raised when the selection is
            // cleared at the end of this method, and for unexpected item types.
            if (!(args.SelectedItem is viewmodelPerson_List_Row row))
            {
                return;
            }

            Person_Edit_Show(row);

            // Clearing the selection lets the same row be tapped again. It re-raises this handler
            // with a null item, which the guard above ignores.
            saved_properties_list.SelectedItem = null;
        }

        /// <summary>
        /// Marks rows rather than removing them. The person row and every bmi_history row with this
        /// Person_ID get the status "Delete" and a last-sync time of DateTime.MinValue.
        /// </summary>
        public void Person_Delete(viewmodelPerson_List_Row
            Person_List_Data_In)
        {
            CoreLog.debug("pagePerson Person_Delete start");

            try
            {
                if (Person_List_Data_In != null)
                {
                    // The person row written here comes from the static Person_List_Data, while
                    // the null check and the history update use the parameter. The only caller
                    // passes Person_List_Data, so both refer to the same row.
                    Person_List_Data.Table_Person_List.Person_Status_For_Server = "Delete";
                    Person_List_Data.Table_Person_List.Person_Last_Server_Sync_DateTime =
                        DateTime.MinValue;

                    CoreDB.Update(Person_List_Data.Table_Person_List);

                    // The ? placeholders are bound in order: status text, sync time, then the
                    // person's Person_ID.
                    CoreDB.Execute(
                        "update bmi_history set BMI_History_Status_For_Server=?, " +
                        "BMI_History_Last_Server_Sync_DateTime=? where Person_ID=?",
                        "Delete",
                        DateTime.MinValue,
                        Person_List_Data_In.Person_ID);

                    DependencyService.Get<IList_Data_Manager>().Content_Updated(new
                        System.Collections.Generic.List<string>
                        {
                            "person_list"
                        }, true);

                    // Refresh_Listview opens the add form if it sees an empty list, but the two
                    // lines after it then force the collapsed state with the add button shown.
                    Refresh_Listview();
                    Person_Add_New_Button.IsVisible = true;
                    Person_Add_New_Form.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                CoreExceptionHandler.SentryException(e);
            }
        }

        /// <summary>
        /// Resets the form to a blank add state. The name is editable, the birth date is now,
        /// heights and goal are empty, the unit is "cm", the sex is "m", and the delete section is
        /// hidden.
        /// </summary>
        public void Person_Add_Show()
        {
            CoreLog.debug("pagePerson Person_Add_Show start");

            try
            {
                // Null here is what routes the save button to Person_Add instead of Person_Edit.
                Person_List_Data = null;
                Person_Form_Title_Label.Text =
                    Translator.Instance["Add_New_Person"];

                Person_Name_Entry.Text = "";
                Person_Name_Entry.IsEnabled = true;
                Person_Birth_Date_DatePicker.Date = DateTime.Now;

                Person_HeightCM_DecEntry.Text = "";
                Person_HeightFT_DecEntry.Text = "";
                Person_HeightIN_DecEntry.Text = "";
                // Index 0 selects "cm"; if the index actually changes, SelectedIndexChanged also
                // runs Refresh_View. The explicit call below still covers the sex colours and the
                // case where the index was already 0.
                Person_HeightPicker_CustomPicker.SelectedIndex = 0;

                Person_Goal_BMI_DecEntry.Text = "";
                UserSexGlobal = "m";
                Refresh_View();

                Person_Button.Text = Translator.Instance["Person_Add_Now"];
                Person_Delete_Show_StackLayout.IsVisible = false;

                // Hide
                Person_Add_New_Button.IsVisible = false;
                // Show
                Person_Add_New_Form.IsVisible = true;
            }
            catch (Exception e)
            {
                CoreExceptionHandler.SentryException(e);
            }
        }

        /// <summary>
        /// Loads a stored row into the form for editing. The name is shown but disabled, so it
        /// cannot be changed in edit mode, and the delete section is shown.
        /// </summary>
        public void Person_Edit_Show(viewmodelPerson_List_Row
            Person_List_Data_In)
        {
            CoreLog.debug("pagePerson Person_Edit_Show start");

            try
            {
                // Storing the row switches the save button into edit mode and gives Person_Delete
                // its target.
                Person_List_Data = Person_List_Data_In;
                Person_Form_Title_Label.Text =
                    Translator.Instance["Person_Edit"];

                Person_Name_Entry.Text = Person_List_Data.Person_Name;
                Person_Name_Entry.IsEnabled = false;
                Person_Birth_Date_DatePicker.Date = Person_List_Data.Person_Birth_Date;
                // Refresh_View runs here for the sex colours. The height panel follows from the
                // picker change below, or from the explicit call if the index is unchanged.
                UserSexGlobal = Person_List_Data.Person_Sex;
                Refresh_View();

                Person_HeightCM_DecEntry.Text =
                    Person_List_Data.Person_HeightCM.ToString();
                Person_HeightFT_DecEntry.Text =
                    Person_List_Data.Person_HeightFT.ToString();
                Person_HeightIN_DecEntry.Text =
                    Person_List_Data.Person_HeightIN.ToString();

                // The stored unit text is looked up among the picker items. A value not found
                // gives -1, and the picker then keeps its previous selection, for example "cm"
                // left by an earlier add.
                int persons_height_index = Person_HeightPicker_CustomPicker
                    .Items.IndexOf(Person_List_Data.Person_HeightPicker.ToString());

                if (persons_height_index >= 0)
                {
                    Person_HeightPicker_CustomPicker.SelectedIndex =
                        persons_height_index;
                }

                Person_Goal_BMI_DecEntry.Text =
                    Person_List_Data.Person_Goal_BMI.ToString();

                Person_Button.Text =
                    Translator.Instance["Person_Edit_Now"];
                Person_Delete_Show_StackLayout.IsVisible = true;

                // Hide
                Person_Add_New_Button.IsVisible = false;
                // Show
                Person_Add_New_Form.IsVisible = true;
            }
            catch (Exception e)
            {
                CoreExceptionHandler.SentryException(e);
            }
        }

        /// <summary>
        /// Collects validation messages, each prefixed with "\n". It inserts a new row only when no
        /// message was collected and classBMI_Check_Small reports that it can calculate.
        /// </summary>
        public void Person_Add()
        {
            try
            {
                CoreLog.debug("pagePerson Person_Add start");

                var returnValue = "";

                // This is an exact comparison with "", which is what Person_Add_Show leaves in the
                // field; a name of only spaces passes.
                if (Person_Name_Entry.Text == "")
                {
                    returnValue += "\n" + Translator
                        .Instance["Error_Person_Name_Missing"];
                }

                if ((string)Person_HeightPicker_CustomPicker.SelectedItem ==
                    "cm" && Person_HeightCM_DecEntry.Text == "")
                {
                    returnValue += "\n" + Translator
                        .Instance["Error_Person_Height_Missing"];
                }

                // For "ft + in" both parts are required, so 5 feet with an empty inches field adds
                // the height message.
                if ((string)Person_HeightPicker_CustomPicker.SelectedItem ==
                    "ft + in" && (Person_HeightFT_DecEntry.Text == "" ||
                                  Person_HeightIN_DecEntry.Text == ""))
                {
                    returnValue += "\n" + Translator
                        .Instance["Error_Person_Height_Missing"];
                }

                // The check always receives all three height texts plus the unit. Its parsed
                // values and total centimetres feed the insert below.
                var Check_BMI = new classBMI_Check_Small(
                    (string)Person_HeightPicker_CustomPicker.SelectedItem,
                    Person_HeightCM_DecEntry.Text,
                    Person_HeightFT_DecEntry.Text,
                    Person_HeightIN_DecEntry.Text);

                // Both conditions must hold. Input with a name but a height the check cannot use
                // skips the insert and reaches the dialog below.
                if (returnValue == "" && Check_BMI.Can_Calculate)
                {
                    // The goal BMI is optional: an empty or non-decimal entry is stored as 0.0.
                    var Person_Goal_BMI = 0.0;
                    if (Person_Goal_BMI_DecEntry.Text != "" &&
                        CoreValue.IsDec(Person_Goal_BMI_DecEntry.Text))
                    {
                        Person_Goal_BMI =
                            CoreValue.ParseDouble(
                                Person_Goal_BMI_DecEntry.Text);
                    }

                    // The name is passed through CoreDB.Escape before storage, the insert time
                    // uses the UTC clock format, and the new row starts with the status "Active".
                    // Person_HeightInCM takes the check's combined height in centimetres.
                    CoreDB.Insert(new table_person_list
                    {
                        Person_Hash_For_Server = CoreMaster.SyncHash(),
                        Person_Name = CoreDB.Escape(Person_Name_Entry.Text),
                        Person_Sex = UserSexGlobal,
                        Person_Birth_Date = Person_Birth_Date_DatePicker.Date,
                        Person_HeightCM = Check_BMI.UserHeightCMDouble,
                        Person_HeightFT = Check_BMI.UserHeightFTDouble,
                        Person_HeightIN = Check_BMI.UserHeightINDouble,
                        Person_HeightPicker =
                            Person_HeightPicker_CustomPicker.SelectedItem.ToString(),
                        Person_HeightInCM = Check_BMI.UserHeightInCMDouble,
                        Person_Goal_BMI = Person_Goal_BMI,
                        Person_Insert_DateTime =
                            CoreClock.DateTimeNow(CoreClock.Clock_Format_UTC),
                        Person_Status_For_Server = "Active"
                    });

                    // After the notice the form collapses. Person_List_Data stays null, so the
                    // next save is again an add.
                    DependencyService.Get<IList_Data_Manager>().Content_Updated(new
                        System.Collections.Generic.List<string>
                        {
                            "person_list"
                        }, true);

                    // Show
                    Person_Add_New_Button.IsVisible = true;
                    // Hide
                    Person_Add_New_Form.IsVisible = false;
                }
                else
                {
                    // Substring(1) drops the first "\n". For example, "\nName missing\nHeight
                    // missing" is shown as "Name missing\nHeight missing". With no collected
                    // message but a failed check, the height message is shown instead.
                    CoreAlert.Dialog(returnValue != ""
                        ? returnValue.Substring(1)
                        : Translator.Instance["Error_Person_Height_Missing"]);
                }
            }
            catch (Exception e)
            {
                CoreExceptionHandler.SentryException(e);
            }
        }

        /// <summary>
        /// Edits the row held in Person_List_Data. Only the name is checked explicitly; the height
        /// rests on the check's Can_Calculate. The changed fields are then written back with
        /// CoreDB.Update.
        /// </summary>
        public void Person_Edit()
        {
            try
            {
                CoreLog.debug("pagePerson Person_Edit start " + Person_Name);

                var returnValue = "";

                if (Person_Name_Entry.Text == "")
                {
                    returnValue += "\n" + Translator
                        .Instance["Error_Person_Name_Missing"];
                }

                CoreLog.debug("pagePerson Child_Add start2");

                var Check_BMI = new classBMI_Check_Small(
                    (string)Person_HeightPicker_CustomPicker.SelectedItem,
                    Person_HeightCM_DecEntry.Text,
                    Person_HeightFT_DecEntry.Text,
                    Person_HeightIN_DecEntry.Text);

                if (returnValue == "" && Check_BMI.Can_Calculate)
                {
                    var Person_Goal_BMI = 0.0;
                    if (Person_Goal_BMI_DecEntry.Text != "" &&
                        CoreValue.IsDec(Person_Goal_BMI_DecEntry.Text))
                    {
                        Person_Goal_BMI =
                            CoreValue.ParseDouble(Person_Goal_BMI_DecEntry.Text);
                    }

                    Person_List_Data.Table_Person_List.Person_Name =
                        CoreDB.Escape(Person_Name_Entry.Text);
                    Person_List_Data.Table_Person_List.Person_Sex =
                        UserSexGlobal;
                    Person_List_Data.Table_Person_List.Person_Birth_Date =
                        Person_Birth_Date_DatePicker.Date;


                    // The three height fields are parsed straight from the entries here, while
                    // Person_HeightInCM below comes from the check object.
                    Person_List_Data.Table_Person_List.Person_HeightCM =
                        CoreValue.ParseDouble(Person_HeightCM_DecEntry.Text);
                    Person_List_Data.Table_Person_List.Person_HeightFT =
                        CoreValue.ParseDouble(Person_HeightFT_DecEntry.Text);
                    Person_List_Data.Table_Person_List.Person_HeightIN =
                        CoreValue.ParseDouble(Person_HeightIN_DecEntry.Text);
                    Person_List_Data.Table_Person_List.Person_HeightPicker =
                        Person_HeightPicker_CustomPicker
                            .SelectedItem.ToString();
                    Person_List_Data.Table_Person_List.Person_HeightInCM =
                        Check_BMI.UserHeightInCMDouble;

                    Person_List_Data.Table_Person_List.Person_Goal_BMI =
                        Person_Goal_BMI;

                    // Only the last-update time is set; the insert time and the sync fields of the
                    // row are left as they were.
                    Person_List_Data.Table_Person_List.Person_Last_Update_DateTime =
                        CoreClock.DateTimeNow(CoreClock.Clock_Format_UTC);

                    CoreDB.Update(Person_List_Data.Table_Person_List);

                    DependencyService.Get<IList_Data_Manager>().Content_Updated(new
                        System.Collections.Generic.List<string>
                        {
                            "person_list"
                        }, true);

                    // Show
                    Person_Add_New_Button.IsVisible = true;
                    // Hide
                    Person_Add_New_Form.IsVisible = false;
                }
                else
                {
                    // Same message rule as in Person_Add: collected messages without the leading
                    // "\n", or the height message when none were collected.
                    CoreAlert.Dialog(returnValue != ""
                        ? returnValue.Substring(1)
                        : Translator.Instance["Error_Person_Height_Missing"]);
                }
            }
            catch (Exception e)
            {
                CoreExceptionHandler.SentryException(e);
            }
        }

        /// <summary>
        /// One click handler serves both the save button and the delete button, told apart by
        /// comparing sender with each control.
        /// </summary>
        private async void ButtonWithBusyIndicator_Clicked(object sender,
            EventArgs e)
        {
            CoreLog.debug("pagePerson ButtonWithBusyIndicator_Clicked");

            try
            {
                if (sender == Person_Button)
                {
                    // person add
                    if (Person_List_Data == null)
                    {
                        // A null row means the form was opened by Person_Add_Show, either directly
                        // or through Refresh_Listview on an empty list.
                        CoreLog.debug("pagePerson chose Person_Add");

                        Person_Add();
                    }
                    else // person edit
                    {
                        CoreLog.debug("pagePerson chose Person_Edit");
                        Person_Edit();
                    }
                }
                else if (sender == Person_Delete_Button)
                {
                    // Deletion runs only after confirmation; DisplayAlert returns true when the
                    // accept button ("Yes") is chosen.
                    if (await DisplayAlert(Translator.Instance["Are_You_Sure"],
                        Translator.Instance["Person_Sure_Text"],
                        Translator.Instance["Yes"], Translator.Instance["No"]))
                    {
                        Person_Delete(Person_List_Data);
                    }
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }

        /// <summary>
        /// Tapping the add area always opens a blank add form, and any unsaved text in the form is
        /// discarded.
        /// </summary>
        private async void StackLayoutOnClicked(object sender, EventArgs e)
        {
            CoreLog.debug("pagePerson StackLayoutOnClicked");

            Person_Add_Show();
        }

        /// <summary>
        /// Reacts only to the Person_List_Oc notification, matched through nameof, which yields
        /// "Person_List_OC"; any other property name is just logged.
        /// </summary>
        private void Edit_All_List_PropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            try
            {
                CoreLog.debug("pagePerson PropertyChanged " + e.PropertyName);

                if (e.PropertyName == nameof(Pagemodel_Holder
                    .Pagemodel_Global_Instance.Person_List_OC))
                {
                    Refresh_Listview();
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }
    }
}
