/*
 * Lists the filenames stored in the app-wide property "lstFilenames", narrows them by prefix as
 * the search text changes, and handles a tap. A tap records the entry as the selected birth data,
 * moves it to the front of the "Recentopen" list, saves the properties and returns to the previous
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Pages;

namespace birthData.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class openBdList : ContentPage
	{
        private List<string> lstStr;
		public openBdList()
		{
			InitializeComponent();
            // The stored value must already be a List<string>, otherwise the cast throws.
            lstStr = (List<string>)Application.Current.Properties["lstFilenames"];
            lstviewBirthdata.ItemsSource = lstStr;
        }

        /// <summary>
        /// The prefix match is case-sensitive, so "Lon" matches "London" but not "london".
        /// </summary>
        private List<string> getMatched(string place = null)
        {   
            // A blank search returns the full list, so clearing the bar restores every entry.
            if (string.IsNullOrWhiteSpace(place))
                return lstStr;
            //General it starts with the place
            return lstStr.Where(x => x.StartsWith(place)).ToList();
            
        }
        private void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            lstviewBirthdata.ItemsSource = getMatched(searchBar.Text);
        }

        private async void lstviewBirthdata_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            string place = lstviewBirthdata.SelectedItem.ToString();
            try
            {
                Application.Current.Properties["SelectedBirthData"] = place;
                List<string> lstRecentOpen = new List<string>();
                //It is not the first time
                if (Application.Current.Properties.ContainsKey("Recentopen"))
                    lstRecentOpen = (List<string>)Application.Current.Properties["Recentopen"];
                //This place is already last visited
                if (lstRecentOpen.Contains(place))
                {
                    // Removing before inserting keeps one copy at the front, so tapping B in
                    // [A,B,C] gives [B,A,C].
                    lstRecentOpen.Remove(place);
                    lstRecentOpen.Insert(0, place);
                }
                else
                    lstRecentOpen.Insert(0, place);
                // On the first tap the list is new, so it is stored here.
                Application.Current.Properties["Recentopen"] = lstRecentOpen;
                Application.Current.SavePropertiesAsync();
                Navigation.PopAsync();
            }
            catch (Exception)
            { }
        }
    }
}
