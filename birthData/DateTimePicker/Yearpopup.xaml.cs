/*
 * Shows 28 year buttons, btn1 to btn28, that page backward or forward through years by arrow
 * clicks or swipes. The current page exists only in the button texts: each paging handler reads
 * btn1 or btn28 to work out the next start year. Picking a year highlights its button and raises
 * btnYearChange; cancel, next and previous clicks are passed on as events.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace birthData.DateTimePicker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Yearpopup : PopupPage
    {
        Button btnPrevious;
        Button btnCurrent;
        public Yearpopup()
        {
            InitializeComponent();
            var date = DateTime.Now;

            // Starting 27 years back puts the current year Y in btn28, so the page shows Y-27
            // through Y.
            LoadValues(date.Year- 27);
        }

        private void LoadValues(int year)
        {
            // Writes consecutive years into btn1..btn28; each named button must exist in the XAML,
            // or the cast result is null and setting Text throws.
            for (int i = 1; i < 29; i++)
            {
                ((Button)FindByName("btn" + (i))).Text = year.ToString();
                year = year + 1;
            }
        }

        private void btnCancel(object sender, System.EventArgs e)
        {
            if (btnClose != null)
            {
                btnClose(sender, e);
            }        
        }

        void previousbtn_click(object sender, EventArgs e)
        {
            int year = Convert.ToInt32(btn1.Text);
            // If btn1 shows 1997, the page becomes 1969..1996, directly before it.
            LoadValues(year - 28);
        }

        void nextbtn_Click(object sender, EventArgs e)
        {
            int year = Convert.ToInt32(btn28.Text);
            LoadValues(year + 1);
        }

        private void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            int year = 0;
            switch (e.Direction)
            {
                case SwipeDirection.Right:
                    year = Convert.ToInt32(btn28.Text);
                    // Starts at btn28's year, so that year shows again as btn1 on the new page.
                    LoadValues(year);
                    break;

                case SwipeDirection.Left:
                    year = Convert.ToInt32(btn1.Text);
                    // Ends the new page at btn1's year, e.g. btn1 1997 gives 1970..1997.
                    LoadValues(year - 27);
                    break;
            }
        }

        private void yearSwipe(object sender,SwipedEventArgs e)
        {
            int year = 0;

            // Same as SwipeGestureRecognizer_Swiped with the left and right directions swapped.
            switch (e.Direction)
            {
                case SwipeDirection.Left:
                    year = Convert.ToInt32(btn28.Text);
                    LoadValues(year);
                    break;

                case SwipeDirection.Right:
                    year = Convert.ToInt32(btn1.Text);
                    LoadValues(year - 27);
                    break;
            }
        }

        void btnPrevious_Click(object sender, System.EventArgs e)
        {
            if (btnPreviousChange != null)
            {
                // Sender is this popup, not the clicked button, unlike btnYearChange.
                btnPreviousChange(this, EventArgs.Empty);
            }
        }

        void btnNext_Click(object sender, System.EventArgs e)
        {
            if (btnNextChange != null)
            {
                btnNextChange(this, EventArgs.Empty);
            }
        }

        void Button_Clicked(object sender, System.EventArgs e)
        {
            Button btn = (Button)sender;

            btnCurrent = btn;
            btnCurrent.BackgroundColor = Color.LightGreen;
            // On the first pick there is no earlier button, so the picked one becomes btnPrevious;
            // later picks clear the old highlight and remember the new button.
            if (btnPrevious == null)
            {
                btnPrevious = btn;
                btnPrevious.BackgroundColor = Color.LightGreen;
            }
            if (btnPrevious != btnCurrent)
            {
                btnPrevious.BackgroundColor = Color.Transparent;
                btnPrevious = btn;
            }

            if (btnYearChange != null)
            {
                btnYearChange(sender, e);
            }

        }

        public event EventHandler btnYearChange;
        public event EventHandler btnNextChange;
        public event EventHandler btnPreviousChange;
        public event EventHandler btnClose;
    }
}
