/*
 * Holds process-wide shared instances: a menu view model, and a layer navigator that keeps its own
 * list of open layers next to the app's modal stack. Open appends a layer to that list and pushes
 * it as a modal page. Close removes it from the list and pops it only if it is the topmost modal.
 * SendBackPressed counts on the list's order matching the order of Open calls, so the last entry
 * is the layer on top.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using CoreB7.debug;
using CoreB7.helper;
using CoreB7.viewmodel;

namespace CoreB7
{
    /// <summary>
    /// The core's shared view models.
    /// </summary>
    public static class CoreViewmodel
    {
        public static CoreRun CoreRun_Instance;
        /// <summary>
        /// Get-only and set once when the class is first used, so every caller binds to the same
        /// menu and navigator.
        /// </summary>
        public static CoreMenu_Viewmodel CoreMenu_Instance { get; } = new CoreMenu_Viewmodel();
        public static CoreLayerNavigation CoreLayerNavigation_Instance { get; } = new CoreLayerNavigation();
    }

    /// <summary>
    /// The side menu's sections; assigning MenuList updates the menu shown.
    /// </summary>
    public class CoreMenu_Viewmodel : INotifyPropertyChanged
    {
        List<Menu_List> menuList = new List<Menu_List>();

        public event PropertyChangedEventHandler PropertyChanged;

        public List<Menu_List> MenuList
        {
            get => menuList;
            // Only assigning a new list raises PropertyChanged; adding to the current list in
            // place does not notify, so replace the list to refresh the menu.
            set
            {
                menuList = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MenuList)));
            }
        }
    }

    /// <summary>
    /// Layers are shown over the current page, the newest on top.
    /// </summary>
    public class CoreLayerNavigation
    {
        public List<LayerPage> Open_Layers { get; } = new List<LayerPage>();

        public void Open(LayerPage Layer)
        {
            CoreLog.debug("CoreLayerNavigation Open " + Layer.GetType().Name, false);
            // The layer is added before the push, and the push is not awaited, so the list already
            // holds the layer when Open returns.
            Open_Layers.Add(Layer);
            Application.Current.MainPage.Navigation.PushModalAsync(Layer, false);
        }

        public void Close(LayerPage Layer)
        {
            CoreLog.debug("CoreLayerNavigation Close " + Layer.GetType().Name, false);
            // Remove returns false for a layer that is not tracked, so closing it twice, or
            // closing one never opened here, does nothing.
            if (Open_Layers.Remove(Layer))
            {
                INavigation Navigation = Application.Current.MainPage.Navigation;
                // PopModalAsync removes whatever page is on top, so the pop runs only when that
                // page is this layer; otherwise only the list entry is dropped.
                if (Navigation.ModalStack.Count > 0 && Navigation.ModalStack[Navigation.ModalStack.Count - 1] == Layer)
                {
                    Navigation.PopModalAsync(false);
                }
            }
        }
    }

    /// <summary>
    /// Android's back button: an open layer is closed first; otherwise the given back action runs.
    /// </summary>
    public static class CoreLayer
    {
        public static void SendBackPressed(System.Action Back_Default)
        {
            List<LayerPage> Open_Layers = CoreViewmodel.CoreLayerNavigation_Instance.Open_Layers;
            if (Open_Layers.Count > 0)
            {
                // Each press closes one layer, the newest.
                CoreViewmodel.CoreLayerNavigation_Instance.Close(Open_Layers[Open_Layers.Count - 1]);
            }
            else
            {
                Back_Default();
            }
        }
    }
}
