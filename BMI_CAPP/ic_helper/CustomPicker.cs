/*
 * Wraps a Xamarin.Forms Picker so that it follows changes made inside its item list, not just
 * replacements of the whole list. Assigning ItemsSource writes both the base picker's list and a
 * separate bindable property. That property's change callback moves the CollectionChanged
 * subscription from the old collection to the new one. Each collection event is then forwarded to
 * an overridable hook.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace BMI_CAPP.ic_helper
{
    partial class CustomPicker : Picker
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
          nameof(ItemsSource),
          typeof(IEnumerable),
          typeof(CustomPicker),
          default(IEnumerable),
          propertyChanged: OnItemsSourceChanged);

        /// <summary>
        /// Hides the base Picker property so that every assignment also goes through
        /// ItemsSourceProperty, which is what triggers OnItemsSourceChanged.
        /// </summary>
        public new IList ItemsSource
        {
            get { return base.ItemsSource; }
            set { base.ItemsSource = value; SetValue(ItemsSourceProperty, value); }
        }

        public CustomPicker()
        {
        }

        /// <summary>
        /// Unhooks the forwarder from the current list if that list raises collection events.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            var notifyCollection = ItemsSource as INotifyCollectionChanged;

            if (notifyCollection != null)
            {
                notifyCollection.CollectionChanged -= ItemsSourceCollectionChanged;
            }
        }

        /// <summary>
        /// Empty by default; derived pickers override this to react to items being added, removed
        /// or replaced.
        /// </summary>
        protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Only collections that implement INotifyCollectionChanged are hooked, so a plain List is
        /// displayed but never tracked. Unsubscribing from the old list first keeps a replaced list
        /// from calling into this picker.
        /// </summary>
        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var oldNotifyCollection = oldValue as INotifyCollectionChanged;
            var newNotifyCollection = newValue as INotifyCollectionChanged;

            var picker = bindable as CustomPicker;

            if (oldNotifyCollection != null)
            {
                oldNotifyCollection.CollectionChanged -= picker.ItemsSourceCollectionChanged;
            }

            if (newNotifyCollection != null)
            {
                newNotifyCollection.CollectionChanged += picker.ItemsSourceCollectionChanged;
            }
        }

        private void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnItemsSourceCollectionChanged(sender, e);
        }
    }
}
