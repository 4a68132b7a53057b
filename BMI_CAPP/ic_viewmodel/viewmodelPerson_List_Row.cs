/*
 * Wraps one person_list row for display. The constructor copies the stored fields, computes the
 * age once from the birth date, and keeps the original row in Table_Person_List. The text and
 * image properties derive their values on every read from these copies, using the system culture
 * for numbers and the translator for labels. A changed culture or language therefore shows on the
 * next read, while the age stays as computed at construction.
 */
using System;
using Xamarin.Forms;

using BMI_CAPP.ic_db;

using CoreB7;
using CoreB7.debug;
using CoreB7.helper;

using Xamarin.Essentials;

namespace BMI_CAPP.ic_viewmodel
{
    public class viewmodelPerson_List_Row
    {
        // -- Table Data
        public table_person_list Table_Person_List { get; set; }  // Hole alle Daten

        // -- Properties
        // Person
        public int Person_ID { get; set; }
        public string Person_Name { get; set; }
        public string Person_Select_Text
        {
            get
            {
                // Feet and inches are the default, and only the picker value cm switches to
                // centimetres. Example: 5 ft and 10.5 in give 5"10.5, while 180 cm gives 180 cm.
                string HeightText = $"{Person_HeightFT.ToString("0.#", CoreRun.System_Culture)}\"{Person_HeightIN.ToString("0.#", CoreRun.System_Culture)}";
                if (Person_HeightPicker == "cm")
                {
                    HeightText = $"{Person_HeightCM.ToString("0.#", CoreRun.System_Culture)} cm";
                }
                return $"{Person_Name} - ({Translator.Instance["Age"]}: {Person_Age.ToString()} / {Translator.Instance["Height"]}: {HeightText})";
            }
        }
        // Person_Picture
        public string Person_Picture_Local { get; set; }
        public bool Person_Picture_Is_Default { get; set; } = false;
        public ImageSource Person_Picture_ImageSource
        {
            get
            {
                // A blank picture falls back to a default image chosen by Person_Sex. A default
                // picture path is loaded as a file, and any other value is converted by
                // CorePictureHelper.ToImageSource.
                if (!String.IsNullOrWhiteSpace(Person_Picture_Local))
                {
                    if (CorePictureHelper.Is_Default(Person_Picture_Local))
                    {
                        return ImageSource.FromFile(Person_Picture_Local);
                    }
                    else
                    {
                        return CorePictureHelper.ToImageSource(Person_Picture_Local);
                    }
                }
                else
                {
                    return CorePictureHelper.Default_User_By_Sex_ImageSource(Person_Sex);
                }
            }
        }
        // Person_Sex
        public string Person_Sex { get; set; }
        public string Person_Sex_Text
        {
            get
            {
                // The value w maps to Female and m to Male; any other value, including null, maps
                // to Divers. Each label is lower-cased.
                if (Person_Sex == "w")
                {
                    return Translator.Instance["Female"].ToLower();
                }
                else if (Person_Sex == "m")
                {
                    return Translator.Instance["Male"].ToLower();
                }
                else
                {
                    return Translator.Instance["Divers"].ToLower();
                }
            }
        }
        // Birth_Date
        public DateTime Person_Birth_Date { get; set; }
        public int Person_Age { get; set; }
        public string Person_Birth_Date_Text
        {
            get
            {
                // Shows the local date followed by the age computed in the constructor, which is
                // not recalculated on later reads.
                return $"{CoreClock.getDate(Person_Birth_Date, CoreClock.Clock_Format_Local)} ({Person_Age})";
            }
        }
        public string Person_Birth_Date_Zodiac
        {
            get
            {
                // Zodiac name and icon both come from CoreClock using the local clock format.
                return CoreClock.GetZodiac(Person_Birth_Date, CoreClock.Clock_Format_Local);
            }
        }
        public string Person_Birth_Date_Zodiac_Icon
        {
            get
            {
                return CoreClock.GetZodiacIcon(Person_Birth_Date, CoreClock.Clock_Format_Local);
            }
        }
        // Person_Height
        public double Person_HeightCM { get; set; }
        public double Person_HeightFT { get; set; }
        public double Person_HeightIN { get; set; }
        public string Person_HeightPicker { get; set; }
        public double Person_HeightInCM { get; set; }
        public string Person_Height
        {
            get
            {
                if (Person_HeightPicker == "cm")
                {
                    // Centimetres show up to two decimals here but one decimal in
                    // Person_Select_Text, so the two texts can differ for the same height.
                    return $"{Person_HeightCM.ToString("0.##", CoreRun.System_Culture)} cm";
                }
                return $"{Person_HeightFT.ToString("0.#", CoreRun.System_Culture)}\"{Person_HeightIN.ToString("0.#", CoreRun.System_Culture)}";
            }
        }
        // Person_Goal_BMI
        public double Person_Goal_BMI { get; set; }
        // Person_DateTime
        public DateTime Person_Insert_DateTime { get; set; }
        public DateTime Person_Last_Update_DateTime { get; set; }

        public viewmodelPerson_List_Row(table_person_list Person_List_Data_In)
        {
            CoreLog.debug("viewmodelPerson_List start 1");

            // The original row is kept beside the copied values, and changing these properties
            // does not write back to it.
            this.Table_Person_List = Person_List_Data_In;
            //Person
            this.Person_ID = Person_List_Data_In.Person_ID;
            this.Person_Name = Person_List_Data_In.Person_Name;
            this.Person_Sex = Person_List_Data_In.Person_Sex;
            this.Person_Birth_Date = Person_List_Data_In.Person_Birth_Date;
            // The age is computed once here from the birth date in local time.
            this.Person_Age = CoreClock.getAge(Person_List_Data_In.Person_Birth_Date, CoreClock.Clock_Format_Local);
            this.Person_HeightCM = Person_List_Data_In.Person_HeightCM;
            this.Person_HeightFT = Person_List_Data_In.Person_HeightFT;
            this.Person_HeightIN = Person_List_Data_In.Person_HeightIN;
            this.Person_HeightPicker = Person_List_Data_In.Person_HeightPicker;
            this.Person_HeightInCM = Person_List_Data_In.Person_HeightInCM;
            this.Person_Goal_BMI = Person_List_Data_In.Person_Goal_BMI;
            this.Person_Insert_DateTime = Person_List_Data_In.Person_Insert_DateTime;
            this.Person_Last_Update_DateTime = Person_List_Data_In.Person_Last_Update_DateTime;
            CoreLog.debug("viewmodelPerson_List start fertig");
        }
    } // Class End
} // Namespace End
