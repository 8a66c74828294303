/*
 * Shows vocation predictions: on first appearance it reads a JSON prediction list from application
 * properties, keeps entries whose id contains "vocation", and appends each one's text to a label.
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
    public partial class pgvocation : ContentPage
    {
        /// <summary>
        /// Set after the first load so returning to the page does not append the same predictions
        /// again.
        /// </summary>
        bool appear = false;
        public pgvocation()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            if(!appear)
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
                lblh.Text = clsLanguage.getLanguageString("Vocation");
                bdshort vm = (bdshort)Application.Current.Properties["NumerologyInput"];
                var predictions = JsonConvert.DeserializeObject<List<clsnumprediction>>(prediction);

                // Substring match, kept in list order.
                List<clsnumprediction> vl = predictions.Where(x => x.id.Contains("vocation")).ToList();
                vl.ForEach(x =>
                {
                    // Each prediction ends with a newline, so two matches A and B give "A\nB\n"
                    // after any existing text.
                    lbltext.Text = lbltext.Text + x.prediction + "\n";
                });
            }
            catch (Exception ex)
            {

            }
        }
    }
}
