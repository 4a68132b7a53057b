/*
 * Tests the BMI calculator at three levels: the page as a user drives it, classBMI's band limits,
 * and classBMIPlain's input parsing. The page test reaches the form's named views by reflection.
 * It checks the result text, bands, colour and unit switching, and that the last input comes back
 * after a restart on the same data folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BMI_CAPP.ic_class;
using BMI_CAPP.ic_page;
using CoreB7;
using Plugin.Iconize;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BMI.Tests
{
    public class CalculatorTests
    {
        /// <summary>
        /// Pre-order walk that returns the element itself followed by all its logical descendants.
        /// </summary>
        static IEnumerable<Element> All(Element E) => new[] { E }.Concat(((IElementController)E).LogicalChildren.SelectMany(All));

        /// <summary>
        /// The page hosts only the form's content; the form itself is the target of its age entry's
        /// TextChanged handler.
        /// </summary>
        static pageBMI_Calculator_Form Form(pageBMI_Calculator Page)
        {
            // The first Entry in tree order is taken as the age entry.
            var Age = All(Page).OfType<Entry>().First();
            // Climbs base types because the event's backing field sits on whichever class declares
            // TextChanged, not necessarily the entry's runtime type. The handler's Target is the
            // form instance.
            for (var T = Age.GetType(); ; T = T.BaseType)
            {
                var Field = T.GetField("TextChanged", BindingFlags.Instance | BindingFlags.NonPublic);
                if (Field != null) return (pageBMI_Calculator_Form)((Delegate)Field.GetValue(Age)).Target;
            }
        }

        static T V<T>(pageBMI_Calculator_Form F, string Name) => AppDriver.View<T>(F, Name);

        static void Type(pageBMI_Calculator_Form F, string Name, string Text) => V<Entry>(F, Name).Text = Text;

        [Fact]
        public void Calculator_gives_bmi_band_and_table_in_both_units_and_keeps_the_input()
        {
            string Folder = AppDriver.Start();
            var Page = AppDriver.Open<pageBMI_Calculator>("menu_bmi_calculator");
            Assert.True(AdsTests.Has_Banner(Page));
            var F = Form(Page);
            // Baseline of captured errors, so the later check counts only what this test adds.
            int Errors = Services.Sentry.SentrySdk.Captured.Count;

            Type(F, "UserAgeEntry", "30");
            Type(F, "UserHeightCMEntry", "175");
            Type(F, "UserWeightKGEntry", "70");
            // 70 / 1.75² ≈ 22.86, shown as 22.9.
            Assert.Equal("22.9", V<Entry>(F, "BMIEntry").Text);
            Assert.Equal("Normal weight", V<Label>(F, "BMI_State_Text").Text);
            Assert.Equal(Color.Black, V<Label>(F, "BMI_State_Text").TextColor);
            Assert.True(V<Frame>(F, "BMI_State_List_Frame").IsVisible);
            Assert.Equal("18.5 - 25", V<Label>(F, "N_Label").Text);
            Assert.Equal("> 40", V<Label>(F, "O4_Label").Text);

            // 4 ft 7 in and 70 lb: 139.7 cm, 31.75 kg
            V<Picker>(F, "UserHeightPicker").SelectedIndex = 1;
            Assert.True(V<StackLayout>(F, "UserHeightPickerIsFTIN").IsVisible);
            Type(F, "UserHeightFTEntry", "4");
            Type(F, "UserHeightINEntry", "7");
            V<Picker>(F, "UserWeightPicker").SelectedIndex = 1;
            Type(F, "UserWeightLBEntry", "70");
            // 31.75 / 1.397² ≈ 16.27 → 16.3, below 18.5. The difference is to that limit: 18.5 ×
            // 1.9516 ≈ 36.1 kg, and 36.1 − 31.75 ≈ 4.35 kg ≈ 9.6 lb short.
            Assert.Equal("16.3", V<Entry>(F, "BMIEntry").Text);
            Assert.Equal("-9.6lb", V<Label>(F, "BMI_State_Differece").Text);

            // a girl of 10: youth bands
            var Woman = V<IconImage>(F, "UserSexWoman");
            ((TapGestureRecognizer)Woman.GestureRecognizers[0]).SendTapped(Woman);
            Type(F, "UserAgeEntry", "10");
            Assert.Equal("Normal weight", V<Label>(F, "BMI_State_Text").Text);
            // For a girl of 10, the same 16.3 falls inside the youth normal band 14.8 - 16.5, and
            // the chart image changes with sex and age.
            Assert.Equal("14.8 - 16.5", V<Label>(F, "N_Label").Text);
            Assert.Equal("bmi_chart_w_0.jpg", ((FileImageSource)V<Image>(F, "BMI_Chart_Pic").Source).File);

            // An empty weight must neither open a dialog nor report an error.
            Type(F, "UserWeightLBEntry", "");
            Assert.Empty(Host.Alerts);
            Assert.Equal(Errors, Services.Sentry.SentrySdk.Captured.Count);

            // next start: the last calculated input is back
            Type(F, "UserWeightLBEntry", "70");
            // Start simulates a fresh process, so only what was saved in the folder can bring the
            // input back.
            AppDriver.Start(Folder);
            F = Form(AppDriver.Open<pageBMI_Calculator>("menu_bmi_calculator"));
            Assert.Equal(new[] { "10", "4", "7", "70", "ft + in", "lb" }, new[] { V<Entry>(F, "UserAgeEntry").Text, V<Entry>(F, "UserHeightFTEntry").Text,
                V<Entry>(F, "UserHeightINEntry").Text, V<Entry>(F, "UserWeightLBEntry").Text, (string)V<Picker>(F, "UserHeightPicker").SelectedItem,
                (string)V<Picker>(F, "UserWeightPicker").SelectedItem });
            Assert.Equal("16.3", V<Entry>(F, "BMIEntry").Text);
            Assert.Equal("14.8 - 16.5", V<Label>(F, "N_Label").Text);
        }

        /// <summary>
        /// BMI = weight at 100 cm. Adult normal ends at 25.0; youth bands (5 to 19, m or w) end 0.1
        /// below the next limit; d works as m.
        /// </summary>
        [Theory]
        [InlineData("m", 30, 25.0, 0)]
        [InlineData("m", 30, 25.1, 1)]
        [InlineData("w", 19, 21.4, 1)]
        [InlineData("w", 20, 21.4, 0)]
        [InlineData("d", 5, 15.3, 1)]
        public void Band_limits_follow_age_and_sex(string Sex, int Age, double Weight, int Level)
        {
            // Level 0 is the normal band. For a man of 30, 25.0 stays 0 and 25.1 moves to 1. A
            // woman of 19 gets youth limits, so 21.4 is already 1, while at 20 the adult band
            // applies and gives 0.
            Assert.Equal(Level, new classBMI(Sex, Age, Weight, "Kg", 100).BMI_Calculated_Level);
        }

        [Theory]
        [InlineData("en", "30", "ft + in", null, "5", "9", "lb", null, "154", true, 175.26, 69.85)]
        [InlineData("de", "30", "cm", "175,5", null, null, "Kg", "70.5", null, true, 175.5, 70.5)]
        [InlineData("en", "30", "cm", "175,5", null, null, "Kg", "70", null, false, 0, 70)]
        [InlineData("en", "30", "cm", "175", null, null, "Kg", null, null, false, 175, 0)]
        [InlineData("en", "3O", "cm", "175", null, null, "Kg", "70", null, false, 175, 70)]
        public void Input_is_parsed_in_the_users_culture_or_with_a_dot_and_converted(string Language, string Age, string Height_Unit, string CM, string FT, string IN,
            string Weight_Unit, string KG, string LB, bool Can_Calculate, double Height_CM, double Weight_KG)
        {
            // System_Culture is static, so the old value is kept and put back in finally for later
            // tests.
            var Culture = CoreRun.System_Culture;
            CoreRun.System_Culture = new CultureInfo(Language);
            try
            {
                var Plain = new classBMIPlain(Age, Height_Unit, CM, FT, IN, Weight_Unit, KG, LB);
                Assert.Equal(Can_Calculate, Plain.Can_Calculate);
                Assert.Equal("", Plain.Error_Text);
                // Row one: 5 ft 9 in = 69 in × 2.54 = 175.26 cm, and 154 lb ≈ 69.85 kg. In English
                // "175,5" does not parse, leaving height 0 and no calculation, yet Error_Text
                // stays empty. In German the dot in "70.5" is still accepted. The letter O in the
                // age blocks calculation while height and weight are still converted.
                Assert.Equal(Height_CM, Plain.UserHeightInCMDouble, 2);
                Assert.Equal(Weight_KG, Plain.UserWeightInKGDouble, 2);
            }
            finally
            {
                CoreRun.System_Culture = Culture;
            }
        }
    }
}
