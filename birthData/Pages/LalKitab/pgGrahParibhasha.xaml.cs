/*
 * Fetches Lal Kitab paribhasha results for the current birth data from a web API and shows them as
 * cards. The constructor sets the localised labels and loads the planet names. On the first
 * display only, OnAppearing posts the birth data as JSON and reads back a dictionary of
 * JSON-encoded string tables. For each of four conditions whose table is flagged "true", it calls
 * addTevaDetails with a heading built from planet names. The whole dictionary then goes to a
 * planetposLalkitab view added below the cards.
 */
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.LalKitab
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgGrahParibhasha : ContentPage
    {

        /// <summary>Set after the first load, so returning to the page does not add the cards again.</summary>
        bool appear = false;
        /// <summary>
        /// Planet names, indexed by the numbers the API returns in each table.
        /// </summary>
        string[] arrplnames;
        birthdata bd;
        public pgGrahParibhasha()
        {
            InitializeComponent();
            lbltevaStatus.Text = clsLanguage.getLanguageString("Teva Status");
            lblRatAndhTeva.Text = clsLanguage.getLanguageString("Ratandh Teva");
            lbldharmiTeva.Text = clsLanguage.getLanguageString("Dharmi Teva");
            lblAndhaTeva.Text = clsLanguage.getLanguageString("Andha Teva");
            lblnabalikTeva.Text = clsLanguage.getLanguageString("Naabalik Teva");
            arrplnames = clsAstroCalc.getPlanetNames();
        }

        protected override void OnAppearing()
        {
            // The flag is set before the request, so a load that fails is not tried again on later
            // appearances.
            if (appear == false)
            {
                appear = true;
                bd = clsAstroCalc.currentBirthdta;
                string json = clsApi.PostApijson("Lalkitab/getParibhasha",
                    JsonConvert.SerializeObject(bd), "https://api.example/");
                // Any exception from the JSON parsing, a missing key or a planet index out of
                // range jumps to the empty catch, and the cards already added stay on the page.
                try
                {
                    // Each value is itself JSON text for a two-dimensional string array, and each
                    // one is decoded separately below.
                    var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);

                    string andheGrah = data["andheGrah"];
                    string ratandhgrah = data["ratandhgrah"];
                    string dharmigrah = data["dharmigrah"];
                    string dharmiteva = data["dharmiteva"];
                    string muqablekgrah = data["muqablekgrah"];
                    string takravkegrah = data["takravkegrah"];
                    string soyahuaghar = data["soyahuaghar"];
                    string soyahuagrah = data["soyahuagrah"];
                    string nabalingteva = data["nabalingteva"];

                    string[,] andheGrahdta = JsonConvert.DeserializeObject<string[,]>(andheGrah);
                    // Only row 0 is read: cell 0 is the "true" flag, cells 1 and 2 are planet
                    // indexes and cell 3 is the body text. For example, the row "true","2","5","x"
                    // gives a heading of "Andhe Grah " + arrplnames[2] + " - " + arrplnames[5] and
                    // the body "x".
                    if (andheGrahdta[0, 0] == "true")
                    {
                        string p1 = arrplnames[Convert.ToInt32(andheGrahdta[0, 1])];
                        string p2 = arrplnames[Convert.ToInt32(andheGrahdta[0, 2])];
                        addTevaDetails("Andhe Grah " + p1 + " - " + p2, andheGrahdta[0, 3]);
                    }
                    string[,] ratandhgrahDta = JsonConvert.DeserializeObject<string[,]>(ratandhgrah);
                    if (ratandhgrahDta[0, 0] == "true")
                    {
                        string p1 = arrplnames[Convert.ToInt32(ratandhgrahDta[0, 1])];
                        string p2 = arrplnames[Convert.ToInt32(ratandhgrahDta[0, 2])];

                        addTevaDetails("Ratandh Grah " + p1 + " - " + p2, ratandhgrahDta[0, 3]);
                    }
                    string[,] dharmigrahData = JsonConvert.DeserializeObject<string[,]>(dharmigrah);
                    // This table names only one planet, so its text is in cell 2, not cell 3.
                    if (dharmigrahData[0, 0] == "true")
                    {
                        string p1 = arrplnames[Convert.ToInt32(dharmigrahData[0, 1])];

                        addTevaDetails("Dharmi Grah " + p1, dharmigrahData[0, 2]);
                    }

                    string[,] dharmitevaData = JsonConvert.DeserializeObject<string[,]>(dharmiteva);
                    if (dharmitevaData[0, 0] == "true")
                    {
                        string p1 = arrplnames[Convert.ToInt32(dharmitevaData[0, 1])];
                        string p2 = arrplnames[Convert.ToInt32(dharmitevaData[0, 2])];

                        addTevaDetails("Dharmi Teva " + p1 + " - " + p2, dharmitevaData[0, 3]);
                    }
                    // This is added after the cards, so the planet positions appear below them. It
                    // receives the full dictionary, not just the four tables read above.
                    stkmain.Children.Add(new ContentViews.Lalkitab.planetposLalkitab(data, clsAstroCalc.lagnachart, ""));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>Adds a card with a heading and optional body text to the page.</summary>
        void addTevaDetails(string heading, string text)
        {
            var frame = new Frame { HasShadow = true };
            frame.Margin = new Thickness(10);
            frame.Padding = new Thickness(5);

            var stk = new StackLayout();
            frame.Content = stk;
            stk.Children.Add(new Label { Text = heading, TextColor = clsGen.headingColor, HorizontalOptions = LayoutOptions.CenterAndExpand });
            // Null or empty text leaves the card with only its heading.
            if(!string.IsNullOrEmpty(text))
            stk.Children.Add(new Label { Text = text,  HorizontalOptions = LayoutOptions.CenterAndExpand });
            stkmain.Children.Add(frame);
        }
    }
}
