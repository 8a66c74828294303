/*
 * Lets the user search dashas by a date, by up to four planets in one dasha sequence, or by a
 * planet combination. The constructor fills all eight pickers from DashaPlanet and restores the
 * last search from Application.Current.Properties["DashaSearch"], a 1×2 string array holding the
 * mode ("0", "1" or "2") and its details. search_CLicked sets searchType, searchdt and the plindex
 * fields for the caller to read. Date and dasha searches save the array and complete
 * PopupClosedTask. Combination searches raise combinationalsearch and bind lstdasha to the result
 * list. The day, month and year views chain into each other, and CheckValidDateTime checks the
 * assembled date.
 */
using birthData.ContentViews;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class popupDashaSearch
	{
		/// <summary>
		/// Index 0 is a placeholder, so a picker index minus one gives a planet index from 0 to 8;
		/// for example, picker index 3 ("Sun") gives 2.
		/// </summary>
		public static string[] DashaPlanet =
	   {
				"-Select-","Ketu", "Venus", "Sun", "Moon", "Mars", "Rahu", "Jupiter", "Saturn", "Mercury"
			};


		public DateTime searchdt;
		public ObservableCollection<dashaFound> lstdasha = new ObservableCollection<dashaFound>();
		/// <summary>
		/// 0 means date, 1 means dasha and 2 means combination; -1 means no search has run yet.
		/// </summary>
		public int searchType = -1;
		/// <summary>
		/// Each plindex holds a planet index from 0 to 8, or -1 when its picker was left on
		/// "-Select-".
		/// </summary>
		public int plindex1 = -1;
		public int plindex2 = -1;
		public int plindex3 = -1;
		public int plindex4 = -1;
		/// <summary>
		/// Raised only by a combination search, before lstdasha is bound to the result list.
		/// </summary>
		public EventHandler combinationalsearch;
		public bool blnSearch = false;

		private readonly TaskCompletionSource<string> taskCompletionSource;
		public Task<string> PopupClosedTask => taskCompletionSource.Task;



		public popupDashaSearch(bool isopenfromYoginiDasha = false)
		{
			InitializeComponent();

			taskCompletionSource = new TaskCompletionSource<string>();
			rbtnDate.IsChecked = true;
			DateTime dtstart = DateTime.Now;
			btnDate.Text = dtstart.Day.ToString();
			btnMonth.Text = dtstart.Month.ToString();
			btnyear.Text = dtstart.Year.ToString();
			// When opened from Yogini dasha, the mode buttons and rows 1–4 are hidden, leaving
			// date search as the only mode offered.
			if(isopenfromYoginiDasha == true)
			{
				rbtnDate.IsVisible = false;
				rbtnCombinationsearch.IsVisible = false;
				rbtnDasha.IsVisible = false;
				row1.Height = new GridLength(0);
				row2.Height = new GridLength(0);
				row3.Height = new GridLength(0);
				row4.Height = new GridLength(0);
			}
			foreach(string a in DashaPlanet)
			{
				pkrDs1.Items.Add(a);
				pkrDs2.Items.Add(a);
				pkrDs3.Items.Add(a);
				pkrDs4.Items.Add(a);
				pkrcs1.Items.Add(a);
				pkrcs2.Items.Add(a);
				pkrcs3.Items.Add(a);
				pkrcs4.Items.Add(a);
			}
			pkrDs1.SelectedIndex = 0;
			pkrDs2.SelectedIndex = 0;
			pkrDs3.SelectedIndex = 0;
			pkrDs4.SelectedIndex = 0;
			pkrcs1.SelectedIndex = 0;
			pkrcs2.SelectedIndex = 0;
			pkrcs3.SelectedIndex = 0;
			pkrcs4.SelectedIndex = 0;
			if(Gen_Classes.clsGen.CheckPropertiesContains("DashaSearch"))
			{
				string[,] values = (string[,])Application.Current.Properties["DashaSearch"];
				string searchby = values[0, 0];
				string searchdetails = values[0, 1];
				// Any value other than "0" or "1" is taken as a combination search.
				if(searchby == "0")
				{
					DateTime dt = Convert.ToDateTime(searchdetails);
					btnDate.Text = dt.Day.ToString();
					btnMonth.Text = dt.Month.ToString();
					btnyear.Text = dt.Year.ToString();
				}
				else if(searchby == "1")
				{
					rbtnDasha.IsChecked = true;
					string[] details = searchdetails.Split(',');
					// This reverses the saved encoding: "-1" selects the placeholder, and "2"
					// selects picker index 3.
					pkrDs1.SelectedIndex = Convert.ToInt32(details[0]) == -1 ? 0 : Convert.ToInt32(details[0]) + 1;
					pkrDs2.SelectedIndex = Convert.ToInt32(details[1]) == -1 ? 0 : Convert.ToInt32(details[1]) + 1;
					pkrDs3.SelectedIndex = Convert.ToInt32(details[2]) == -1 ? 0 : Convert.ToInt32(details[2]) + 1;
					pkrDs4.SelectedIndex = Convert.ToInt32(details[3]) == -1 ? 0 : Convert.ToInt32(details[3]) + 1;
				}
				else
				{
					rbtnCombinationsearch.IsChecked = true;
					string[] details = searchdetails.Split(',');
					pkrcs1.SelectedIndex = Convert.ToInt32(details[0]) == -1 ? 0 : Convert.ToInt32(details[0]) + 1;
					pkrcs2.SelectedIndex = Convert.ToInt32(details[1]) == -1 ? 0 : Convert.ToInt32(details[1]) + 1;
					pkrcs3.SelectedIndex = Convert.ToInt32(details[2]) == -1 ? 0 : Convert.ToInt32(details[2]) + 1;
					pkrcs4.SelectedIndex = Convert.ToInt32(details[3]) == -1 ? 0 : Convert.ToInt32(details[3]) + 1;
				}

			}
		}

		/// <summary>
		/// Closing here does not complete taskCompletionSource, so PopupClosedTask stays pending.
		/// </summary>
		private void Cancel_Click(object sender, EventArgs e)
		{
			blnSearch = false;
			PopupNavigation.Instance.PopAsync();
		}

		private void search_CLicked(object sender, EventArgs e)
		{
			string[,] values = new string[1, 2];

			if(rbtnDate.IsChecked)
			{
				blnSearch = true;
				// If a field does not hold a valid date, for example day 31 in month 2,
				// Convert.ToInt32 or the DateTime constructor throws, and the exception leaves
				// this handler.
				searchdt = new DateTime(Convert.ToInt32(btnyear.Text), Convert.ToInt32(btnMonth.Text), Convert.ToInt32(btnDate.Text));
				searchType = 0;
				values[0, 0] = "0";
				values[0, 1] = searchdt.ToString();
				hidecombinationresut();
			}
			else if(rbtnDasha.IsChecked)
			{
				blnSearch = true;

				// If all four pickers are on "-Select-", the handler returns before searchType and
				// the saved value change.
				if(pkrDs1.SelectedIndex == 0 && pkrDs2.SelectedIndex == 0 && pkrDs4.SelectedIndex == 0 && pkrDs3.SelectedIndex == 0)
				{
					return;
				}
				searchType = 1;

				plindex1 = pkrDs1.SelectedIndex > 0 ? pkrDs1.SelectedIndex - 1 : -1;
				plindex2 = pkrDs2.SelectedIndex > 0 ? pkrDs2.SelectedIndex - 1 : -1;
				plindex3 = pkrDs3.SelectedIndex > 0 ? pkrDs3.SelectedIndex - 1 : -1;
				plindex4 = pkrDs4.SelectedIndex > 0 ? pkrDs4.SelectedIndex - 1 : -1;
				values[0, 0] = "1";
				values[0, 1] = plindex1.ToString() + "," + plindex2.ToString() + "," + plindex3.ToString() + "," + plindex4.ToString();
				hidecombinationresut();
			}
			else if(rbtnCombinationsearch.IsChecked)
			{
				if(pkrcs1.SelectedIndex == 0 && pkrcs2.SelectedIndex == 0 && pkrcs4.SelectedIndex == 0 && pkrcs3.SelectedIndex == 0)
				{
					return;
				}
				// A fresh collection replaces the old one, so any handler of combinationalsearch
				// that reads lstdasha sees this new instance.
				lstdasha = new ObservableCollection<dashaFound>();
				rowcombnationresult.Height = new GridLength(100);
				blnSearch = true;
				searchType = 2;

				plindex1 = pkrcs1.SelectedIndex > 0 ? pkrcs1.SelectedIndex - 1 : -1;
				plindex2 = pkrcs2.SelectedIndex > 0 ? pkrcs2.SelectedIndex - 1 : -1;
				plindex3 = pkrcs3.SelectedIndex > 0 ? pkrcs3.SelectedIndex - 1 : -1;
				plindex4 = pkrcs4.SelectedIndex > 0 ? pkrcs4.SelectedIndex - 1 : -1;
				values[0, 0] = "2";
				values[0, 1] = plindex1.ToString() + "," + plindex2.ToString() + "," + plindex3.ToString() + "," + plindex4.ToString();

				if(combinationalsearch != null)
				{
					combinationalsearch(sender, e);
				}
				lstcombinationalsearch.ItemsSource = lstdasha;
				// Returning here skips saving to Properties and skips completing the task, so the
				// popup stays open to show the combination results.
				return;
			}

			((IDictionary<string, object>)Application.Current.Properties)["DashaSearch"] = values;
			blnSearch = true;
			// This completes PopupClosedTask for whoever awaits the popup. A second date or dasha
			// search on the same instance, before it closes, leaves the result as it is.
			taskCompletionSource.TrySetResult("true");
		}

		/// <summary>
		/// Collapses the result row and empties lstdasha whenever a date or dasha search runs.
		/// </summary>
		private void hidecombinationresut()
		{
			rowcombnationresult.Height = new GridLength(0);
			lstdasha.Clear();
		}

		private async void btnDate_Clicked(object sender, EventArgs e)
		{

			dateview.IsVisible = true;
		}



		private void btnMonth_Clicked(object sender, EventArgs e)
		{
			Monthview.IsVisible = true;
			CheckValidDateTime();
		}

		private void btnyear_Clicked(object sender, EventArgs e)
		{
			yearview.IsVisible = true;
			CheckValidDateTime();
		}

		private void dateview_btnNextChange(object sender, EventArgs e)
		{
			dateview.IsVisible = false;
			Monthview.IsVisible = true;
		}

		private async void Monthview_btnMonthChange(object sender, EventArgs e)
		{
			// The month comes from ClassId rather than Text, so the view's label can differ from
			// the number stored in btnMonth.
			Button btn = (Button)sender;
			btnMonth.Text = btn.ClassId;
			// The half-second pause lets the chosen button show before the view switches to years.
			await Task.Delay(500);
			Monthview.IsVisible = false;
			yearview.IsVisible = true;
			CheckValidDateTime();
		}

		private async void dateview_btnDateChange(object sender, EventArgs e)
		{
			Button btn = (Button)sender;
			btnDate.Text = btn.Text;
			// The pause gives the same visible delay before the month view opens; no date check
			// runs at this step.
			await Task.Delay(500);
			dateview.IsVisible = false;
			Monthview.IsVisible = true;
		}

		private void Monthview_btnPreviousChange(object sender, EventArgs e)
		{
			Monthview.IsVisible = false;
			dateview.IsVisible = true;
		}

		private void Monthview_btnNextChange(object sender, EventArgs e)
		{
			hideAllDtPickers();
			yearview.IsVisible = true;
			CheckValidDateTime();
		}

		private void hideAllDtPickers()
		{
			dateview.IsVisible = false;
			Monthview.IsVisible = false;
			yearview.IsVisible = false;
		}

		private void yearview_btnNextChange(object sender, EventArgs e)
		{
			hideAllDtPickers();
			CheckValidDateTime();
		}

		/// <summary>
		/// This is async void, so callers carry on without waiting for the alert to close.
		/// </summary>
		async private void CheckValidDateTime()
		{
			try
			{
				// The object is built only so that an impossible day, month or year combination
				// throws.
				new DateTime(Convert.ToInt32(btnyear.Text), Convert.ToInt32(btnMonth.Text), Convert.ToInt32(btnDate.Text));
			}
			catch(Exception ex)
			{
				await DisplayAlert("Kundli Chakra 2021 Lite", "Invalid Date", "Ok");
				hideAllDtPickers();
				// After the alert, only the day view is left open, so the user fixes the day
				// first.
				dateview.IsVisible = true;
			}
		}

		/// <summary>
		/// Each path that closes the year view checks the date, because a day chosen earlier may
		/// not exist in the new year, such as 29 February.
		/// </summary>
		private void yearview_btnYearChange(object sender, EventArgs e)
		{
			Button btn = (Button)sender;
			btnyear.Text = btn.Text;
			hideAllDtPickers();
			CheckValidDateTime();
		}

		private void yearview_btnPreviousChange(object sender, EventArgs e)
		{
			hideAllDtPickers();
			Monthview.IsVisible = true;
		}

		private void dateview_btnClose(object sender, EventArgs e)
		{
			hideAllDtPickers();
			CheckValidDateTime();
		}

		private void Monthview_btnClose(object sender, EventArgs e)
		{
			hideAllDtPickers();
			CheckValidDateTime();
		}

		private void yearview_btnClose(object sender, EventArgs e)
		{
			hideAllDtPickers();
			CheckValidDateTime();
		}
	}
}
