/*
 * Year picker that shows 28 consecutive years on buttons btn1 to btn28, pages through them with
 * buttons or swipes, highlights the tapped year and passes taps on to subscribers through its
 * events. The button texts are the only paging state: each page change reads the year on btn1 or
 * btn28 and refills all 28 buttons from it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.DateTimePicker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Year : ContentView
    {
        /// <summary>
        /// Button highlighted by the last tap, kept so its highlight can be cleared when another
        /// button is tapped.
        /// </summary>
        Button btnPrevious;
        Button btnCurrent;
        public event EventHandler btnYearChange;
        public event EventHandler btnNextChange;
        public event EventHandler btnPreviousChange;
        public event EventHandler btnClose;

        public Year()
        {
            InitializeComponent();
            DateTime dt = DateTime.Now;
            // Starting 27 years back puts the current year on btn28, the last button.
            LoadValues(dt.Year - 27);
        }

        void LoadValues(int year)
        {
            for (int i = 1; i < 29; i++)
            {
                Button btn = (Button)FindByName("btn" + i);
                btn.Text = year.ToString();
                year++;
            }
        }
        void btnCancel(System.Object sender, System.EventArgs e)
        {
            if (btnClose != null)
                btnClose.Invoke(sender, e);
        }
        void previousbtn_click(object sender, EventArgs e)
        {
            int year = Convert.ToInt32(btn1.Text);
            // Going back 28 from btn1 yields the full block just before: btn1 at 2000 gives 1972
            // to 1999.
            LoadValues(year - 28);

        }

        void nextbtn_Click(object sender, System.EventArgs e)
        {
            int year = Convert.ToInt32(btn28.Text);
            // The next block starts one year after btn28.
            LoadValues(year + 1);
        }

        private void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            int year = 0;
            switch (e.Direction)
            {
                case SwipeDirection.Left:
                    year = Convert.ToInt32(btn1.Text);
                    // Going back 27 keeps one year shared: btn1 at 2000 gives 1973 to 2000.
                    LoadValues(year - 27);
                    break;
                case SwipeDirection.Right:
                    year = Convert.ToInt32(btn28.Text);
                    // Starting at btn28's own year keeps it as the new first year.
                    LoadValues(year);
                    break;
            }
        }

        void yearSwipe(System.Object sender, SwipedEventArgs e)
        {
            int year = 0;
            switch (e.Direction)
            {
                case SwipeDirection.Left:
                    year = Convert.ToInt32(btn1.Text);
                    LoadValues(year - 27);
                    break;
                case SwipeDirection.Right:
                    year = Convert.ToInt32(btn28.Text);
                    LoadValues(year);
                    break;

            }
        }

        /// <summary>
        /// Raised with this view as sender and empty arguments, unlike btnCancel, which forwards
        /// the original ones.
        /// </summary>
        void btnPrevious_Click(System.Object sender, System.EventArgs e)
        {
            if (btnPreviousChange != null)
                btnPreviousChange(this, EventArgs.Empty);
        }

        void btnNext_Click(System.Object sender, System.EventArgs e)
        {
            if (btnNextChange != null)
                btnNextChange(this, EventArgs.Empty);
        }
        void Button_Clicked(object sender, EventArgs e)
        {
            Button current = (Button)sender;
            btnCurrent = current;
            btnCurrent.BackgroundColor = Color.LightGreen;
            // On the first tap nothing is remembered yet, so the tapped button becomes the
            // reference.
            if (btnPrevious == null)
            {
                btnPrevious = current;
                btnPrevious.BackgroundColor = Color.LightGreen;
            }
            // Tapping the same button again leaves it green; tapping another clears the old
            // highlight.
            if (btnPrevious != btnCurrent)
            {
                btnPrevious.BackgroundColor = Color.Transparent;
                btnPrevious = current;
            }
            if (btnYearChange != null)
                btnYearChange(sender, e);
        }
    }
}
