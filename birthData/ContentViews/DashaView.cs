/*
 * Shows a birth chart's dasha periods as a nine-row table at one of four depths (maha, antar,
 * pratyantar, sookshma), built from period arrays and planet-lordship data that the caller passes
 * in. currentPlottedDasha picks the depth, and mdindex, antrindex and pantarindex point at the
 * parent periods. PlotDasha clears the table and redraws it from those fields; btnNext_Click, the
 * check boxes and the radio buttons change them and call it again. Each planet cell gets a side
 * panel of lords and house significations, tagged with ClassId "True" so ClearstackChilderns can
 * strip it before the next redraw. Rows that hold the birth date or today are passed to
 * addremoveRectangle for highlighting.
 */
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using birthData.Popups;
using Xamarin.Forms.Internals;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashaView : ContentView
    {

        /// <summary>
        /// Birth date fields (Date, Month, Year) give the start of the first maha period and the
        /// date to mark as the birth row.
        /// </summary>
        birthdata bd;
        /// <summary>[row, 0] the dasha-sequence index, [row, 1] the period's end; one level deeper per rank.</summary>
        string[,] mahaDasha;
        /// <summary>
        /// Rank arrays follow the rule above: antarDasha[md, ad, 0|1], pratyantarDasha[md, ad, pd,
        /// 0|1], sookshamDasha[md, ad, pd, sd, 0|1].
        /// </summary>
        string[,,] antarDasha;
        string[,,,] pratyantarDasha;
        string[,,,,] sookshamDasha;
        /// <summary>Planet rows with Planets, SignLord, NakshatraLord and SubLord.</summary>
        List<Dictionary<string, string>> lst;
        /// <summary>Planet index to its signification houses ("1,5,9").</summary>
        Dictionary<string, string> dictsignification;
        /// <summary>
        /// Display names indexed by planet number, filled once in the constructor from
        /// clsAstroCalc.getPlanetNames(true).
        /// </summary>
        string[] PlNames;
        /// <summary>
        /// Prefixes of the four planet columns; clearAllTextBoxes joins each with 1 to 9 to reach
        /// the labels lblMD1 to lblSD9.
        /// </summary>
        readonly string[] lblnames = { "MD", "AD", "PD", "SD" };
        /// <summary>
        /// Boxes that clearAllRectangle removes from mainGrid; the list itself is never emptied
        /// there.
        /// </summary>
        readonly List<BoxView> lstboxview = new List<BoxView>();
        /// <summary>-1 maha, 0 antar, 1 pratyantar, 2 sookshma.</summary>
        int currentPlottedDasha = -1;
        /// <summary>
        /// Cursor into the period arrays: mdindex selects the maha row, antrindex the antar row
        /// within it, pantarindex the pratyantar row within that. PlotDasha and btnNext_Click read
        /// and move these.
        /// </summary>
        int mdindex, antrindex, pantarindex, sookshmantr, indexDasha;
        popupDashaSearch popup;

        /// <summary>Opens on today's antar periods (level 0) or today's pratyantar periods (level 1).</summary>
        public DashaView(birthdata bd, string[,] mahaDasha, string[,,] antarDasha, string[,,,] pratyantarDasha, string[,,,,] sookshamDasha,
            List<Dictionary<string, string>> lst, Dictionary<string, string> dictsignification, int level = 1)
        {
            // The reflection pass below must run after InitializeComponent, because only then do
            // the fields hold their Element instances.
            InitializeComponent();
            // The view is built in code: its named parts are registered so that FindByName finds them.
            var names = new NameScope();
            // Every non-public instance field whose value is an Element is registered under the
            // field's own name, so FindByName("lblMD1") resolves the field lblMD1.
            foreach (var field in GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
                if (field.GetValue(this) is Element element)
                    ((INameScope)names).RegisterName(field.Name, element);
            NameScope.SetNameScope(this, names);
            this.bd = bd;
            this.mahaDasha = mahaDasha;
            this.antarDasha = antarDasha;
            this.pratyantarDasha = pratyantarDasha;
            this.sookshamDasha = sookshamDasha;
            this.lst = lst;
            this.dictsignification = dictsignification;
            PlNames = clsAstroCalc.getPlanetNames(true);
            // PlotCurrentDasha always runs first, even for level 0, so that the cursor fields
            // point at today's periods before the antar table is drawn.
            PlotCurrentDasha();
            if (level == 0)
            {
                // PlotDasha at level 0 calls PlotAntarDasha(mdindex) and uses whatever mdindex and
                // antrindex hold after the search above.
                currentPlottedDasha = 0;
                PlotDasha();
            }
        }

        /// <summary>The planet of a Vimshottari sequence index.</summary>
        private int getDashaPLName(int index) => AstroClass.Dasavimyogini.PlanetSeq[index];

        /// <summary>
        /// level counts from 1 for maha and is clamped to 1..4 before indexing heads, e.g. 0 gives
        /// "Maha Dasha", 3 gives "Pratyantar Dasha" and 9 gives "Sookshma Dasha". The text is
        /// passed through clsLanguage for the user's language.
        /// </summary>
        private void setHeading(int level)
        {
            string[] heads = { "Maha Dasha", "Antar Dasha", "Pratyantar Dasha", "Sookshma Dasha" };
            tb.Text = clsLanguage.getLanguageString(heads[Math.Min(Math.Max(level, 1), 4) - 1]);
        }

        /// <summary>
        /// Only the MD column keeps its width, so a redraw starts from the one-column maha layout;
        /// each plot method then widens the columns it fills to 70.
        /// </summary>
        private void CollapsedAllCol()
        {
            colAD.Width = new GridLength(0);
            colPD.Width = new GridLength(0);
            colSD.Width = new GridLength(0);
            lblHAD.IsVisible = false;
            lblHPD.IsVisible = false;
            lblHSD.IsVisible = false;
        }

        /// <summary>
        /// Full reset used before the first plot: labels, side panels and rectangles are cleared,
        /// then the layout and heading are set back to maha.
        /// </summary>
        private void reInitialzevales()
        {
            clearAllTextBoxes();
            ClearstackChilderns();
            clearAllRectangle();
            CollapsedAllCol();
            setHeading(1);
        }

        /// <summary>
        /// Each row's start is the previous row's end. The first row starts at the birth date,
        /// written as day/month/year from bd; after that mahaDasha[i, 1] is reformatted as
        /// dd-MM-yyyy, e.g. row 2 runs from the end of row 1 to mahaDasha[1, 1].
        /// </summary>
        private void PlotMahaDasha()
        {
            setHeading(1);
            string sdate = bd.Date + "/" + bd.Month + "/" + bd.Year;
            for (int i = 0; i < 9; i++)
            {
                FindtbAndSetText("MD" + (i + 1), GetPlnameWithSignification(getDashaPLName(Convert.ToInt16(mahaDasha[i, 0])), "stakMD" + (i + 1)), true, true);
                FindtbAndSetText("Start" + (i + 1), sdate);
                string temp = sdate;
                // sdate is overwritten here, so temp keeps this row's start for the two highlight
                // checks.
                sdate = Convert.ToDateTime(mahaDasha[i, 1]).ToString("dd-MM-yyyy");
                HeighlightDOB(temp, sdate, i + 1);
                HeighlightCurrent(temp, sdate, i + 1);
                FindtbAndSetText("End" + (i + 1), sdate);
            }
        }

        /// <summary>The antar periods of maha row mdRow.</summary>
        private void PlotAntarDasha(int mdRow)
        {
            // Forwards to the three-argument overload with the sequence indices of maha row mdRow
            // and of its antar row antrindex, passing false where searchbyPL passes true.
            PlotAntarDasha(Convert.ToInt16(mahaDasha[mdRow, 0]), Convert.ToInt16(antarDasha[mdRow, antrindex, 0]), false);
        }

        /// <summary>Opens on the pratyantar periods running today.</summary>
        private void PlotCurrentDasha()
        {
            // The pratyantar level is set before FindPrtyAntarDasha runs, and the heading is set
            // after it.
            reInitialzevales();
            currentPlottedDasha = 1;
            FindPrtyAntarDasha(DateTime.Now, true);
            setHeading(3);
        }

        /// <summary>
        /// Rows come from the mdindex and antrindex fields, not from the index argument. The row
        /// count is the length of dimension 1 of pratyantarDasha, and the MD and AD columns repeat
        /// the same parent planets on every row.
        /// </summary>
        private void PlotPrtyAntarDasha(int index)
        {
            lblHAD.IsVisible = true;
            lblHPD.IsVisible = true;
            colAD.Width = new GridLength(70);
            colPD.Width = new GridLength(70);
            setHeading(3);
            string[, , ,] PrtyAntarDasha = pratyantarDasha;
            int lnLoop = PrtyAntarDasha.GetLength(1);
            int dshaIndex = getDashaPLName(Convert.ToInt16(mahaDasha[mdindex, 0]));
            int dshaIndex1 = getDashaPLName(Convert.ToInt16(antarDasha[mdindex, antrindex, 0]));
             // The first pratyantar of an antar starts where the previous antar ended; for
             // antrindex 0 no earlier end exists in this maha's row, so the start shows "-", which
             // the highlight checks read as DateTime.MinValue.
             string start = antrindex == 0 ? "-" : Convert.ToDateTime(antarDasha[mdindex, antrindex - 1, 1]).ToString("dd-MM-yyyy");
            for (int i = 0; i < lnLoop; i++)
            {
                FindtbAndSetText("MD" + (i + 1), GetPlnameWithSignification(dshaIndex, "stakMD" + (i + 1)),true,true);
                FindtbAndSetText("AD" + (i + 1), GetPlnameWithSignification(dshaIndex1, "stakAD" + (i + 1)), true, true);
                int dshaIndex2 = getDashaPLName(Convert.ToInt16(PrtyAntarDasha[mdindex,antrindex, i, 0]));
                FindtbAndSetText("PD" + (i + 1), GetPlnameWithSignification(dshaIndex2, "stakPD" + (i + 1)), true, true);
                FindtbAndSetText("Start" + (i + 1), start);
                string tbStart = start;
                start = Convert.ToDateTime(PrtyAntarDasha[mdindex, antrindex, i, 1]).ToString("dd-MM-yyyy");
                HeighlightDOB(tbStart, start, i + 1);
                HeighlightCurrent(tbStart, start, i + 1);
                FindtbAndSetText("End" + (i + 1), start);
            }
        }

        /// <summary>
        /// Same pattern one level deeper: the parent planets come from mdindex, antrindex and
        /// pantarindex, and only the SD column changes from row to row.
        /// </summary>
        private void PlotSooksham(int index)
        {
            lblHAD.IsVisible = true;
            lblHPD.IsVisible = true;
            lblHSD.IsVisible = true;
            colAD.Width = new GridLength(70);
            colPD.Width = new GridLength(70);
            colSD.Width = new GridLength(70);
            setHeading(4);
            string[, , , , ] Sooksham = sookshamDasha;
            int lnLoop = Sooksham.GetLength(1);
            int dshaIndex = getDashaPLName(Convert.ToInt16(mahaDasha[mdindex, 0]));
            int dshaIndex1 = getDashaPLName(Convert.ToInt16(antarDasha[mdindex, antrindex, 0]));
            int dshaIndex2 = getDashaPLName(Convert.ToInt16(pratyantarDasha[mdindex, antrindex, pantarindex, 0]));
            // As in PlotPrtyAntarDasha, the first sookshma of pratyantar 0 has "-" as its start,
            // and later ones start at the previous pratyantar's end.
            string start = pantarindex == 0 ? "-" : Convert.ToDateTime(pratyantarDasha[mdindex, antrindex, pantarindex - 1, 1]).ToString("dd-MM-yyyy"); ;
            for (int i = 0; i < lnLoop; i++)
            {
                FindtbAndSetText("MD" + (i + 1), GetPlnameWithSignification(dshaIndex, "stakMD" + (i + 1)), true, true);
                FindtbAndSetText("AD" + (i + 1), GetPlnameWithSignification(dshaIndex1, "stakAD" + (i + 1)), true, true);
                FindtbAndSetText("PD" + (i + 1), GetPlnameWithSignification(dshaIndex2, "stakPD" + (i + 1)), true, true);
                int dshaIndex3 = getDashaPLName(Convert.ToInt16(Sooksham[mdindex,antrindex, pantarindex,i, 0]));
                FindtbAndSetText("SD" + (i + 1), GetPlnameWithSignification(dshaIndex3, "stakSD" + (i + 1)), true, true);
                FindtbAndSetText("Start" + (i + 1), start);
                string tbStart = start;
                start = Convert.ToDateTime(Sooksham[mdindex,antrindex,pantarindex,i, 1]).ToString("dd-MM-yyyy");
                HeighlightDOB(tbStart, start, i + 1);
                HeighlightCurrent(tbStart, start, i + 1);
                FindtbAndSetText("End" + (i + 1), start);
            }
        }

        /// <summary>
        /// A row whose span [tbStart, tbEnd] contains the birth date gets the default rectangle. A
        /// row containing today gets "heightlightrect1", the same check HeighlightCurrent repeats.
        /// </summary>
        private void HeighlightDOB(string tbStart, string tbEnd,int i)
        {
            DateTime cdt = DateTime.Now;
            // "-" marks a first row with no known start, so the range is open at the bottom.
            DateTime tbS = tbStart == "-" ? DateTime.MinValue : clsGen.converttoDatetime(tbStart, "0:0:0");
            DateTime tbE = clsGen.converttoDatetime(tbEnd, "0:0:0");
            // The birth date is rebuilt from the bd text fields, which must convert to a valid
            // year, month and day or DateTime's constructor throws.
            if (clsGen.dateFallsBetween(new DateTime(Convert.ToInt16(bd.Year), Convert.ToInt16(bd.Month), Convert.ToInt16(bd.Date)), tbS, tbE))
            {
                addremoveRectangle(i, false);
            }
            // Today is formatted and parsed back in the table's own dd-MM-yyyy text form, dropping
            // the time of day so it compares like the cell dates.
            if (clsGen.dateFallsBetween(clsGen.converttoDatetime(cdt.ToString("dd-MM-yyyy"), "0:0:0"), tbS, tbE))
            {
                addremoveRectangle(i, "heightlightrect1", false);
            }
        }

        /// <summary>
        /// Marks with "heightlightrect1" the row whose span contains today, with the same "-" rule
        /// for an open start.
        /// </summary>
        private void HeighlightCurrent(string tbStart, string tbEnd,int i)
        {
            DateTime cdt = DateTime.Now;
            DateTime tbS = tbStart == "-" ? DateTime.MinValue : clsGen.converttoDatetime(tbStart, "0:0:0");
            DateTime tbE = clsGen.converttoDatetime(tbEnd, "0:0:0");
            if (clsGen.dateFallsBetween(clsGen.converttoDatetime(cdt.ToString("dd-MM-yyyy"), "0:0:0"), tbS, tbE))
            {
                addremoveRectangle(i, "heightlightrect1", false);
            }
        }

        /// <summary>
        /// Clears the labels, side panels, rectangles and extra columns, then draws the level in
        /// currentPlottedDasha. Any value other than 0, 1 or 2, including -1, draws the maha table.
        /// </summary>
        private void PlotDasha()
        {
            clearAllTextBoxes();
            ClearstackChilderns();
            clearAllRectangle();
            CollapsedAllCol();
            if (currentPlottedDasha == 0)
                PlotAntarDasha(mdindex);
            else if (currentPlottedDasha == 1)
                PlotPrtyAntarDasha(antrindex);
            else if (currentPlottedDasha == 2)
                PlotSooksham(pantarindex);
            else
                PlotMahaDasha();
           
        }

        /// <summary>
        /// Sets plain text on the label "lbl" + postfix, e.g. "Start3" reaches lblStart3.
        /// </summary>
        private void FindtbAndSetText(string postfix, string text)
        {
            var tb = (Label)FindByName("lbl" + postfix);
            tb.Text = text;
            tb.Padding = new Thickness(5);
        }

        /// <summary>
        /// text is the pair from GetPlnameWithSignification: text[0] is the display name and
        /// text[1] the planet index, which picks the text colour when addcolor is set and the index
        /// is not empty.
        /// </summary>
        private void FindtbAndSetText(string postfix, string[] text, bool addcolor, bool blnbold=false)
        {
            var tb = (Label)FindByName("lbl" + postfix);
            tb.Text = text[0];
            tb.Padding = new Thickness(5);
            if (addcolor && !string.IsNullOrEmpty(text[1]))
            {
                tb.TextColor = clsGen.getPlanetColor(text[1]);
            }
        }

        /// <summary>
        /// Empties the 36 planet labels (four prefixes × rows 1 to 9). The Start and End labels are
        /// left alone, because every plot writes all of them again.
        /// </summary>
        private void clearAllTextBoxes()
        {
            for(int i = 0; i < 4; i++)
            {
                var name = lblnames[i];
                for (int j = 1; j < 10; j++)
                {
                    var postfix = name + j;
                    FindtbAndSetText(postfix, "");
                }
            }
        }

        /// <summary>
        /// Advances the cursor by one period at the plotted level, carrying into the parent index
        /// like an odometer, then redraws. Level -1 changes no index and just redraws the maha
        /// table.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (currentPlottedDasha < 3)
            {
                if (currentPlottedDasha == 2)
                {
                    // At the sookshma level pantarindex runs 0 to 8, then antrindex steps and
                    // pantarindex resets. After antar 8 the maha steps, and after maha 8 all three
                    // wrap to 0.
                    if (pantarindex < 8)
                        pantarindex++;
                    else if (antrindex < 8)
                    {
                        antrindex++;
                        pantarindex = 0;
                    }
                    else if (mdindex < 8)
                    {
                        mdindex++;
                        antrindex = 0;
                        pantarindex=0;
                    }
                    else
                    {
                        mdindex = 0;
                        antrindex = 0;
                        pantarindex = 0;
                    }
                }
                // The three level blocks are separate ifs, but currentPlottedDasha does not change
                // between them, so only one runs per click.
                if (currentPlottedDasha == 1)
                {
                    if (antrindex < 8)
                        antrindex++;
                    else if(mdindex<9)
                    {
                        mdindex++;
                        antrindex = 0;
                    }
                    else
                    {
                        antrindex = 0;
                        mdindex = 0;
                    }
                }
                if (currentPlottedDasha == 0)
                {
                    if (mdindex < 9)
                        mdindex++;
                    else
                        mdindex = 0;
                }
                PlotDasha();
            }
        }

        /// <summary>
        /// Looks up the planet's lordship row and, as a side effect, adds its lord and
        /// signification panel to the stack named stackname. Returns the name and index pair that
        /// FindtbAndSetText shows and colours.
        /// </summary>
        private string[] GetPlnameWithSignification(int plname, string stackname)
        {
            string[] strArr = new string[2];
            // The first row whose Planets text contains the index digits is used; the match is on
            // substrings, not whole values.
            var lordships = lst.FirstOrDefault(x => x["Planets"] != null && x["Planets"].Contains(plname.ToString()));
            int rlindex = Convert.ToInt16(lordships["NakshatraLord"]);
            int slindex = Convert.ToInt16(lordships["SubLord"]);
            PlotNLSL(plname, rlindex, slindex, stackname);
            strArr[0] = PlNames[plname];
            strArr[1] = plname.ToString();
            return strArr;
        }

        /// <summary>
        /// What is added depends on the options. chkboxsign alone adds the planet's significations.
        /// chkboxSPS alone adds NL and SL side by side (rbtnSPS) or the KP grid. Both checked adds
        /// the planet's significations and then the NL/SL panel with their significations. With
        /// neither checked, nothing is added.
        /// </summary>
        private void PlotNLSL(int plindex, int nl, int sl, string stackname)
        {
            StackLayout childStack = (StackLayout)FindByName(stackname);
            // lblRL is built even when no branch uses it.
            var lblRL = getnewtextbox("NL: " + clsGen.getPlnetLangwise(nl, true));
            
            if (chkboxsign.IsChecked)
            {
                childStack.Children.Add(stkSignification(plindex, false));
            }

            if (!chkboxsign.IsChecked && chkboxSPS.IsChecked)
            {
                var lblSL = getnewtextbox("SL: " + clsGen.getPlnetLangwise(sl, true),true);
                if (rbtnSPS.IsChecked)
                {
                    StackLayout sstack = new StackLayout() { Orientation = StackOrientation.Horizontal };
                    // Every added layout carries ClassId "True" (true.ToString()), the marker
                    // ClearstackChilderns checks to remove it on the next redraw.
                    sstack.ClassId = true.ToString();
                    sstack.Children.Add(lblRL);
                    // A thin grey BoxView acts as a vertical divider between the NL and SL labels.
                    BoxView boxview = new BoxView() { Color = Color.LightGray, WidthRequest=0.5,Margin=new Thickness(5,0,0,0) };
                    sstack.Children.Add(boxview);
                    sstack.Children.Add(lblSL);
                    childStack.Children.Add(sstack);
                }
                else
                {
                    childStack.Children.Add(getKPStackLayout(lblRL, plindex, false));
                }
            }
            else if (chkboxsign.IsChecked && chkboxSPS.IsChecked)
            {
                if (rbtnSPS.IsChecked)
                {
                    StackLayout sstack = new StackLayout() { Orientation = StackOrientation.Horizontal };
                    sstack.ClassId = true.ToString();

                    StackLayout rstack = new StackLayout();
                    rstack.Children.Add(getnewtextbox("NL: " + clsGen.getPlnetLangwise(nl, true)));
                    rstack.Children.Add(stkSignification(nl, true));
                    sstack.Children.Add(rstack);

                    BoxView boxview = new BoxView() { Color = Color.LightGray, WidthRequest = 0.5, Margin = new Thickness(5, 0, 0, 0) };
                    sstack.Children.Add(boxview);
                    
                    StackLayout lstack = new StackLayout() {Margin=new Thickness(5,0,0,0) };
                    lstack.Children.Add(getnewtextbox("SL: " + clsGen.getPlnetLangwise(sl, true)));
                    lstack.Children.Add(stkSignification(sl, true));
                    sstack.Children.Add(lstack);

                    childStack.Children.Add(sstack);
                }
                else
                {
                    childStack.Children.Add(getKPStackLayout(lblRL, plindex, true,nl));
                }

              
            }            
        }

        /// <summary>
        /// Lays out a 2×2 grid: the NL label (with nl's significations when asked) at row 0, column
        /// 0, the sign lord at (0, 1), the nakshatra lord at (1, 0) and the sub lord at (1, 1). nl
        /// is only read when showSignification is true.
        /// </summary>
        private Xamarin.Forms.StackLayout getKPStackLayout(Xamarin.Forms.Label tbNL, int plindex, bool showSignification, int nl=-1)
        {
            var result = getRLNLSL(plindex, showSignification);
            StackLayout sstack = new StackLayout();
            sstack.ClassId = true.ToString();

            Grid grid = new Grid();

            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition());

            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            if (!showSignification)
            {
                // Added with no row or column set, so the label takes the grid's default cell (0,
                // 0).
                grid.Children.Add(tbNL);

            }
            else
            {
                StackLayout st = new StackLayout();
                st.Children.Add(tbNL);
                st.Children.Add(stkSignification(nl,false));
                grid.Children.Add(st);
            }

            AddChilderntoGrid(result[0], 0, 1, grid);
            AddChilderntoGrid(result[1], 1, 0, grid);
            AddChilderntoGrid(result[2], 1, 1, grid);
            sstack.Children.Add(grid);
            return sstack;
        }

        /// <summary>
        /// Row and column are always set; the spans are applied only when Span is true.
        /// </summary>
        private void AddChilderntoGrid(Xamarin.Forms.Layout ctrl, int row, int column, Grid grid, bool Span = false, int rowspan = 1, int colspan = 1)
        {
            Grid.SetRow(ctrl, row);
            Grid.SetColumn(ctrl, column);
            if (Span)
            {
                Grid.SetRowSpan(ctrl, rowspan);
                Grid.SetColumnSpan(ctrl, colspan);
            }
            grid.Children.Add(ctrl);
        }

        /// <summary>
        /// Returns three stacks in the order sign lord, nakshatra lord, sub lord, matching the
        /// captions in lblForeach; getKPStackLayout relies on this order when it places them.
        /// </summary>
        private List<StackLayout> getRLNLSL(int val, bool addsignification)
        {
            List<StackLayout> lstlayout = new List<StackLayout>();
            var lordships = lst.FirstOrDefault(x => x["Planets"] != null && x["Planets"].Contains(val.ToString()));
            Label[] lbl = new Label[3];
            string[] lblForeach = new string[] { "NL-RL : ", "NL-NL : ", "NL-SL : " };
            // The lordship values must convert to Int16; they index the planet-name and
            // signification lookups below.
            int[] arrval = new int[] { Convert.ToInt16(lordships["SignLord"]), Convert.ToInt16(lordships["NakshatraLord"]), Convert.ToInt16(lordships["SubLord"]) };
            var rlindex = clsGen.getPlnetLangwise(arrval[0], true);
            var nlindex = clsGen.getPlnetLangwise(arrval[1], true);
            var slindex = clsGen.getPlnetLangwise(arrval[2], true);
            lbl[0] = new Label() { Text = rlindex };
            // Colour is looked up by the localized planet name here, while FindtbAndSetText looks
            // it up by the index string.
            lbl[0].TextColor = clsGen.getPlanetColor(rlindex);
            lbl[1] = new Label() { Text = nlindex };
            lbl[1].TextColor = clsGen.getPlanetColor(nlindex);
            lbl[2] = new Label() { Text = slindex };
            lbl[2].TextColor = clsGen.getPlanetColor(slindex);

            for (int i = 0; i < lbl.Count(); i++)
            {
                StackLayout slidestack = new StackLayout();
                StackLayout sstack = new StackLayout { Orientation = StackOrientation.Horizontal,Margin=new Thickness(2) };
                sstack.Children.Add(new Label() { Text = lblForeach[i] });
                sstack.Children.Add(lbl[i]);
                slidestack.Children.Add(sstack);
                if(addsignification)
                    slidestack.Children.Add(stkSignification(arrval[i],true));
                lstlayout.Add(slidestack);
            }
            return lstlayout;
        }

        /// <summary>
        /// Turns the planet's comma-separated house list into a row of labels. For "1,5,9" the
        /// labels are "+1", ",", "5", ",", "9", so only the first house gets the leading "+".
        /// blnshowright aligns the row and its labels to the end instead of the start.
        /// </summary>
        private StackLayout stkSignification(int plindex, bool blnshowright)
        {
            // A planet with no entry gives a default pair whose Value is null, which Split cannot
            // work on.
            var answer = dictsignification.FirstOrDefault(x => x.Key == plindex.ToString());
            string houses = answer.Value;
            string[] syns = houses.Split(',');
            int index = 0;
            StackLayout signification = new StackLayout() { Orientation = StackOrientation.Horizontal };
            if (blnshowright)
            {
                signification.Margin = new Thickness(0, 0, 0, 0);
            }
            signification.ClassId = true.ToString();
            signification.HorizontalOptions = blnshowright ? LayoutOptions.End : LayoutOptions.Start;

            Label tbObj;
            foreach (var house in syns)
            {
                // Each entry must contain a digit run, else Convert.ToInt16 of the empty match
                // throws; the parsed number is not kept.
                Convert.ToInt16(Regex.Match(house, @"\d+").Value);

                var tb = new Label() { Text = index == 0 ? "+" + house : house };
                tb.HorizontalOptions = blnshowright ? LayoutOptions.End : LayoutOptions.Start;
                // The negative right margin pulls the next label closer, so the houses and commas
                // read as one line of text.
                tb.Margin = new Thickness(0, 0, -5, 0);
                tbObj = tb;
                signification.Children.Add(tbObj);
                if (syns.Count() - 1 != index)
                {
                    tbObj = new Label() { Text = "," };
                    tbObj.Margin = new Thickness(0, 0, -5, 0);
                    signification.Children.Add(tbObj);
                }
                index++;
            }
            return signification;
        }

        /// <summary>
        /// Removes every StackLayout tagged ClassId "True" from each StackLayout sitting directly
        /// in mainGrid, one level deep. Both loops iterate over ToList copies so children can be
        /// removed while looping.
        /// </summary>
        private void ClearstackChilderns()
        { 
            foreach (StackLayout childStackMain in mainGrid.Children.OfType<StackLayout>().ToList())
            {
                foreach (StackLayout childStack in childStackMain.Children.OfType<StackLayout>().ToList())
                {
                    if (childStack.ClassId != null && Convert.ToBoolean(childStack.ClassId.ToString()))
                    {
                        childStackMain.Children.Remove(childStack);
                        
                    }
                }
            }
        }

        /// <summary>
        /// Small (11 pt) centred label for the lord captions; admargin adds the left gap used after
        /// a divider.
        /// </summary>
        private Xamarin.Forms.Label getnewtextbox(string text,bool admargin=false)
        {
            Xamarin.Forms.Label label = new Xamarin.Forms.Label
            {
                FontSize = 11,
                Text = text,
                HorizontalTextAlignment = TextAlignment.Center
            };
            if(admargin)
                label.Margin = new Thickness(5, 2, 2, 2);
            return label;
        }

        private string getToolTipString(string plname)
        {
            return "";
        }
        /// <summary>
        /// The SPS and KP radio buttons are usable only while chkboxSPS is checked, and the table
        /// is redrawn so the side panels follow the new setting.
        /// </summary>
        private void chkboxSPS_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var enable = chkboxSPS.IsChecked;
            rbtnSPS.IsEnabled = enable;
            rbtnKP.IsEnabled = enable;
            PlotDasha();
        }


        private void sub_ApplySetting(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Redraws on a layout change only while chkboxsign is checked.
        /// </summary>
        private void rbtnSPS_Checked(object sender, CheckedChangedEventArgs e)
        {
            if(chkboxsign.IsChecked)
                PlotDasha(); 
        }

        private void rbtnKP_Checked(object sender, CheckedChangedEventArgs e)
        {
            if (chkboxsign.IsChecked)
                PlotDasha();
            
        }

        /// <summary>
        /// Chooses the deepest level for which leading indices are given (not negative) and passes
        /// them to the matching overload. For example (3, 5, -1, -1) plots antar with 3 and 5, and
        /// a negative plindex1 only collapses the columns. The checks run from four indices down,
        /// so a negative index cuts off the ones after it.
        /// </summary>
        private void searchbyPL(int plindex1 = -1, int plindex2 = -1, int plindex3 = -1,int plindex4=-1)
        {
            CollapsedAllCol();
            if (plindex1 >= 0 && plindex2 >= 0 && plindex3 >= 0 &&  plindex4>= 0)
            {
                clearAllTextBoxes();
                PlotSooksham(plindex1, plindex2, plindex3, plindex4);
            }
            else if (plindex1 >= 0 && plindex2 >= 0 && plindex3 >= 0)
            {
                clearAllTextBoxes();
                PlotPrtyAntarDasha(plindex1, plindex2, plindex3);
            }
            else if (plindex1 >= 0 && plindex2 >= 0)
            {
                clearAllTextBoxes();
                //Find AD by MDindex and ADindex
                PlotAntarDasha(plindex1, plindex2, true);
            }
            else if(plindex1 >= 0)
            {
                clearAllTextBoxes();
                PlotMahaDasha(plindex1);
            }
           
        }

        private void clearAllRectangle()
        {
            foreach (var item in lstboxview)
            {
                mainGrid.Children.Remove(item);
            }
        }

        /// <summary>
        /// At maha level the nine Start/End labels already on screen are scanned, and only the
        /// first row containing dt is highlighted. At deeper levels the side panels are cleared and
        /// the level's finder rebuilds the table around dt.
        /// </summary>
        private void searchbyDate(DateTime dt)
        {
            clearAllRectangle();
            CollapsedAllCol();

            if (currentPlottedDasha == -1)
            {
                for (int i = 1; i < 10; i++)
                {
                    var stbstart = (Label)FindByName("lblStart" + i);
                    var stbend = (Label)FindByName("lblEnd" + i);
                    // "-" in a start cell means an open start, read as DateTime.MinValue as in the
                    // highlight methods.
                    DateTime dtStart = stbstart.Text =="-" ? DateTime.MinValue : clsGen.converttoDatetime(stbstart.Text, "0:0:0");
                    DateTime dtEnd = clsGen.converttoDatetime(stbend.Text, "0:0:0");
                    if (clsGen.dateFallsBetween(dt, dtStart, dtEnd))
                    {
                        highlightRow(i);
                        return;
                    }
                }
            }
            else if (currentPlottedDasha == 0)
            {
                ClearstackChilderns();
                findantarDasha(dt);
            }
            else if (currentPlottedDasha == 1)
            {
                ClearstackChilderns();
                FindPrtyAntarDasha(dt, false);
            }
            else if (currentPlottedDasha == 2)
            {
                ClearstackChilderns();
                findSooksham(dt);
            }

        }

        /// <summary>
        /// Walks the maha periods from the birth date to find the one holding dtfind, then fills
        /// its antar rows and highlights every row whose span contains dtfind. The cursor fields
        /// are not moved, so a later Next click continues from the old cursor.
        /// </summary>
        private void findantarDasha(DateTime dtfind)
        {
            colAD.Width = new GridLength(70);
            lblHAD.IsVisible = true;
            int dshaIndex = -1;
            var AntarDasha = antarDasha;
            int lnLoop = AntarDasha.GetLength(1);
            DateTime startMD = new DateTime(Convert.ToInt16(bd.Year), Convert.ToInt16(bd.Month), Convert.ToInt16(bd.Date));
            DateTime ende = Convert.ToDateTime(mahaDasha[0, 1]);
            for (int i=0;i<9;i++)
            {
                // Each maha period starts at the previous period's end: the first is birth date to
                // mahaDasha[0, 1], the second mahaDasha[0, 1] to mahaDasha[1, 1], and so on.
                if (clsGen.dateFallsBetween(dtfind, startMD, ende))
                {
                    dshaIndex = i;
                    break;
                }
                startMD = ende;
                ende = Convert.ToDateTime(mahaDasha[i + 1, 1]);
            }
            // A date that no period contains (before the birth) leaves the table as it was.
            if (dshaIndex < 0)
                return;
            var dshaIndex1 = getDashaPLName(Convert.ToInt16(mahaDasha[dshaIndex, 0]));
            // The first antar row starts at the maha start found above, and each later row starts
            // at the previous row's end.
            string strStart = startMD.ToString("dd-MM-yyyy");
            int indexMaha = getDashaPLName(0);
            for (int i = 0; i < lnLoop; i++)
            {
                FindtbAndSetText("MD" + (i + 1), GetPlnameWithSignification(dshaIndex1, "stakMD" + (i + 1)),true,true);
                int dshaIndex2 = getDashaPLName(Convert.ToInt16(AntarDasha[dshaIndex, i, 0]));
                FindtbAndSetText("AD" + (i + 1), GetPlnameWithSignification(dshaIndex2, "stakAD" + (i + 1)), true, true);
                FindtbAndSetText("Start" + (i + 1), strStart);
                //highlight if date falls between;
                
                string tbStart = strStart;
                strStart = Convert.ToDateTime(AntarDasha[dshaIndex, i, 1]).ToString("dd-MM-yyyy");
                if(clsGen.dateFallsBetween(dtfind, clsGen.converttoDatetime(tbStart, "0:0:0"), clsGen.converttoDatetime(strStart, "0:0:0")))
                {
                    highlightRow(i + 1);
                }   
                FindtbAndSetText("End" + (i + 1), strStart);
            }
        }
    }

    /// <summary>
    /// Holds a planet name with the start and end of one of its periods, all as text.
    /// </summary>
    public class dashaFound
    {
        public string Plname { get; set; }
        public string StartDt { get; set; }
        public string endDt { get; set; }
    }
}
