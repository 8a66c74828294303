/*
 * Shows a prediction from a string array: the first two entries fill labels, and an optional third
 * entry reveals a remarks frame.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.Predictions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class manglikPrediction : ContentPage
    {
        public manglikPrediction(string[] res)
        {
            InitializeComponent();

            // Needs at least two entries, or indexing throws.
            lbldes.Text = res[0];
            lblobs.Text = res[1];
            // The count check keeps a two-entry array from indexing past its end.
            if (res.Count() > 2 && !string.IsNullOrEmpty(res[2]))
            {
                framerem.IsVisible = true;
                lblrem.Text = res[2];
            }
        }
    }
}
