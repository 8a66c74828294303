/*
 * Shows clsAppSettings' current values in pickers, switches and one hex-colour entry per planet
 * colour, and on Save serializes a new clsAppSettings of the chosen values to Preferences
 * "AppSettings". Colours are also copied straight into clsAppSettings.arrColor. Picker positions
 * stand for enum values by order, so enum and picker item order must agree.
 */
using birthData.AstroClasses;
using birthData.Models;
using Newtonsoft.Json;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    /// <summary>The app settings clsAppSettings holds; Save makes them current and keeps them in Preferences "AppSettings".</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class settings : ContentPage
    {
        /// <summary>
        /// The Ayanamsa values in declaration order; picker index i stands for ayanamsas[i], so the
        /// stored setting is found by value, not used as an index.
        /// </summary>
        static readonly Ayanamsa[] ayanamsas = (Ayanamsa[])Enum.GetValues(typeof(Ayanamsa));

        public settings()
        {
            InitializeComponent();
            foreach (var name in Enum.GetNames(typeof(language)))
                pkrLanguage.Items.Add(name);
            foreach (var ayanamsa in ayanamsas)
                pkrAyanamsa.Items.Add(((Ayan)ayanamsa).ToString().Replace('_', ' ').Trim());
            pkrChartStyle.SelectedIndex = (int)clsAppSettings.ChartStyle;
            pkrLanguage.SelectedIndex = (int)clsAppSettings.DefaultLanguage;
            // IndexOf gives -1 when the stored value is not among the enum values, which leaves
            // the picker with nothing selected.
            pkrAyanamsa.SelectedIndex = Array.IndexOf(ayanamsas, (Ayanamsa)clsAppSettings.Ayanamsha);
            pkrShortName.SelectedIndex = (int)clsAppSettings.plShortname;
            swUraNepPlu.IsToggled = clsAppSettings.ShowUraNepPlu;
            swTrueRahuKetu.IsToggled = clsAppSettings.rahuketu;
            string[] names = clsAstroCalc.getPlanetNames();
            // One row per colour; names must have an entry for every colour index.
            for (int i = 0; i < clsAppSettings.arrColor.Length; i++)
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                row.Children.Add(new Label { Text = names[i], WidthRequest = 90, VerticalOptions = LayoutOptions.Center, TextColor = clsAppSettings.arrColor[i] });
                row.Children.Add(new Entry { Text = clsAppSettings.arrColor[i].ToHex(), HorizontalOptions = LayoutOptions.FillAndExpand });
                stkColours.Children.Add(row);
            }
        }

        async void btnSave_Clicked(object sender, EventArgs e)
        {
            var saved = new clsAppSettings
            {
                chartStyle = (chartstyle)pkrChartStyle.SelectedIndex,
                defaultLanguage = (language)pkrLanguage.SelectedIndex,
                ayanamsha = (int)ayanamsas[pkrAyanamsa.SelectedIndex],
                shortName = (ShortName)pkrShortName.SelectedIndex,
                showUraNepPlu = swUraNepPlu.IsToggled,
                trueRahuKetu = swTrueRahuKetu.IsToggled,
                arrcolor = stkColours.Children.Cast<StackLayout>().Select(row => ((Entry)row.Children[1]).Text).ToArray(),
            };
            // The colours take effect in the running app before the settings are written.
            for (int i = 0; i < saved.arrcolor.Length; i++)
                clsAppSettings.arrColor[i] = Color.FromHex(saved.arrcolor[i]);
            Preferences.Set("AppSettings", JsonConvert.SerializeObject(saved));
            await Navigation.PopAsync();
        }
    }
}
