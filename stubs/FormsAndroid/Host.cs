// Stands for the Android platform of Xamarin.Forms, headless: follows the shown pages (Appearing/Disappearing), keeps alerts for a driver to answer, creates the exported picker renderers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Host
    {
        static readonly object s_subscriber = new object();
        static readonly HashSet<Page> s_watched = new HashSet<Page>();
        static Application s_app;
        static List<Page> s_visible = new List<Page>();

        /// <summary>Open alerts, oldest first; one-button alerts have Accept null.</summary>
        public static List<AlertArguments> Alerts { get; } = new List<AlertArguments>();

        /// <summary>One renderer per picker on a shown page, in the order they were made.</summary>
        public static List<PickerRenderer> Renderers { get; } = new List<PickerRenderer>();

        /// <summary>Uris handed to Device.OpenUri.</summary>
        public static List<Uri> OpenedUris { get; } = new List<Uri>();

        /// <summary>The innermost page on screen.</summary>
        public static Page CurrentPage => s_visible.LastOrDefault();

        /// <summary>Answers the oldest open alert like a person tapping Accept (true) or Cancel (false).</summary>
        public static void Answer(bool accept)
        {
            if (Alerts.Count == 0) throw new InvalidOperationException("no alert is open");
            var alert = Alerts[0];
            Alerts.RemoveAt(0);
            alert.SetResult(accept);
        }

        internal static void Init()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(s_subscriber, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(s_subscriber, Page.AlertSignalName, (page, alert) => Alerts.Add(alert));
        }

        /// <summary>A new activity's window: forgets the former application's screen, alerts and renderers.</summary>
        internal static void Load(Application app)
        {
            if (s_app != null)
            {
                s_app.PropertyChanged -= OnPropertyChanged;
                s_app.ModalPushed -= OnModalChanged;
                s_app.ModalPopped -= OnModalChanged;
            }
            foreach (var page in s_watched)
            {
                page.PropertyChanged -= OnPropertyChanged;
                page.DescendantAdded -= OnDescendantAdded;
            }
            s_watched.Clear();
            s_visible = new List<Page>();
            Alerts.Clear();
            Renderers.Clear();

            s_app = app;
            Application.Current = app;
            app.PropertyChanged += OnPropertyChanged;
            app.ModalPushed += OnModalChanged;
            app.ModalPopped += OnModalChanged;
            app.SendStart();
            Update();
        }

        /// <summary>What Android's back does first: the page at the root of the screen (top modal or main page) handles it.</summary>
        internal static bool SendBackButtonPressed()
        {
            var modals = s_app?.MainPage?.Navigation.ModalStack;
            var root = modals?.Count > 0 ? modals[modals.Count - 1] : s_visible.FirstOrDefault();
            if (root == null) return false;
            // Android's main thread has a looper context; Forms asks for one when back closes a modal page.
            var saved = SynchronizationContext.Current;
            if (saved == null) SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            try { return root.SendBackButtonPressed(); }
            finally { if (saved == null) SynchronizationContext.SetSynchronizationContext(null); }
        }

        internal static bool CloseDrawer()
        {
            var flyout = s_visible.OfType<FlyoutPage>().FirstOrDefault(f => f.IsPresented);
            if (flyout == null) return false;
            flyout.IsPresented = false;
            return true;
        }

        static void OnModalChanged(object sender, EventArgs e) => Update();

        static void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MainPage" || e.PropertyName == "Detail" || e.PropertyName == "Flyout" || e.PropertyName == "CurrentPage")
                Update();
        }

        /// <summary>Works out the pages on screen; those gone get Disappearing, those new get Appearing and their pickers' renderers.</summary>
        static void Update()
        {
            var visible = new List<Page>();
            var main = s_app?.MainPage;
            if (main != null)
            {
                var modals = main.Navigation.ModalStack;
                AddShown(main, visible);
                if (modals.Count > 0) AddShown(modals[modals.Count - 1], visible);
            }
            var old = s_visible;
            s_visible = visible;
            foreach (var page in old)
                if (!visible.Contains(page)) page.SendDisappearing();
            foreach (var page in visible)
            {
                // An Appearing handler may have changed the screen already (a nested Update did that part).
                if (old.Contains(page) || !s_visible.Contains(page)) continue;
                if (s_watched.Add(page))
                {
                    page.PropertyChanged += OnPropertyChanged;
                    page.DescendantAdded += OnDescendantAdded;
                }
                page.IsPlatformEnabled = true;
                CreateRenderers(page);
                page.SendAppearing();
            }
        }

        static void AddShown(Page page, List<Page> visible)
        {
            if (page == null) return;
            visible.Add(page);
            if (page is FlyoutPage flyout)
            {
                AddShown(flyout.Flyout, visible);
                AddShown(flyout.Detail, visible);
            }
            else if (page is NavigationPage navigation)
                AddShown(navigation.CurrentPage, visible);
        }

        static void OnDescendantAdded(object sender, ElementEventArgs e)
        {
            var page = (Page)sender;
            if (s_visible.Contains(page) && !(e.Element is Page) && OwnerPage(e.Element) == page)
                CreateRenderers(e.Element);
        }

        /// <summary>Renderers for the pickers under the element, not entering child pages (they get theirs when shown).</summary>
        static void CreateRenderers(Element element)
        {
            if (element is Picker picker && !Renderers.Any(r => r.Element == picker))
            {
                var type = Registrar.Registered.GetHandlerType(picker.GetType());
                if (type != null && typeof(PickerRenderer).IsAssignableFrom(type))
                {
                    var renderer = (PickerRenderer)Activator.CreateInstance(type);
                    Renderers.Add(renderer);
                    renderer.SetElement(picker);
                }
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                if (!(child is Page)) CreateRenderers(child);
        }

        static Page OwnerPage(Element element)
        {
            var parent = element.Parent;
            while (parent != null && !(parent is Page)) parent = parent.Parent;
            return parent as Page;
        }
    }
}
