/*
 * Shows a 13-by-13 table of planet aspects in a grid. The planet names form a header row and a
 * header column. OnAppearing builds the headers with init, then fills the body with setData from
 * clsAstroCalc.GetAspect. Both run once, gated by the appear flag. getresultfromApi is a second
 * way to get the table: it posts the stored birth data to a web endpoint and reads back a string
 * matrix of the same shape.
 */
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Aspects : ContentPage
    {
        /// <summary>
        /// Replaced by the stored birth data each time getresultfromApi runs.
        /// </summary>
        birthdata bd = new birthdata();
        /// <summary>
        /// Matrix behind the body cells; it needs at least 13 entries in each dimension.
        /// </summary>
        string[,] aspectres;

        /// <summary>
        /// Set by setData, so the table is only built on the first appearance while this is false.
        /// </summary>
        public bool appear = false;
        public Aspects()
        {
            InitializeComponent();
        }

        private void init()
        {
            // Clears the labels only; each call still adds new row and column definitions to the
            // ones already there.
            grid.Children.Clear();
            grid.RowDefinitions.Add(new RowDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            var lbl1 = new Label() { BackgroundColor = Color.White };
            Grid.SetColumn(lbl1, 0);
            Grid.SetRow(lbl1, 0);
            grid.Children.Add(lbl1);
            // Index i covers planets 0 to 12. Planet i-1 goes in header column i and header row i,
            // so the grid is 14 by 14 with a blank corner label at (0,0).
            for (var i = 1; i <= 13; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                var ttl = clsGen.getPlnetLangwise(i - 1, false);
                var mcol = clsGen.getPlanetColor((i - 1).ToString());

                var lbl = new Label() { Text = ttl, FontSize = 13, WidthRequest = 50,TextColor=mcol, BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand,};

                Grid.SetRow(lbl, 0);
                Grid.SetColumn(lbl, i);
                grid.Children.Add(lbl);

                grid.RowDefinitions.Add(new RowDefinition());
                var lbl2 = new Label() { Text = ttl, TextColor = mcol, WidthRequest = 50,FontSize=13, BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, };
              
                Grid.SetColumn(lbl2, 0);
                Grid.SetRow(lbl2, i);
                grid.Children.Add(lbl2);
            }
        }

        private string[,] getresultfromApi()
        {
            // Expects a JSON birthdata string stored under the "bd" application property.
            bd = JsonConvert.DeserializeObject<birthdata>(App.Current.Properties["bd"].ToString());
            var str = JsonConvert.SerializeObject(new bdshort {Name=bd.Name,Date=bd.Date,Month=bd.Month,Year=bd.Year,Hour=bd.Hour,Minutes=bd.Minutes,Seconds=bd.Seconds,Lattitude=bd.Lattitude,Longitude=bd.Longitude,TimeZone=bd.TimeZone, MyAPIKey = clsApi.MyAPIKey }); 
            var res = clsApi.webResponsePost(str, "https://astro.example/Horo/getAspects");
            // The response must be JSON for a two-dimensional string array, or deserialization
            // throws.
            return JsonConvert.DeserializeObject<string[,]>(res);
        }

        protected async override void OnAppearing()
        {
            if (appear == false)
            {
                await startindicator();
                // Queues the grid work onto the main thread, where layout changes must happen.
                Task.Run(() => Device.BeginInvokeOnMainThread(() => { init(); setData(); }));
                stopindicator();
            }
        }

        async Task startindicator()
        {
            activity.IsRunning = true;
            activity.IsEnabled = true;
            activity.IsVisible = true;
        }

        void stopindicator()
        {
            activity.IsEnabled = false;
            activity.IsVisible = false;
            activity.IsRunning = false;
        }

        public void setData()
        {
            // Removes only body cells, leaving row 0 and column 0 headers, so repeat calls don't
            // stack labels.
            grid.Children.OfType<Label>().ToList().ForEach(x =>
            {
                if (Grid.GetRow(x) > 0 && Grid.GetColumn(x) > 0)
                {
                    grid.Children.Remove(x);
                }
            });          

            clsAstroCalc az = new clsAstroCalc();
            aspectres = az.GetAspect(clsAstroCalc.pp);
            
            for (var i = 1; i <= 13; i++)
            {              
                for (var j = 1; j <= 13; j++)
                {
                    // The matrix's first index selects the column. For example, row 2, column 5
                    // shows aspectres[4,1].
                    var lbl = new Label() { FontSize = 13,WidthRequest =50, Text = aspectres[j-1,i-1], BackgroundColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, };
                    Grid.SetColumn(lbl, j);
                    Grid.SetRow(lbl, i);
                    grid.Children.Add(lbl);
                }
            }
            appear = true;
        }

        /// <summary>
        /// Uses the same rule as setData's removal step: only cells past both headers go.
        /// </summary>
        void removeBodyCell(Label x)
        {
            if (Grid.GetRow(x) > 0 && Grid.GetColumn(x) > 0)
            {
                grid.Children.Remove(x);
            }
        }
    }
}
