/*
 * Each time the page appears, it posts the birth data stored under "bdMM" in the application
 * properties to the "match/getCompatible" endpoint and shows the reply's "result" value in a
 * label.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class matchCompatible : ContentPage
    {
        public Models.clsBirthdataMM bdMM;
        public matchCompatible()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to the page sends the request again.
            setData();
        }
        public void setData()
        {
            bdMM = JsonConvert.DeserializeObject<Models.clsBirthdataMM>(Application.Current.Properties["bdMM"].ToString());
            string param = JsonConvert.SerializeObject(bdMM);
            var res = JsonConvert.DeserializeObject<Dictionary<string, string>>(clsApi.PostApijson("match/getCompatible", param, "https://api.example/"));
            // The reply must be a flat JSON object of strings; if "result" is absent, the indexer
            // throws KeyNotFoundException.
            lblCompatibilityResult.Text = res["result"];
        }
    }
}
