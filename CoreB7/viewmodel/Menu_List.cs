/*
 * The side menu's data: each section is an observable list of entries with a heading, and each
 * entry holds an id, an icon, a title and a colour.
 */
using System.Collections.ObjectModel;

namespace CoreB7.viewmodel
{
    /// <summary>
    /// One section of the side menu.
    /// </summary>
    public class Menu_List : ObservableCollection<Menu_Item>
    {
        public string Heading { get; set; }
    }

    public class Menu_Item
    {
        public string Id { get; set; }
        public string Icon { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// An entry with no colour set uses #404040.
        /// </summary>
        public string Text_Color { get; set; } = "#404040";
    }
}
