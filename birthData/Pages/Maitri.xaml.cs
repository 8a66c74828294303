/*
 * Shows three planet-by-planet relationship tables for the stored birth record. On the page's
 * first appearance with a network connection, it loads the localized relationship words and puts
 * planet-name headers in row 0 and column 0 of each grid. It then posts the birth details to a
 * remote service and places the three returned tables in the inner cells. The appear flag is set
 * only after a successful fill, and it stops this work from repeating on later appearances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Rg.Plugins.Popup;
using Xamarin.Essentials;
using Xamarin.Forms;

using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;

using birthData.Pages;

using System.Net.Http;

namespace birthData.Pages
{
    public partial class Maitri : ContentPage
    {
        /// <summary>
        /// This stays false when the request or parsing fails, so a later appearance runs the whole
        /// setup again.
        /// </summary>
        public Boolean appear = false;

        /// <summary>
        /// This holds the localized words in the order Mitra, Shatru, Ati-Shatru, Ati-Mitra, Sam.
        /// OnAppearing fills it before any cell is drawn because both SetLabelToGrid overloads read
        /// it.
        /// </summary>
        string[] arrmaitri = new string[5];
        public  Maitri()
        {
            InitializeComponent();
            // The leading space makes each title read as the prefix word, a space, then the Maitri
            // word.
            string m = " " + clsLanguage.getLanguageString("Maitri");
            lbl3.Text = clsLanguage.getLanguageString("Panchda") + m; //"Panchda Maitri";
            lbl2.Text = clsLanguage.getLanguageString("Tatkalik") + m;  //"Tatkalik Maitri";
            lbl1.Text = clsLanguage.getLanguageString("Naisargik") + m; //"Naisargik Maitri";


        }
        private void CreateGrid()
        {

            // The corner cell at column 0, row 0 of each grid gets an empty label.
            SetLabelToGrid("", 0, 0, grid1, Color.White);
            SetLabelToGrid("", 0, 0, grid2, Color.White);
            SetLabelToGrid("", 0, 0, grid3, Color.White);

            // The loop reads entries 1..9, so the array needs at least 10 names; each name gets
            // its own planet's colour.
            string[] arr = clsAstroCalc.getPlanetNames(true);
            for (int i = 1; i <= 9; i++)
            {
                var text = arr[i];
                // The colour is looked up by the planet's number as a string, "1" through "9".
                Color color = clsGen.getPlanetColor(i.ToString());
                SetLabelToGrid(text, i, 0, grid1, color);
                SetLabelToGrid(text, i, 0, grid2, color);
                SetLabelToGrid(text, i, 0, grid3, color);

                // The same name is used twice, once as a column header (column i, row 0) and once
                // as a row header (column 0, row i).
                SetLabelToGrid(text, 0, i, grid1, color);
                SetLabelToGrid(text, 0, i, grid2, color);
                SetLabelToGrid(text, 0, i, grid3, color);
            }
        }
        //https://stackoverflow.com/questions/21167683/dynamically-add-columns-and-rows-to-a-grid-in-c-sharp
        void SetLabelToGrid(string text, int column, int row, Grid grid)
        {
            // Key words from the service are swapped for their localized text. Any other text is
            // shown unchanged, and null or empty text becomes "".
            switch (text)
            {
                case "Mitra":
                    text = arrmaitri[0];
                    break;
                case "Shatru":
                    text = arrmaitri[1];
                    break;
                case "Ati-Shatru":
                    text = arrmaitri[2];
                    break;
                case "Ati-Mitra":
                    text = arrmaitri[3];
                    break;
                case "Sam":
                    text = arrmaitri[4];
                    break;
                default: break;
            }

            Label label = new Label
            {
                Text = string.IsNullOrEmpty(text) ? "" : text,
                WidthRequest = 50,
                BackgroundColor = Color.White,
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand

            };


            Grid.SetColumn(label, column);
            Grid.SetRow(label, row);
            grid.Children.Add(label);
        }
        /// <summary>
        /// This matches the overload above except that it also sets the text colour; CreateGrid
        /// uses it for the coloured planet headers.
        /// </summary>
        void SetLabelToGrid(string text, int column, int row, Grid grid, Color color)
        {

            switch (text)
            {
                case "Mitra":
                    text = arrmaitri[0];
                    break;
                case "Shatru":
                    text = arrmaitri[1];
                    break;
                case "Ati-Shatru":
                    text = arrmaitri[2];
                    break;
                case "Ati-Mitra":
                    text = arrmaitri[3];
                    break;
                case "Sam":
                    text = arrmaitri[4];
                    break;
                default: break;
            }

            Label label = new Label
            {
                Text = string.IsNullOrEmpty(text) ? "" : text,
                WidthRequest = 50,
                FontSize = 12,
                TextColor = color,
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand

            };


            Grid.SetColumn(label, column);
            Grid.SetRow(label, row);
            grid.Children.Add(label);
        }

        /// <summary>
        /// This holds the service reply: a list of string tables that setData reads as
        /// table[column, row].
        /// </summary>
        List<string[,]> lstres = new List<string[,]>();
        private birthdata bd = new birthdata();
        private List<string[,]> GetResult()
        {
            // This reads the birth record saved as JSON under the "bd" application property. A
            // missing key or bad JSON throws here, and setData catches it.
            bd = JsonConvert.DeserializeObject<birthdata>(Application.Current.Properties["bd"].ToString());

            // Only the fields the service needs are copied, together with the API key.
            bdshort rb = new bdshort()
            {
                Name = bd.Name,
                Date = bd.Date,
                Month = bd.Month,
                Year = bd.Year,
                Hour = bd.Hour,
                Minutes = bd.Minutes,
                Seconds = bd.Seconds,
                Lattitude = bd.Lattitude,
                Longitude = bd.Longitude,
                TimeZone = bd.TimeZone,
                MyAPIKey = clsApi.MyAPIKey
            };
            string srb = JsonConvert.SerializeObject(rb);

            // The reply's nested JSON arrays are deserialized into two-dimensional string tables.
            return JsonConvert.DeserializeObject<List<string[,]>>(clsApi.webResponsePost(srb, "https://astro.service.example/Horo/getMaitri"));


        }
        protected override void OnAppearing()
        {           
            // Without a connection no grid is built and only an alert is shown.
            if (clsGen.NetConnected)
            {
                if (!appear)
                {
                    arrmaitri[0] = clsLanguage.getLanguageString("Mitra");
                    arrmaitri[1] = clsLanguage.getLanguageString("Shatru");
                    arrmaitri[2] = clsLanguage.getLanguageString("Ati-Shatru");
                    arrmaitri[3] = clsLanguage.getLanguageString("Ati-Mitra");
                    arrmaitri[4] = clsLanguage.getLanguageString("Sam");
                    CreateGrid();
                    setData();
                }
            }
            else
                DisplayAlert(clsGen.appname, "Internet Required", "Ok");
        }

        public void setData()
        {
            // Only body cells are removed, so the headers in row 0 and column 0 stay. ToList takes
            // a copy first so that removing children does not change the collection being
            // enumerated.
            grid1.Children.OfType<Label>().ToList().ForEach(x =>
            {
                if (Grid.GetRow(x) > 0 && Grid.GetColumn(x) > 0)
                    grid1.Children.Remove(x);
            });
            grid2.Children.OfType<Label>().ToList().ForEach(x =>
            {
                if (Grid.GetRow(x) > 0 && Grid.GetColumn(x) > 0)
                    grid2.Children.Remove(x);
            });
            grid3.Children.OfType<Label>().ToList().ForEach(x =>
            {
                if (Grid.GetRow(x) > 0 && Grid.GetColumn(x) > 0)
                    grid3.Children.Remove(x);
            });
            // If fetching or parsing fails, the body cells stay empty and appear stays false.
            try
            {
                lstres = GetResult();
            }
            catch (Exception)
            {
                return;
            }


            // This needs at least three tables, each at least 10 by 10. Each value goes to column
            // j and row i, so lstres[1][3,5] lands in grid2 at column 3, row 5.
            for (int i = 1; i <= 9; i++)
            {
                for (int j = 1; j <= 9; j++)
                {
                    var text1 = lstres[0][j, i];
                    var text2 = lstres[1][j, i];
                    var text3 = lstres[2][j, i];

                    SetLabelToGrid(text1, j, i, grid1);
                    SetLabelToGrid(text2, j, i, grid2);
                    SetLabelToGrid(text3, j, i, grid3);
                }
            }

            // This is reached only after all 81 cells of each grid are placed.
            appear = true;
        }

    }
}
