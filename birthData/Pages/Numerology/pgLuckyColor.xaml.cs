/*
 * Shows lucky-color predictions: on the page's first appearance it deserializes the JSON
 * prediction list stored in application properties, keeps entries whose id contains "luckycolors",
 * and appends each prediction text as its own line to a label.
 */
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.Numerology
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgLuckyColor : ContentPage
    {
        /// <summary>
        /// Set after the first appearance so returning to the page does not append the same lines
        /// again.
        /// </summary>
        bool appear;
        public pgLuckyColor()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            if (!appear)
            {
                var response = Application.Current.Properties["Prediction"].ToString();
                try
                {
                    var input = (bdshort)Application.Current.Properties["NumerologyInput"];

                    var res = JsonConvert.DeserializeObject<List<clsnumprediction>>(response)
                        .Where(x => x.id.Contains("luckycolors"));

                    foreach (var v in res.ToList())
                    {
                        lbltext.Text += v.prediction + "\n";
                    }
                }
                catch (Exception)
                {
                }
                // Set even when parsing throws, so a failed load is not retried on later
                // appearances.
                appear = true;
            }
        }
    }
}
