/*
 * Fills the scroll view with the view from pgDasha.Create(0) when the page appears, and builds it
 * again on later appearances only while no view has been set.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages.DashaPages
{
    /// <summary>Vimshottari antar dasha: DashaView opened on the antar periods of today's maha period.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgAntarDasha : ContentPage
    {
        public bool appear;

        public pgAntarDasha()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!appear)
                setData();
        }

        public void setData()
        {
            scroll.Content = pgDasha.Create(0);
            // A null result leaves appear false, so the next OnAppearing calls setData again.
            appear = scroll.Content != null;
        }
    }
}
