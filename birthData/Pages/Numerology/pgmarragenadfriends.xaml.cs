/*
 * Shows the marriage-and-friends numerology predictions: on first appearance it reads a JSON
 * prediction list from application properties and appends the matching entries to a label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.Numerology
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgmarragenadfriends : ContentPage
    {
        /// <summary>
        /// Set after the first load, so returning to the page does not append the predictions
        /// again.
        /// </summary>
        private bool appear;

        public pgmarragenadfriends()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            if (!appear)
            {
                appearPage();
                appear = true;
            }
        }

        public void appearPage()
        {
            string prediction = Application.Current.Properties["Prediction"].ToString();
            try
            {
                lblh.Text = clsLanguage.getLanguageString("Marriage & Friends");
                bdshort p = (bdshort)Application.Current.Properties["NumerologyInput"];

                // Matching is a substring test on id, so every id containing that text is kept, in
                // list order.
                List<clsnumprediction> res = JsonConvert.DeserializeObject<List<clsnumprediction>>(prediction)
                    .Where(x => x.id.Contains("marriageandfriends")).ToList();
                // Appends rather than replaces, each entry ending in a newline; with no matches
                // the label keeps its text.
                res.ForEach(x => { lbltext.Text += x.prediction + "\n"; });
            }
            catch (Exception)
            {
            }
        }
    }
}
