/*
 * Loads the current birth data, posts it as JSON to a remote service on a worker thread, and fills
 * numbered labels 1 to 11 with a planet name, its results and its remedies. OnAppearing runs this
 * once, guarded by the appear flag and a connectivity check. The text property then reads the
 * filled labels back as a flat array.
 */
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using static birthData.AstroClasses.clsAstroCalc;


namespace birthData.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class pgGrahPhal : ContentPage
	{

		/// <summary>
		/// Set only after every label index is filled, so a failed load leaves it false and the
		/// next appearance retries.
		/// </summary>
		public bool appear = false;
		public pgGrahPhal()
		{
			InitializeComponent();
		}
		/// <summary>
		/// The indicator properties are set before the first await, so they apply even when the
		/// caller does not await this method.
		/// </summary>
		private async Task startindicator()
		{
			activity.IsRunning = true;
			activity.IsEnabled = true;
			activity.IsVisible = true;
			await Task.Delay(200);
		}
		private void stopindicator()
		{
			activity.IsEnabled = false;
			activity.IsVisible = false;
			activity.IsRunning = false;
		}

		protected override async void OnAppearing()
		{
			try
			{
				if (!clsGen.NetConnected)
				{
					DisplayAlert(clsGen.appname, "Internet Required", "Ok");
					return;
				}
				if (!appear)
				{
					startindicator();
					// The network call inside setData runs off the main thread; the labels it
					// writes are touched on the main thread, and its errors end up in the catch.
					await setData();
					stopindicator();
				}
			}
			catch (Exception)
			{
				stopindicator();
			}
		}

		public string[] text
		{
			get
			{
				// Holds 22 entries, alternating result and remedy for indices 1 to 11; an index
				// the load skipped keeps its label's earlier text.
				return new string[] { lbl1Grhph1.Text,
					lblRemedy1.Text,
					lbl1Grhph2.Text,
					lblRemedy2.Text,
					 lbl1Grhph3.Text,
				lblRemedy3.Text,
				 lbl1Grhph4.Text,
				lblRemedy4.Text,
				 lbl1Grhph5.Text,
				lblRemedy5.Text,
				 lbl1Grhph6.Text,
				lblRemedy6.Text,
				 lbl1Grhph7.Text,
				lblRemedy7.Text,
				 lbl1Grhph8.Text,
				lblRemedy8.Text,
				 lbl1Grhph9.Text,
				lblRemedy9.Text,
				 lbl1Grhph10.Text,
				lblRemedy10.Text,
				 lbl1Grhph11.Text,
				lblRemedy11.Text
				};
			}
		}
		public async Task setData()
		{
			string[] pn = getPlanetNames();

			var bdata = clsGen.getCurrnetbirthdata();
			var GrahPhal = await Task.Run(() => getResult(bdata));

			var json = JsonConvert.DeserializeObject<Dictionary<string, string>>(GrahPhal);
			// Each index needs keys such as "3-Grahphal" and "3-Upaay" whose values are JSON
			// string arrays; a missing key throws and OnAppearing's catch handles it.
			for (int i = 1; i < 12; i++)
			{

				var Garahpal = JsonConvert.DeserializeObject<List<string>>(json[i + "-" + "Grahphal"]);
				var Upaay = JsonConvert.DeserializeObject<List<string>>(json[i + "-" + "Upaay"]);
				((Label)FindByName("lblpl" + (i))).Text = pn[i];
				if (Garahpal.Any(x => !string.IsNullOrEmpty(x)))
					((Label)FindByName("lbl1Grhph" + (i))).Text = string.Join("\n", Garahpal);
				// Joining with "\n-" turns ["a","b"] into "a\n-b", so only later items get a dash.
				if (Upaay.Any(x => !string.IsNullOrEmpty(x)))
					((Label)FindByName("lblRemedy" + (i))).Text = string.Join("\n-", Upaay);
			}
			appear = true;
		}

		string getResult(birthdata bd)
		{
			string json = JsonConvert.SerializeObject(bd);
			// The language is sent as the enum's integer value.
			string resul = clsApi.PostApijson("Common/getGrahPhal?lang=" + (int)clsAppSettings.DefaultLanguage, json, "https://astro.service.example/");
			return resul;

		}
		async void btnAsknow_Clicked(object sender, EventArgs e)
		{
			await Application.Current.MainPage.Navigation.PushAsync(new AskQuestions());

		}
	}
}
