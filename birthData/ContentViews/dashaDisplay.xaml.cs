/*
 * Builds a three-column table of dasha periods in the view's grid from a string table. Each row of
 * that table holds a planet-sequence index, an end date and, in time mode, one more text. The
 * constructor loads planet names and the planet sequence, writes two heading rows that span all
 * columns, then loadControl adds one grid row per period from grid row 2 down. Planet names are
 * found by passing a row's index through getDashaPLName and then into PlNames.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using birthData.AstroClasses;

namespace birthData.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class dashaDisplay : ContentView
    {
        string[] PlNames, DashaplNames;
        int[] DashaPlSeq;
        public dashaDisplay(string[,] arrDasha, DateTime startingDate, string[] DahsaPLnames, bool showtime = false)
        {
            InitializeComponent();
            PlNames = clsAstroCalc.getPlanetNames(true);
            DashaPlSeq = AstroClass.Dasavimyogini.PlanetSeq;
            int outerlength = arrDasha.GetLength(0);
            DashaplNames = DahsaPLnames;
            // A DateTime.MinValue start gives an empty start text, which also drops the year count
            // from the heading.
            string strStartingDate = DateTime.MinValue == startingDate ? "" : ConvertDatetimetoString(startingDate);

            // The last row's end date closes the whole span, so the table needs at least one row.
            DateTime endingDate = Convert.ToDateTime(arrDasha[outerlength-1, 1]);


            // Only the Year parts are subtracted: a 1990 start and a 2010 last end give "20 Year"
            // whatever the months are.
            string DashaHead = PlNames[getDashaPLName(Convert.ToInt16(arrDasha[0, 0]))] +
                " - " + (string.IsNullOrEmpty(strStartingDate) ? " " :
                 (endingDate.Year - startingDate.Year).ToString() + " Year");
            string DashaPeriod = birthData.Gen_Classes.clsLanguage.getLanguageString("Period") + ": " + strStartingDate + " - " + ConvertDatetimetoString(endingDate);
            AddHeading(DashaHead, DashaPeriod);
            loadControl(arrDasha, strStartingDate, outerlength, showtime);
        }
        /// <summary>
        /// Turns a row's stored index into a planet number, which then indexes PlNames.
        /// </summary>
        private int getDashaPLName(int index)
        {
            return DashaPlSeq[index];
        }
        private void loadControl(string[,] dasha, string starting, int outerlength, bool showtime)
        {
            // In date mode each row's start is the previous row's end, so only the first row uses
            // the overall starting date. For example, a 1990 start with ends in 2000 and 2005
            // gives the rows 1990–2000 and 2000–2005.
            if (!showtime)
            {
                addTexBlock(2, 1, starting);
            }
            for (int i = 0; i < outerlength; i++)
            {
                addTexBlock(i + 2, 0, getDashaPLName(Convert.ToInt16(dasha[i, 0])));
                if (!showtime)
                {
                    addTexBlock(i + 2, 2, ConvertDatetimetoString(Convert.ToDateTime(dasha[i, 1])));
                    if (i != 0)
                    {
                        addTexBlock(i + 2, 1, ConvertDatetimetoString(Convert.ToDateTime(dasha[i - 1, 1])));
                    }
                }
                else
                {
                    // In time mode column 1 shows the row's own date and column 2 its third field,
                    // and starts are not chained from the row above.
                    addTexBlock(i + 2, 1, ConvertDatetimetoString(Convert.ToDateTime(dasha[i, 1])));
                    addTexBlock(i + 2, 2, dasha[i, 2]);
                }

            }
        }
        /// <summary>
        /// This overload takes a PlNames index rather than ready text.
        /// </summary>
        private void addTexBlock(int row, int col, int plno)
        {
            Label label = new Label()
            {
                Text = PlNames[plno],
                Padding = new Thickness(5, 5, 5, 5)
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, col);
            maingrid.Children.Add(label);
        }
        private void addTexBlock(int row, int col, string text)
        {
            Label label = new Label()
            {
                Text = text,
                Padding = new Thickness(5, 5, 5, 5)
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, col);
            maingrid.Children.Add(label);
        }

        private string ConvertDatetimetoString(DateTime dt)
        {
            return dt.ToString("dd/MM/yyyy");
        }

        private void AddHeading(string textheading, string textperiod)
        {

            Label label = new Label
            {
                Background = Brush.AliceBlue,
                Text = textheading,
                FontSize = 20,
                Padding = new Thickness(5, 5, 5, 5),
                Margin = new Thickness(0, 0, 0, -5)

            };
            // Grid rows 0 and 1 hold the headings, which is why period rows begin at row 2.
            Grid.SetRow(label, 0);
            Grid.SetColumnSpan(label, 3);
            Grid.SetColumn(label, 0);
            maingrid.Children.Add(label);

            Label label2 = new Label
            {
                Background = Brush.AliceBlue,
                Text = textperiod,
                FontSize = 14,
                Padding = new Thickness(5, 5, 5, 5)
            };


            Grid.SetRow(label2, 1);
            Grid.SetColumnSpan(label2, 3);
            Grid.SetColumn(label2, 0);
            maingrid.Children.Add(label2);
        }
    }
}
