using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.ContentViews
{
    public partial class viewYogniDasha : ContentView
    {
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
