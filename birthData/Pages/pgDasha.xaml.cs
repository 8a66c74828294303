/*
 * Builds the Vimshottari dasha view for the chart held in clsAstroCalc, from the birth moment and
 * clsAstroCalc.pp[2], together with each planet's significations. OnAppearing builds it until a
 * view exists; appear stays false while no chart is loaded, so each later appearance tries again.
 * Create is public and static and needs no page instance.
 */
using birthData.AstroClass;
using birthData.AstroClasses;
using birthData.ContentViews;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>Dasha study: the Vimshottari periods of the current chart in DashaView, opened on today's pratyantar periods.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgDasha : ContentPage
    {
        public bool appear;

        public pgDasha()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!appear)
                setData();
        }

        public void setData()
        {
            scroll.Content = Create(1);
            // appear becomes true only when Create returned a view.
            appear = scroll.Content != null;
        }

        /// <summary>A DashaView of the current chart, opened on the given level (see DashaView).</summary>
        public static DashaView Create(int level)
        {
            var bd = clsAstroCalc.currentBirthdta;
            // Without a birth record or planet positions there is nothing to compute; the null
            // result leaves the scroll empty.
            if (bd == null || clsAstroCalc.pp == null)
                return null;
            var birth = new DateTime(Convert.ToInt32(bd.Year), Convert.ToInt32(bd.Month), Convert.ToInt32(bd.Date), Convert.ToInt32(bd.Hour), Convert.ToInt32(bd.Minutes), Convert.ToInt32(bd.Seconds));
            var dasha = new Dasavimyogini(clsAstroCalc.pp[2], birth);
            var lst = new clsAstroCalc().getpp(clsAstroCalc.pp, true);
            // Each row is given a "Planets" key copied from "Planet" before the rows go to
            // getSignificationPL and DashaView.
            lst.ForEach(row => row["Planets"] = row["Planet"]);
            // Keys "1" to "9" map each planet number to its comma-joined significations with zeros
            // dropped, for example values 2, 0, 11 become "2,11".
            var significations = Enumerable.Range(1, 9).ToDictionary(p => p.ToString(),
                p => string.Join(",", clsSignificators.getSignificationPL(p, lst).Where(h => h != 0)));
            return new DashaView(bd, dasha.mahaDasha, dasha.antarDasha, dasha.pratyantarDasha, dasha.sookshamDasha, lst, significations, level);
        }
    }
}
