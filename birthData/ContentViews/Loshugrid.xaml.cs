/*
 * Fills digit labels from a date of birth the first time the view is sized. Each non-zero digit of
 * day, month and year is appended to its matching label, its placeholder label is hidden, and it
 * is struck from the list of digits one to nine. The digits left in that list can then be shown as
 * missing, and subscribers to generated are notified.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Loshugrid : ContentView
    {
        public EventHandler generated;
        public Loshugrid()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// Digits not yet seen in the date. For example, 11/05/1990 leaves 2,3,4,6,7,8.
        /// </summary>
        public List<string> nos = new List<string> { "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        public string dd, mm, yy;
        public string name;
        public string personno;
        public bool appear = false;
        public bool showmissingnumbers = false;
        private void ContentView_SizeChanged(object sender, EventArgs e)
        {
            // SizeChanged can fire more than once, and without this flag each digit would be
            // appended again.
            if(!appear)
            {
                string s = dd + mm + yy;
                lblName.Text = name;
                lblDOB.Text = dd + "/" + mm + "/" + yy;

                foreach (char c in s)
                {
                    // Zeros are skipped, so they never touch labels or the list.
                    if(c.ToString() != "0")
                    {
                        ((Label)this.FindByName("lbl" + c.ToString())).Text += c.ToString();
                        ((Label)this.FindByName("lbln" + c.ToString())).IsVisible = false;

                        if(nos.Contains(c.ToString()))
                        {
                            nos.Remove(c.ToString());
                        }
                    }
                    
                }
                appear = true;
                if (showmissingnumbers)
                {
                    // personno is placed directly before the comma-joined remaining digits.
                    lblmissingnos.Text = "Missing Numbers " + personno + String.Join(",", nos);
                    lblmissingnos.IsVisible = true;
                }

                if (generated != null)
                {
                    generated(sender, e);
                }
            }
            
        }
        

    }
}
