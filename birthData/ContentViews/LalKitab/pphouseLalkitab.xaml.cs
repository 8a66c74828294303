/*
 * Builds a house table in gridhousepos with one row per house, rows 1 to 12. Column 1 holds the
 * planets the lagna chart puts in each house, columns 2 to 5 hold fixed per-house planet lists
 * from clsLalkitab, and column 6 holds one planet name. loadBhav fills plnames first, and both
 * setLabel overloads then use it to turn planet numbers into names.
 */
using birthData.AstroClasses;
using birthData.Gen_Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews.LalKitab
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pphouseLalkitab : ContentView
    {
        public pphouseLalkitab()
        {
            // Must run before loadBhav, because the labels are added to gridhousepos.
            InitializeComponent();
            loadBhav();
        }


        string[] plnames;

        private void loadBhav()
        {
            // Must be set before any setLabel call, since planet numbers are used directly as
            // indexes into this array.
            plnames = clsAstroCalc.getPlanetNames();
            string[] rsnames = clsAstroCalc.getRashiNames();

            var table = clsAstroCalc.lagnachart;

            for (int i = 0; i < 12; i++)
            {

                List<int> lstpl = new List<int>();
                // House is stored as text, so it is compared with (i + 1).ToString(); for example,
                // i = 0 matches "1".
                table.Where(x => x["House"] == (i + 1).ToString()).ToList().ForEach(x =>
                {
                    // Keeps only planet numbers 1 to 9. Convert.ToInt32 throws on non-numeric
                    // text.
                    if (Convert.ToInt32(x["Planets"]) <= 9 && Convert.ToInt32(x["Planets"]) > 0)
                    {
                        lstpl.Add(Convert.ToInt32(x["Planets"]));
                    }
                });
                // addlabel

                setLabel(lstpl.ToArray(), i + 1, 1);
                //rashi malik
                int[] rsmlk = clsLalkitab.arrrashiMalikGrah[i];
                setLabel(rsmlk, i + 1, 2);

                int[] grhparpakkeghar = clsLalkitab.arrGrahPakkeGhar[i];
                setLabel(grhparpakkeghar, i + 1, 3);
                int[] rshiEx = clsLalkitab.arrrashiucchGrah[i];
                setLabel(rshiEx, i + 1, 4);
                int[] rarshidebh = clsLalkitab.arrrashineechGrah[i];
                setLabel(rarshidebh, i + 1, 5);
                int kismatPlanet = clsLalkitab.arrKismat[i];
                // arrKismat gives a single planet per house, so the string overload is used. Its
                // text is passed through clsLanguage and left uncoloured.
                setLabel(plnames[kismatPlanet], i + 1, 6, gridhousepos);





            }

        }
        private void setLabel(int[] plindex, int row, int col)
        {
            Label lblv = new Label { HorizontalTextAlignment = TextAlignment.Center };
            lblv.FormattedText = new FormattedString();

            for (int i = 0; i < plindex.Count(); i++)
            {
                // Each planet gets its own coloured span, with uncoloured commas between; for
                // example, [1, 3] gives name, ",", name. An empty array leaves the label blank.
                lblv.FormattedText.Spans.Add(new Span { Text = plnames[plindex[i]], ForegroundColor = clsGen.getPlanetColor(plindex[i].ToString()) });
                if (i < plindex.Count() - 1)
                {
                    lblv.FormattedText.Spans.Add(new Span { Text = "," });
                }
            }
            lblv.SetValue(Grid.RowProperty, row);
            lblv.SetValue(Grid.ColumnProperty, col);

            gridhousepos.Children.Add(lblv);


        }

        private void setLabel(string str, int row, int col, Grid grid, bool addcolor = false)
        {
            Label lblv = new Label { HorizontalTextAlignment = TextAlignment.Center, Text = clsLanguage.getLanguageString(str) };
            // With addcolor, the untranslated string replaces the translated text and also picks
            // the colour.
            if (addcolor)
            {
                lblv.Text = str;
                lblv.TextColor = clsGen.getPlanetColor(str);
            }
            lblv.SetValue(Grid.RowProperty, row);
            lblv.SetValue(Grid.ColumnProperty, col);
            grid.Children.Add(lblv);

        }

    }
}
