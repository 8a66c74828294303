/*
 * Fills a grid with one row per planet from a list of string dictionaries, showing its sign,
 * degree, nakshatra with pad, and four lords. The lords appear either as coloured planet names or,
 * when the signification checkbox is ticked, as stacks of a planet name plus signification
 * numbers. The constructor only sets headers and stores the list; each call to loadppres removes
 * the generated cells and rebuilds them. List position doubles as planet number, so it indexes
 * plnames and the named controls "lbl{i}", "lbls{i}" and "stkSigns{i}".
 */
using System;
using birthData.AstroClasses;
using birthData.Gen_Classes;
using birthData.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace birthData.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanetPositions : ContentView
    {
        /// <summary>
        /// Kept from the constructor so the signification checkbox can rebuild the grid from the
        /// same data.
        /// </summary>
        List<Dictionary<string, string>> lstmain;
        /// <summary>
        /// Raised after the unicode-text setting is flipped; while it is null the symbol checkbox
        /// changes nothing.
        /// </summary>
        public EventHandler showsymbols;
        /// <summary>
        /// Name tables indexed by the numeric strings stored in the planet dictionaries.
        /// </summary>
        string[] naknames;
        string[] plnames;
        string[] rashinames;
        /// <summary>
        /// Passed through to clsSignificators on every rebuild; being public, callers can set it
        /// before calling loadppres.
        /// </summary>
        public int rotate = 0;

        public PlanetPositions(List<Dictionary<string,string>> lst,string Title,bool showSignification=true)
        {
            InitializeComponent();
            lblName.Text = Title;
            lblName.TextColor = clsGen.headingColor;
            naknames = clsAstroCalc.getNakNames();
            plnames = clsAstroCalc.getPlanetNames();
            rashinames = clsAstroCalc.getRashiNames();

            
            
            lblh1.Text = clsLanguage.getLanguageString("Sign"); 
            lblh2.Text = clsLanguage.getLanguageString("D:M:S"); 
            lblh3.Text = clsLanguage.getLanguageString("Lord");
            lblh4.Text = clsLanguage.getLanguageString("Nak");
            lblh5.Text = clsLanguage.getLanguageString("NL");
            lblh6.Text = clsLanguage.getLanguageString("SL");
            lblh7.Text = clsLanguage.getLanguageString("SSL");
            lstmain = lst;
            
            chkboxSign.IsChecked = false;
            if (!showSignification)
            {
                chkboxSign.IsVisible = false;
                lblSignificators.IsVisible = false;
            }
            chkboxSymb.IsChecked = clsAppSettings.showunicodetext;

        }

        /// <summary>
        /// The short delay yields to the UI so the spinner can appear before the synchronous
        /// rebuild starts.
        /// </summary>
        async Task startindicator()
        {
            activity.IsRunning = true;
            activity.IsEnabled = true;
            activity.IsVisible = true;
            await Task.Delay(100);
        }

        void stopindicator()
        {
            activity.IsEnabled = false;
            activity.IsVisible = false;
            activity.IsRunning = false;

        }

        /// <summary>
        /// Only Labels and StackLayouts whose ClassId is not "NA" are removed, so cells tagged "NA"
        /// survive every rebuild. Both lists are copied with ToList first so Children is not
        /// modified while it is being enumerated.
        /// </summary>
        void removeGridChildern()
        {
           var remlst= grid.Children.OfType<Label>().Where(x=>x.ClassId!= "NA").ToList();
            var remlst2 = grid.Children.OfType<StackLayout>().Where(x => x.ClassId != "NA").ToList();
            remlst.ForEach(x =>
            {
                grid.Children.Remove(x);
            });
            remlst2.ForEach(x =>
            {
                grid.Children.Remove(x);
            });
        }

        /// <summary>
        /// Contains no await, so it runs to completion synchronously. List item i fills grid row i
        /// + 1. Each dictionary needs the keys Rashi, Degree, Nakshatra, Pad and the four lord
        /// keys, and the lords must be numeric strings; a missing key throws KeyNotFoundException.
        /// </summary>
        public async void loadppres(List<Dictionary<string, string>> lst)
        {

            removeGridChildern();
            for (int i = 0; i < lst.Count; i++)
            {
                var lbl = (Label)FindByName("lbl" + i);
                lbl.Text = plnames[i];
                lbl.TextColor = clsGen.getPlanetColor(i.ToString());
                var dicplanet = lst[i];
                // Rashi is parsed as an index into rashinames, so "0" selects the first sign name.
                setLabel(rashinames[Convert.ToInt16(dicplanet["Rashi"])], i + 1, 1, grid);
                setLabel(dicplanet["Degree"], i + 1, 2, grid);
                setLabel(naknames[Convert.ToInt16(dicplanet["Nakshatra"])] + "-" + dicplanet["Pad"], i + 1, 4, grid, false, true);
                string signlord = dicplanet["SignLord"];
                string naklord = dicplanet["NakshatraLord"];
                string subl = dicplanet["SubLord"];
                string subsubl = dicplanet["SubSubLord"];
                // The first entry has no symbol stack, so retrograde and similar marks are shown
                // only for i > 0.
                if (i > 0)
                {
                    StackLayout stkl = (StackLayout)FindByName("stkSigns" + i);
                    // The Where runs over a ToList copy, so removing the old "Rem" labels does not
                    // break enumeration; All is used only to visit each match.
                    stkl.Children.OfType<Label>().ToList().Where(x => x.ClassId == "Rem").All(x => stkl.Children.Remove(x));
                    Label lblsigns = getSigns(dicplanet);
                    stkl.Children.Add(lblsigns);
                }

                StackLayout stk = (StackLayout)FindByName("lbls" + i);
                // Cleared on every pass, so this stack holds signification numbers only while the
                // checkbox is ticked.
                stk.Children.Clear();
                if (chkboxSign.IsChecked)
                {
                    if (i > 0)
                    {
                        // Element 0 is the planet-name label, which is skipped because "lbl{i}"
                        // already shows the name; only the "+n" and ",n" labels are added.
                        var lst2 = getsignificationandPlanet(i.ToString(), lst, rotate);
                        for (int j = 1; j < lst2.Count; j++)
                            stk.Children.Add(lst2[j]);
                    }
                    else
                    {
                        // Column widths change only once per rebuild, while handling the first
                        // entry.
                        setWidhtofColumns(true);
                    }
                    // Columns 3, 5, 6 and 7 hold the sign lord, nakshatra lord, sub lord and
                    // sub-sub lord.
                    setStack(getsignificationandPlanet(signlord, lst, rotate), i + 1, 3);
                    setStack(getsignificationandPlanet(naklord, lst, rotate), i + 1, 5);
                    setStack(getsignificationandPlanet(subl, lst, rotate), i + 1, 6);
                    setStack(getsignificationandPlanet(subsubl, lst, rotate), i + 1, 7);
                }
                else
                {
                    if (i == 0)
                    {
                        setWidhtofColumns(false);
                    }
                    setLabel(signlord, i + 1, 3, grid, true);
                    setLabel(naklord, i + 1, 5, grid, true);
                    setLabel(subl, i + 1, 6, grid, true);
                    setLabel(subsubl, i + 1, 7, grid, true);
                }
            }
        }

        /// <summary>
        /// Signification stacks need wider lord columns (70) than plain names (55); col1 is 80
        /// either way.
        /// </summary>
        void setWidhtofColumns(bool Significaitonplootted=false)
        {
            if (Significaitonplootted)
            {
                col1.Width = new GridLength(80);
                col4.Width = new GridLength(70);
                col6.Width = new GridLength(70);
                col7.Width = new GridLength(70);
                col8.Width = new GridLength(70);
            }
            else
            {
                col1.Width = new GridLength(80);
                col4.Width =new GridLength(55);
                col6.Width = new GridLength(55);
                col7.Width = new GridLength(55);
                col8.Width = new GridLength(55);
            }
        }
        /// <summary>
        /// The result holds the coloured planet name, then "+" with the first number, then ",n" for
        /// each later nonzero number. For example, ints {3,0,7} gives name, "+3", ",7". The first
        /// number is shown even when it is 0, and planame must parse as an integer.
        /// </summary>
        public List<Label> getsignificationandPlanet(string planame, List<Dictionary<string, string>> lst,int rotate=0,bool addrashi=false)
        {
            List<Label> lst1 = new List<Label>();
            int[] ints = clsSignificators.getSignificationPL(Convert.ToInt32(planame), lst,rotate,addrashi);
            var lblplname = GetLable(planame, Color.Black, true);
            lst1.Add(lblplname);
            var lblPlus = GetLable("+"+ints[0].ToString(), Color.Black);
            lst1.Add(lblPlus);
            for (int i = 1; i < ints.Count(); i++)
            {
                if (ints[i] != 0)
                {
                    var lab = GetLable(","+ints[i].ToString(), Color.Black);
                    lst1.Add(lab);
                }
            }
            return lst1;
        }

        /// <summary>
        /// The text is localized first. With addcolor, str is a planet index and is replaced by
        /// that planet's name and colour. Otherwise a negative margin packs the number labels
        /// tightly.
        /// </summary>
        Label GetLable(string str, Color cl, bool addcolor = false)
        {
            var lblrashi = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = clsLanguage.getLanguageString(str)
            };
            lblrashi.TextColor = cl;
            if (addcolor)
            {
                lblrashi.Text = plnames[Convert.ToInt32(str)];
               lblrashi.TextColor = clsGen.getPlanetColor(str);
            }
            else
            {
                lblrashi.Margin = new Thickness(-2, -10,-2,0);
            }
            return lblrashi;
        }

        /// <summary>
        /// With addcolor, str must be a numeric planet index; it is parsed as Int16 and its
        /// localized text is replaced by the planet name.
        /// </summary>
        void setLabel(string str, int row, int col,Grid grid,bool addcolor=false,bool blnleftalign=false)
        {
            var thisLabel = new Label
            {

                HorizontalTextAlignment = TextAlignment.Center,
                Text = clsLanguage.getLanguageString(str)
            };
            if (blnleftalign)
            {
                thisLabel.HorizontalTextAlignment = TextAlignment.Start;
            }
            if (addcolor)
            {
                string plname = plnames[Convert.ToInt16(str)];
                thisLabel.Text = plname;
                thisLabel.TextColor = clsGen.getPlanetColor(str);
            }
            Grid.SetRow(thisLabel, row);
            Grid.SetColumn(thisLabel, col);
            grid.Children.Add(thisLabel);
        }

        /// <summary>
        /// Symbols are appended in a fixed order: retrograde, debilitated, combust, exalted.
        /// Retrograde, Deblitated and Exalted must be present, while Combust is optional. The "Rem"
        /// ClassId lets loadppres find and remove this label on the next rebuild.
        /// </summary>
        Label getSigns(Dictionary<string,string> dict)
        {
            var lblsign = new Label();
            lblsign.TextColor = Color.Red ;
            lblsign.ClassId = "Rem";
            if (!string.IsNullOrEmpty(dict["Retrograde"]))
            {
                lblsign.Text = lblsign.Text + "⁃";
               
            }
            if (!string.IsNullOrEmpty(dict["Deblitated"]))
            {
                lblsign.Text = lblsign.Text + "✷";
            }

            if (dict.ContainsKey("Combust"))
            {
                if (!string.IsNullOrEmpty(dict["Combust"]))
                {
                    lblsign.Text = lblsign.Text + "☀";
                }
            }
            if (!string.IsNullOrEmpty(dict["Exalted"]))
            {
                lblsign.Text = lblsign.Text + "＋";
            }
            

            return lblsign;
        }
       
        /// <summary>
        /// The first label sits on top, with the remaining labels in a horizontal row beneath it.
        /// lst must not be empty, and getsignificationandPlanet always supplies at least two
        /// labels.
        /// </summary>
        void setStack(List<Label> lst,int row,int col)
        {
            var stkl = new StackLayout() {HorizontalOptions=LayoutOptions.CenterAndExpand,VerticalOptions=LayoutOptions.CenterAndExpand};
            stkl.Children.Clear();
            stkl.Children.Add(lst[0]);
            var stk = new StackLayout() { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand,Orientation=StackOrientation.Horizontal };
            for (int i=1;i< lst.Count();i++)
            {
                stk.Children.Add(lst[i]);
            }
            stkl.Children.Add(stk);
            Grid.SetRow(stkl, row);
            Grid.SetColumn(stkl, col);
            grid.Children.Add(stkl);
        }


        /// <summary>
        /// Shows the spinner, rebuilds the whole grid with or without significations depending on
        /// the new checkbox state, then hides the spinner.
        /// </summary>
        private async void chkboxSign_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            await startindicator();
            loadppres(lstmain);
            stopindicator();
        }

        private void chkboxSymb_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (showsymbols != null)
            {
               
                // The stored setting is toggled rather than set from e.Value, and only when a
                // handler is attached.
                clsAppSettings.showunicodetext = !clsAppSettings.showunicodetext;
                showsymbols(sender, e);
            }
        }
    }
}
