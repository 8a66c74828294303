/*
 * Highlights the tapped date button and relays taps to subscribers through three events.
 * Button_Clicked keeps one button green by clearing the previously tapped one, while the next and
 * cancel handlers only forward their taps.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.DateTimePicker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Date : ContentView
    {
        public event EventHandler btnDateChange;
        public event EventHandler btnNextChange;
        public event EventHandler btnClose;

        /// <summary>
        /// Remembers the highlighted button between taps; it is null until the first tap.
        /// </summary>
        Button btnCurrent, btnPrevious;

        public Date()
        {
            InitializeComponent();
            
        }

        void btnNext_Click(object sender, EventArgs e)
        {
           
                // With no subscribers the tap does nothing.
                if (btnNextChange != null)
                {
                    btnNextChange(sender, e);
                }
            
        }

        void btnCancel(object sender, EventArgs e)
        {
            
                if (btnClose != null)
                {
                    btnClose(sender, e);
                }
        }

        

        private void Button_Clicked(object sender, EventArgs e)
        {
            // The sender must be a Button or this cast throws.
            Button btnSender = (Button)sender;


                btnCurrent = btnSender;

                btnCurrent.BackgroundColor = Color.LightGreen;
                if (btnPrevious == null)
                {
                    btnPrevious = btnCurrent;
                    btnPrevious.BackgroundColor = Color.LightGreen;
                }
                // Tapping A then B turns A transparent and makes B the previous button. Tapping
                // the same button again leaves it green.
                if (btnPrevious != btnCurrent)
                {
                    btnPrevious.BackgroundColor = Color.Transparent;
                    btnPrevious = btnCurrent;
                }
                // Raised after the highlight is updated, passing the tapped button as sender.
                if (btnDateChange != null)
                {
                    btnDateChange(sender, e);
                }
            

        }
    }
}
