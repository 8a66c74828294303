using birthData.AstroClasses;
using birthData.Gen_Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews
{
    /// <summary>
    /// The East Indian (Bangla) chart: fixed signs, Aries at the top middle and the others anticlockwise, two
    /// signs sharing each corner; each sign shows the planets in it (one row a planet, "Planets" and "Rashi").
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BanglaChart : ContentView
    {
        // Grid cell (row, column) of each sign, Aries first.
        static readonly int[][] cells = { new[] { 0, 1 }, new[] { 0, 0 }, new[] { 0, 0 }, new[] { 1, 0 }, new[] { 2, 0 }, new[] { 2, 0 },
            new[] { 2, 1 }, new[] { 2, 2 }, new[] { 2, 2 }, new[] { 1, 2 }, new[] { 0, 2 }, new[] { 0, 2 } };

        public BanglaChart(List<Dictionary<string, string>> chart, string title, Models.Tooltype type)
        {
            InitializeComponent();
            lblHeading.Text = title;
            lblHeading.IsVisible = !string.IsNullOrEmpty(title);
            string[] names = clsAstroCalc.getPlanetNames(true);
            var boxes = new Dictionary<string, StackLayout>();
            for (int sign = 0; sign < 12; sign++)
            {
                string cell = cells[sign][0] + "," + cells[sign][1];
                if (!boxes.TryGetValue(cell, out var box))
                {
                    boxes[cell] = box = new StackLayout { BackgroundColor = Color.White, Padding = 4 };
                    grid.Children.Add(box, cells[sign][1], cells[sign][0]);
                }
                var line = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 3 };
                line.Children.Add(new Label { Text = (sign + 1).ToString(), FontSize = 10, TextColor = Color.Gray });
                foreach (var row in chart.Where(r => r["Rashi"] == sign.ToString()))
                    line.Children.Add(new Label { Text = names[Convert.ToInt32(row["Planets"])], FontSize = 12, TextColor = clsGen.getPlanetColor(row["Planets"]) });
                box.Children.Add(line);
            }
            grid.Children.Add(new BoxView { Color = Color.White }, 1, 1);
        }
    }
}
