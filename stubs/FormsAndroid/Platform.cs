// Stands for FormsAppCompatActivity, PickerRenderer and ElementChangedEventArgs of Xamarin.Forms.Platform.Android, run by the headless Host.
using System;
using System.ComponentModel;
using Android.Content.Res;
using Android.OS;
using Android.Widget;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        bool _paused;

        public int TabLayoutResource { get; set; }
        public int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState) => base.OnCreate(savedInstanceState);

        /// <summary>Makes the application current, starts it and shows its main page.</summary>
        protected void LoadApplication(Application application)
        {
            if (application == null) throw new ArgumentNullException(nameof(application));
            Host.Load(application);
        }

        /// <summary>An open side menu (the drawer of a shown FlyoutPage) takes the back key and closes.</summary>
        protected override bool DispatchBackToViews() => Host.CloseDrawer();

        /// <summary>Forms handles back first (page, navigation stack, modal); otherwise Android's own back runs.</summary>
        public override void OnBackPressed()
        {
            if (!Host.SendBackButtonPressed()) base.OnBackPressed();
        }

        protected override void OnPause()
        {
            base.OnPause();
            _paused = true;
            Application.Current?.SendSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_paused) Application.Current?.SendResume();
            _paused = false;
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class PickerRenderer
    {
        public Picker Element { get; private set; }
        public EditText Control { get; private set; }
        public Resources Resources { get; } = new Resources();

        /// <summary>Called by the Host: attaches the picker, as the platform does when it builds the view.</summary>
        public void SetElement(Picker element)
        {
            var old = Element;
            if (old != null) old.PropertyChanged -= ElementPropertyChanged;
            Element = element;
            if (Control == null) Control = new EditText();
            element.PropertyChanged += ElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<Picker>(old, element));
        }

        void ElementPropertyChanged(object sender, PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);

        protected virtual void OnElementChanged(ElementChangedEventArgs<Picker> e) { }
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }
}
