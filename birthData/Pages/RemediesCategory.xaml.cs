/*
 * Shows the remedies for the planet tapped in a list of nine. The first tap fetches
 * Common/getGrahPhal for the current birth data, setting the default birth data first if
 * Properties holds none. The reply is kept in grahPhal for the life of the page, and later taps
 * only read from it. The remedies of each planet are a JSON list of strings stored under the key
 * "<n>-Upaay".
 */
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>Remedies by planet: the "Upaay" texts of Common/getGrahPhal for the current chart (else for now).</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemediesCategory : ContentPage
    {
        Dictionary<string, string> grahPhal;

        public RemediesCategory()
        {
            InitializeComponent();
            // Skip(1).Take(9) drops the first name and keeps the next nine, so the row at list
            // index i is planet number i + 1.
            lstPlanets.ItemsSource = clsAstroCalc.getPlanetNames().Skip(1).Take(9).Select(clsLanguage.getLanguageString).ToList();
        }

        async void lstPlanets_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (grahPhal == null)
            {
                if (!clsGen.CheckPropertiesContains("bd"))
                    clsGen.setDefaultBirthdata();
                activity.IsRunning = true;
                string reply = clsApi.PostApijson("Common/getGrahPhal?lang=" + (int)clsAppSettings.DefaultLanguage, JsonConvert.SerializeObject(clsGen.getCurrnetbirthdata()), "https://astro.service.example/");
                activity.IsRunning = false;
                // On failure grahPhal stays null, so the next tap fetches again.
                if (clsApi.chkErrstatus(reply)[0] != "1" || !reply.StartsWith("{"))
                {
                    await DisplayAlert(clsGen.appname, "Internet Required", "Ok");
                    return;
                }
                grahPhal = JsonConvert.DeserializeObject<Dictionary<string, string>>(reply);
            }
            // For example, the third row has ItemIndex 2, which reads the key "3-Upaay".
            int planet = e.ItemIndex + 1;
            lblPlanet.Text = e.Item.ToString();
            // Each remedy is put on its own line with "- " in front of it.
            lblRemedies.Text = "- " + string.Join("\n- ", JsonConvert.DeserializeObject<List<string>>(grahPhal[planet + "-Upaay"]));
        }
    }
}
