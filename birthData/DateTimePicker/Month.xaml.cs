/*
 * A month-selection view that forwards its button clicks to subscribers through public events and
 * keeps only the most recently clicked month button highlighted. The cancel, next and previous
 * handlers just raise their events, while Button_Clicked also updates the highlight before raising
 * btnMonthChange.
 */
namespace birthData.DateTimePicker
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Month : ContentView
    {
        /// <summary>
        /// Remembers the last highlighted month button so its colour can be cleared when another
        /// one is clicked.
        /// </summary>
        Button btnPrevious;
        Button btnCurrent;
        public event EventHandler btnMonthChange;
        public event EventHandler btnNextChange;
        public event EventHandler btnPreviousChange;
        public event EventHandler btnClose;
        public Month()
        {
            InitializeComponent();
        }

        void btnCancel(object sender, System.EventArgs e)
        {
            if (btnClose != null)
            {
                // Forwards the original sender and arguments, unlike the next and previous
                // handlers, which send this view with empty arguments.
                btnClose(sender, e);
            }
        }

        void btnNext_Click(object sender, System.EventArgs e)
        {
            if (btnNextChange != null)
            {
                btnNextChange(this, EventArgs.Empty);
            }
        }

        void btnPrevious_Click(object sender, System.EventArgs e)
        {
            if (btnPreviousChange != null)
            {
                btnPreviousChange(this, EventArgs.Empty);
            }
        }
        void Button_Clicked(object sender, System.EventArgs e)
        {
            var currentButton = (Button)sender;
            this.btnCurrent = currentButton;
            this.btnCurrent.BackgroundColor = Color.LightGreen;
            // On the first click both fields point to the same button, so the check below is false
            // and nothing is cleared.
            if (this.btnPrevious == null)
            {
                this.btnPrevious = currentButton;
                this.btnPrevious.BackgroundColor = Color.LightGreen;
            }
            // Clicking button A and then button B makes A transparent and leaves B green as the
            // new previous button.
            if (this.btnPrevious != this.btnCurrent)
            {
                this.btnPrevious.BackgroundColor = Color.Transparent;
                this.btnPrevious = currentButton;
            }
            if (btnMonthChange != null)
            {
                // Passes the clicked button as sender, so subscribers can tell which month was
                // chosen.
                btnMonthChange(sender, e);
            }
        }
    }
}
