using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class viewYogniDasha : ContentView
    {
        /// <summary>
        /// Holds only the XAML-defined layout; no dasha data is loaded here.
        /// </summary>
        public viewYogniDasha()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears a highlight box: hides it, then detaches it from mainGrid.
        /// </summary>
        private void brb(BoxView x)
        {
            x.Color = Color.Transparent;
            // Removing a BoxView not in mainGrid does nothing.
            mainGrid.Children.Remove(x);
        }
    }
}
