/*
 * Draws a Lal Kitab annual chart for a year chosen from a picker. On first appearance the picker
 * is filled with 120 consecutive years from the birth year, and the first is selected. appearPage
 * moves each birth-chart entry into the house that getLalVarsh gives for the selected year, then
 * renders the result with NorthChart1. The previous and next buttons step the picker, and every
 * selection change redraws the chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using birthData.AstroClasses;
using birthData.Gen_Classes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.LalKitab {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgLalkitabVarshphal : ContentPage {
        public bool appear;
        birthData.Models.birthdata bd;

        public pgLalkitabVarshphal() {
            InitializeComponent();
            Title = clsLanguage.getLanguageString("Varsh Phal");
        }

        protected override void OnAppearing() {
            if (!appear) {
                bd = clsAstroCalc.currentBirthdta;
                int year = Convert.ToInt32(bd.Year);
                pkrstart.Items.Clear();
                for (int i = 1; i <= 120; i++) {
                    pkrstart.Items.Add(year.ToString());
                    year = year + 1;
                }

                // Changing the index from -1 after the clear raises SelectedIndexChanged, which
                // also calls appearPage.
                pkrstart.SelectedIndex = 0;
                appearPage();
                appear = true;
            }

        }
        public void appearPage() {
            // The grid is cleared first, so repeated calls replace the chart instead of stacking
            // charts.
            gridchart.Children.Clear();
            // getLalVarsh takes a 1-based year count: with birth year 1990, choosing 1995 (index
            // 5) passes 6.
            int[] lalvarsh = clsAstroCalc.getLalVarsh((pkrstart.SelectedIndex + 1));
            // Each entry is copied, so the House and Rashi edits below leave
            // clsAstroCalc.lagnachart unchanged.
            List<Dictionary<string, string>> lst = new List<Dictionary<string, string>>( clsAstroCalc.lagnachart.Select(x=>  new Dictionary<string, string>(x)));
            var lstFinal = new List<Dictionary<string, string>>();

            for (int i = 1; i <= 12; i++) {
                // Entries whose House is not "1" to "12" are left out of the chart.
                foreach (var item in lst.Where(x => x["House"] == i.ToString()).ToList()) {
                    Dictionary<string, string> temp = item.ToDictionary(k => k.Key, k => k.Value);
                    temp["House"] = lalvarsh[i - 1].ToString();
                    // Rashi is one less than the new house: if lalvarsh[0] is 5, house-1 entries
                    // get House "5" and Rashi "4".
                    temp["Rashi"] = (lalvarsh[i - 1] - 1).ToString();
                    lstFinal.Add(new Dictionary<string, string>(temp));
                }
            }
            gridchart.Children.Add(new ContentViews.NorthChart1(lstFinal, 1, clsLanguage.getLanguageString("Varsh Kundli") + " " + pkrstart.SelectedItem.ToString(), false, 300, 300, Models.Tooltype.lagnachart, false, false));
        }

        void previous_Clicked(System.Object sender, System.EventArgs e) {
            if (pkrstart.SelectedIndex > 0) {
                pkrstart.SelectedIndex = pkrstart.SelectedIndex - 1;
            }

        }

        void next_clicked(System.Object sender, System.EventArgs e) {
            // 119 is the last index of the 120 years in the picker.
            if (pkrstart.SelectedIndex < 119) {
                pkrstart.SelectedIndex = pkrstart.SelectedIndex + 1;
            }
        }

        void pkrstart_SelectedIndexChanged(System.Object sender, System.EventArgs e) {
            appearPage();
        }
    }
}
