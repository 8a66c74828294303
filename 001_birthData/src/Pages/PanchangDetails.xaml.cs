using birthData.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Net.Http;
using Xamarin.Forms.StyleSheets;
using Command = Xamarin.Forms.Command;


namespace birthData.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PanchangDetails : ContentPage
    {
        /// <summary>
        /// Starts as an empty response rather than null, so code reading this page's result before
        /// data arrives gets an empty object.
        /// </summary>
        public ResponsePanchang_Details result { get; set; } = new ResponsePanchang_Details();

        public bool appear;

        public PanchangDetails()
        {
            InitializeComponent();
        }

        // Not written yet (horoscope issue).
        public void setData()
        {
        }


    }
}
