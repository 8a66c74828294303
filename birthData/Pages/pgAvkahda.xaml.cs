/*
 * Shows the avakhada chakra of the current chart as a two-column grid of quality and value,
 * fetched from AvakhdaChakra/getAvakhda in the chosen language. setData runs on the first
 * appearance. appear becomes true only after a successful load, so a missing connection or a "0"
 * status lets the next appearance try again.
 */
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>The avakhada chakra of the current chart (AvakhdaChakra/getAvakhda): one row a quality.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgAvkahda : ContentPage
    {
        public bool appear;

        public pgAvkahda()
        {
            InitializeComponent();
            lblHeading.Text = clsLanguage.getLanguageString("Avakhada & Ghat Chakra");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!appear)
                setData();
        }

        public async void setData()
        {
            // The connection is checked first, so that no request is made while offline.
            if (!clsGen.NetConnected)
            {
                await DisplayAlert(clsGen.appname, "Internet Required", "Ok");
                return;
            }
            activity.IsRunning = true;
            string reply = clsApi.PostApijson("AvakhdaChakra/getAvakhda?lang=" + (int)clsAppSettings.DefaultLanguage, JsonConvert.SerializeObject(clsAstroCalc.currentBirthdta), "https://horoscope-api.example/");
            activity.IsRunning = false;
            // A "0" status returns without an alert and leaves the grid as it was.
            if (clsApi.chkErrstatus(reply)[0] == "0")
                return;
            grid.Children.Clear();
            int row = 0;
            foreach (var item in JsonConvert.DeserializeObject<Dictionary<string, string>>(reply))
            {
                // Underscores in a key become spaces before translation. The rows follow the order
                // of the keys in the reply, one row for each key.
                grid.Children.Add(new Label { Text = clsLanguage.getLanguageString(item.Key.Replace("_", " ")), FontAttributes = FontAttributes.Bold }, 0, row);
                grid.Children.Add(new Label { Text = clsLanguage.getLanguageString(item.Value) }, 1, row);
                row++;
            }
            appear = true;
        }
    }
}
