/*
 * Shows the numerology character reading on a Xamarin.Forms page. The first time the page appears,
 * it reads the prediction JSON and the numerology input from the application's property store. It
 * keeps only the predictions whose id is "character" plus the input's date, and writes each one
 * into the text label.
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
    public partial class Character : ContentPage
    {
        /// <summary>
        /// Set once the text is filled in, so appearing again does not append the predictions a
        /// second time.
        /// </summary>
        bool appear = false;
        public Character()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            if (!appear)
                appearPage();
        }
        public void appearPage()
        {
            string checkpre = "";
            // If reading the "Prediction" entry throws, getnumPRedictionres is called and the
            // entry is read again.
            try
            {
                checkpre = Application.Current.Properties["Prediction"].ToString();
            }
            catch (Exception)
            {
                birthData.Gen_Classes.clsNumerology.getnumPRedictionres();
                checkpre = Application.Current.Properties["Prediction"].ToString();
            }
            var numero = (bdshort)Application.Current.Properties["NumerologyInput"];
            lblh.Text = clsLanguage.getLanguageString("Character");
            // A leading zero is removed so the id matches, for example date "05" becomes "5" and
            // the id becomes "character5".
            if (numero.Date[0].ToString() == "0")
            {
                numero.Date = numero.Date.Replace("0", "");
            }
            var predictions = JsonConvert.DeserializeObject<List<clsnumprediction>>(checkpre).Where(x => x.id == "character" + numero.Date).ToList();
            predictions.ForEach(x => lbltext.Text += x.prediction + "\n");
            appear = true;
        }
    }
}
