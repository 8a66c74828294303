/*
 * Lays out dasha periods as stacked tables in mainGrid, one dashaDisplay per group of nine
 * periods, each given its group's start date.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class viewYogniDasha : ContentView
    {
        public viewYogniDasha()
        {
            InitializeComponent();
        }

        /// <summary>The periods ([sequence index, end]) from start, nine to a table.</summary>
        public void setData(string[,] periods, DateTime start)
        {
            // Clearing first makes a repeat call replace the tables instead of adding below them.
            mainGrid.Children.Clear();
            for (int first = 0, row = 0; first < periods.GetLength(0); first += 9, row++)
            {
                // The last group may be short: 20 periods give groups of 9, 9 and 2 in grid rows
                // 0, 1 and 2.
                int count = Math.Min(9, periods.GetLength(0) - first);
                var part = new string[count, 2];
                for (int i = 0; i < count; i++)
                {
                    part[i, 0] = periods[first + i, 0];
                    part[i, 1] = periods[first + i, 1];
                }
                // A later group starts where the previous period ends, so the second group uses
                // periods[8, 1].
                DateTime from = first == 0 ? start : Convert.ToDateTime(periods[first - 1, 1]);
                mainGrid.Children.Add(new dashaDisplay(part, from, AstroClasses.clsAstroCalc.getPlanetNames()), 0, row);
            }
        }

        private void clearHighlight(BoxView x)
        {
            x.Color = Color.Transparent;
            mainGrid.Children.Remove(x);
        }
    }
}
