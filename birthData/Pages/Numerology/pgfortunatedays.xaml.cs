/*
 * Fills four localized sections of a numerology page from prediction JSON stored in the
 * application properties. The first appearance triggers a single load. The stored list is split
 * into fortunate days, lucky colours, important years and lucky jewellery by matching a keyword
 * inside each record's id. Each group's texts are appended to its label.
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
	public partial class pgfortunatedays : ContentPage
	{
		/// <summary>
		/// Set after the first load so that returning to the page does not append the same
		/// predictions to the labels again.
		/// </summary>
		private bool appear;

		public pgfortunatedays()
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
			// This lookup sits outside the try block, so a missing "Prediction" key throws to the
			// caller.
			var prediction = Application.Current.Properties["Prediction"].ToString();
			try
			{
				lblh1.Text = clsLanguage.getLanguageString("Fortunate Days");
				lblh2.Text = clsLanguage.getLanguageString("Lucky Colours");
				lblh3.Text = clsLanguage.getLanguageString("Important Years");
				lblh4.Text = clsLanguage.getLanguageString("Lucky Jewellery");

				var _input = (bdshort)Application.Current.Properties["NumerologyInput"];

				var _result = JsonConvert.DeserializeObject<List<clsnumprediction>>(prediction);
				// Matching is by substring, so an id containing two keywords would appear in both
				// sections.
				var _d1 = _result.Where(x => x.id.Contains("fortunatedays")).ToList();
				var _d2 = _result.Where(x => x.id.Contains("luckycolors")).ToList();
				var _d3 = _result.Where(x => x.id.Contains("importantyears")).ToList();
				var _d4 = _result.Where(x => x.id.Contains("luckyjewelsandstones")).ToList();

				// Each text gets a trailing newline, so two matching records with texts a and b
				// add "a\nb\n".
				_d4.ForEach(x => lbltextnum.Text += x.prediction + "\n");

				_d1.ForEach(x => lbltext.Text += x.prediction + "\n");
				_d2.ForEach(x => lbltextcolor.Text += x.prediction + "\n");
				_d3.ForEach(x => lbltextyears.Text += x.prediction + "\n");
			}
			catch (Exception ex)
			{ }
		}
	}
}
