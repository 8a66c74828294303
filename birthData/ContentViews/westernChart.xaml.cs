/*
 * Draws a twelve-segment zodiac wheel into the XAML grid. The constructor loads planet and sign
 * names and stores the chart list, then drawWheel passes a radius built from zoominout to
 * drawCircleWithline. That method adds three ellipses and, for each 30-degree segment, draws a
 * spoke, a sign label and, when chart entries name that segment, a wrapping block of planet
 * labels. Every element is placed by absolute coordinates measured from widthCenter and
 * heightCenter: labels through their margins, spokes through their line endpoints. Changing
 * zoominout or zoomfont only takes effect when drawWheel runs.
 */
using birthData.AstroClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;


namespace birthData.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class westernChart : ContentView
    {
        float height;
        float width;
        /// <summary>
        /// Centre of the wheel in grid coordinates; every spoke end and label position is an offset
        /// from this point.
        /// </summary>
        public double heightCenter = 175;
        public double widthCenter = 175;

        string[] arrplanets;
        string[] arrrashi;

        /// <summary>
        /// Each entry is read by its "Rashi" key, compared with segment indices 0 to 11 as text,
        /// and its "Planets" key, a numeric index into arrplanets stored as text.
        /// </summary>
        List<Dictionary<string, string>> lstChart;
        public double margintop = 0;
        public double marginleft = 0;
        /// <summary>
        /// Added to the base font size of 12 for every sign and planet label.
        /// </summary>
        public double zoomfont = 0;
        int type;
        int setCircleMargin = 0;
        /// <summary>
        /// Added to the base radius of 150 in drawWheel, so positive values enlarge the wheel.
        /// </summary>
        public int zoominout = 0;
        public westernChart(List<Dictionary<string, string>> lst)
        {
            InitializeComponent();



            arrplanets = clsAstroCalc.getPlanetNames();
            arrrashi = clsAstroCalc.getRashiNames();

            lstChart = lst;


            drawWheel();
        }

        public void drawWheel()
        {
            setCircleMargin = 150 + zoominout;

            double angle = 30;

            setCircleMargin = 150 + zoominout;
            // With zoominout 0 this gives radius 150, a centre ellipse of diameter 80 and twelve
            // 30-degree segments; passing 180 as degree makes the trigonometry below work in
            // degrees.
            drawCircleWithline(setCircleMargin, setCircleMargin - 70, angle, 180, arrrashi);



        }

        private void drawCircleWithline(double radius, double startingpoint, double rangle, int degree, string[] arrstring)
        {
            Ellipse ellipse;
            // Outer ring with diameter (radius - 20) * 2, which is 260 for radius 150.
            ellipse = new Ellipse
            {

                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = (radius - 20) * 2,
                WidthRequest = (radius - 20) * 2,


                StrokeThickness = 1,
                Stroke = Brush.Black

            };
            grid.Children.Add(ellipse);


            ellipse = new Ellipse
            {

                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 150,
                WidthRequest = 150,

                StrokeThickness = 1,
                Stroke = Brush.Red

            };
            grid.Children.Add(ellipse);


            //center Ellipse

            ellipse = new Ellipse
            {
                HeightRequest = startingpoint,
                WidthRequest = startingpoint,
                StrokeThickness = 1,
                Stroke = Brush.Black


            };
            grid.Children.Add(ellipse);




            double i1 = 0;
            // 360 / 30 gives 12 segments, so arrstring needs at least 12 entries or indexing it
            // throws.
            int addLines = Convert.ToUInt16(360 / rangle);
            for (int i = 0; i < addLines; i++)
            {
                i1 = i * rangle;
                // Subtracting cos for x and sin for y makes angle 0 point left and 90 point up, so
                // i runs clockwise from the left. For i = 0 the spoke runs from (0, 175) at
                // distance radius + 25 to (100, 175) at distance 75.
                double x11 = widthCenter - (radius + 25) * Math.Cos((i1 * Math.PI) / degree);
                double y11 = heightCenter - (radius + 25) * Math.Sin((i1 * Math.PI) / degree);

                double x = widthCenter - 75 * Math.Cos((i1 * Math.PI) / degree);
                double y = heightCenter - 75 * Math.Sin((i1 * Math.PI) / degree);

                // for text 

                double angle = ((15 + i * rangle) * Math.PI) / 180;

                // The label angle sits 15 degrees past the spoke, in the middle of the segment.
                // For i = 0 with radius 150 this gives about (30.1, 136.2), which becomes the
                // label's top-left margin, not its centre.
                double textX = widthCenter - radius * Math.Cos(angle);
                double textY = heightCenter - radius * Math.Sin(angle);


                DrawText(arrstring[i], new Point(textX, textY), (i * rangle - 90), 12, 0);


                // Line
                Line line;
                line = new Line
                {
                    X1 = x11,
                    Y1 = y11,
                    X2 = x,
                    Y2 = y,
                    Stroke = Brush.Black,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,

                };
                grid.Children.Add(line);

                // Any entry lacking a "Rashi" key throws a KeyNotFoundException here.
                List<Dictionary<string, string>> lstDicPlanets = lstChart.Where(px => px["Rashi"] == i.ToString()).ToList();

                List<string> lstplanets = new List<string>();
                lstDicPlanets.ForEach(xp => { lstplanets.Add(xp["Planets"]); });

                if (lstplanets.Count > 0 && lstplanets != null)
                {
                    // Planets go 50 units inside the sign label, along the same mid-segment
                    // direction.
                    double textX2 = widthCenter - (radius - 50) * Math.Cos(angle);
                    double textY2 = heightCenter - (radius - 50) * Math.Sin(angle);
                    DrawPlanetsText(lstplanets, new Point(textX2, textY2), (i * rangle - 90), 12, 0);
                }


            }
        }

        /// <summary>
        /// The FlexLayout is placed at p, and the planets of one sign wrap inside it side by side.
        /// </summary>
        private void DrawPlanetsText(List<string> lst, Point p, double angle, double textSize, int rotate = 0)
        {


            // The margin offsets the layout from the grid's top-left corner, so p acts as its
            // top-left point, the same placement scheme DrawText uses.
            FlexLayout flex = new FlexLayout
            {
                Wrap = FlexWrap.Wrap,
                MinimumHeightRequest = 50,
                MinimumWidthRequest = 50,
                Margin = new Thickness(p.X, p.Y, 0, 0)
            }; ;

            foreach (string item in lst)
            {
                // Each item is converted to a number and used as an index into arrplanets, so
                // non-numeric or out-of-range text throws.
                var label = new Label
                {
                    Text = arrplanets[Convert.ToInt16(item)],
                    FontSize = textSize + zoomfont,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start
                };

                flex.Children.Add(label);
            }
            grid.Children.Add(flex);

        }
        private void DrawText(string text, Point p, double angle, double textSize, int rotate = 0)
        {

            // Positioned only by its margin from the grid's top-left corner, so the text extends
            // right and down from p.
            var label = new Label
            {
                Text = text,
                FontSize = textSize+zoomfont,
           
                Margin = new Thickness(p.X, p.Y, 0, 0) ,
                Padding=new Thickness(0,0,0,0)
            };

            // Each call adds a new child; drawWheel never clears the grid, so calling it again
            // layers a second wheel over the first.
            grid.Children.Add(label);
        }
    }
}
