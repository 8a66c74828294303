/*
 * Shows Lal Kitab predictions for the current birth data as one card per planet. On first
 * appearance, appearPage takes the prediction JSON from App.Current.Properties if cached there, or
 * else posts the birth data to the API and caches both returned strings. The JSON is read as
 * planet index mapped to a JSON array of prediction texts, and addPlanetPredictions adds one
 * framed card per entry to stkmain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.LalKitab {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgLalkitabPred : ContentPage {
        string[] arrplanets;
        public bool appear;
        birthdata bd;

        public pgLalkitabPred() {
            InitializeComponent();
            // The birth data is read once here, so appearPage always posts whatever was current
            // when the page was built.
            bd = clsAstroCalc.currentBirthdta;
            arrplanets = clsAstroCalc.getPlanetNamesFull();
        }

        protected override void OnAppearing() {
            // The appear flag keeps later returns to this page from adding a second set of cards
            // to stkmain.
            if (!appear) {
                appearPage();

                appear = true;
            }

        }
        public void appearPage() {
            string allPrediction = "";
            // Only the allPrediction key is checked; when it is present no request is made.
            if (!clsGen.CheckPropertiesContains("allPrediction")) {

                var response = clsApi.PostApijson("Pred/getLalkitabPred?lang=" + ((int)clsAppSettings.DefaultLanguage).ToString(), JsonConvert.SerializeObject(bd), "https://api.example/");
                // The response must hold both keys, or the dictionary lookups below throw
                // KeyNotFoundException.
                var item=JsonConvert.DeserializeObject<Dictionary<string, string>>(response);
                allPrediction = item["allPrediction"];
                var combinationPrediction = item["combinationPrediction"];
                App.Current.Properties["combinationPrediction"] = combinationPrediction;
                App.Current.Properties["allPrediction"] = allPrediction;

            } else {
                allPrediction = App.Current.Properties["allPrediction"].ToString();
            }
            Dictionary<string, string> dictLalkitabPreds = JsonConvert.DeserializeObject<Dictionary<string, string>>(allPrediction);
            // Keys are planet indexes as strings; each must parse as an integer or Convert.ToInt32
            // throws. They are sorted as numbers, so "2" orders before "10".
            foreach (var item in  dictLalkitabPreds.OrderBy(x => Convert.ToInt32(x.Key)).ToDictionary(x => x.Key,x=>x.Value)) {
                addPlanetPredictions(item);
            }
        }
        void addPlanetPredictions(KeyValuePair<string,string> kvp) {
            Frame frmain = new Frame { BorderColor = Color.LightGray, HasShadow = true, CornerRadius = 10 };
            StackLayout stkfpost = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            // The key is used as an index into the full planet names, so a key outside that
            // array's range throws.
            Label lblPlanet = new Label { Text = arrplanets[Convert.ToInt32(kvp.Key)], TextColor = clsGen.headingColor, HorizontalOptions = LayoutOptions.CenterAndExpand, FontSize = 16, TextDecorations = TextDecorations.Underline };
            stkfpost.Children.Add(lblPlanet);
            var arr=JsonConvert.DeserializeObject<string[]>(kvp.Value);
            // Texts are joined as bullets, so ["a","b"] shows as "•a", a blank line, then "•b"; an
            // empty array shows a lone "•".
            stkfpost.Children.Add(new Label{ Text ="•"+ String.Join("\n\n•",arr)});
            frmain.Content = stkfpost;
            stkmain.Children.Add(frmain);
        }
    }
}
