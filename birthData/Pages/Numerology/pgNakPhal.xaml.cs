/*
 * Shows five numerology readings for the stored birth data. The first time the page appears with a
 * network connection, it sets localized section headings and calls setData. setData reads the
 * birth data JSON from application properties and posts it to the API through getResult. getResult
 * fills five labels from the returned string array. The appear flag stops later appearances from
 * fetching again.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using birthData.Models;

namespace birthData.Pages.Numerology
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pgNakPhal : ContentPage
    {
        /// <summary>
        /// Set to true only after setData finishes, even if the fetch failed.
        /// </summary>
        public bool appear;
        /// <summary>
        /// Builds a new array of the current label texts on each access, in order lbl1 to lbl5.
        /// </summary>
        public string[] getText => new[] { lbl1.Text, lbl2.Text, lbl3.Text, lbl4.Text, lbl5.Text };
        public pgNakPhal()
        {
            InitializeComponent();
        }
        #region start , stop and Check connection
        async Task startindicator()
        {
            activity.IsRunning = true;
            activity.IsEnabled = true;
            activity.IsVisible = true;
            await Task.Delay(200);
        }
        void stopindicator()
        {
            activity.IsEnabled = false;
            activity.IsVisible = false;
            activity.IsRunning = false;
        }

        #endregion
        protected override void OnAppearing()
        {
            // When offline the page returns before any loading and appear stays false, so the next
            // appearance tries again.
            if (!Gen_Classes.clsGen.NetConnected)
            {
                DisplayAlert(Gen_Classes.clsGen.appname, "Internet Required", "Ok");
                return;
            }
            if (!appear)
            {
                lblpf.Text = Gen_Classes.clsLanguage.getLanguageString("Physical Features");
                lblcharacter.Text = Gen_Classes.clsLanguage.getLanguageString("Character & Events");
                lbleducation.Text= Gen_Classes.clsLanguage.getLanguageString("Education & Professsion");
                lblfamily.Text= Gen_Classes.clsLanguage.getLanguageString("Family Life");
                lblhealth.Text= Gen_Classes.clsLanguage.getLanguageString("Health");
                setData();
            }
        }
        public async void setData()
        {
            startindicator();
            // Runs on the main thread; only the network call in getResult leaves it, so the
            // indicator stays on until the labels are filled.
            var bdJson = Application.Current.Properties["bd"].ToString();
            // An empty stored value is replaced with default birth data, and then the stored value
            // is read again.
            if (string.IsNullOrEmpty(bdJson))
            {
                Gen_Classes.clsGen.setDefaultBirthdata();
                bdJson = Application.Current.Properties["bd"].ToString();
            }
            // Round-tripping through birthdata sends only that model's serialized fields, not the
            // raw stored text.
            var d = JsonConvert.DeserializeObject<birthdata>(bdJson);
            var postdta = JsonConvert.SerializeObject(d);
            await getResult(postdta);
            appear = true;
            stopindicator();
        }
        async Task getResult(string postdta)
        {
            try
            {
                // The language is sent as the numeric value of the enum.
                string resultstr = await Task.Run(() => clsApi.PostApijson($"numero/getNakphal?lang={(int)clsAppSettings.DefaultLanguage}", postdta, "https://api.example/"));
                // Fewer than five elements throws at the first missing index, which the empty
                // catch swallows. Labels filled before that point keep their new text.
                var getResult = JsonConvert.DeserializeObject<string[]>(resultstr);
                lbl1.Text = getResult[0];
                lbl2.Text = getResult[1];
                lbl3.Text = getResult[2];
                lbl4.Text = getResult[3];
                lbl5.Text = getResult[4];
            }
            catch (Exception)
            {
            }
        }
    }
}
