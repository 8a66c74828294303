/*
 * Shows the lucky-jewellery predictions on this page: the first time it appears, it localises the
 * heading, parses the JSON prediction list stored under "Prediction", and adds each entry whose id
 * contains "luckyjewelsandstones" to the text label, one per line.
 */
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.Numerology
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgLuckyjwell : ContentPage
    {
        public pgLuckyjwell()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Set once the labels are filled, so later appearances do not add the same predictions
        /// again.
        /// </summary>
        bool appear = false;
        protected override void OnAppearing()
        {
            if (!appear)
            {

                var pre = Application.Current.Properties["Prediction"].ToString();

                try
                {
                    lblh.Text = clsLanguage.getLanguageString("Lucky Jewellery");


         
                    var d  = (bdshort)Application.Current.Properties["NumerologyInput"];

                    // The id test matches a substring, and each prediction is added to the label's
                    // existing text rather than replacing it.
                    JsonConvert.DeserializeObject<List<clsnumprediction>>(pre).Where(x => x.id.Contains("luckyjewelsandstones")).ToList().ForEach(x =>
                        lbltext.Text += x.prediction + "\n");

                }
                catch (Exception ex)
                {

                }
                appear = true;

            }
        }

    }
}
