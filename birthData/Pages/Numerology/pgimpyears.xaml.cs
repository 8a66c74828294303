/*
 * Shows, on first appearance only, the predictions whose id contains "importantyears", parsed from
 * the JSON in the app's "Prediction" property and appended to lbltext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.Numerology
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgimpyears : ContentPage
    {
        /// <summary>
        /// Stops later appearances from appending the same predictions again.
        /// </summary>
        bool appear = false;
        public pgimpyears()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            if (!appear)
            {
                // Read outside the try, so a missing key throws instead of being swallowed.
                string preddata = Application.Current.Properties["Prediction"].ToString();
                try
                {
                    var objnuminput = (birthData.Models.bdshort)Application.Current.Properties["NumerologyInput"];

                    foreach (var n in JsonConvert.DeserializeObject<List<birthData.Models.clsnumprediction>>(preddata).Where(x => x.id.Contains("importantyears")).ToList())
                    {
                        lbltext.Text += n.prediction + "\n";
                    }
                }
                catch (Exception)
                {

                }
                // Set even when parsing failed, so no retry happens.
                appear = true;

            }
        }

    }
}
