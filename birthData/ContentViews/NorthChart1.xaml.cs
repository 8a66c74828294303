using birthData.AstroClasses;
using birthData.Gen_Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews
{
    /// <summary>
    /// The North Indian chart: fixed houses (the first at the top, then anticlockwise), each showing its sign
    /// number and the planets in it. chart holds one row a planet with "Planets" (index) and "Rashi" (0-based
    /// sign); a detailed chart also shows each planet's "Degree". Tapping a house makes it the first
    /// (rotate) and raises rotateChart.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NorthChart1 : ContentView
    {
        // Where each house's text sits, as a share of the chart's width and height.
        static readonly Point[] houseCentres =
        {
            new Point(0.5, 0.25), new Point(0.25, 0.1), new Point(0.1, 0.25), new Point(0.25, 0.5),
            new Point(0.1, 0.75), new Point(0.25, 0.9), new Point(0.5, 0.75), new Point(0.75, 0.9),
            new Point(0.9, 0.75), new Point(0.75, 0.5), new Point(0.9, 0.25), new Point(0.75, 0.1),
        };

        readonly List<Dictionary<string, string>> chart;
        readonly int lagnaRashi;
        readonly double size;
        readonly bool detailed, smallFont;
        /// <summary>How many houses the chart is turned on from the Ascendant.</summary>
        public int rotate;
        public EventHandler rotateChart;

        public NorthChart1(List<Dictionary<string, string>> chart, int lagnaRashi, string title, bool blnTransit, double width = 0, double height = 0,
            Models.Tooltype type = Models.Tooltype.lagnachart, bool blnSmall = false, bool blnNoHeading = false)
        {
            InitializeComponent();
            this.chart = chart;
            this.lagnaRashi = lagnaRashi;
            size = Math.Max(width, height) > 0 ? Math.Max(width, height) : 300;
            detailed = type == Models.Tooltype.LagnaChartDetailed;
            smallFont = blnSmall;
            lblHeading.Text = title;
            lblHeading.IsVisible = !blnNoHeading && !string.IsNullOrEmpty(title);
            chartLayout.WidthRequest = chartLayout.HeightRequest = size;
            frame.Points = new PointCollection { new Point(0, 0), new Point(size, 0), new Point(size, size), new Point(0, size) };
            diamond.Points = new PointCollection { new Point(size / 2, 0), new Point(size, size / 2), new Point(size / 2, size), new Point(0, size / 2) };
            diagonal1.X2 = diagonal1.Y2 = size;
            diagonal2.X1 = diagonal2.Y2 = size;
            drawHouses();
        }

        /// <summary>The 0-based sign in a house (1-12) of the chart as it is turned now.</summary>
        public int SignOfHouse(int house) => (lagnaRashi - 1 + rotate + house - 1) % 12;

        void drawHouses()
        {
            foreach (var old in chartLayout.Children.OfType<StackLayout>().ToList())
                chartLayout.Children.Remove(old);
            string[] names = clsAstroCalc.getPlanetNames(true);
            for (int house = 1; house <= 12; house++)
            {
                int sign = SignOfHouse(house);
                var box = new StackLayout { Spacing = 0, ClassId = house.ToString() };
                box.Children.Add(new Label { Text = (sign + 1).ToString(), FontSize = 10, TextColor = Color.Gray, HorizontalTextAlignment = TextAlignment.Center });
                foreach (var row in chart.Where(r => r["Rashi"] == sign.ToString()))
                {
                    string planet = row["Planets"];
                    string text = names[Convert.ToInt32(planet)] + (detailed && row.ContainsKey("Degree") ? " " + row["Degree"] : "");
                    box.Children.Add(new Label { Text = text, FontSize = smallFont ? 10 : 12, TextColor = clsGen.getPlanetColor(planet), HorizontalTextAlignment = TextAlignment.Center });
                }
                var tap = new TapGestureRecognizer();
                tap.Tapped += House_Tapped;
                box.GestureRecognizers.Add(tap);
                var centre = houseCentres[house - 1];
                AbsoluteLayout.SetLayoutBounds(box, new Xamarin.Forms.Rectangle(centre.X, centre.Y, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                AbsoluteLayout.SetLayoutFlags(box, AbsoluteLayoutFlags.PositionProportional);
                chartLayout.Children.Add(box);
            }
        }

        void House_Tapped(object sender, EventArgs e)
        {
            int house = Convert.ToInt32(((View)sender).ClassId);
            rotate = (rotate + house - 1) % 12;
            drawHouses();
            rotateChart?.Invoke(this, EventArgs.Empty);
        }
    }
}
