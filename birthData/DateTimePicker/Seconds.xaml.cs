/*
 * Builds sixty buttons for the values 0 to 59 and keeps one of them highlighted. Each tap moves
 * the highlight and raises btnSeconds, while the cancel and previous handlers only forward to
 * btnClose and btnPreviousChange.
 */
namespace birthData.DateTimePicker
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Picks one value from 0 to 59, like Month: the tapped button turns green and is passed on as the
    /// sender of btnSeconds (its Text is the value).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Seconds : ContentView
    {
        /// <summary>
        /// The last tapped button, whose highlight is cleared on the next tap; null until the first
        /// tap.
        /// </summary>
        Button btnPrevious;
        public event EventHandler btnSeconds;

        public event EventHandler btnPreviousChange;
        public event EventHandler btnClose;

        public Seconds()
        {
            InitializeComponent();
            for (int i = 0; i < 60; i++)
            {
                var button = new Button { Text = i.ToString(), ClassId = i.ToString(), BackgroundColor = Color.Transparent, Padding = 0 };
                button.Clicked += Button_Clicked;
                // Ten to a row: value 37 goes to column 7, row 3.
                grid.Children.Add(button, i % 10, i / 10);
            }
        }

        void btnCancel(object sender, EventArgs e) => btnClose?.Invoke(sender, e);

        void btnPrevious_Click(object sender, EventArgs e) => btnPreviousChange?.Invoke(this, EventArgs.Empty);

        void Button_Clicked(object sender, EventArgs e)
        {
            var currentButton = (Button)sender;
            // Tapping the same button again skips the reset, so it stays green.
            if (btnPrevious != null && btnPrevious != currentButton)
                btnPrevious.BackgroundColor = Color.Transparent;
            currentButton.BackgroundColor = Color.LightGreen;
            btnPrevious = currentButton;
            btnSeconds?.Invoke(sender, e);
        }
    }
}
