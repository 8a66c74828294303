/*
 * A popup that collects a date in three steps: day, then month, then year, with one step view
 * visible at a time. Tapping a day or month stores it and moves to the next step, and Next and
 * Previous move between steps without changing anything. Tapping a year only stores it. Ok checks
 * that the three parts form a real calendar date. If they do, the popup removes itself and
 * completes PopupClosedTask, and callers that await that task then read date, month and year.
 */
using birthData.Gen_Classes;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.DateTimePicker
{
    /// <summary>
    /// A date picked in steps (day, month, year), starting at the step popup gives (0 day, 1 month, 2 year).
    /// Ok closes it with the date in date, month and year; a date that does not exist is refused.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatePkr : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Completed with "ok" only by btnClose, after the date passes the check.
        /// </summary>
        readonly TaskCompletionSource<string> closed = new TaskCompletionSource<string>();

        public DatePkr(string d, string m, string y, int popup)
        {
            InitializeComponent();
            date = d;
            month = m;
            year = y;
            // Any popup value other than 1 or 2 opens the day step.
            show(popup == 1 ? (View)Monthview : popup == 2 ? (View)yearview : dateview);
        }

        public Task<string> PopupClosedTask => closed.Task;
        public string date { get; set; }
        public string month { get; set; }
        public string year { get; set; }

        /// <summary>
        /// Shows the given step view and hides the other two.
        /// </summary>
        void show(View picker)
        {
            dateview.IsVisible = picker == dateview;
            Monthview.IsVisible = picker == Monthview;
            yearview.IsVisible = picker == yearview;
        }

        void dateview_btnDateChange(object sender, EventArgs e)
        {
            date = ((Button)sender).Text;
            show(Monthview);
        }

        void dateview_btnNextChange(object sender, EventArgs e) => show(Monthview);

        void Monthview_btnMonthChange(object sender, EventArgs e)
        {
            // The month is read from ClassId rather than the button's Text.
            month = ((Button)sender).ClassId;
            show(yearview);
        }

        void Monthview_btnNextChange(object sender, EventArgs e) => show(yearview);

        void Monthview_btnPreviousChange(object sender, EventArgs e) => show(dateview);

        void yearview_btnYearChange(object sender, EventArgs e) => year = ((Button)sender).Text;

        void yearview_btnPreviousChange(object sender, EventArgs e) => show(Monthview);

        async void btnClose(object sender, EventArgs e)
        {
            try
            {
                // The DateTime is built only to test the parts. For example, day "30", month "2",
                // year "2023" throws, and so does an unset part, because Convert.ToInt32 turns
                // null into 0.
                new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(date));
            }
            catch (Exception)
            {
                await DisplayAlert(clsGen.appname, "Invalid Date", "Ok");
                // After a refused date the picker goes back to the day step, and the stored parts
                // stay as they were.
                show(dateview);
                return;
            }
            // The page is removed only when it is on the popup stack.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
            // TrySetResult does not throw when Ok is tapped a second time after the task has
            // completed.
            closed.TrySetResult("ok");
        }
    }
}
