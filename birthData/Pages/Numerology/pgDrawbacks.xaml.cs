/*
 * Fills the label once per page instance from a JSON list of predictions stored in app properties,
 * keeping only entries whose id contains "qd".
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using birthData.Models;
using Newtonsoft.Json;

namespace birthData.Pages.Numerology
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgDrawbacks : ContentPage
    {
        /// <summary>
        /// Stays false until the first appearance, so the label is not rebuilt on later returns to
        /// this page.
        /// </summary>
        bool appear;
        public pgDrawbacks ()
		{
			InitializeComponent ();
		}

        protected override void OnAppearing()
        {
            if (!appear)
            {
                string data = Application.Current.Properties["Prediction"].ToString();
                try
                {
                    bdshort data2 = (bdshort)Application.Current.Properties["NumerologyInput"];

                    List<clsnumprediction> ls2 = JsonConvert.DeserializeObject<List<clsnumprediction>>(data);
                    // For ids "qd1", "x2" and "qd3", the label gets the first and third
                    // predictions, one per line.
                    lbltext.Text = string.Join("\n", ls2.Where(x => x.id.Contains("qd")).Select(x => x.prediction));
                }
                catch (Exception )
                {
                }
                // Set even after a caught failure, so a failed load is not retried.
                appear = true;
            }
        }
    }
}
