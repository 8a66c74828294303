/*
 * Shows health numerology predictions. On its first appearance the page reads a JSON prediction
 * list from the application properties and appends each entry whose id contains "health" to a
 * label. When the page is built through the matchbyname constructor, it blanks its two heading
 * labels instead.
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
	public partial class pgHealth : ContentPage
	{
		/// <summary>
		/// Set after the first OnAppearing, so the labels are filled only once even when the page
		/// reappears.
		/// </summary>
		private bool appear;
		private bool openfromMatch;

		public pgHealth()
		{
			InitializeComponent();
		}

		public pgHealth(bool matchbyname)
		{
			InitializeComponent();
			openfromMatch = true;
		}
		protected override void OnAppearing()
		{
			if (!appear)
			{
				if (!openfromMatch)
				{
					appearPage();
				}
				else
				{
					appearMatchPage();
				}
				appear = true;
			}
		}

		private void appearMatchPage()
		{
			var prediction = App.Current.Properties["Prediction"].ToString();
			try
			{
				lblh.Text = "";
				lblh2.Text = "";
			}
			catch (Exception ex)
			{
			}
		}

		public void appearPage()
        {
            var prediction = App.Current.Properties["Prediction"].ToString();
            try
			{
                lblh.Text = clsLanguage.getLanguageString("Health");
                var numinput = (bdshort)App.Current.Properties["NumerologyInput"];
                var predList = JsonConvert.DeserializeObject<List<clsnumprediction>>(prediction);
				// This is a case-sensitive substring match, so ids such as "health2" also qualify,
				// and each one is appended as its own line.
				var paramList = predList.Where(x => x.id.Contains("health")).ToList();
                paramList.ForEach(x =>
                {
					lbltext.Text +=  x.prediction + "\n";
                });
            }
			catch (Exception ex)
			{

			}
			
		}
	}
}
