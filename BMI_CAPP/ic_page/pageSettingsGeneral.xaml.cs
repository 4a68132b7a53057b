using System;
using System.Diagnostics.CodeAnalysis;
using AiForms.Renderers;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using CoreB7.helper;
using static Xamarin.Essentials.Permissions;
using CoreB7;
using CoreB7.layer;
using Xamarin.Essentials;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters;

using System.Windows;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Permissions;

using Color = Xamarin.Forms.Color;
using Application = Xamarin.Forms.Application;
using Device = Xamarin.Forms.Device;
using EventArgs = System.EventArgs;
using Frame = Xamarin.Forms.Frame;
using Image = Xamarin.Forms.Image;
using Label = Xamarin.Forms.Label;
using ListBox = Xamarin.Forms.ListView;
using Path = System.IO.Path;
using Point = Xamarin.Forms.Point;
using Size = Xamarin.Forms.Size;
using TextAlignment = Xamarin.Forms.TextAlignment;
using TextBox = Xamarin.Forms.Entry;
using ToolBar = Xamarin.Forms.ToolbarItem;
using static CoreB7.CoreViewmodel;
using SettingsView = AiForms.Renderers.SettingsView;
using View = Xamarin.Forms.View;


namespace BMI_CAPP.ic_page
{
    public partial class pageSettingsGeneral : ContentPage
    {
        /// <summary>
        /// Backing store for LanguageItemsSource. It is static, so every instance of this page
        /// shares one list, and a value assigned through the property replaces it for all of them.
        /// </summary>
        static List<string> LanguageItemsSource_Origin = new List<string>();

        internal static List<string> LanguageItemsSource
        {
            get => LanguageItemsSource_Origin;
            set => LanguageItemsSource_Origin = value;
        }

        public pageSettingsGeneral()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, true);

            // The string parameter is ignored. The lambda is marked async but awaits nothing, so
            // it runs synchronously and any exception from Open surfaces on the UI thread.
            Command<string> Language_Change_Command = new Command<string>(async _ =>
            {
                CoreB7.CoreViewmodel.CoreLayerNavigation_Instance.Open(new layerLanguage_Change());
            });

            // Language_Change is the CommandCell named in the XAML. Tapping it opens the
            // language-change layer.
            Language_Change.Command = Language_Change_Command;

            // Set after InitializeComponent so the XAML bindings for the selected language and the
            // three switches resolve against the shared CoreRun_Instance. The translated titles
            // bind to Translator.Instance through their own Source instead.
            BindingContext = CoreRun_Instance;
        }
    }
}
