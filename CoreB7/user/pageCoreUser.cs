/*
 * Builds the sign-in form and the account form once, then switches their visibility in
 * Refresh_View according to whether the stored User_ID is above zero. The view is refreshed after
 * construction, on each appearance, and after a successful sign-in or a sign-out, so it also
 * follows changes made elsewhere. Exceptions from either button are passed to
 * CoreExceptionHandler.SentryException and not rethrown.
 */
using System;
using Xamarin.Forms;
using CoreB7.debug;
using CoreB7.helper;

namespace CoreB7.user
{
    /// <summary>
    /// The account page (menu_user_login, settingAccount): the sign-in form (e-mail, password) while
    /// signed out, the signed-in login and the sign-out button while signed in.
    /// </summary>
    public class pageCoreUser : ContentPage
    {
        public StackLayout User_Login_Form;
        public Entry User_Login_Email_Entry;
        public Entry User_Login_Password_Entry;
        public ButtonWithBusyIndicator User_Login_Button;
        public StackLayout User_Account_Form;
        public Label User_Logged_In_As_Label;
        public ButtonWithBusyIndicator User_Logout_Button;

        public pageCoreUser()
        {
            Title = Translator.Instance["Nav_Settings_User"];
            User_Login_Email_Entry = new Entry { Placeholder = Translator.Instance["User_Login_Email"], Keyboard = Keyboard.Email };
            User_Login_Password_Entry = new Entry { Placeholder = Translator.Instance["User_Login_Password"], IsPassword = true };
            User_Login_Button = new ButtonWithBusyIndicator { Text = Translator.Instance["User_Login_Button"] };
            User_Login_Button.ButtonClicked += (sender, e) =>
            {
                try
                {
                    // When User_Login returns false, the page stays as it was, with the typed
                    // e-mail and password left in place.
                    if (CoreUser.User_Login(User_Login_Email_Entry.Text, User_Login_Password_Entry.Text))
                    {
                        // Only the password is cleared, and the e-mail stays filled in for the
                        // next time the sign-in form shows.
                        User_Login_Password_Entry.Text = "";
                        Refresh_View();
                    }
                }
                catch (Exception ex)
                {
                    CoreExceptionHandler.SentryException(ex);
                }
            };
            User_Login_Form = new StackLayout
            {
                Children =
                {
                    new Label { Text = Translator.Instance["User_Login_Title"], FontAttributes = FontAttributes.Bold },
                    User_Login_Email_Entry,
                    User_Login_Password_Entry,
                    User_Login_Button
                }
            };

            User_Logged_In_As_Label = new Label();
            User_Logout_Button = new ButtonWithBusyIndicator { Text = Translator.Instance["User_Logout_Button"] };
            User_Logout_Button.ButtonClicked += (sender, e) =>
            {
                try
                {
                    CoreUser.User_Logout();
                    // If User_Logout throws, this refresh is skipped, and the account form stays
                    // visible until the page appears again.
                    Refresh_View();
                }
                catch (Exception ex)
                {
                    CoreExceptionHandler.SentryException(ex);
                }
            };
            User_Account_Form = new StackLayout { Children = { User_Logged_In_As_Label, User_Logout_Button } };

            Content = new ScrollView { Content = new StackLayout { Padding = 10, Children = { User_Login_Form, User_Account_Form } } };
            Refresh_View();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Refresh_View();
        }

        void Refresh_View()
        {
            // A User_ID of 0 or less counts as signed out.
            bool Signed_In = CoreRun.Get<int>("User_ID") > 0;
            User_Login_Form.IsVisible = !Signed_In;
            User_Account_Form.IsVisible = Signed_In;
            // The label is filled even while signed out, when its form is hidden. The translation
            // is a format string whose {0} receives the stored login.
            User_Logged_In_As_Label.Text = String.Format(Translator.Instance["User_Logged_In_As"], CoreRun.Get<string>("User_Login"));
        }
    }
}
