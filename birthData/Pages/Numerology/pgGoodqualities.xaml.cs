/*
 * Fills the good-qualities and drawbacks labels from a JSON prediction list kept in the
 * application properties under "Prediction", routing each entry by a marker in its id and
 * appending its text as one line.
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
	public partial class pgGoodqualities : ContentPage
	{
        /// <summary>
        /// Set after the first fill, so returning to the page does not append the same lines again.
        /// </summary>
        bool appear;
        public pgGoodqualities()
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
            var strPrediction = Application.Current.Properties["Prediction"].ToString();
            try
            {
                lblh1.Text = clsLanguage.getLanguageString("Good Qualities");
                lblh2.Text = clsLanguage.getLanguageString("Drawbacks");
                var bgInput = (bdshort)Application.Current.Properties["NumerologyInput"];
                var lstnumProperties = JsonConvert.DeserializeObject<List<clsnumprediction>>(strPrediction);
                // Contains matches the marker anywhere in the id, so an id holding both "qg" and
                // "qd" lands in both lists.
                var lstGoodQualties = lstnumProperties.Where(x => x.id.Contains("qg")).ToList();
                var lstDrawbacks = lstnumProperties.Where(x => x.id.Contains("qd")).ToList();
                lstGoodQualties.ForEach(x =>
                {
                    // Appends to any existing text, so each call of appearPage adds the lines
                    // again.
                    lbltext.Text += x.prediction + "\n";
                });
                lstDrawbacks.ForEach(x =>
                {
                    lbltextdraw.Text += x.prediction + "\n";
                });
            }
            catch(Exception)
            {
            }
        }
    }
}
