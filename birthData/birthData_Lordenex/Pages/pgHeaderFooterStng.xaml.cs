/*
 * Stores the page's header and footer settings (two checkboxes and six text lines) in device
 * preferences as one JSON dictionary of strings. OnAppearing fills the controls from that entry,
 * and btnSave_Clicked writes the entry back and leaves the page.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData_Lordenex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgHeaderFooterStng : ContentPage
    {
        public pgHeaderFooterStng()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            // Restores the controls only when a saved entry exists; on a first visit they are left
            // unchanged.
            if (Preferences.ContainsKey("HeaderFooter"))
            {
                Dictionary<string, string> temp = JsonConvert.DeserializeObject<Dictionary<string, string>>(Preferences.Get("HeaderFooter", ""));
                // Convert.ToBoolean parses the "True"/"False" text that bool.ToString writes on
                // save; the dictionary indexer throws if any expected key is absent.
                cbHeader.IsChecked = Convert.ToBoolean(temp["header"]);
                entryHLine1.Text = temp["hLine1"];
                entryHLine2.Text = temp["hLine2"];
                entryHLine3.Text = temp["hLine3"];

                cbFooter.IsChecked = Convert.ToBoolean(temp["footer"]);
                entryFLine1.Text = temp["fLine1"];
                entryFLine2.Text = temp["fLine2"];
                entryFLine3.Text = temp["fLine3"];
            }
            base.OnAppearing();
        }
        private void btnSave_Clicked(object sender, EventArgs e)
        {
            // Writes every key OnAppearing reads, so key names here must match there; the whole
            // entry replaces any earlier one.
            Preferences.Set("HeaderFooter", JsonConvert.SerializeObject(new Dictionary<string, string> { {"footer", cbFooter.IsChecked.ToString()}, { "header", cbHeader.IsChecked.ToString() }, { "hLine1", entryHLine1.Text }, { "hLine2", entryHLine2.Text }, { "hLine3", entryHLine3.Text }, { "fLine1", entryFLine1.Text }, { "fLine2", entryFLine2.Text }, { "fLine3", entryFLine3.Text } }));
            // Returns to the previous page without awaiting the pop.
            Navigation.PopAsync();
        }
    }
}
