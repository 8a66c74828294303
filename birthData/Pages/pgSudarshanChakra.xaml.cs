/*
 * Shows a Sudarshan Chakra for the current birth chart. It draws the lagna chart from
 * clsAstroCalc.lagnachart in the style set in clsAppSettings. It then numbers and fills two rings
 * of twelve boxes, starting from the Sun's sign and the Moon's sign, and lists sign, degree,
 * nakshatra and nakshatra lord for the ascendant, Sun and Moon. setData runs from OnAppearing
 * while appear is false and from the grid's SizeChanged handler while appear is true. Each run
 * clears what the previous run added before filling again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using birthData.AstroClasses;
using birthData.ContentViews;
using birthData.Gen_Classes;
using birthData.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;

namespace birthData.Pages
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgSudarshanChakra : ContentPage
    {
        /// <summary>
        /// Stays false until OnAppearing has run setData once; while it is true, every size change
        /// of SunchartGrid redraws the page.
        /// </summary>
        public bool appear = false;
        /// <summary>
        /// These name tables are indexed by the chart's numeric codes: planet codes index
        /// arrplanets and arrplFull, 0-based sign numbers index arrRashi, and nakshatra numbers
        /// index arrnak.
        /// </summary>
        private string[] arrplanets;
        private string[] arrRashi;
        private string[] arrnak;
        private string[] arrplFull;
        public pgSudarshanChakra()
        {
            InitializeComponent();
            arrplanets = clsAstroCalc.getPlanetNames(true);
            arrRashi = clsAstroCalc.getRashiNames(false);
            arrnak = clsAstroCalc.getNakNames();
            arrplFull = clsAstroCalc.getPlanetNames(false);
            // The first appearance comes before layout; once the grid has its size, the lines and
            // the chart are drawn again to fit it.
            SunchartGrid.SizeChanged += (s, e) =>
            {
                if (appear)
                    setData();
            };
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // setData runs on the first appearance, and again once setPage clears appear for a new
            // birth.
            if (appear == false)
            { 
                setData();

                appear = true;
            }
        }
        public void setData()
        {
            double height = SunchartGrid.Height;
            double wid = SunchartGrid.Width;
            
            // The far ends of line1 and line2 are pinned to the grid's current width and height so
            // the two lines span the grid; before layout Xamarin reports -1 for both.
            line1.Y2 = height;
            line1.X2 = wid;
            line2.X2 = wid;
            line2.Y1 = height;

            string Lagna_Total = "";
            var chart = clsAstroCalc.lagnachart;
            gridLagnaChart.Children.Clear();
            double h = gridLagnaChart.Height;
            double w = gridLagnaChart.Width;
            
            // The first chart row is taken as the ascendant; the Sun and Moon rows are the first
            // rows whose Planets text contains "1" or "2".
            var ascRw = chart[0];
           
            var Sunrw = chart.FirstOrDefault(x => x["Planets"].Contains("1"));
            var MoonRw = chart.FirstOrDefault(x => x["Planets"].Contains("2"));


            if (clsAppSettings.ChartStyle == chartstyle.North)
            {
                // Rashi in the chart rows is 0-based, so adding 1 gives the ascendant sign 1 to
                // 12; w is passed for both sizes, so the chart is square and as wide as the grid.
                NorthChartSudarshan nc = new NorthChartSudarshan(chart, Convert.ToInt32(ascRw["Rashi"]) + 1, Lagna_Total, false, w, w, Models.Tooltype.lagnachart, true);

                gridLagnaChart.Children.Add(nc);
            }
            else if (clsAppSettings.ChartStyle == chartstyle.South)
            {
                SouthChart nc = new SouthChart(chart, Lagna_Total, Models.Tooltype.lagnachart, true);
                gridLagnaChart.Children.Add(nc);
            }
            else if (clsAppSettings.ChartStyle == chartstyle.Bangla)
            {
                BanglaChart nc = new BanglaChart(chart, Lagna_Total, Models.Tooltype.lagnachart);
                gridLagnaChart.Children.Add(nc);
            }

            // Example: a Moon row with Rashi "10" gives 11, so the Moon ring starts at sign 11.
            int CrntMoonRashino = Convert.ToInt32(MoonRw["Rashi"]) + 1;
            int CrntSunRashino = Convert.ToInt32(Sunrw["Rashi"]) + 1;

            SetRashinos("SR", CrntSunRashino);
            SetRashinos("MR", CrntMoonRashino);
            
                setData(chart, CrntMoonRashino, "M");
                setData(chart, CrntSunRashino, "S");

                // Row 0 is kept as the header; without removing rows 1 and up, each redraw would
                // add new labels on top of the old ones.
                foreach (var old in griddetails.Children.Where(c => Grid.GetRow(c) > 0).ToList())
                    griddetails.Children.Remove(old);
                setDetailsofPlanets(1, ascRw, 0);
                setDetailsofPlanets(2, Sunrw, 1);
                setDetailsofPlanets(3, MoonRw, 2);
        }
        /// <summary>
        /// Fills one details row. plno picks the name from arrplFull, and the calls above pass 0, 1
        /// and 2. The row's Rashi, Nakshatra and NakshatraLord codes index the name tables, and the
        /// lord's name is coloured by its planet code.
        /// </summary>
        private void setDetailsofPlanets(int row, Dictionary<string, string> dict, int plno)
        {
            addLabeltoGrid(new Label { Text = arrplFull[plno] }, row, 0);
            addLabeltoGrid(new Label { Text = arrRashi[Convert.ToInt32(dict["Rashi"])]  }, row, 1);
            addLabeltoGrid(new Label { Text = dict["Degree"] }, row, 2);
            
            string naksh = dict["Nakshatra"];
            string nklord = dict["NakshatraLord"];
            addLabeltoGrid(new Label { Text = arrnak[Convert.ToInt32(naksh)] }, row, 3);
            addLabeltoGrid(new Label { Text = arrplFull[Convert.ToInt32(nklord)], TextColor = clsGen.getPlanetColor(nklord) }, row, 4);

        }
        private void addLabeltoGrid(Label lbl, int row,int col)
        {
            Grid.SetColumn(lbl, col);
            Grid.SetRow(lbl,row);
            griddetails.Children.Add(lbl);
        }
                         
        /// <summary>
        /// Numbers labels lbl{prefix}1 to lbl{prefix}12 with signs counting up from rashino and
        /// wrapping past 12, so rashino 11 gives 11, 12, 1, 2 up to 10. Any exception, such as a
        /// missing label, ends the numbering without raising an error.
        /// </summary>
        private void SetRashinos(string lblprefix, int rashino)
        {
            try
            {
                for( int i = 1; i <= 12; i++)
                {
                    if(rashino > 12)
                    {
                        rashino -= 12;
                    }
                    Label lblbox = (Label)FindByName("lbl" + lblprefix + i.ToString());
                    lblbox.Text = rashino.ToString();
                rashino++;
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Fills boxes flx{prefix}1 to flx{prefix}12 in the same order SetRashinos numbers them.
        /// Box crnt shows the rows whose 0-based Rashi equals the box's sign minus one. Example:
        /// staringindex 11 reads Rashi "10" for box 1, "11" for box 2, then wraps to sign 1 and
        /// reads "0" for box 3.
        /// </summary>
        private void setData(List<Dictionary<string, string>> lst, int staringindex, string flexprefix)
        {
             int totalrw = lst.Count;
            for (int crnt = 1; crnt <= 12; crnt++)
            {
                if (staringindex > 12)
                {
                    staringindex -= 12;
                }
                List<Dictionary<string, string>> lstsel = lst.Where(px => px["Rashi"] == (staringindex - 1).ToString()).ToList();
                List<string> lstplanets = new List<string>();
                lstsel.ForEach(xp =>
                {
                    lstplanets.Add(xp["Planets"]);
                });
           

                    // The ascendant code "0" is forced into the first box of each ring, which
                    // holds the Sun's or Moon's own sign, kept there when the chart row puts it
                    // there too, and removed from every other box.
                    if (crnt == 1 && !lstplanets.Contains("0"))
                {
                    lstplanets.Add("0");
                }
                else if (crnt != 1 && lstplanets.Contains("0"))
                {
                    lstplanets.Remove("0");
                }


                FlexLayout mainflx = (FlexLayout)FindByName("flx" + flexprefix + crnt.ToString());
                // The box is cleared first so that a redraw replaces its labels instead of adding
                // to them.
                mainflx.Children.Clear();
               
                foreach (string pl in lstplanets)
                {
                    // Codes 10, 11 and 12 get no label. Every other code is shown by its
                    // arrplanets entry, coloured by planet, with the code kept in StyleId.
                    if (pl != "10" && pl != "12" && pl != "11")
                    {
                        Label lblpl = new Label { Text = arrplanets[Convert.ToInt16(pl)], TextColor = clsGen.getPlanetColor(pl), ClassId = "Rem", StyleId = pl, Margin = new Thickness(2, 0) };
                        mainflx.Children.Add(lblpl);
                    }
                }

                staringindex++;
            }
        }
        
    }
}
